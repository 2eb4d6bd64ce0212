// Stand-in for the engine's GameObject: components, activeness, layer/tag, Find by name among live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_template;           // a Resources prefab or a copy under construction: not in the scene
        internal bool m_dontDestroyOnLoad;
        /// <summary>
        /// This is a plain field with no range check, whereas the engine accepts only layers 0 to
        /// 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// This field takes any string, whereas the engine throws when it is given a tag that is
        /// not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object", false) { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            m_template = template;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!template) EngineLoop.s_roots.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_template && !m_destroyed && ActiveInTree;

        // Active through its parents, whether or not it is in the scene (used for searches in prefabs too).
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (activeInHierarchy != was) EngineLoop.SetTreeActive(this, !was);
        }

        internal void SetLive()
        {
            m_template = false;
            if (m_transform.m_parent == null && !EngineLoop.s_roots.Contains(this)) EngineLoop.s_roots.Add(this);
            foreach (Transform c in m_transform.m_children) c.m_gameObject.SetLive();
        }

        public T AddComponent<T>() where T : Component => (T)EngineLoop.AddComponent(this, typeof(T), true);
        public Component AddComponent(Type componentType) => EngineLoop.AddComponent(this, componentType, true);

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t && !c.m_destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components)
                if (c is T t && !c.m_destroyed) list.Add(t);
            return list.ToArray();
        }

        // Depth first, this object first; only objects active in the hierarchy unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !ActiveInTree) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform c in m_transform.m_children)
            {
                found = c.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !ActiveInTree) return;
            foreach (Component c in m_components)
                if (c is T t && !c.m_destroyed) list.Add(t);
            foreach (Transform c in m_transform.m_children) c.m_gameObject.CollectInChildren(list, includeInactive);
        }

        /// <summary>
        /// Parents are searched whether or not they are active, whereas the engine's call without
        /// includeInactive returns components only from active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // Finds an active object by name (or by "a/b" path, "/a/b" from a root) among the live scene objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            bool rooted = name.StartsWith("/");
            foreach (GameObject root in EngineLoop.s_roots)
            {
                GameObject found = FindIn(root, parts, rooted);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] parts, bool rooted)
        {
            if (go.m_destroyed || !go.m_activeSelf) return null;
            if (go.name == parts[parts.Length - 1])
            {
                Transform t = go.m_transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.m_parent; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            foreach (Transform c in go.m_transform.m_children)
            {
                GameObject found = FindIn(c.m_gameObject, parts, rooted);
                if (found != null) return found;
            }
            return null;
        }
    }
}
