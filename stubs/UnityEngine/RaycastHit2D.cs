// Stand-in for UnityEngine's RaycastHit2D: what Physics2D.Raycast hit; true when it hit a collider.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
