using UnityEngine;

/// <summary>
/// Plays sounds through AudioSources: one-shots at a transform, loops that follow it and the music.
/// </summary>
public static class Audio
{
    public class Speaker : MonoBehaviour
    {
        public AudioSource source;

        public float volume
        {
            get { return source.volume; }
            set { source.volume = value; }
        }
    }

    static AudioSource music;

    public static void Play(this AudioClip clip, Transform transform)
    {
        if (!clip) return;
        GameObject sound = new GameObject("Sound " + clip.name);
        sound.transform.position = transform.position;
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        Object.Destroy(sound, clip.length);
    }

    /// <summary>
    /// Loops the clip on a child of the transform, so it moves and goes with it.
    /// </summary>
    public static Speaker PlayLoop(AudioClip clip, Transform transform, float volume = 1f)
    {
        GameObject sound = new GameObject("Loop");
        sound.transform.SetParent(transform, false);
        Speaker speaker = sound.AddComponent<Speaker>();
        speaker.source = sound.AddComponent<AudioSource>();
        speaker.source.clip = clip;
        speaker.source.loop = true;
        speaker.volume = volume;
        speaker.source.Play();
        return speaker;
    }

    /// <summary>
    /// The music source outlives scene loads.
    /// </summary>
    public static void PlayMusic(AudioClip clip, bool loop)
    {
        if (!music)
        {
            music = new GameObject("Music").AddComponent<AudioSource>();
            Object.DontDestroyOnLoad(music.gameObject);
        }
        music.clip = clip;
        music.loop = loop;
        music.Play();
    }
}
