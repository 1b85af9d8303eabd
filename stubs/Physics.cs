// Stand-in for the game engine: 2D bodies and colliders. Nothing is simulated; the host places objects and says what touches.
using System;

namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Component {
        // The box, centred on the object, that Raycast tests.
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D {
        public GameObject gameObject;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // The nearest collider whose box the segment from origin crosses.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            Vector2 d = direction * (distance / direction.magnitude);
            foreach (var g in Host.objects) {
                var c = g.GetComponent<Collider2D>();
                if (c == null) continue;
                float[] o = { origin.x, origin.y }, v = { d.x, d.y }, p = { g.transform.position.x, g.transform.position.y }, s = { c.size.x, c.size.y };
                float enter = 0f, leave = 1f;
                for (int i = 0; i < 2; i++) {
                    float a = (p[i] - s[i] / 2 - o[i]) / v[i], b = (p[i] + s[i] / 2 - o[i]) / v[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter <= leave && enter < nearest) {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
