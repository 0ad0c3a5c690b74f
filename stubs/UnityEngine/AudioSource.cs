// Stand-in for UnityEngine's AudioSource: what it would play and for how long (nothing is heard).
// A clip plays for its length in unscaled time, as sound is not slowed by Time.timeScale, or until
// Stop when it loops.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        bool playing;
        float startTime;

        public bool isPlaying
        {
            get { return playing && clip && (loop || Time.unscaledTime - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
