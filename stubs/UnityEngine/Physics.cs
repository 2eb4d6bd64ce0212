// Stand-in for the engine's physics: box colliders as oriented boxes (transform position, rotation and lossy
// scale times size, around center), raycasts against them, and trigger messages. No dynamics: a Rigidbody
// only marks which colliders take part in trigger pairs (gravity and velocity are not simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Rigidbody attachedRigidbody => m_gameObject.GetComponentInParent<Rigidbody>();

        // World box: center, axes, half extents, bounding radius (recomputed when the transform moved).
        [NonSerialized] internal Vector3 m_center;
        [NonSerialized] internal readonly Vector3[] m_axes = new Vector3[3];
        [NonSerialized] internal readonly float[] m_half = new float[3];
        [NonSerialized] internal float m_radius;
        [NonSerialized] internal int m_stamp = -1;
        [NonSerialized] internal Rigidbody m_rb;

        internal override void OnAttached() { Physics.s_colliders.Add(this); }
        internal bool Valid => m_Enabled && !m_destroyed && m_gameObject.activeInHierarchy;
        /// <summary>
        /// Only BoxCollider overrides this, so any other collider keeps an empty box at the world
        /// origin for raycasts and trigger overlaps in this stub, unlike the engine, where each
        /// collider shape has its own geometry.
        /// </summary>
        internal virtual void UpdateBox() { }

        // Slab test; the engine's raycasts do not hit a box that the ray starts inside.
        internal bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            UpdateBox();
            Vector3 p = origin - m_center;
            float along = Vector3.Dot(p, dir);
            if ((p - dir * along).sqrMagnitude > m_radius * m_radius) return false;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(m_axes[i], p), f = Vector3.Dot(m_axes[i], dir), h = m_half[i];
                if (Math.Abs(e) > h) inside = false;
                if (Math.Abs(f) < 1e-9f) { if (Math.Abs(e) > h) return false; continue; }
                float t1 = (-h - e) / f, t2 = (h - e) / f;
                Vector3 n = m_axes[i] * (f > 0 ? -1f : 1f);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; normal = n; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (inside || tMin < 0f || tMin > maxDistance) return false;
            distance = tMin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get => m_Center; set { m_Center = value; m_stamp = -1; } }
        public Vector3 size { get => m_Size; set { m_Size = value; m_stamp = -1; } }

        internal override void UpdateBox()
        {
            Transform t = transform;
            Vector3 ls = t.lossyScale;
            if (m_stamp == t.m_stamp && m_stamp != -1) return;
            Quaternion r = t.rotation;
            m_center = t.position + r * Vector3.Scale(ls, m_Center);
            m_axes[0] = r * Vector3.right; m_axes[1] = r * Vector3.up; m_axes[2] = r * Vector3.forward;
            m_half[0] = Math.Abs(ls.x * m_Size.x) * 0.5f; m_half[1] = Math.Abs(ls.y * m_Size.y) * 0.5f; m_half[2] = Math.Abs(ls.z * m_Size.z) * 0.5f;
            m_radius = (float)Math.Sqrt(m_half[0] * m_half[0] + m_half[1] * m_half[1] + m_half[2] * m_half[2]);
            m_stamp = t.m_stamp;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;

        internal override void OnAttached() { Physics.s_bodies.Add(this); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly List<Collider> s_colliders = new List<Collider>();
        private static Dictionary<long, KeyValuePair<Collider, Collider>> s_pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        private static Dictionary<long, KeyValuePair<Collider, Collider>> s_next = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        private static readonly List<Collider> s_valid = new List<Collider>(), s_moving = new List<Collider>();
        private static readonly float[,] R = new float[3, 3], AR = new float[3, 3];
        private static readonly float[] T = new float[3];

        /// <summary>
        /// Neither overload takes a QueryTriggerInteraction argument, and trigger colliders are
        /// always hit, as under the engine's default setting that lets queries hit triggers.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in s_colliders)
            {
                if (((1 << c.m_gameObject.layer) & layerMask) == 0 || !c.Valid) continue;
                if (c.Raycast(origin, dir, best, out float d, out Vector3 n))
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
                }
            }
            return found;
        }

        // Trigger pairs: at least one collider is a trigger and at least one has a Rigidbody (on it or a parent).
        // Colliders under the same Rigidbody never pair. Exit also comes when a collider is disabled,
        // deactivated or destroyed (then only the other side hears it).
        internal static void Step()
        {
            s_valid.Clear();
            s_moving.Clear();
            foreach (Collider c in s_colliders)
                if (c.Valid) { c.UpdateBox(); c.m_rb = null; s_valid.Add(c); }
            foreach (Rigidbody rb in s_bodies)
                if (!rb.m_destroyed && rb.m_gameObject.activeInHierarchy) CollectBody(rb, rb.transform);
            s_next.Clear();
            foreach (Collider a in s_moving)
            {
                foreach (Collider b in s_valid)
                {
                    if (ReferenceEquals(a, b) || ReferenceEquals(a.m_rb, b.m_rb) || !(a.isTrigger || b.isTrigger)) continue;
                    if (b.m_rb != null && b.GetInstanceID() < a.GetInstanceID()) continue; // that pair is found from b
                    if (Overlap(a, b)) s_next[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            }
            var prev = s_pairs;
            s_pairs = s_next;
            s_next = prev;
            var exits = new List<KeyValuePair<Collider, Collider>>();
            foreach (var kv in prev) if (!s_pairs.ContainsKey(kv.Key)) exits.Add(kv.Value);
            var current = new List<KeyValuePair<long, KeyValuePair<Collider, Collider>>>(s_pairs);
            foreach (var pair in exits) Send(pair.Key, pair.Value, 2);
            foreach (var kv in current) Send(kv.Value.Key, kv.Value.Value, prev.ContainsKey(kv.Key) ? 1 : 0);
        }

        // The colliders of a Rigidbody: on its object and below, down to another Rigidbody.
        private static void CollectBody(Rigidbody rb, Transform t)
        {
            foreach (Component c in t.m_gameObject.m_components)
                if (c is Rigidbody other && other != rb && !other.m_destroyed) return;
            foreach (Component c in t.m_gameObject.m_components)
                if (c is Collider col && col.Valid) { col.m_rb = rb; s_moving.Add(col); }
            foreach (Transform child in t.m_children) if (child.m_gameObject.m_activeSelf) CollectBody(rb, child);
        }

        private static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int s = x; x = y; y = s; }
            return ((long)x << 32) | (uint)y;
        }

        // Messages go to the behaviours on each collider's object, and on its Rigidbody's object if that differs.
        private static void Send(Collider a, Collider b, int kind)
        {
            Deliver(a, b, kind);
            Deliver(b, a, kind);
        }

        private static void Deliver(Collider self, Collider other, int kind)
        {
            Deliver(self.m_gameObject, other, kind);
            if (self.m_rb != null && self.m_rb.m_gameObject != self.m_gameObject) Deliver(self.m_rb.m_gameObject, other, kind);
        }

        private static void Deliver(GameObject go, Collider other, int kind)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_msgs.Trigger[kind] != null) EngineLoop.Call(mb, mb.m_msgs.Trigger[kind], other);
        }

        internal static void Forget(Collider c)
        {
            List<long> gone = null;
            foreach (var kv in s_pairs)
                if (kv.Value.Key == c || kv.Value.Value == c) (gone ??= new List<long>()).Add(kv.Key);
            if (gone == null) return;
            foreach (long key in gone)
            {
                var pair = s_pairs[key];
                s_pairs.Remove(key);
                if (pair.Key == c) Deliver(pair.Value, c, 2); else Deliver(pair.Key, c, 2);
            }
        }

        internal static void RemoveDestroyed()
        {
            s_colliders.RemoveAll(c => c.m_destroyed);
            s_bodies.RemoveAll(b => b.m_destroyed);
        }

        internal static void Reset()
        {
            s_colliders.Clear();
            s_bodies.Clear();
            s_pairs.Clear();
            s_next.Clear();
        }

        // Separating axis test of two oriented boxes (Ericson, Real-Time Collision Detection 4.4.1).
        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = b.m_center - a.m_center;
            float rr = a.m_radius + b.m_radius;
            if (d.sqrMagnitude > rr * rr) return false;
            const float eps = 1e-6f;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    R[i, j] = Vector3.Dot(a.m_axes[i], b.m_axes[j]);
                    AR[i, j] = Math.Abs(R[i, j]) + eps;
                }
            float[] ea = a.m_half, eb = b.m_half;
            float[] t = T;
            for (int i = 0; i < 3; i++) t[i] = Vector3.Dot(d, a.m_axes[i]);
            for (int i = 0; i < 3; i++)
                if (Math.Abs(t[i]) > ea[i] + eb[0] * AR[i, 0] + eb[1] * AR[i, 1] + eb[2] * AR[i, 2]) return false;
            for (int j = 0; j < 3; j++)
                if (Math.Abs(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j]) > ea[0] * AR[0, j] + ea[1] * AR[1, j] + ea[2] * AR[2, j] + eb[j]) return false;
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
                for (int j = 0; j < 3; j++)
                {
                    int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    float ra = ea[i1] * AR[i2, j] + ea[i2] * AR[i1, j];
                    float rb = eb[j1] * AR[i, j2] + eb[j2] * AR[i, j1];
                    if (Math.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]) > ra + rb) return false;
                }
            }
            return true;
        }
    }
}
