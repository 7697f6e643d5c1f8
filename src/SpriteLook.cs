using UnityEngine;

public class SpriteLook : MonoBehaviour {
    /// <summary>
    /// Cancels the parent's local rotation by negating its Euler angles.
    /// </summary>
    public void Update() {
        transform.localEulerAngles = - transform.parent.localEulerAngles;
    }
}
