// Stand-in for UnityEngine's AnimatorStateInfo: the tag of the state an Animator is in.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string tag;

        internal AnimatorStateInfo(string tag)
        {
            this.tag = tag;
        }

        public bool IsTag(string tag)
        {
            return this.tag == tag;
        }
    }
}
