/*
 * When Escape is released, sends the message named by OnBack to Target, if one is set.
 */
using UnityEngine;

public class HardBack : MonoBehaviour
{
    public GameObject Target;
    public string OnBack;

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && Target != null)
        {
            Target.SendMessage(OnBack);
        }
    }
}
