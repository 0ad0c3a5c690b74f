// Stand-in for UnityEngine's Rigidbody2D: no solver and no gravity; Physics2D.Simulate moves the
// transform by the velocity each frame, slowed by drag, with frozen axes held still.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;

        /// <summary>Impulse adds the force to the velocity; Force adds it over one fixed step (mass 1).</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
            velocity += force * k;
        }

        internal void Step(float deltaTime)
        {
            float vx = (constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0f : velocity.x;
            float vy = (constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? 0f : velocity.y;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + vx * deltaTime, p.y + vy * deltaTime, p.z);
            float damp = 1f / (1f + drag * deltaTime);
            velocity = new Vector2(vx * damp, vy * damp);
        }
    }
}
