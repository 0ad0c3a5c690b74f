// Stand-in for UnityEngine's AudioSource: the clip, volume and loop it would play with (nothing is heard).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play()
        {
        }
    }
}
