/*
 * Holds a single reference to a decals object and has no behaviour.
 */
using UnityEngine;

public class DecalsController : MonoBehaviour {
    public GameObject Decals;



}
