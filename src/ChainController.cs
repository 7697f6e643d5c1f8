/*
 * Tracks the chain links that hold the ragdoll on the left and right sides. When the mouse is
 * released over a collider tagged "chain", that link is destroyed and the remaining links on its
 * side are lightened. Once neither side is intact, RagdollController is told the ragdoll is no
 * longer chained.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainController : MonoBehaviour
{

    public List<GameObject> LeftChains;
    public List<GameObject> RightChains; 
    public static ChainController Instance;

    public void Awake()
    {
        Instance = this;
    }

	public void Start () 
    {
        InputController.OnMouseUp += OnUp;
	}

    public void OnDestroy()
    {
        InputController.OnMouseUp -= OnUp;
    }

    public void OnUp(Ray ray, RaycastHit hit)
    {
        if (hit.collider.tag == "chain")
        {
            DestroyChain(hit.collider.gameObject);
            if (!IsChain)
                RagdollController.Instance.IsChain = false;
        }
    }

    /// <summary>
    /// True while at least one side has no destroyed link. For example, one left link gone and
    /// every right link present gives true, but one link gone on each side gives false.
    /// </summary>
    public bool IsChain
    {
        get
        {
            bool left = true;
            for (int i = 0; i < LeftChains.Count; i++)
                if (LeftChains[i] == null)
                    left = false;

            if (left)
                return true;

            for (int i = 0; i < RightChains.Count; i++)
                if (RightChains[i] == null)
                    return false;

            return true;
        }

    }

    private void DestroyChain(GameObject chain)
    {
        if (LeftChains.Contains(chain))
        {
            // The slot is set to null rather than removed, so destroyed links keep their positions
            // and IsChain can detect them.
            LeftChains[LeftChains.IndexOf(chain)] = null;
            for (int i = 0; i < LeftChains.Count; i++)
                if (LeftChains[i] != null)
                    LeftChains[i].rigidbody.mass = 0.1f;
        }

        if (RightChains.Contains(chain))
        {
            RightChains[RightChains.IndexOf(chain)] = null;
            for (int i = 0; i < RightChains.Count; i++)
                if (RightChains[i] != null)
                    RightChains[i].rigidbody.mass = 0.1f;
        }

        GameObject.Destroy(chain);
    }
}
