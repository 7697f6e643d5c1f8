/*
 * Base skin; Apply does nothing here and subclasses override it.
 */
using UnityEngine;

public class SkinBase : MonoBehaviour {

    public virtual void Apply()
    {
    }
}
