// Stand-in for the Unity engine (UnityEngine): plain 2D physics (bodies under gravity, hinges that hold,
// springs that turn, enter events for collisions and triggers, circle queries) and a 3D raycast against
// box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { None, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public bool fixedAngle;
        public CollisionDetectionMode2D collisionDetectionMode;

        public void AddForce(Vector2 force)
        {
            // Velocity changes at once by force times 0.02 over mass, whereas Unity's AddForce in
            // its default force mode takes effect at the next physics step.
            if (!isKinematic) velocity = velocity + force * (0.02f / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center { get { return transform.position; } }
        internal virtual Vector2 Half { get { return Vector2.zero; } }
        internal virtual bool Round { get { return false; } }
        internal bool Contains(Vector2 p) { return Distance(p, 0) < 0; }

        // How far the point lies outside this shape, less the given radius (negative: inside).
        internal float Distance(Vector2 p, float radius)
        {
            Vector2 d = p - Center;
            if (Round) return d.magnitude - Half.x - radius;
            Vector2 outside = new Vector2(Math.Max(Math.Abs(d.x) - Half.x, 0), Math.Max(Math.Abs(d.y) - Half.y, 0));
            return (Math.Abs(d.x) < Half.x && Math.Abs(d.y) < Half.y ? -1e-3f : outside.magnitude) - radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (Round) return other.Distance(Center, Half.x) < 0;
            if (other.Round) return Distance(other.Center, other.Half.x) < 0;
            Vector2 d = other.Center - Center;
            return Math.Abs(d.x) < Half.x + other.Half.x && Math.Abs(d.y) < Half.y + other.Half.y;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Round { get { return true; } }
        internal override Vector2 Half
        {
            get
            {
                float r = radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
                return new Vector2(r, r);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half
        {
            get { return new Vector2(size.x * Math.Abs(transform.localScale.x) / 2, size.y * Math.Abs(transform.localScale.y) / 2); }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    // Holds the connected body at this body's anchor; with no connected body it pins its own body in place.
    public class HingeJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    // Turns its body about its own position toward the connected body, faster with more frequency; a slack
    // spring (frequency under 0.01) turns it back to the angle it started with.
    public class SpringJoint2D : Joint2D
    {
        public float frequency;
        internal float? restAngle;
    }

    public static class Physics2D
    {
        /// <summary>
        /// This is read-only here, whereas in Unity Physics2D.gravity can be set.
        /// </summary>
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<string> ignoredLayers = new HashSet<string>();
        static HashSet<string> touching = new HashSet<string>();

        internal static void Reset() { ignoredLayers.Clear(); touching.Clear(); }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add(layer1 + ":" + layer2);
            ignoredLayers.Add(layer2 + ":" + layer1);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c => c.Distance(point, radius) < 0).ToArray();
        }

        internal static List<Collider2D> Colliders()
        {
            return Engine.All<Collider2D>().Where(c => c.enabled).ToList();
        }

        static bool Held(Rigidbody2D body)
        {
            return Engine.All<HingeJoint2D>().Any(h => h.enabled &&
                (h.connectedBody == body || (h.connectedBody == null && h.gameObject == body.gameObject)));
        }

        internal static void Step(float dt)
        {
            foreach (SpringJoint2D spring in Engine.All<SpringJoint2D>().Where(s => s.enabled && s.connectedBody != null))
                Turn(spring, dt);
            foreach (Rigidbody2D body in Engine.All<Rigidbody2D>().ToList())
            {
                // A body held by an enabled hinge gets no gravity and no movement of its own here,
                // while Unity's HingeJoint2D keeps simulating the body and only constrains it
                // about the anchor.
                if (Held(body)) continue;
                if (!body.isKinematic) body.velocity = body.velocity + gravity * (body.gravityScale * dt);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                if (!body.fixedAngle) body.transform.Rotate(0, 0, body.angularVelocity * dt);
            }
            foreach (HingeJoint2D hinge in Engine.All<HingeJoint2D>().Where(h => h.enabled && h.connectedBody != null).ToList())
            {
                Transform arm = hinge.transform, held = hinge.connectedBody.transform;
                double a = arm.eulerAngles.z * Math.PI / 180;
                Vector2 offset = new Vector2((float)(hinge.anchor.x * Math.Cos(a) - hinge.anchor.y * Math.Sin(a)),
                                             (float)(hinge.anchor.x * Math.Sin(a) + hinge.anchor.y * Math.Cos(a)));
                held.position = new Vector3(arm.position.x + offset.x, arm.position.y + offset.y, held.position.z);
                hinge.connectedBody.velocity = hinge.rigidbody2D != null ? hinge.rigidbody2D.velocity : Vector2.zero;
            }
            Contacts();
        }

        static void Turn(SpringJoint2D spring, float dt)
        {
            Transform t = spring.transform;
            if (spring.restAngle == null) spring.restAngle = t.eulerAngles.z;
            float target = spring.restAngle.Value, speed = 500f;
            if (spring.frequency >= 0.01f)
            {
                Vector2 d = spring.connectedBody.transform.position - t.position;
                target = (float)(Math.Atan2(-d.x, d.y) * 180 / Math.PI);
                speed = spring.frequency * 500f;
            }
            float diff = ((target - t.eulerAngles.z) % 360 + 540) % 360 - 180;
            float step = Math.Min(Math.Abs(diff), speed * dt);
            t.Rotate(0, 0, Math.Sign(diff) * step);
        }

        /// <summary>
        /// Overlaps only produce enter messages here: bodies are never pushed apart or slowed, and
        /// no stay or exit messages are sent, unlike Unity, which resolves non-trigger contacts and
        /// sends all three.
        /// </summary>
        static void Contacts()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<string> now = new HashSet<string>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.rigidbody2D == null && b.rigidbody2D == null)) continue;
                    if (ignoredLayers.Contains(a.gameObject.layer + ":" + b.gameObject.layer) || !a.Overlaps(b)) continue;
                    string key = a.GetHashCode() + "-" + b.GetHashCode();
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new[] { a, b });
                }
            touching = now;
            foreach (Collider2D[] pair in entered)
            {
                if (pair[0].IsDestroyed() || pair[1].IsDestroyed()) continue;
                if (pair[0].isTrigger || pair[1].isTrigger)
                {
                    Engine.Send(pair[0].gameObject, "OnTriggerEnter2D", pair[1]);
                    Engine.Send(pair[1].gameObject, "OnTriggerEnter2D", pair[0]);
                    continue;
                }
                Vector2 va = pair[0].rigidbody2D != null ? pair[0].rigidbody2D.velocity : Vector2.zero;
                Vector2 vb = pair[1].rigidbody2D != null ? pair[1].rigidbody2D.velocity : Vector2.zero;
                Engine.Send(pair[0].gameObject, "OnCollisionEnter2D", new Collision2D { collider = pair[1], relativeVelocity = vb - va });
                Engine.Send(pair[1].gameObject, "OnCollisionEnter2D", new Collision2D { collider = pair[0], relativeVelocity = va - vb });
            }
        }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Slab test of the ray against every active box collider; the nearest hit wins.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            // A ray that starts inside a box hits it at distance zero here, whereas Unity's
            // Raycast does not report colliders the ray starts inside. Boxes are also taken as
            // unrotated, and only the collider of the hit is filled in, not its point, normal or
            // distance.
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                Vector3 c = box.transform.position, s = box.transform.localScale;
                float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
                float[] lo = { c.x - box.size.x * s.x / 2, c.y - box.size.y * s.y / 2, c.z - box.size.z * s.z / 2 };
                float[] hi = { c.x + box.size.x * s.x / 2, c.y + box.size.y * s.y / 2, c.z + box.size.z * s.z / 2 };
                float near = 0, far = distance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
