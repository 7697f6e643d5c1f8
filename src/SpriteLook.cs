using UnityEngine;

public class SpriteLook : MonoBehaviour {
    /// <summary>
    /// Cancels the parent's local rotation.
    /// </summary>
    public void Update() {
        transform.localRotation = Quaternion.Inverse(transform.parent.localRotation);
    }
}
