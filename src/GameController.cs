/*
 * Runs the game session from one scene object. On start it loads player data, sets up billing,
 * makes sure a player container exists and hands the character's ragdoll radius to
 * RagdollController. On destroy it saves player data. AddCoins rewards hits, shows decals as a hit
 * streak grows and, after ten hits, locks rewards behind a 50-second countdown that Update draws
 * and then clears. Generate and RecoverLinks rebuild the player container, and RecoverLinks
 * re-attaches the weapons stuck in the old one to matching bones.
 */
using System.Collections.Generic;
using Velvovex;
using Prime31;
using UnityEngine;

[ExecuteInEditMode]
public class GameController : MonoBehaviour
{
    public const int MaxCallCoins = 10;
    public bool EmuAdServer;
    [SerializeField]
    [HideInInspector]
    public string PublicKey;
    public UILabel Money;
    private int _lastMoney;
    public static Character Character;
    public static GameController Instance;
    public WeaponController Weapon;
    public GameObject PrefabPlayerContaner;
    public GameObject PlayerContaner;
    public UIImageButton SkinButton;
    public UILabel TimerLabel;
    /// <summary>
    /// Time.time at which the reward lock ends; 0 means no lock is running, and AddCoins ignores
    /// every call while it is non-zero.
    /// </summary>
    private float _timeOut;
    private float _lastTime;
    private int _callCoins;

    public string _hotlinck;
    public string TapjoyAppID;
    public string TapjoySecretKey;

    private int tapCounts;

    public string AppName;
    public string AppBundle;
    public string AppLink;
    public string FacebookImageLink;

    public GameObject ShareDialog;

    public void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        PlayerParams.Load();
        Billing.Init(AppBundle, PublicKey);
        if (PlayerContaner == null)
            Generate();

        Character = PlayerContaner.GetComponent<Character>();

        RagdollController.Instance.Radius = Character.RagdollRadius;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void OnDestroy()
    {
        PlayerParams.Save();
    }

    public void Generate()
    {
        // Destroy is not allowed outside play mode, so the editor path uses DestroyImmediate.
        if (Application.isPlaying)
            Destroy(PlayerContaner);
        else
            DestroyImmediate(PlayerContaner);
        PlayerContaner = Instantiate(PrefabPlayerContaner) as GameObject;
        RagdollController.Instance.IsChain = true;
        Character = PlayerContaner.GetComponent<Character>();
    }

    public void RecoverDummy()
    {
        for (int i = 0; i < Character.Weapons.Count; i++)
        {
            Destroy(Character.Weapons[i]);
        }
        Character.Weapons.Clear();

        // A non-empty Decals array must hold at least four entries; all four are hidden again.
        if (Character.Decals.Length > 0)
        {
            Character.Decals[0].SetActive(false);
            Character.Decals[1].SetActive(false);
            Character.Decals[2].SetActive(false);
            Character.Decals[3].SetActive(false);
        }
    }

    [ContextMenu("Recover")]
    public void RecoverLinks()
    {
        // The pose is captured while the weapon is still on its bone, because WeaponPref reads the
        // parent's name; the weapon is then moved under this object so it outlives the old
        // container.
        List<WeaponPref> prefs = new List<WeaponPref>();
        foreach (GameObject glink in Character.Weapons)
        {
            if (glink != null)
            {
                prefs.Add(new WeaponPref(glink));
                glink.transform.parent = transform;
            }
        }

        Generate();

        Transform bones = Character.transform;
        foreach (WeaponPref pref in prefs)
        {
            AddWeaponToBone(bones, pref);
        }
    }

    private static void AddWeaponToBone(Transform bones, WeaponPref pref)
    {
        // The first bone whose name matches wins, and the weapon gets back its captured local
        // position and rotation relative to it.
        foreach (Transform b in Character.Bones)
        {
            if (b.name == pref.Bone)
            {
                pref.Weapon.parent = b;
                pref.Weapon.localPosition = pref.LocalPosition;
                pref.Weapon.localRotation = pref.LocalRotation;
                Character.Weapons.Add(pref.Weapon.gameObject);
                Debug.LogWarning("Bone:" + pref.Bone);
                return;
            }
        }
        Debug.LogError("b is null; Bone:" + pref.Bone);
    }


    public void AddCoins(int coins)
    {
        if (_timeOut != 0)
            return;
        _callCoins++;
        PlayerParams.Money.Value += coins;
        if (Character.Decals.Length > 0)
        {
            // Decals appear as the streak grows, after 3, 5, 7 and 9 hits; the 6th call, for
            // example, leaves two shown.
            Character.Decals[0].SetActive(_callCoins > 2);
            Character.Decals[1].SetActive(_callCoins > 4);
            Character.Decals[2].SetActive(_callCoins > 6);
            Character.Decals[3].SetActive(_callCoins > 8);
        }
        // The 10th rewarded hit resets the streak, saves money and starts a 50-second lock; if it
        // comes at Time.time 100, Update clears the lock after 150.
        if (_callCoins >= MaxCallCoins)
        {
            _callCoins = 0;
            _timeOut = Time.time + 50;
            PlayerParams.SaveMoney();
            TimerLabel.gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        if (_timeOut > Time.time)
        {
            // The label is redrawn at most about once a second; with 75 seconds left it reads
            // 1:15.
            if (Time.time - _lastTime > 1)
            {
                _lastTime = Time.time;
                int sec = (int) (_timeOut - Time.time);
                TimerLabel.text = string.Format("{0}:{1}", sec/60, (sec%60).ToString("00"));
            }
        }
        else if (_timeOut != 0)
        {
            _timeOut = 0;
            TimerLabel.gameObject.SetActive(false);
        }

        if (PlayerParams.Money.Value != _lastMoney)
        {
            Money.text = PlayerParams.Money.ToString();
            _lastMoney = PlayerParams.Money.Value;
        }
    }

    public void MoreGames()
    {
        Flurry.LogEvent("MoreGames");
        Chartboost.ShowMoreApps();
    }

    public void StarGame()
    {
        Flurry.LogEvent("StarGame");
        Chartboost.ShowMoreApps();
    }

    private void completionHandler( string error, object result )
    {
        if (error != null)
        {
            Debug.LogError(error);
        }
        else
        {
            Prime31.Utils.logObject(result);
        }
    }
}

/// <summary>
/// Snapshot of a weapon on a bone: its transform, its parent's name and its local pose; the weapon
/// must have a parent when this is constructed.
/// </summary>
public class WeaponPref
{
    public Transform Weapon;
    public Vector3 LocalPosition;
    public Quaternion LocalRotation;
    public string Bone;

    public WeaponPref(GameObject wp)
    {
        Weapon = wp.transform;
        Bone = Weapon.parent.name;
        LocalPosition = Weapon.localPosition;
        LocalRotation = Weapon.localRotation;
    }
}
