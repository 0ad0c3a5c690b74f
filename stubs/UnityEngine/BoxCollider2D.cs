// Stand-in for UnityEngine's BoxCollider2D: a Collider2D with a box size.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 localSize { get { return size; } }
    }
}
