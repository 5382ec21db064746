// Engine stand-in (UnityEngine): plain 2D physics. Bodies move by velocity and gravity, box colliders overlap
// and send trigger and collision messages, a moving body is kept out of solid colliders, rolls or is slowed when it
// rests on one, and is held by its hinge joint.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1, mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime / mass;
        public void AddRelativeForce(Vector2 force) => AddForce(transform.rotation * (Vector3)force);
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime / Inertia() * Mathf.Rad2Deg;

        /// <summary>Moment of inertia of the body's collider box, or its mass when it has none.</summary>
        internal float Inertia()
        {
            Collider2D c = GetComponentInChildren<Collider2D>();
            if (c == null) return mass;
            Rect box = c.Bounds();
            return mass * (box.width * box.width + box.height * box.height) / 12;
        }

        /// <summary>Rolls without slipping on what it rests on: speed and spin become one; angular drag then slows the roll.</summary>
        internal void Roll()
        {
            float r = GetComponentInChildren<Collider2D>().Bounds().height / 2, k = Inertia() / (mass * r * r);
            velocity.x = (velocity.x - k * r * angularVelocity / Mathf.Rad2Deg) / (1 + k);
            angularVelocity = -velocity.x / r * Mathf.Rad2Deg;
        }

        internal void Move(float dt)
        {
            // A kinematic body is not moved at all here, whereas Unity still moves a kinematic
            // Rigidbody2D by its velocity.
            if (isKinematic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            velocity *= 1 / (1 + drag * dt);
            angularVelocity *= 1 / (1 + angularDrag * dt);
            Vector3 p = transform.position;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) == 0) p.x += velocity.x * dt; else velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) == 0) p.y += velocity.y * dt; else velocity.y = 0;
            transform.position = p;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0)
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Size => Vector2.one;

        internal Rect Bounds()
        {
            // The box stays axis-aligned and ignores the transform's rotation, whereas Unity's
            // BoxCollider2D turns with its object.
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(offset);
            float w = Mathf.Abs(Size.x * s.x), h = Mathf.Abs(Size.y * s.y);
            return new Rect(c.x - w / 2, c.y - h / 2, w, h);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        /// <summary>
        /// Holds only the other collider; Unity's Collision2D also gives contact points and
        /// relative velocity.
        /// </summary>
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Transform transform => collider.transform;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        bool m_Started;
        Vector2 m_Anchor;
        float m_Length;

        /// <summary>Pulls the two ends back to the distance they had when the joint started; their speeds along the link become one.</summary>
        internal void Hold()
        {
            // The joint works from the two bodies' positions alone, with none of the anchors,
            // limits or motor that Unity's HingeJoint2D has.
            Rigidbody2D a = GetComponent<Rigidbody2D>(), b = connectedBody;
            if (!m_Started)
            {
                m_Started = true;
                m_Anchor = transform.position;
                m_Length = b != null ? ((Vector2)(transform.position - b.transform.position)).magnitude : 0;
            }
            bool aFree = a != null && !a.isKinematic, bFree = b != null && !b.isKinematic;
            Vector2 d = (Vector2)transform.position - (b != null ? (Vector2)b.transform.position : m_Anchor);
            if (!aFree && !bFree || d.magnitude < 1e-6f) return;
            Vector2 n = d / d.magnitude;
            float share = !bFree ? 1 : !aFree ? 0 : b.mass / (a.mass + b.mass), stretch = d.magnitude - m_Length;
            float va = aFree ? a.velocity.x * n.x + a.velocity.y * n.y : 0, vb = bFree ? b.velocity.x * n.x + b.velocity.y * n.y : 0;
            float v = aFree && bFree ? (a.mass * va + b.mass * vb) / (a.mass + b.mass) : 0;
            if (aFree) { a.transform.position -= (Vector3)(n * stretch * share); a.velocity += n * (v - va); }
            if (bFree) { b.transform.position += (Vector3)(n * stretch * (1 - share)); b.velocity += n * (v - vb); }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> s_Ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> s_Touching = new Dictionary<(Collider2D, Collider2D), bool>();
        const float Contact = 0.01f;

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { s_Ignored.Add((a, b)); s_Ignored.Add((b, a)); }
            else { s_Ignored.Remove((a, b)); s_Ignored.Remove((b, a)); }
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Move(dt);
            foreach (HingeJoint2D joint in Object.FindObjectsOfType<HingeJoint2D>()) if (joint.enabled) joint.Hold();

            List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var body2 = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var resting = new HashSet<Rigidbody2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D c = colliders[i];
                Rigidbody2D rb = body2[c];
                if (c.isTrigger || rb == null || rb.isKinematic) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider2D wall = colliders[j];
                    Rigidbody2D other = body2[wall];
                    if (wall.isTrigger || other == rb || s_Ignored.Contains((c, wall))) continue;
                    if (other == null || other.isKinematic) PushOut(c, rb, wall, null, resting);
                    else if (j > i) PushOut(c, rb, wall, other, resting);
                }
            }
            foreach (Rigidbody2D rb in resting)
            {
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) == 0) rb.Roll();
                else rb.velocity.x -= System.Math.Sign(rb.velocity.x) * System.Math.Min(System.Math.Abs(rb.velocity.x), 0.4f * gravity.magnitude * rb.gravityScale * dt);
            }

            var bounds = colliders.ToDictionary(c => c, c => c.Bounds());
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (body2[a] == null && body2[b] == null || body2[a] == body2[b] || s_Ignored.Contains((a, b))) continue;
                    Rect ra = bounds[a], rb = bounds[b];
                    if (ra.xMin > rb.xMax + Contact || rb.xMin > ra.xMax + Contact || ra.yMin > rb.yMax + Contact || rb.yMin > ra.yMax + Contact) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var pair in now)
            {
                bool entered = !s_Touching.TryGetValue(pair.Key, out bool wasTrigger) || wasTrigger != pair.Value;
                Tell(pair.Key.Item1, pair.Key.Item2, pair.Value, entered ? "Enter2D" : "Stay2D");
            }
            foreach (var pair in s_Touching)
                if (!now.TryGetValue(pair.Key, out bool isTrigger) || isTrigger != pair.Value)
                    Tell(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
            s_Touching.Clear();
            foreach (var pair in now) s_Touching[pair.Key] = pair.Value;
        }

        static void Tell(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            if (a.m_Destroyed || b.m_Destroyed || phase != "Exit2D" && !(Live(a) && Live(b))) return;
            if (trigger)
            {
                EngineLoop.Send(a.gameObject, "OnTrigger" + phase, b);
                EngineLoop.Send(b.gameObject, "OnTrigger" + phase, a);
            }
            else if (phase != "Stay2D")
            {
                // Solid contacts send only Enter2D and Exit2D; Unity also sends OnCollisionStay2D
                // on each step that they touch.
                EngineLoop.Send(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                EngineLoop.Send(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
            }
        }

        /// <summary>A collider turned off, deactivated or destroyed by an earlier message of this step hears no more enters or stays.</summary>
        static bool Live(Collider2D c)
        {
            if (!c.enabled || !c.gameObject.activeInHierarchy) return false;
            foreach (var d in EngineLoop.s_Destroys)
                if (d.time <= Time.time + 1e-4f)
                    for (Transform t = c.transform; !(t is null); t = t.parent)
                        if (ReferenceEquals(d.obj, c) || ReferenceEquals(d.obj, t.gameObject)) return false;
            return true;
        }

        /// <summary>
        /// Moves the body out of the wall along the shorter overlap, losing its speed on that axis; with another dynamic
        /// body, both move in inverse proportion to their masses and take their shared speed. A body pushed up rests.
        /// </summary>
        static void PushOut(Collider2D c, Rigidbody2D rb, Collider2D wall, Rigidbody2D other, HashSet<Rigidbody2D> resting)
        {
            Rect a = c.Bounds(), w = wall.Bounds();
            float dx = System.Math.Min(a.xMax, w.xMax) - System.Math.Max(a.xMin, w.xMin);
            float dy = System.Math.Min(a.yMax, w.yMax) - System.Math.Max(a.yMin, w.yMin);
            if (dx <= 0 || dy <= 0) return;
            float share = other == null ? 1 : other.mass / (rb.mass + other.mass);
            Vector2 move, v = rb.velocity, ov = other == null ? Vector2.zero : other.velocity;
            float Shared(float mine, float its) => other == null ? 0 : (rb.mass * mine + other.mass * its) / (rb.mass + other.mass);
            if (dx < dy)
            {
                move = new Vector2(a.xMin + a.width / 2 < w.xMin + w.width / 2 ? -dx : dx, 0);
                v.x = ov.x = Shared(v.x, ov.x);
            }
            else
            {
                move = new Vector2(0, a.yMin + a.height / 2 < w.yMin + w.height / 2 ? -dy : dy);
                v.y = ov.y = Shared(v.y, ov.y);
                if (move.y > 0) resting.Add(rb); else if (other != null) resting.Add(other);
            }
            rb.transform.position += (Vector3)(move * share);
            rb.velocity = v;
            if (other == null) return;
            other.transform.position -= (Vector3)(move * (1 - share));
            other.velocity = ov;
        }
    }
}
