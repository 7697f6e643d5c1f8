/*
 * Carries out the player's attack when the pointer is released over a hit on layer 9 or 12. It
 * subscribes to InputController.OnMouseUp in Start and unsubscribes in OnDestroy. Depending on
 * CurrentWeapon it throws a prefab, swings an animated mace or peak at the release point, or fires
 * the equipped gun. Mace, peak and gun hits on layer 9 earn WeaponCoins directly, while thrown
 * weapons carry the amount and award it on impact. Set swaps the weapon by loading a prefab from
 * the Weapons resources folder, and the static helpers spawn effects through Instance.
 */
using System;
using UnityEngine;

[Serializable]
public enum WeaponType
{
    Throw,
    Mace,
    Peak,
    Shoot
}

public class WeaponController : MonoBehaviour 
{
    public WeaponType CurrentWeapon;
    public LayerMask Mask;

    public BulletDecal WallDecals;
    public BulletDecal CharacterDecals;

    public static WeaponController Instance;
    /// <summary>
    /// Whether the last handled release hit layer 9; OnUp sets it before Throw reads it, so Throw
    /// relies on being called after OnUp.
    /// </summary>
    public static bool Zombie;
    [HideInInspector]
    public bool IsDisable;

    public GameObject BloodEffect;
    public GameObject BloodFountainEffect;
    public GameObject ShootEffect;
    public GameObject ExplosiveEffect;
    public int WeaponCoins = 4;

    public Animation MaceAnim;
    public Animation PeakAnim;
    public GameObject MaceRoot;
    public GameObject PeakRoot;
    public GameObject ShootRoot;
    public GameObject ThrowPrefab;

    public GameObject PeakObject;
    public GameObject MaceObject;

    public ShootWeapon ShootObject;

