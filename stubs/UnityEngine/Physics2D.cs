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
        FreezePositionX = 1,
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    /// <summary>A set of layers as a bit mask.</summary>
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
    }

    /// <summary>A 2D body. It stores what the scripts set; the simulation is a later addition.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField]
        RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        [SerializeField]
        float m_GravityScale = 1f;
        [SerializeField]
        RigidbodyConstraints2D m_Constraints;

        Vector2 m_Velocity;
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
                m_Sleeping = false;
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

        public void AddForce(Vector2 force)
        {
            m_Force += force;
            m_Sleeping = false;
        }

        public void MovePosition(Vector2 position) => this.position = position;

        public void MoveRotation(float angle) => rotation = angle;

        public bool IsSleeping() => m_Sleeping;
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
                return new Bounds(transform.position, new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point) => bounds.Contains(new Vector3(point.x, point.y, transform.position.z));
    }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;

        public Vector2 point => m_Point;
    }

    /// <summary>What a collision message carries; filled in by the simulation.</summary>
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
        internal Vector2 m_RelativeVelocity;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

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

    /// <summary>Scene queries over the colliders (geometry only: boxes axis-aligned).</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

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

        /// <summary>Every object is on layer 0 (Default).</summary>
        static bool InMask(int layerMask) => (layerMask & 1) != 0;

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 is null || collider2 is null)
            {
                return;
            }
            s_Ignored.Add((collider1, collider2));
            s_Ignored.Add((collider2, collider1));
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
                if (!InMask(layerMask) || !c.OverlapPoint(point))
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

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in ActiveColliders())
            {
                if (InMask(layerMask) && CircleOverlaps(c, point, radius))
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        static bool CircleOverlaps(Collider2D c, Vector2 center, float radius)
        {
            Bounds b = c.bounds;
            float dx = Math.Max(b.min.x - center.x, Math.Max(0f, center.x - b.max.x));
            float dy = Math.Max(b.min.y - center.y, Math.Max(0f, center.y - b.max.y));
            return dx * dx + dy * dy <= radius * radius + 1e-6f;
        }

        /// <summary>True when the two shapes overlap or touch.</summary>
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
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
                if (!InMask(layerMask))
                {
                    continue;
                }
                if (RayHit(c, origin, dir, out float t) && t <= distance)
                {
                    hits.Add(new RaycastHit2D
                    {
                        m_Collider = c,
                        m_Distance = t,
                    });
                }
            }
            hits.Sort((p, q) => p.m_Distance.CompareTo(q.m_Distance));
            return hits.ToArray();
        }

        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t)
        {
            t = 0f;
            if (c.OverlapPoint(o))
            {
                return true;
            }
            Bounds b = c.bounds;
            float tMin = 0f, tMax = float.PositiveInfinity;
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
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            t = tMin;
            return true;
        }
    }
}
