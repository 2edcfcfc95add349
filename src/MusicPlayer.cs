using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioClip Main;

    private static MusicPlayer instance = null;
    private static AudioSource efxSource = null;
    private bool muted;

    public float lowPitchRange = .95f;			//The lowest a sound effect will be randomly pitched.
    public float highPitchRange = 1.05f;

    public static MusicPlayer Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A second copy, e.g. from reloading the start scene, destroys itself. Only the first one
    /// keeps playing across scenes.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        efxSource = GetComponent<AudioSource>();

        DontDestroyOnLoad(gameObject);

        PlaySingle(Main);
    }

    public void PlaySingle(AudioClip clip)
    {
        // Ignored while anything is playing, so a new clip never interrupts the current track.
        if (efxSource.isPlaying == false)
        {
            efxSource.clip = clip;
            efxSource.Play();
            efxSource.loop = true;
        }
    }

    public void StopSong()
    {
        efxSource.Stop();
    }

    public void mute()
    {
        // Toggles. A second call restores full volume, 1, whatever the volume was before muting.
        muted = !muted;
        if (muted)
        {
            efxSource.volume = 0;
        }
        else
        {
            efxSource.volume = 1;
        }
    }

    /// <summary>
    /// Shares the music source, so the clip passed here replaces the current track.
    /// </summary>
    public void RandomizeSfx(AudioClip clip)
    {
        //Generate a random number between the two pitch ranges.
        float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

        //Set the pitch of the audio source to the randomly chosen value.
        efxSource.pitch = randomPitch;
        efxSource.clip = clip;
        //Play the clip.
        efxSource.Play();
    }
}
