// Stand-in for UnityEngine's PhysicsMaterial2D: friction and bounciness, kept as plain values
// (there is no solver to use them).
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }
}
