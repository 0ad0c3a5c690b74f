// Stand-in for UnityEngine's Rigidbody2D: no solver and no gravity; Physics2D.Simulate moves the
// transform by the velocity each frame, slowed by drag, with frozen axes held still.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        /// <summary>Kept for the callers; no gravity is simulated.</summary>
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;
        public bool isKinematic;
        public float mass = 1f;
        public bool simulated = true;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>Impulse adds force/mass to the velocity; Force adds force/mass over one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity += force * k;
        }

        /// <summary>One step: frozen axes stop, the transform moves by velocity, drag slows it.</summary>
        internal void Step(float deltaTime)
        {
            if (!simulated) return;
            float vx = (constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0f : velocity.x;
            float vy = (constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? 0f : velocity.y;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + vx * deltaTime, p.y + vy * deltaTime, p.z);
            float damp = isKinematic ? 1f : 1f / (1f + drag * deltaTime);
            velocity = new Vector2(vx * damp, vy * damp);
        }
    }
}
