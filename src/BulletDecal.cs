using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leaves a bullet hole where a shot hit, stuck to the struck object and facing along the shot. At
/// most MaxDecals are kept; past that the oldest is removed, as ThrowingWeapon.Stuck does.
/// </summary>
public class BulletDecal : MonoBehaviour
{
    public GameObject DecalPrefab;
    public int MaxDecals = 20;

    private List<GameObject> _decals = new List<GameObject>();

    public void Add(Ray ray, RaycastHit hit)
    {
        GameObject decal = Instantiate(DecalPrefab, hit.point, Quaternion.identity) as GameObject;
        decal.transform.forward = ray.direction;
        decal.transform.parent = hit.collider.transform;
        _decals.Add(decal);

        if (_decals.Count > MaxDecals)
        {
            Destroy(_decals[0]);
            _decals.RemoveAt(0);
        }
    }
}
