/*
 * Tracks ammo: emptying the clip refills it at once but blocks shooting for ReloadTime; with
 * AmmoClip 6 and ReloadTime 2, the sixth shot at time 10 blocks shooting until 12.
 */
using UnityEngine;

public class ShootWeapon : MonoBehaviour
{
    public GameObject EffectRoot;
    public GameObject DualEffectRoot;

    public int AmmoClip;
    public int Ammo;
    public float ReloadTime;
    private float _lastReload;
    public bool IsCanShoot { get { return Ammo > 0 && _lastReload < Time.time; } }

    public void Shoot()
    {
        Ammo--;
        if (Ammo <= 0)
        { 
            Ammo = AmmoClip;
            _lastReload = Time.time + ReloadTime;
        }
    }
}
