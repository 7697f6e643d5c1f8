/*
 * Lets the player drag a body with the pointer. A press on a layer 9 collider moves a spring joint
 * to the hit point and attaches it to that rigidbody. Each frame the joint then follows the
 * pointer's hit on layer 10, and release detaches and hides it. IsDisable stops all of this.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour
{
    public static RagdollController Instance;

    public int LayerMask;
    public Transform Joint;
    public bool IsActive;
    public Rigidbody body;
    public Vector3 JointPosition;
    public LayerMask Mask;


    public bool IsChain = true;
    public bool IsDisable;

    public float Radius;

    public Vector3 StartPoint;
    /// <summary>
    /// Last accepted follow point; the joint snaps back here when the pointer leaves the radius.
    /// </summary>
    private Vector3 _lastPoint;


    public void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (IsDisable)
            return;

        RaycastHit hit;
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000, Mask))
            {
                if (hit.collider.gameObject.layer == 9)
                {
                    Vector3 point = hit.point;
                    Joint.transform.position = point;
                    Joint.GetComponent<SpringJoint>().connectedBody = hit.rigidbody;
                    Joint.gameObject.SetActive(true);

                    StartPoint = point;
                    body = hit.rigidbody;
                    IsActive = true;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (IsActive)
            {
                IsActive = false;
                Joint.GetComponent<SpringJoint>().connectedBody = null;
                Joint.gameObject.SetActive(false);
            }
        }

        RaycastHit jh;
        if (IsActive && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out jh, 1000, 1 << 10))
        {
            if (IsChain)
            {
                // Radius is compared with a squared distance: with Radius 4 the joint follows
                // within 2 units of StartPoint and beyond that stays at the last point inside.
                if ((StartPoint - jh.point).sqrMagnitude > Radius)
                {
                    Joint.position = _lastPoint;
                }
                else
                {
                    _lastPoint = jh.point;
                    Joint.position = jh.point;
                }
            }
            else
            {
                _lastPoint = jh.point;
                Joint.position = jh.point;
            }

            JointPosition = Joint.position;
        }
    }
}
