/*
 * Plays a scream on the first collision with a layer 9 object; enabling the component again rearms
 * it.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    private bool _isPlaying;
    public void OnEnable()
    {
        _isPlaying = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!_isPlaying && collision.collider.gameObject.layer == 9)
        {
            Sounds.PlayScream();
            _isPlaying = true;
        }
    }

}
