// Stand-in for UnityEngine's Collider2D: an axis-aligned box for Physics2D (BoxCollider2D gives its size):
// centre position + offset x scale, size x |scale|.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public bool usedByEffector;
        public PhysicsMaterial2D sharedMaterial;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal virtual Vector2 localSize { get { return new Vector2(0f, 0f); } }

        /// <summary>Enabled on an active object: the only colliders that queries and contacts see.</summary>
        internal bool live { get { return this && enabled && gameObject.activeInHierarchy; } }

        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            Vector2 size = localSize;
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            float hx = size.x * System.MathF.Abs(s.x) / 2f, hy = size.y * System.MathF.Abs(s.y) / 2f;
            min = new Vector2(cx - hx, cy - hy);
            max = new Vector2(cx + hx, cy + hy);
        }

        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 a, b;
            GetBox(out a, out b);
            return a.x <= max.x && min.x <= b.x && a.y <= max.y && min.y <= b.y;
        }

        /// <summary>Colliders on one object or one rigidbody never touch each other.</summary>
        internal bool SameBody(Collider2D other)
        {
            if (other.gameObject == gameObject) return true;
            Rigidbody2D body = attachedRigidbody;
            return body != null && body == other.attachedRigidbody;
        }

        public bool IsTouchingLayers(int layerMask = -1)
        {
            if (!live) return false;
            foreach (Collider2D other in Physics2D.LiveColliders())
                if ((layerMask & (1 << other.gameObject.layer)) != 0 && IsTouching(other)) return true;
            return false;
        }

        public bool IsTouching(Collider2D collider)
        {
            if (!live || !collider || !collider.live || SameBody(collider)) return false;
            Vector2 min, max;
            collider.GetBox(out min, out max);
            return Overlaps(min, max);
        }
    }
}
