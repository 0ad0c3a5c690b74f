// Stand-in for UnityEngine's RuntimeAnimatorController: an animation state machine asset, here only a
// reference that an Animator holds.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
