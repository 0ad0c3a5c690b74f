// Stand-in for UnityEngine's RuntimeAnimatorController: an asset reference that an Animator holds.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