    public void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        InputController.OnMouseUp += OnUp;
    }

    public void OnDestroy()
    {
        InputController.OnMouseUp -= OnUp;
    }

    private Vector3 _downPos;

    public void Update()
    {
        if (IsDisable)
            return;


        if (Input.GetMouseButtonDown(0))
        {
            // Screen-space press position, compared on release to tell a swipe from a tap.
            _downPos = Input.mousePosition;
        }

        // Each animated weapon root is hidden again once its animation stops.
        if (!MaceAnim.isPlaying && MaceRoot.activeSelf)
        {
            MaceRoot.SetActive(false);
        }

        if (!PeakAnim.isPlaying && PeakRoot.activeSelf)
        {
            PeakRoot.SetActive(false);
        }
    }

    public void OnUp(Ray ray, RaycastHit hit)
    {
        if (IsDisable)
            return;

        Zombie = hit.collider.gameObject.layer == 9;
        if (hit.collider.gameObject.layer == 12||
			hit.collider.gameObject.layer == 9)
        {
            Vector3 position = InputController.MouseUpPosition;
            switch (CurrentWeapon)
            {
                case WeaponType.Throw:
                    // A throw starts at the release point moved to z = -1, unless it targets the
                    // layer 9 hit, in which case Throw chooses its own start.
                    position.z = -1;
                    if (Zombie)
                    {
                        position =  hit.point;
                    }
                    Throw(position);
                    break;
                case WeaponType.Mace:
                    position.z = 0;
                    MaceRoot.transform.position = position;
                    MaceRoot.SetActive(true);
                    MaceAnim.Play();
                    if (Zombie)
                        GameController.Instance.AddCoins(WeaponCoins);
                    break;
                case WeaponType.Peak:
                    position.z = 0;
                    PeakRoot.transform.position = position;
                    PeakRoot.SetActive(true);
                    PeakAnim.Play();
                    if (Zombie)
                        GameController.Instance.AddCoins(WeaponCoins);
                    break;
                case WeaponType.Shoot:
                    // Shots are skipped while ShootObject is reloading or out of ammo; otherwise
                    // one round is used, a muzzle effect is added under each effect root, and the
                    // gun turns to face the hit.
                    if (ShootObject.IsCanShoot)
                    {
                        Sounds.PlayShoot();
                        ShootObject.Shoot();
                        NGUITools.AddChild(ShootObject.EffectRoot, ShootEffect);
                        if (ShootObject.DualEffectRoot != null)
                        {
                            NGUITools.AddChild(ShootObject.DualEffectRoot, ShootEffect);
                        }

                        if (Zombie)
                        {
                            Sounds.PlayScream();
                            GameController.Instance.AddCoins(WeaponCoins);
                            AddBloodEffect(hit.point);
                            ShootRoot.transform.LookAt(hit.point);
                        }
                        else
                        {
                            WallDecals.Add(ray, hit);
                            ShootRoot.transform.LookAt(hit.point);
                        }
                    }
                    break;
            }
        }
    }

    public void Throw(Vector3 position)
    {
        Sounds.PlayThrow();
        Vector3 humanPos = GameController.Character.Head.position;
        // Against a layer 9 hit the roles swap: the hit becomes the target, and the weapon starts
        // from a random x in -1..1 at y 0, z -3.
        if (Zombie)
        {
            humanPos = position;
            position = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, -3);
        }

        Vector3 direction;
        // A drag of more than 25 pixels since the press throws along the drag on screen; a shorter
        // one aims straight at the target.
        if ((Input.mousePosition - _downPos).magnitude > 25)
        {
            direction = (Input.mousePosition - _downPos).normalized;
        }
        else
        {
            direction = (humanPos - position).normalized;
        }
        float len = Vector3.Distance(position, humanPos);

        Vector3 force = Vector3.zero;
        // The extra upward push grows with distance: from (0, 0, -3) to a target at (0, 1, 0),
        // about 3.16 units, it adds roughly 111 to 142.
        force.y += len*UnityEngine.Random.Range(35f, 45f);

        GameObject go = Instantiate(ThrowPrefab) as GameObject;
        go.transform.position = position;
        go.rigidbody.AddForce(direction*290 + force, ForceMode.VelocityChange);

        ThrowingWeapon weapon = go.GetComponent<ThrowingWeapon>();
        // Coins is set before the weapon can collide, so ThrowingWeapon awards this weapon's
        // amount.
        weapon.Coins = WeaponCoins;
        if (weapon.NeedForward)
        {
            go.transform.forward = direction;
        }
    }

    public void Set(string name, WeaponType type, int coins)
    {
        CurrentWeapon = type;
        WeaponCoins = coins;

        // Any equipped gun is removed, whatever the new type is.
        if (ShootObject != null)
        {
            Destroy(ShootObject.gameObject);
        }

        switch (type)
        {
            case WeaponType.Throw:
                ThrowPrefab = Resources.Load("Weapons/" + name) as GameObject;
                break;
            case WeaponType.Mace:
                Destroy(MaceObject);
                MaceObject = Resources.Load("Weapons/" + name) as GameObject;
                // The loaded prefab is replaced by its instance, parented under the animation's
                // object.
                MaceObject = NGUITools.AddChild(MaceAnim.gameObject, MaceObject);
                break;
            case WeaponType.Peak:
                Destroy(PeakObject);
                PeakObject = Resources.Load("Weapons/" + name) as GameObject;
                PeakObject = NGUITools.AddChild(PeakAnim.gameObject, PeakObject);
                break;
            case WeaponType.Shoot:
                if (ShootObject != null)
                {
                    Destroy(ShootObject.gameObject);
                }
                GameObject prefab = Resources.Load("Weapons/" + name) as GameObject;
                ShootObject = NGUITools.AddChild(ShootRoot, prefab).GetComponent<ShootWeapon>();
                break;
        }
    }

	/// <summary>
	/// Needs Instance to be set, since the effect prefabs are read from the awakened controller.
	/// </summary>
	public static void AddBloodEffect (Vector3 pos)
	{
		Instantiate(Instance.BloodEffect, pos, Quaternion.identity);
	}

	public static void AddBloodFountainEffect (Vector3 pos)
	{
		Instantiate(Instance.BloodFountainEffect, pos, Quaternion.identity);
	}

	public static void AddExplosiveEffect (Vector3 pos)
	{
        Instantiate(Instance.ExplosiveEffect, pos, Quaternion.identity);
        Sounds.PlayExplosive();
	}
}
