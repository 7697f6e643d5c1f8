/*
 * Turns left mouse presses and releases into world hits for other scripts. Each frame it stops
 * while input is paused or the pointer is over UI. Otherwise it stores the pointer's world
 * position, raycasts the scene and calls the OnMouseDown or OnMouseUp subscribers with the ray and
 * the hit.
 */
using System;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static InputController Instance;

    public static Vector3 MouseDownPosition = Vector3.zero;
    public static Vector3 MouseUpPosition = Vector3.zero;
    public static Action<Ray, RaycastHit> OnMouseDown;
    public static Action<Ray, RaycastHit> OnMouseUp;
    public LayerMask Mask;

    /// <summary>
    /// Time.time until which input is ignored; setting it to Time.time + 2 mutes clicks for two
    /// seconds. Awake resets it to 0.
    /// </summary>
    public static float Sleeping;

    public Camera UICam;

    public void Awake()
    {
        Instance = this;
        Sleeping = 0;
    }

    public void Update()
    {
        if (Sleeping > Time.time)
            return;

        if (CastUI())
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // The depth equals the camera's distance from z = 0, so for a camera looking along +z
            // the point lands on that plane.
            MouseDownPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                       Input.mousePosition.y,
                                                                       -Camera.main.transform.position.z));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Hits on layer 13 are dropped even when Mask includes it.
            if (OnMouseDown != null && 
                Physics.Raycast(ray, out hit, 1000, Mask) && hit.collider.gameObject.layer != 13)
            {
                OnMouseDown(ray, hit);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            MouseUpPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                                       Input.mousePosition.y,
                                                                       -Camera.main.transform.position.z));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (OnMouseUp != null && Physics.Raycast(ray, out hit, 1000, Mask) && hit.collider.gameObject.layer != 13)
            {
                OnMouseUp(ray, hit);
            }
        }
    }

    /// <summary>
    /// Кастует луч что бы проверять попал ли клик в объект UI или нет
    /// </summary>
    /// <returns>
    /// The UI.
    /// </returns>
    private bool CastUI()
    {
        Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only layer 13 is tested through the UI camera, and only while OnMouseUp has a
        // subscriber.
        if (OnMouseUp != null && Physics.Raycast(ray, out hit, 1000, 1 << 13))
        {
            return true;
        }
        return false;
    }
}
