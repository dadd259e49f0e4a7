/*
 * Plays one clip, then destroys its own object 0.1 seconds after the clip ends.
 */
using UnityEngine;

public class DisposableSound : MonoBehaviour
{
    public AudioSource source;
    public void PlaySound(AudioClip clip)
    {
        source.clip = clip;
        source.Play();
        Destroy(gameObject, clip.length + 0.1f);
    }
}
