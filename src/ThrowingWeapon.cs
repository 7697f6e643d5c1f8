/*
 * Drives a thrown weapon. On spawn it jitters its rotation and spin. On an impact with a layer 9
 * object it plays a scream, spawns blood, awards Coins, and either sticks to the object or is
 * removed. Hits on other layers remove it after two seconds.
 */
using UnityEngine;

public class ThrowingWeapon : MonoBehaviour
{
    public bool IsExplosive;
    public bool DontStuck;
    public bool NeedForward;
    public Vector3 randomTorqueFactor = Vector3.zero;

    public Vector3 RandomAngle;
    public Vector3 turque;
    public int Coins;

    public void Start()
    {
        Vector3 angle = transform.eulerAngles;
        // Each axis is drawn from its current angle plus or minus RandomAngle; for example, 90
        // with RandomAngle 10 gives 80 to 100.
        angle.x = Random.Range(angle.x - RandomAngle.x, angle.x + RandomAngle.x);
        angle.y = Random.Range(angle.y - RandomAngle.y, angle.y + RandomAngle.y);
        angle.z = Random.Range(angle.z - RandomAngle.z, angle.z + RandomAngle.z);
        transform.eulerAngles = angle;

        Vector3 tor = turque;

        // The torque is randomized only when some factor is non-zero, and it is applied as an
        // instant change of angular velocity.
        if (randomTorqueFactor != Vector3.zero)
        {
            tor.x = Random.Range(tor.x - randomTorqueFactor.x, tor.x + randomTorqueFactor.x);
            tor.y = Random.Range(tor.y - randomTorqueFactor.y, tor.y + randomTorqueFactor.y);
            tor.z = Random.Range(tor.z - randomTorqueFactor.z, tor.z + randomTorqueFactor.z);
        }

        rigidbody.AddTorque(tor, ForceMode.VelocityChange);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.layer == 9)
        {
            if (collision.gameObject)
            {
                Sounds.PlayScream();
                WeaponController.AddBloodEffect(collision.contacts[0].point);
                
                if (!DontStuck)
                {
                    Stuck(collision.collider.gameObject, collision.contacts[0].point, collision.contacts[0].normal);
                }
                else
                {
                    if (IsExplosive)
                    {
                        WeaponController.AddExplosiveEffect(collision.contacts[0].point);
                        // Invoke looks up the method by name, so DestroyWeapon must keep that
                        // name.
                        Invoke("DestroyWeapon", 0.1f);
                    }
                    else
                    {
                        Invoke("DestroyWeapon", 2);
                    }

                }
                GameController.Instance.AddCoins(Coins);
            }
            else
            {
                Invoke("DestroyWeapon", 2);
            }
        }
        else
        {
            Invoke("DestroyWeapon", 2);
        }
    }

    public void Stuck(GameObject target, Vector3 point, Vector3 normal)
    {
        GameController.Character.Weapons.Add(gameObject);
        transform.parent = target.transform;
        
        
        rigidbody.isKinematic = true;
        collider.enabled = false;

        // Caps stuck weapons at 30: adding the 31st destroys the oldest and removes it from the
        // list.
        if(GameController.Character.Weapons.Count > 30)
        {
            Destroy(GameController.Character.Weapons[0]);
            GameController.Character.Weapons.RemoveAt(0);
        }
    }

    public void DestroyWeapon()
    {
        Destroy(gameObject);
    }
}
