/*
 * Gives static access to one scene audio source; each Play call fires a one-shot and returns the
 * clip's length in seconds.
 */
using UnityEngine;

/// <summary>
/// Короче, звуки... стиляганы!
/// </summary>
public class Sounds : MonoBehaviour
{
    public static Sounds Instance;

    public AudioSource Source;
    public AudioClip ThrowSound;
    public AudioClip[] ScreamSounds;
    public AudioClip[] WomanScreamSounds;

    public AudioClip ShootSound;

    public AudioClip Explosive;

    public bool IsWoman;

    public void Awake()
    {
        Instance = this;
    }

    public static float Play(AudioClip clip)
    {
        Instance.Source.PlayOneShot(clip);
        return clip.length;
    }

    public static float PlayThrow()
    {
        return Play(Instance.ThrowSound);
    }

    /// <summary>
    /// Picks a random clip from the woman or regular set according to IsWoman; the integer
    /// Random.Range excludes the array length, so every clip can be chosen, and the set must not be
    /// empty.
    /// </summary>
    public static float PlayScream()
    {
        if (Instance.IsWoman)
        {
            return Play(Instance.WomanScreamSounds[Random.Range(0, Instance.WomanScreamSounds.Length)]);
        }
        else
        {
            return Play(Instance.ScreamSounds[Random.Range(0, Instance.ScreamSounds.Length)]);
        }
    }

    public static float PlayShoot()
    {
        return Play(Instance.ShootSound);
    }

    public static float PlayExplosive()
    {
        return Play(Instance.Explosive);
    }

}
