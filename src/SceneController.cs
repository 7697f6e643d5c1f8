/*
 * A checkbox on the same object switches between two states. Checked shows OnActiveState and
 * disables the weapon; unchecked shows OnDeactiveState and disables the ragdoll, so exactly one of
 * the two is disabled.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {
    public GameObject OnActiveState;
    public GameObject OnDeactiveState;

    public WeaponController Weapon;

    public RagdollController Ragdoll;

    void Start()
    {
        UICheckbox check = GetComponent<UICheckbox>();
        if (check != null)
        {
            check.onStateChange += OnActivateDelegate;
        }
    }

    private void OnActivateDelegate(bool isActive)
    {
        OnActiveState.SetActive(isActive);
        OnDeactiveState.SetActive(!isActive);
        Ragdoll.IsDisable = !isActive;
        Weapon.IsDisable = isActive;
    }
}
