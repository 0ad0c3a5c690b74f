// Stand-in for UnityEngine's AudioClip: a sound asset with its length in seconds (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }
}
