// Stand-in for the Unity engine: plain 2D physics (axis-aligned boxes, bodies stepped at Engine.FixedStep, contact messages) and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    /// <summary>A set of layers as a bit mask.</summary>
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }

    /// <summary>A 2D body of mass 1. Dynamic: gravity, forces, pushed out of solid colliders; Kinematic: moves by velocity
    /// and MovePosition only; Static: does not move. Position and rotation are the transform's.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField]
        RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField]
        float m_GravityScale = 1f;
        [SerializeField]
        RigidbodyConstraints2D m_Constraints;

        // For the step: the force added since the last one (adds force * dt to the velocity), where MovePosition puts
        // the body, and how long it has barely moved (sleeping after Physics2D.TimeToSleep).
        internal Vector2 m_Velocity, m_Force;
        internal Vector2? m_MoveTo;
        internal float m_StillTime;

        /// <summary>Becoming Static stops the body, as in Unity.</summary>
        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    m_Velocity = Vector2.zero;
                }
                m_StillTime = 0f;
            }
        }

        public bool isKinematic
        {
            get => m_BodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public float gravityScale
        {
            get => m_GravityScale;
            set => m_GravityScale = value;
        }

        public RigidbodyConstraints2D constraints
        {
            get => m_Constraints;
            set => m_Constraints = value;
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set
            {
                m_Velocity = value;
                m_StillTime = 0f;
            }
        }

        /// <summary>The transform's world position (x, y).</summary>
        public Vector2 position
        {
            get => transform.position;
            set
            {
                Vector3 p = transform.position;
                transform.position = new Vector3(value.x, value.y, p.z);
            }
        }

        /// <summary>The transform's rotation about z, in degrees within (-180, 180].</summary>
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z % 360f;
                return z > 180f ? z - 360f : z <= -180f ? z + 360f : z;
            }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void AddForce(Vector2 force)
        {
            m_Force += force;
            m_StillTime = 0f;
        }

        /// <summary>Moves the body there in the next physics step.</summary>
        public void MovePosition(Vector2 position)
        {
            m_MoveTo = position;
            m_StillTime = 0f;
        }

        public void MoveRotation(float angle) => rotation = angle;

        public bool IsSleeping() => m_StillTime >= Physics2D.TimeToSleep;

        /// <summary>True when the constraints freeze the position on that axis (0 = x, 1 = y).</summary>
        internal bool Frozen(int axis) => ((int)m_Constraints & (1 << axis)) != 0;
    }

    /// <summary>An axis-aligned 2D shape on the object: world size from lossyScale; rotation ignored.</summary>
    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        bool m_IsTrigger;

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        internal bool IsActive => enabled && !m_Destroyed && m_GameObject.IsLive;

        /// <summary>The Rigidbody2D on this object or the nearest parent; null for a static collider.</summary>
        internal Rigidbody2D AttachedBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D body = t.m_GameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }

        public abstract bool OverlapPoint(Vector2 point);

        /// <summary>True when the two shapes overlap or touch (both enabled, collision not ignored).</summary>
        public bool IsTouching(Collider2D collider)
        {
            return collider != null && !ReferenceEquals(collider, this) && IsActive && collider.IsActive
                && !Physics2D.GetIgnoreCollision(this, collider) && Physics2D.Overlaps(this, collider);
        }

        /// <summary>Fills results with the colliders overlapping this one; returns how many.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int n = 0;
            foreach (Collider2D other in Physics2D.ActiveColliders())
            {
                if (n < results.Length && contactFilter.Accepts(other) && IsTouching(other))
                {
                    results[n++] = other;
                }
            }
            return n;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, transform.position.z));
    }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point;

        public Vector2 point => m_Point;
    }

    /// <summary>What OnCollisionEnter2D/Exit2D receive: the other collider and one contact point (the middle of the overlap).</summary>
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;

        public Collider2D collider => m_Collider;
        public GameObject gameObject => m_Collider == null ? null : m_Collider.gameObject;
        public ContactPoint2D[] contacts => m_Contacts;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;

        /// <summary>Accepts everything, triggers included.</summary>
        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            return this;
        }

        internal bool Accepts(Collider2D c) => useTriggers || !c.isTrigger;
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal float m_Distance;

        public Collider2D collider => m_Collider;
    }

    /// <summary>
    /// Each Engine.FixedStep moves the bodies (Dynamic ones pushed out of solid colliders along the shallower axis, losing
    /// their speed into them, with friction on horizontal surfaces), then sends enter/exit messages for the pairs that began
    /// or stopped touching. A pair is two colliders of different bodies, not ignored: a trigger pair when either is a trigger
    /// and a body is not Static, a collision pair when a body is Dynamic. Also the scene queries.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Shapes this close touch; a body slower than SleepSpeed for TimeToSleep sleeps; MaxMove is the longest move
        // between two pushes out, so that fast bodies don't pass through thin colliders.
        internal const float ContactOffset = 0.01f, TimeToSleep = 0.5f;
        const float SleepSpeed = 0.05f, Friction = 0.4f, MaxMove = 0.1f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> s_Ignored = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The touching pairs of the last step, by instance ids.</summary>
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> s_Contacts =
            new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        static Physics2D()
        {
            Engine.FixedStep += Simulate;
        }

        internal static void ResetState()
        {
            s_Ignored.Clear();
            s_Contacts.Clear();
            gravity = new Vector2(0f, -9.81f);
        }

        static void Simulate()
        {
            List<Collider2D> colliders = new List<Collider2D>(ActiveColliders());
            Rigidbody2D[] bodies = new Rigidbody2D[colliders.Count];
            for (int i = 0; i < bodies.Length; i++)
            {
                bodies[i] = colliders[i].AttachedBody;
            }
            foreach (Rigidbody2D body in Engine.LiveComponents<Rigidbody2D>())
            {
                Move(body, Engine.FixedTime, colliders, bodies);
            }
            UpdateContacts(colliders, bodies);
        }

        static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            Vector2 force = body.m_Force;
            Vector2? moveTo = body.m_MoveTo;
            body.m_Force = Vector2.zero;
            body.m_MoveTo = null;
            if (body.bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
            Vector2 v = body.m_Velocity;
            if (dynamic)
            {
                v += (gravity * body.gravityScale + force) * dt;
            }
            body.m_Velocity = new Vector2(body.Frozen(0) ? 0f : v.x, body.Frozen(1) ? 0f : v.y);
            int steps = moveTo.HasValue ? 1 : Math.Clamp((int)Math.Ceiling(body.m_Velocity.magnitude * dt / MaxMove), 1, 10);
            for (int s = 0; s < steps; s++)
            {
                body.position = moveTo ?? body.position + body.m_Velocity * (dt / steps);
                if (dynamic)
                {
                    PushOut(body, colliders, bodies);
                }
            }
            body.m_StillTime = body.m_Velocity.magnitude < SleepSpeed ? body.m_StillTime + dt : 0f;
        }

        /// <summary>Pushes the body's solid colliders out of the other solid colliders (a few passes).</summary>
        static void PushOut(Rigidbody2D body, List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            for (int pass = 0; pass < 4; pass++)
            {
                bool pushed = false;
                for (int i = 0; i < colliders.Count; i++)
                {
                    if (!ReferenceEquals(bodies[i], body) || colliders[i].isTrigger)
                    {
                        continue;
                    }
                    for (int j = 0; j < colliders.Count; j++)
                    {
                        if (!ReferenceEquals(bodies[j], body) && !colliders[j].isTrigger && !GetIgnoreCollision(colliders[i], colliders[j]))
                        {
                            pushed |= Separate(body, colliders[i], bodies[j], colliders[j]);
                        }
                    }
                }
                if (!pushed)
                {
                    return;
                }
            }
        }

        /// <summary>Separates two overlapping shapes along the shallower axis and removes the speed of a into b.</summary>
        static bool Separate(Rigidbody2D a, Collider2D ca, Rigidbody2D b, Collider2D cb)
        {
            Bounds x = ca.bounds, y = cb.bounds;
            float ox = Math.Min(x.max.x, y.max.x) - Math.Max(x.min.x, y.min.x);
            float oy = Math.Min(x.max.y, y.max.y) - Math.Max(x.min.y, y.min.y);
            // Within ContactOffset the shapes touch: the speed into each other goes, as Unity's solver takes it in the
            // step that the contact begins, before OnCollisionEnter2D.
            if (ox <= -ContactOffset || oy <= -ContactOffset || Math.Max(ox, oy) <= 0f)
            {
                return false;
            }
            int axis = ox < oy ? 0 : 1;
            bool moveA = !a.Frozen(axis);
            bool moveB = b != null && b.bodyType == RigidbodyType2D.Dynamic && !b.Frozen(axis);
            if (!moveA && !moveB)
            {
                return false;
            }
            // Two Dynamic bodies share a sideways push; on top of each other, the upper one moves.
            Vector2 n = Vector2.zero;
            n[axis] = x.center[axis] >= y.center[axis] ? 1f : -1f;
            float shareA = !moveB ? 1f : !moveA ? 0f : axis == 0 ? 0.5f : n.y > 0f ? 1f : 0f;
            float depth = Math.Max(axis == 0 ? ox : oy, 0f);
            a.position += n * (depth * shareA);
            if (moveB)
            {
                b.position -= n * (depth * (1f - shareA));
            }
            Vector2 relative = a.m_Velocity - (b == null ? Vector2.zero : b.m_Velocity);
            float into = relative[axis] * n[axis];
            if (into < 0f)
            {
                Vector2 dv = n * -into;
                if (axis == 1)
                {
                    float slide = relative.x;
                    dv.x = -Math.Sign(slide) * Math.Min(Math.Abs(slide), -into * Friction);
                }
                a.m_Velocity += dv * shareA;
                if (moveB)
                {
                    b.m_Velocity -= dv * (1f - shareA);
                }
            }
            return depth > 0f;
        }

        static void UpdateContacts(List<Collider2D> colliders, Rigidbody2D[] bodies)
        {
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody2D ra = bodies[i];
                for (int j = 0; ra != null && j < colliders.Count; j++)
                {
                    Rigidbody2D rb = bodies[j];
                    if (ReferenceEquals(ra, rb) || rb != null && j < i)
                    {
                        continue;
                    }
                    Collider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool counts = trigger
                        ? ra.bodyType != RigidbodyType2D.Static || rb != null && rb.bodyType != RigidbodyType2D.Static
                        : ra.bodyType == RigidbodyType2D.Dynamic || rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
                    if (counts && !GetIgnoreCollision(a, b) && Overlaps(a, b))
                    {
                        now[(a.m_InstanceId, b.m_InstanceId)] = (a, b, trigger);
                    }
                }
            }
            var before = s_Contacts;
            s_Contacts = now;
            foreach (var pair in before)
            {
                if (!now.ContainsKey(pair.Key))
                {
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
                }
            }
            foreach (var pair in now)
            {
                if (!before.ContainsKey(pair.Key))
                {
                    Notify(pair.Value, pair.Value.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                }
            }
        }

        static void Notify((Collider2D a, Collider2D b, bool trigger) pair, string message)
        {
            Bounds x = pair.a.bounds, y = pair.b.bounds;
            Vector2 lo = new Vector2(Math.Max(x.min.x, y.min.x), Math.Max(x.min.y, y.min.y));
            Vector2 hi = new Vector2(Math.Min(x.max.x, y.max.x), Math.Min(x.max.y, y.max.y));
            ContactPoint2D[] contacts = { new ContactPoint2D { m_Point = (lo + hi) * 0.5f } };
            Send(pair.a, pair.trigger ? pair.b : (object)new Collision2D { m_Collider = pair.b, m_Contacts = contacts }, message);
            Send(pair.b, pair.trigger ? pair.a : (object)new Collision2D { m_Collider = pair.a, m_Contacts = contacts }, message);
        }

        /// <summary>Sends the message to the collider's object and, for a child collider, to its body's object too.</summary>
        static void Send(Collider2D self, object arg, string message)
        {
            GameObject go = self.m_GameObject;
            if (go.IsLive)
            {
                Engine.SendToObject(go, message, arg);
            }
            Rigidbody2D body = self.AttachedBody;
            if (body != null && !ReferenceEquals(body.m_GameObject, go) && body.m_GameObject.IsLive)
            {
                Engine.SendToObject(body.m_GameObject, message, arg);
            }
        }

        /// <summary>Enabled colliders on active scene objects, creation order.</summary>
        internal static IEnumerable<Collider2D> ActiveColliders()
        {
            foreach (Collider2D c in Engine.LiveComponents<Collider2D>())
            {
                if (c.enabled)
                {
                    yield return c;
                }
            }
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            s_Ignored.Add((collider1, collider2));
            s_Ignored.Add((collider2, collider1));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => s_Ignored.Contains((collider1, collider2));

        /// <summary>The hit rule: among active colliders containing the point (triggers too), the smallest world z, then the latest created.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (Collider2D c in ActiveColliders())
            {
                if (c.OverlapPoint(point) && (best == null || c.transform.position.z <= best.transform.position.z))
                {
                    best = c;
                }
            }
            return best;
        }

        /// <summary>The colliders within radius of the point; every object is on layer 0 (Default).</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0f, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0f, point.y - b.max.y));
                if ((layerMask & 1) != 0 && dx * dx + dy * dy <= radius * radius + 1e-6f)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        /// <summary>True when the two shapes overlap or are within ContactOffset of each other.</summary>
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            Bounds x = a.bounds, y = b.bounds;
            const float d = ContactOffset;
            return x.min.x <= y.max.x + d && x.max.x >= y.min.x - d && x.min.y <= y.max.y + d && x.max.y >= y.min.y - d;
        }

        /// <summary>Every collider the ray meets within distance (those containing the origin at 0), nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in ActiveColliders())
            {
                // Slab test: the ray is inside the box between tMin and tMax on both axes.
                Bounds b = c.bounds;
                float tMin = 0f, tMax = distance;
                for (int i = 0; i < 2 && tMin <= tMax; i++)
                {
                    if (Math.Abs(d[i]) < 1e-12f)
                    {
                        tMax = origin[i] < b.min[i] || origin[i] > b.max[i] ? -1f : tMax;
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                }
                if (d != Vector2.zero && tMin <= tMax)
                {
                    hits.Add(new RaycastHit2D { m_Collider = c, m_Distance = tMin });
                }
            }
            hits.Sort((p, q) => p.m_Distance.CompareTo(q.m_Distance));
            return hits.ToArray();
        }
    }
}
