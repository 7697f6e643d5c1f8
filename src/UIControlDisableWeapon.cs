/*
 * On disable, sets InputController.Sleeping to half a second past the current time.
 */
using UnityEngine;

public class UIControlDisableWeapon : MonoBehaviour {

    public void OnDisable()
    {
        InputController.Sleeping = Time.time + 0.5f;
    }
}
