using UnityEngine;

/// <summary>
/// Persistent sound effects player. A second copy destroys itself in Awake, so Instance always
/// refers to the first.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public AudioClip Shuffle;
    public AudioClip Result;
    public AudioClip Win;
    public AudioClip Buy;
    public AudioClip Button;
    public AudioClip Pop;
    public AudioClip Bubble1;
    public AudioClip Bubble2;
    public AudioClip Steam;
    public AudioClip Basket;

    private static SoundPlayer instance = null;
    private static AudioSource efxSource = null;
    private bool muted;

    public float lowPitchRange = .95f;			//The lowest a sound effect will be randomly pitched.
    public float highPitchRange = 1.05f;

    public static SoundPlayer Instance
    {
        get
        {
            return instance;
        }
    }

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
    }

    /// <summary>
    /// Always restarts the source with the new clip, cutting off any clip that is playing.
    /// </summary>
    public void PlaySingle(AudioClip clip)
    {
        efxSource.clip = clip;
        efxSource.Play();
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
    /// Pitch keeps the random value for later PlaySingle calls, since only this method sets it.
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
