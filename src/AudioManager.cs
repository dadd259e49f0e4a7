/*
 * Central sound player reached through a lazily located singleton. Each Play...Sound method plays
 * its clip only when one is assigned, by spawning a throwaway prefab object at the main camera
 * that plays the clip and then removes itself, so several effects can overlap. Music works
 * differently: it swaps the clip on one shared AudioSource and restarts it, so only one track
 * plays at a time.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public GameObject disposableSoundPrefab;
    public AudioClip pickUpSound;
    public AudioClip putDownSound;
    public AudioClip sparkJoySound;
    public AudioClip badSparkSound;
    public AudioClip trashSound;
    public AudioClip kissSound;
    public AudioClip meowSound;

    [SerializeField] AudioClip mainMenuMusic;
    [SerializeField] AudioClip gameMusic;
    [SerializeField] AudioClip goodEndScreenMusic;
    [SerializeField] AudioClip badEndScreenMusic;

    [SerializeField] AudioSource audioSource;


    #region Singleton

    private static AudioManager _instance;
    public static AudioManager instance
    {
        get
        {
            // The first read while the cached reference is null searches the scene, so callers
            // outside Awake still get whichever manager exists.
            if (_instance == null)
            {
                Debug.Log("try and find audiomanager");
                _instance = FindObjectOfType<AudioManager>();
                Debug.Log("found? " + _instance);
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // If there is not already an instance of AudioManager, set it to this.
        if (instance == null)
        {
            _instance = this;
        }
        //If an instance already exists, destroy whatever this object is to enforce the singleton.
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    #endregion


    public void PlayGrabSound()
    {
        if (pickUpSound)
        {
            PlaySFX(pickUpSound);
        }
    }

    public void PlayDropSound()
    {
        if (putDownSound)
        {
            PlaySFX(putDownSound);
        }
    }

    public void PlaySparkJoySound()
    {
        if (sparkJoySound)
        {
            PlaySFX(sparkJoySound);
        }
    }
    public void PlayBadSparkSound()
    {
        if (badSparkSound)
        {
            PlaySFX(badSparkSound);
        }
    }

    public void PlayTrashSound()
    {
        if (trashSound)
        {
            PlaySFX(trashSound);
        }
    }

    public void PlayKissSound()
    {
        if (kissSound)
        {
            PlaySFX(kissSound);
        }
    }

    public void PlayMeowSound()
    {
        if (meowSound)
        {
            PlaySFX(meowSound);
        }
    }

    public void PlaySFX(AudioClip clip)
    {
        // PlaySFX does not check the clip itself, so direct callers must pass a real one, because
        // DisposableSound reads its length to time its own removal.
        GameObject soundObj = Instantiate(disposableSoundPrefab, Camera.main.transform.position, Quaternion.identity);
        DisposableSound sound = soundObj.GetComponent<DisposableSound>();
        sound.PlaySound(clip);
    }

    public void PlayGameMusic()
    {
        // Assigning a clip and calling Play restarts from the beginning even if the same track was
        // already playing.
        audioSource.clip = gameMusic;
        audioSource.Play();
    }
    public void PlayGoodEndMusic()
    {
        audioSource.clip = goodEndScreenMusic;
        audioSource.Play();
    }
    public void PlayBadEndMusic()
    {
        audioSource.clip = badEndScreenMusic;
        audioSource.Play();
    }
}
