// Stand-in for UnityEngine's Physics2D: queries from axis-aligned boxes of live colliders, and the frame
// step (no solver, no gravity): rigidbodies move, then overlapping pairs with a trigger get OnTrigger*2D.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        internal static List<Collider2D> LiveColliders()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.live) live.Add(c);
            return live;
        }

        static bool InMask(Collider2D c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        /// <summary>The nearest box the ray enters within distance; a ray starting inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float len = System.MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float[] o = { origin.x, origin.y };
            float[] d = len > 0f ? new[] { direction.x / len, direction.y / len } : new[] { 0f, 0f };
            RaycastHit2D best = new RaycastHit2D();
            float bestT = distance;
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                Vector2 min, max;
                c.GetBox(out min, out max);
                float[] lo = { min.x, min.y }, hi = { max.x, max.y };
                float tMin = 0f, tMax = bestT;
                bool miss = false;
                for (int i = 0; i < 2 && !miss; i++)
                {
                    if (d[i] == 0f)
                    {
                        miss = o[i] < lo[i] || o[i] > hi[i];
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tMin) tMin = t1;
                    if (t2 < tMax) tMax = t2;
                    miss = tMin > tMax;
                }
                if (miss || (best.collider != null && tMin >= bestT)) continue;
                // Only the hit's collider and point are set here, while Unity also records
                // distance, normal and fraction.
                bestT = tMin;
                best.collider = c;
                best.point = new Vector2(o[0] + d[0] * tMin, o[1] + d[1] * tMin);
            }
            return best;
        }

        /// <summary>The angle is not used: boxes stay axis-aligned.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = AllLayers)
        {
            Vector2 min = new Vector2(point.x - System.MathF.Abs(size.x) / 2f, point.y - System.MathF.Abs(size.y) / 2f);
            Vector2 max = new Vector2(point.x + System.MathF.Abs(size.x) / 2f, point.y + System.MathF.Abs(size.y) / 2f);
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in LiveColliders())
                if (InMask(c, layerMask) && c.Overlaps(min, max)) found.Add(c);
            return found.ToArray();
        }

        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                if (body && body.gameObject.activeInHierarchy) body.Step(deltaTime);

            List<Collider2D> live = LiveColliders();
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Pairs where neither side is a trigger are skipped, so no OnCollision*2D
                    // message is ever sent, unlike Unity. Unity also needs a Rigidbody2D on at
                    // least one side before two colliders interact, which this test does not
                    // check.
                    if ((!a.isTrigger && !b.isTrigger) || !a.IsTouching(b)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }

            HashSet<(Collider2D, Collider2D)> before = new HashSet<(Collider2D, Collider2D)>(contacts);
            HashSet<(Collider2D, Collider2D)> after = new HashSet<(Collider2D, Collider2D)>(now);
            foreach ((Collider2D, Collider2D) pair in contacts)
                if (!after.Contains(pair)) Send("OnTriggerExit2D", pair.Item1, pair.Item2);
            foreach ((Collider2D, Collider2D) pair in now)
                Send(before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.Item1, pair.Item2);
            contacts = now;
        }

        /// <summary>Each side hears of the other: the collider's object, and its rigidbody's object when that is another.</summary>
        static void Send(string message, Collider2D a, Collider2D b)
        {
            SendTo(message, a, b);
            SendTo(message, b, a);
        }

        static void SendTo(string message, Collider2D to, Collider2D other)
        {
            if (!to) return;
            GameObject own = to.gameObject;
            own.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = to.attachedRigidbody;
            if (body && body.gameObject != own) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        internal static void ResetState()
        {
            contacts.Clear();
        }
    }
}
