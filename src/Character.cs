/*
 * Holds scene references for a character: its root, head, bones, decals, detail groups, weapons
 * and a ragdoll radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour {
    public GameObject Root;
    public Transform Head;
    public Transform[] Bones;
    public GameObject[] Decals;
    public GameObject[] DetalsGroup;

    public List<GameObject> Weapons = new List<GameObject>();


    public float RagdollRadius = 1.2f;
}
