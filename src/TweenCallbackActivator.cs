/*
 * When a tween finishes, Target is shown only if Control's local x is below 10.
 */
using UnityEngine;

public class TweenCallbackActivator : MonoBehaviour {
    public GameObject Target;
    public Transform Control;
    public void OnFinish()
    {
        Target.SetActive(Control.localPosition.x < 10);
    }
}
