// Stand-in for UnityEngine's PhysicsMaterial2D: a reference that colliders hold (no solver uses it).
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }
}
