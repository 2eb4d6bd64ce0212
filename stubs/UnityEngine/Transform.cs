// Stand-in for the engine's Transform (headless, no renderer): a hierarchy whose world position, rotation
// and scale compose through the parents (world values are cached until this transform or a parent moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which throws a UnityException for an index outside the children, GetChild in
    /// this stub passes the index straight to List&lt;T&gt;, so a bad index throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;
        private bool m_dirty = true;
        private Vector3 m_worldPosition;
        private Quaternion m_worldRotation;
        private Vector3 m_worldScale;
        internal int m_stamp;   // changes whenever the cached world values are recomputed

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set { m_localPosition = value; Invalidate(); } }
        public Quaternion localRotation { get => m_localRotation; set { m_localRotation = value; Invalidate(); } }
        public Vector3 localScale { get => m_localScale; set { m_localScale = value; Invalidate(); } }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get { Refresh(); return m_worldPosition; }
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get { Refresh(); return m_worldRotation; }
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { Refresh(); return m_worldScale; } }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        private void Invalidate()
        {
            if (m_dirty) return; // a dirty transform's children are dirty already
            m_dirty = true;
            foreach (Transform c in m_children) c.Invalidate();
        }

        private void Refresh()
        {
            if (!m_dirty) return;
            if (m_parent == null)
            {
                m_worldPosition = m_localPosition; m_worldRotation = m_localRotation; m_worldScale = m_localScale;
            }
            else
            {
                m_parent.Refresh();
                m_worldPosition = m_parent.TransformPoint(m_localPosition);
                m_worldRotation = m_parent.m_worldRotation * m_localRotation;
                m_worldScale = Vector3.Scale(m_parent.m_worldScale, m_localScale);
            }
            m_dirty = false;
            m_stamp++;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? q : m_parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(m_localRotation) * (q - m_localPosition);
            return new Vector3(Div(q.x, m_localScale.x), Div(q.y, m_localScale.y), Div(q.z, m_localScale.z));
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this) { Debug.LogError("SetParent: '" + p.name + "' is a child of '" + name + "'"); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = m_gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else EngineLoop.s_roots.Remove(m_gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (!m_gameObject.m_template && !m_gameObject.m_destroyed) EngineLoop.s_roots.Add(m_gameObject);
            m_dirty = false;
            Invalidate();
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = m_gameObject.activeInHierarchy;
            if (nowActive != wasActive) EngineLoop.SetTreeActive(m_gameObject, nowActive);
        }

        // Links under a parent without moving, scene bookkeeping or messages (building prefabs and copies).
        internal void AttachRaw(Transform p)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else EngineLoop.s_roots.Remove(m_gameObject);
            m_parent = p;
            p.m_children.Add(this);
            m_dirty = false;
            Invalidate();
        }

        internal void DetachFromParent()
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else EngineLoop.s_roots.Remove(m_gameObject);
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];

        // "a/b/c" relative to this transform; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.m_gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);
    }
}
