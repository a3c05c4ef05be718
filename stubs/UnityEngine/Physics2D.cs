// Stand-in for the Unity engine: 2D physics types and geometric queries (the dynamics hook in at Engine.FixedStep).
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
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    /// <summary>A set of layers as a bit mask.</summary>
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    /// <summary>A 2D body. It stores what the scripts set; the simulation is a later addition.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField]
        RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField]
        float m_Mass = 1f;
        [SerializeField]
        float m_GravityScale = 1f;
        [SerializeField]
        float m_Drag;
        [SerializeField]
        float m_AngularDrag = 0.05f;
        [SerializeField]
        RigidbodyConstraints2D m_Constraints;
        [SerializeField]
        bool m_Simulated = true;

        Vector2 m_Velocity;
        float m_AngularVelocity;
        bool m_Sleeping;

        /// <summary>Force added since the last physics step (Force mode), for the simulation to use.</summary>
        internal Vector2 m_Force;

        /// <summary>Velocity change added since the last physics step (Impulse mode).</summary>
        internal Vector2 m_Impulse;

        public RigidbodyType2D bodyType
        {
            get => m_BodyType;
            set => m_BodyType = value;
        }

        public bool isKinematic
        {
            get => m_BodyType == RigidbodyType2D.Kinematic;
            set => m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public bool simulated
        {
            get => m_Simulated;
            set => m_Simulated = value;
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = value;
        }

        public float gravityScale
        {
            get => m_GravityScale;
            set => m_GravityScale = value;
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value;
        }

        public float angularDrag
        {
            get => m_AngularDrag;
            set => m_AngularDrag = value;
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
                m_Sleeping = false;
            }
        }

        public float angularVelocity
        {
            get => m_AngularVelocity;
            set => m_AngularVelocity = value;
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

        /// <summary>The transform's rotation about z, in degrees.</summary>
        public float rotation
        {
            get => transform.eulerAngles.z;
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                m_Impulse += force;
            }
            else
            {
                m_Force += force;
            }
            m_Sleeping = false;
        }

        public void MovePosition(Vector2 position) => this.position = position;

        public void MoveRotation(float angle) => rotation = angle;

        public bool IsSleeping() => m_Sleeping;
        public bool IsAwake() => !m_Sleeping;
        public void Sleep() => m_Sleeping = true;
        public void WakeUp() => m_Sleeping = false;
    }

    /// <summary>An axis-aligned 2D shape on the object: world size from lossyScale; rotation ignored.</summary>
    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        bool m_IsTrigger;
        [SerializeField]
        Vector2 m_Offset;

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        public Vector2 offset
        {
            get => m_Offset;
            set => m_Offset = value;
        }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);

        /// <summary>World center: position + offset scaled by lossyScale.</summary>
        internal Vector2 WorldCenter
        {
            get
            {
                Vector3 p = transform.position;
                Vector3 s = transform.lossyScale;
                return new Vector2(p.x + m_Offset.x * s.x, p.y + m_Offset.y * s.y);
            }
        }

        /// <summary>Enabled and on an active scene object.</summary>
        internal bool IsActive => enabled && !m_Destroyed && m_GameObject.IsLive;

        public abstract Bounds bounds { get; }

        public abstract bool OverlapPoint(Vector2 point);

        /// <summary>True when the two shapes overlap or touch (both enabled, collision not ignored).</summary>
        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || ReferenceEquals(collider, this) || !IsActive || !collider.IsActive)
            {
                return false;
            }
            return !Physics2D.GetIgnoreCollision(this, collider) && Physics2D.Overlaps(this, collider);
        }

        /// <summary>Fills results with the colliders overlapping this one; returns how many.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            int n = 0;
            foreach (Collider2D other in Physics2D.ActiveColliders())
            {
                if (n >= results.Length)
                {
                    break;
                }
                if (ReferenceEquals(other, this) || !contactFilter.Accepts(other) || !IsTouching(other))
                {
                    continue;
                }
                results[n++] = other;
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
                Vector2 c = WorldCenter;
                Vector3 p = transform.position;
                return new Bounds(new Vector3(c.x, c.y, p.z), new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, transform.position.z));
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField]
        float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        /// <summary>Radius in world units: scaled by the larger of |scale.x|, |scale.y|.</summary>
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                Vector2 c = WorldCenter;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2f * r, 2f * r, 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point) => (point - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius + 1e-6f;
    }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;

        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
    }

    /// <summary>What a collision message carries; filled in by the simulation.</summary>
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
        internal Vector2 m_RelativeVelocity;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
        public Rigidbody2D rigidbody => m_Collider == null ? null : m_Collider.attachedRigidbody;
        public Rigidbody2D otherRigidbody => m_OtherCollider == null ? null : m_OtherCollider.attachedRigidbody;
        public GameObject gameObject => m_Collider == null ? null : m_Collider.gameObject;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public Vector2 relativeVelocity => m_RelativeVelocity;
        public ContactPoint2D[] contacts => m_Contacts;
        public int contactCount => m_Contacts.Length;
        public ContactPoint2D GetContact(int index) => m_Contacts[index];
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        /// <summary>Accepts everything, triggers included.</summary>
        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = -1;
            return this;
        }

        public void SetLayerMask(LayerMask mask)
        {
            layerMask = mask;
            useLayerMask = true;
        }

        internal bool Accepts(Collider2D c) =>
            (useTriggers || !c.isTrigger) && (!useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0);
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal float m_Distance;
        internal float m_Fraction;

        public Collider2D collider => m_Collider;
        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
        public float distance => m_Distance;
        public float fraction => m_Fraction;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public Rigidbody2D rigidbody => m_Collider == null ? null : m_Collider.attachedRigidbody;

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }

    /// <summary>Scene queries over the colliders (geometry only: boxes axis-aligned, circles).</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        static readonly HashSet<(Collider2D, Collider2D)> s_Ignored = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState()
        {
            s_Ignored.Clear();
            gravity = new Vector2(0f, -9.81f);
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

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => IgnoreCollision(collider1, collider2, true);

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (collider1 is null || collider2 is null)
            {
                return;
            }
            if (ignore)
            {
                s_Ignored.Add((collider1, collider2));
                s_Ignored.Add((collider2, collider1));
            }
            else
            {
                s_Ignored.Remove((collider1, collider2));
                s_Ignored.Remove((collider2, collider1));
            }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => s_Ignored.Contains((collider1, collider2));

        /// <summary>The hit rule: among active colliders containing the point (triggers too), the smallest world z, then the latest created.</summary>
        internal static Collider2D PointerHit(Vector2 point) => Frontmost(point, DefaultRaycastLayers);

        static Collider2D Frontmost(Vector2 point, int layerMask)
        {
            Collider2D best = null;
            float bestZ = 0f;
            foreach (Collider2D c in ActiveColliders())
            {
                if (!InMask(c, layerMask) || !c.OverlapPoint(point))
                {
                    continue;
                }
                float z = c.transform.position.z;
                if (best == null || z <= bestZ)
                {
                    best = c;
                    bestZ = z;
                }
            }
            return best;
        }

        public static Collider2D OverlapPoint(Vector2 point) => Frontmost(point, DefaultRaycastLayers);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => Frontmost(point, layerMask);

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                if (InMask(c, layerMask) && c.OverlapPoint(point))
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                if (InMask(c, layerMask) && CircleOverlaps(c, point, radius))
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        static bool CircleOverlaps(Collider2D c, Vector2 center, float radius)
        {
            if (c is CircleCollider2D circle)
            {
                float r = circle.WorldRadius + radius;
                return (circle.WorldCenter - center).sqrMagnitude <= r * r + 1e-6f;
            }
            Bounds b = c.bounds;
            float dx = Math.Max(b.min.x - center.x, Math.Max(0f, center.x - b.max.x));
            float dy = Math.Max(b.min.y - center.y, Math.Max(0f, center.y - b.max.y));
            return dx * dx + dy * dy <= radius * radius + 1e-6f;
        }

        /// <summary>True when the two shapes overlap or touch.</summary>
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca)
            {
                return CircleOverlaps(b, ca.WorldCenter, ca.WorldRadius);
            }
            if (b is CircleCollider2D cb)
            {
                return CircleOverlaps(a, cb.WorldCenter, cb.WorldRadius);
            }
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        /// <summary>Every collider the ray meets (those containing the origin at distance 0), nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero)
            {
                return hits.ToArray();
            }
            foreach (Collider2D c in ActiveColliders())
            {
                if (!InMask(c, layerMask))
                {
                    continue;
                }
                if (RayHit(c, origin, dir, out float t, out Vector2 normal) && t <= distance)
                {
                    hits.Add(new RaycastHit2D
                    {
                        m_Collider = c,
                        m_Point = origin + dir * t,
                        m_Normal = normal,
                        m_Distance = t,
                        m_Fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f),
                    });
                }
            }
            hits.Sort((p, q) => p.m_Distance.CompareTo(q.m_Distance));
            return hits.ToArray();
        }

        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (c.OverlapPoint(o))
            {
                return true;
            }
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.WorldCenter;
                float r = circle.WorldRadius;
                float bq = Vector2.Dot(m, d);
                float cq = m.sqrMagnitude - r * r;
                float disc = bq * bq - cq;
                if (disc < 0f)
                {
                    return false;
                }
                t = -bq - (float)Math.Sqrt(disc);
                if (t < 0f)
                {
                    return false;
                }
                normal = (o + d * t - circle.WorldCenter).normalized;
                return true;
            }
            Bounds b = c.bounds;
            float tMin = 0f, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1f;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                    s = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = s;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            t = tMin;
            if (axis >= 0)
            {
                normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
            }
            return true;
        }
    }
}
