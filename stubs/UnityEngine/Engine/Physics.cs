// Stand-in for Unity's colliders and physics queries (own code, not the engine's): box, sphere and
// capsule colliders (a mesh collider counts as its box bounds) turned into world-space shapes, with
// ray, sphere-sweep and overlap queries computed against the enabled colliders of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
    }

    // A collider's shape in world space: kind 1 = oriented box, 2 = sphere, 3 = capsule (segment a-b).
    internal struct PhysShape
    {
        public int kind;
        public Vector3 c, ax, ay, az, half, a, b;
        public float r;

        public Vector3 Closest(Vector3 p)
        {
            if (kind == 1)
            {
                Vector3 d = p - c;
                float x = Mathf.Clamp(Vector3.Dot(d, ax), -half.x, half.x);
                float y = Mathf.Clamp(Vector3.Dot(d, ay), -half.y, half.y);
                float z = Mathf.Clamp(Vector3.Dot(d, az), -half.z, half.z);
                return c + ax * x + ay * y + az * z;
            }
            Vector3 s = kind == 2 ? c : OnSegment(p, a, b);
            Vector3 off = p - s;
            float m = off.magnitude;
            return m <= r ? p : s + off * (r / m);
        }

        public float Distance(Vector3 p) { return (Closest(p) - p).magnitude; }

        public Bounds Bounds()
        {
            if (kind == 1)
            {
                Vector3 e = Abs(ax) * half.x + Abs(ay) * half.y + Abs(az) * half.z;
                return new Bounds(c, e * 2f);
            }
            if (kind == 2) return new Bounds(c, Vector3.one * (2f * r));
            var bb = new Bounds(a, Vector3.one * (2f * r));
            bb.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
            return bb;
        }

        public static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

        // First entry of the ray (o + d t, d unit) into the shape grown by 'grow'; false when the
        // origin starts inside or the ray misses. Box growth is not handled here (see Physics.Sweep).
        public bool RayEnter(Vector3 o, Vector3 d, float grow, out float t)
        {
            t = 0f;
            if (kind == 1) return RayBox(o, d, out t);
            if (kind == 2) return RaySphere(o, d, c, r + grow, out t);
            return RayCapsule(o, d, a, b, r + grow, out t);
        }

        bool RayBox(Vector3 o, Vector3 d, out float t)
        {
            t = 0f;
            Vector3 lo = new Vector3(Vector3.Dot(o - c, ax), Vector3.Dot(o - c, ay), Vector3.Dot(o - c, az));
            Vector3 ld = new Vector3(Vector3.Dot(d, ax), Vector3.Dot(d, ay), Vector3.Dot(d, az));
            if (Mathf.Abs(lo.x) <= half.x && Mathf.Abs(lo.y) <= half.y && Mathf.Abs(lo.z) <= half.z) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-9f)
                {
                    if (Mathf.Abs(lo[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - lo[i]) / ld[i], t2 = (half[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            t = tmin;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 d, Vector3 center, float radius, out float t)
        {
            t = 0f;
            Vector3 m = o - center;
            float cc = Vector3.Dot(m, m) - radius * radius;
            if (cc <= 0f) return false;
            float bb = Vector3.Dot(m, d);
            if (bb > 0f) return false;
            float disc = bb * bb - cc;
            if (disc < 0f) return false;
            t = -bb - Mathf.Sqrt(disc);
            return true;
        }

        static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float radius, out float t)
        {
            t = 0f;
            if ((o - OnSegment(o, a, b)).sqrMagnitude <= radius * radius) return false;
            bool hit = false;
            float best = float.PositiveInfinity, s;
            if (RaySphere(o, d, a, radius, out s) && s < best) { best = s; hit = true; }
            if (RaySphere(o, d, b, radius, out s) && s < best) { best = s; hit = true; }
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 > 1e-12f)
            {
                Vector3 axis = ab / Mathf.Sqrt(len2);
                Vector3 m = o - a;
                Vector3 dp = d - axis * Vector3.Dot(d, axis), mp = m - axis * Vector3.Dot(m, axis);
                float qa = Vector3.Dot(dp, dp), qb = Vector3.Dot(dp, mp), qc = Vector3.Dot(mp, mp) - radius * radius;
                float disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    s = (-qb - Mathf.Sqrt(disc)) / qa;
                    float along = Vector3.Dot(o + d * s - a, axis);
                    if (s >= 0f && along >= 0f && along * along <= len2 && s < best) { best = s; hit = true; }
                }
            }
            if (hit) t = best;
            return hit;
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// Computed even when the collider is disabled or its object is inactive, unlike Unity,
        /// which gives an empty box then; a plain Collider gives a zero-size box at the transform's
        /// position.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                PhysShape s;
                return GetShape(out s) ? s.Bounds() : new Bounds(transform.position, Vector3.zero);
            }
        }

        // A plain Collider (a blank placeholder) has no shape and is never hit.
        internal virtual bool GetShape(out PhysShape s) { s = default(PhysShape); return false; }

        internal bool Queryable
        {
            get { return this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        internal static PhysShape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Quaternion q = t.rotation;
            return new PhysShape
            {
                kind = 1,
                c = t.TransformPoint(center),
                ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward,
                half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f
            };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool GetShape(out PhysShape s) { s = Box(transform, center, size); return true; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool GetShape(out PhysShape s)
        {
            Vector3 sc = transform.lossyScale;
            float k = Mathf.Max(Mathf.Abs(sc.x), Mathf.Max(Mathf.Abs(sc.y), Mathf.Abs(sc.z)));
            s = new PhysShape { kind = 2, c = transform.TransformPoint(center), r = Mathf.Abs(radius) * k };
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // The axis of the capsule: 0 = x, 1 = y, 2 = z.
        public int direction = 1;

        internal override bool GetShape(out PhysShape s)
        {
            Vector3 sc = transform.lossyScale;
            int dir = Mathf.Clamp(direction, 0, 2);
            float along = Mathf.Abs(sc[dir]);
            float across = Mathf.Max(Mathf.Abs(sc[(dir + 1) % 3]), Mathf.Abs(sc[(dir + 2) % 3]));
            float r = Mathf.Abs(radius) * across;
            float halfLine = Mathf.Max(Mathf.Abs(height) * along * 0.5f, r) - r;
            Vector3 unit = Vector3.zero;
            unit[dir] = 1f;
            Vector3 axis = transform.rotation * unit;
            Vector3 c = transform.TransformPoint(center);
            s = new PhysShape { kind = 3, c = c, a = c - axis * halfLine, b = c + axis * halfLine, r = r };
            return true;
        }
    }

    // No triangles here: a mesh collider is the box of its mesh's bounds (a unit box without a mesh).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool GetShape(out PhysShape s)
        {
            // A MeshCollider with no mesh acts as a unit box here and can be hit, unlike Unity,
            // where a mesh collider without a mesh has no shape.
            Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            s = Box(transform, b.center, b.size);
            return true;
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;
        internal Vector2 m_UV;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        /// <summary>
        /// Never set by these queries, so it is always zero in this stub, while Unity gives the hit
        /// triangle's UV for a mesh collider.
        /// </summary>
        public Vector2 textureCoord { get { return m_UV; } }

        // The rigidbody's transform when the collider has one, else the collider's own.
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        const float Inf = float.PositiveInfinity;

        // Enabled colliders of active objects in the layer mask, in creation order.
        static List<Collider> Candidates(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.Queryable && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            return list;
        }

        internal static bool RayAgainst(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            PhysShape s;
            float len = direction.magnitude, t;
            if (len < 1e-9f || c == null || !c.GetShape(out s)) return false;
            Vector3 d = direction / len;
            if (!s.RayEnter(origin, d, 0f, out t) || t > maxDistance) return false;
            Vector3 p = origin + d * t;
            hit = MakeHit(c, s, p, p, t);
            return true;
        }

        // Moves a sphere of the radius from the origin; true at the first touch within maxDistance.
        // A sphere that starts touching the collider gives distance 0 (startOverlap).
        static bool Sweep(Collider c, Vector3 o, Vector3 d, float radius, float maxDistance, out RaycastHit hit, out bool startOverlap)
        {
            hit = default(RaycastHit);
            startOverlap = false;
            PhysShape s;
            if (!c.GetShape(out s)) return false;
            if (s.Distance(o) <= radius)
            {
                startOverlap = true;
                Vector3 q = s.Closest(o);
                // For a sphere that starts touching, this stub reports the closest surface point
                // and a normal toward the origin, with distance 0. Unity's SphereCastAll instead
                // gives the zero vector as the point and a normal opposite to the sweep direction.
                hit = MakeHit(c, s, q, o, 0f);
                return true;
            }
            float t;
            if (s.kind != 1)
            {
                if (!s.RayEnter(o, d, radius, out t)) return false;
            }
            else
            {
                // Sphere tracing against the box, inside the span where the ray meets its bounding sphere.
                float t0, t1;
                if (!Span(o, d, s.c, s.half.magnitude + radius, out t0, out t1)) return false;
                t = Mathf.Max(t0, 0f);
                bool touched = false;
                // A box hit is reported only if the trace comes within 1e-4 of the surface inside
                // 200 steps, so its distance is approximate, where Unity's sweep is exact.
                for (int i = 0; i < 200 && t <= t1 && t <= maxDistance; i++)
                {
                    float gap = s.Distance(o + d * t) - radius;
                    if (gap < 1e-4f) { touched = true; break; }
                    t += gap;
                }
                if (!touched) return false;
            }
            if (t > maxDistance) return false;
            Vector3 centre = o + d * t;
            hit = MakeHit(c, s, s.Closest(centre), centre, t);
            return true;
        }

        static bool Span(Vector3 o, Vector3 d, Vector3 c, float r, out float t0, out float t1)
        {
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), disc = b * b - (Vector3.Dot(m, m) - r * r);
            t0 = t1 = 0f;
            if (disc < 0f) return false;
            float q = Mathf.Sqrt(disc);
            t0 = -b - q;
            t1 = -b + q;
            return t1 >= 0f;
        }

        static RaycastHit MakeHit(Collider c, PhysShape s, Vector3 point, Vector3 from, float distance)
        {
            Vector3 n = from - point;
            if (n.sqrMagnitude < 1e-12f)
            {
                // The query point is on the surface: take the box face or the outward direction.
                if (s.kind == 1)
                {
                    Vector3 l = point - s.c;
                    float x = Vector3.Dot(l, s.ax) / Mathf.Max(s.half.x, 1e-6f), y = Vector3.Dot(l, s.ay) / Mathf.Max(s.half.y, 1e-6f), z = Vector3.Dot(l, s.az) / Mathf.Max(s.half.z, 1e-6f);
                    if (Mathf.Abs(x) >= Mathf.Abs(y) && Mathf.Abs(x) >= Mathf.Abs(z)) n = s.ax * Mathf.Sign(x);
                    else if (Mathf.Abs(y) >= Mathf.Abs(z)) n = s.ay * Mathf.Sign(y);
                    else n = s.az * Mathf.Sign(z);
                }
                else n = point - (s.kind == 2 ? s.c : PhysShape.OnSegment(point, s.a, s.b));
            }
            return new RaycastHit { m_Point = point, m_Normal = n.normalized, m_Distance = distance, m_Collider = c };
        }

        static RaycastHit[] All(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool sweep)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-9f) return hits.ToArray();
            Vector3 d = direction / len;
            foreach (Collider c in Candidates(layerMask))
            {
                RaycastHit h;
                bool overlap;
                if (sweep ? Sweep(c, origin, d, radius, maxDistance, out h, out overlap) : RayAgainst(c, origin, d, maxDistance, out h))
                    hits.Add(h);
            }
            // Sorted by distance here, so hits[0] is the nearest; Unity's RaycastAll and
            // SphereCastAll give no set order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool First(RaycastHit[] hits, out RaycastHit hit)
        {
            hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(origin, direction, out h, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            return First(All(origin, direction, 0f, maxDistance, layerMask, false), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            return All(ray.origin, ray.direction, 0f, maxDistance, layerMask, false);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            return All(origin, direction, 0f, maxDistance, layerMask, false);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Linecast(start, end, out h, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
        }

        // A single sphere cast skips colliders the sphere already overlaps at its start.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (len < 1e-9f) return false;
            Vector3 d = direction / len;
            bool found = false;
            foreach (Collider c in Candidates(layerMask))
            {
                RaycastHit h;
                bool overlap;
                if (Sweep(c, origin, d, radius, maxDistance, out h, out overlap) && !overlap && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return SphereCast(ray.origin, radius, ray.direction, out h, maxDistance, layerMask);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Inf, int layerMask = DefaultRaycastLayers)
        {
            return All(origin, direction, radius, maxDistance, layerMask, true);
        }

        // Colliders touching or inside the sphere, triggers included.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
            {
                PhysShape s;
                if (c.GetShape(out s) && s.Distance(position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
