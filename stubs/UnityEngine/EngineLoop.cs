// Stand-in for the engine's player loop, driven by the host: one Step() is one frame.
// Order: Start (once, before the first Update) -> Update -> coroutines & Invoke -> LateUpdate ->
// end-of-frame coroutines -> OnGUI -> audio time -> physics triggers -> pending Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public int frame;
        }

        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_update = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_lateUpdate = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_gui = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_invokes = new List<Invocation>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> s_timedDestroy = new List<KeyValuePair<Object, double>>();
        private static bool s_inFrame, s_endOfFramePass, s_anyDestroyed;
        private const double TimeEpsilon = 1e-6;

        // Exceptions thrown by scripts during engine calls; the engine logs them and carries on.
        public static readonly List<Exception> ScriptExceptions = new List<Exception>();

        public static List<GameObject> RootObjects() => s_roots.FindAll(g => !g.m_destroyed);

        public static void Step()
        {
            s_inFrame = true;
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            Run(s_update, m => m.Update);
            RunCoroutines(false);
            RunInvokes();
            Run(s_lateUpdate, m => m.LateUpdate);
            // End-of-frame coroutines resume here, before OnGUI; in the engine WaitForEndOfFrame
            // resumes only after every camera and the GUI have rendered.
            s_endOfFramePass = true;
            RunCoroutines(true);
            s_endOfFramePass = false;
            // OnGUI runs once per frame here, inside one layout pass; the engine calls it several
            // times a frame, once for each GUI event such as Layout and Repaint.
            GUILayout.BeginPass();
            Run(s_gui, m => m.OnGUI);
            GUILayout.EndPass();
            AudioSource.AdvanceAll(Time.deltaTime);
            // Physics, trigger messages included, is stepped once per frame near the end; the
            // engine runs physics on a fixed timestep before Update, and this loop calls no
            // FixedUpdate.
            Physics.Step();
            ProcessDestroys();
            Input.EndFrame();
            s_inFrame = false;
        }

        // Editor-only in the engine; here the host may ask for one pass that fills Gizmos.Recorded.
        public static void DrawGizmos()
        {
            Gizmos.Recorded.Clear();
            foreach (MonoBehaviour mb in AllAwake())
                if (mb.isActiveAndEnabled && mb.m_msgs.OnDrawGizmos != null) Call(mb, mb.m_msgs.OnDrawGizmos);
        }

        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray()) DestroyNow(go);
            s_roots.Clear(); s_update.Clear(); s_lateUpdate.Clear(); s_gui.Clear(); s_pendingStart.Clear();
            s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear(); s_timedDestroy.Clear();
            ScriptExceptions.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            AudioSource.s_all.Clear();
            Camera.s_all.Clear();
            Resources.Reset();
            Gizmos.Recorded.Clear();
            GUILayout.Recorded.Clear();
            RenderSettings.Reset();
            Application.isQuitRequested = false;
            Application.lastOpenedURL = null;
        }

        private static IEnumerable<MonoBehaviour> AllAwake()
        {
            var all = new List<MonoBehaviour>();
            foreach (GameObject root in s_roots.ToArray()) Collect(root, all);
            return all;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> all)
        {
            foreach (Component c in go.m_components) if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) all.Add(mb);
            foreach (Transform t in go.m_transform.m_children) Collect(t.m_gameObject, all);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ScriptExceptions.Add(e);
            Debug.LogException(e);
        }

        private static readonly Dictionary<MethodInfo, int> s_paramCounts = new Dictionary<MethodInfo, int>();

        internal static void Call(object target, MethodInfo m, object arg = null)
        {
            if (m == null) return;
            if (!s_paramCounts.TryGetValue(m, out int count)) s_paramCounts[m] = count = m.GetParameters().Length;
            // Any message that returns an IEnumerator is started as a coroutine here, Awake and
            // Update included; the engine accepts coroutines for Start and some event messages but
            // refuses them for Awake and Update.
            object result;
            try { result = m.Invoke(target, count == 0 ? null : new[] { arg }); }
            catch (Exception e) { Report(e); return; }
            // Start may be a coroutine, as in the engine.
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // ---- components and activeness ----

        internal static Component AddComponent(GameObject go, Type type, bool messages)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: '" + type + "' is not a component type");
            if (messages)
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (req != null && go.GetComponent(req) == null) AddComponent(go, req, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb) mb.m_msgs = Messages.For(type);
            c.OnAttached();
            if (messages && go.activeInHierarchy) ActivateComponent(c, go);
            return c;
        }

        private static void ActivateComponent(Component c, GameObject go)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_awoken) Awaken(mb);
                if (mb.enabled && !mb.m_enableSent && !mb.m_destroyed && go.activeInHierarchy) { mb.m_enableSent = true; Call(mb, mb.m_msgs.OnEnable); }
            }
            else if (c is Behaviour b && b.enabled) b.OnEngineActive(true);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            mb.m_awoken = true;
            Messages m = mb.m_msgs;
            if (m.Update != null) s_update.Add(mb);
            if (m.LateUpdate != null) s_lateUpdate.Add(mb);
            if (m.OnGUI != null) s_gui.Add(mb);
            s_pendingStart.Add(mb);
            Call(mb, m.Awake);
        }

        // go's activeInHierarchy has just become 'active' (or go is being destroyed): walk it and its
        // children that are active themselves.
        internal static void SetTreeActive(GameObject go, bool active, bool destroying = false)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!destroying && go.activeInHierarchy != active) return; // a message changed it again
                if (c.m_destroyed) continue;
                if (active) ActivateComponent(c, go);
                else if (c is MonoBehaviour mb)
                {
                    if (mb.m_enableSent) { mb.m_enableSent = false; Call(mb, mb.m_msgs.OnDisable); }
                    mb.StopAllCoroutines();
                }
                else if (c is Behaviour b && b.enabled) b.OnEngineActive(false);
            }
            foreach (Transform t in go.m_transform.m_children.ToArray())
                if (t.m_gameObject.m_activeSelf && t.m_parent == go.m_transform) SetTreeActive(t.m_gameObject, active, destroying);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb)
            {
                if (!mb.m_awoken) return;
                if (enabled && !mb.m_enableSent) { mb.m_enableSent = true; Call(mb, mb.m_msgs.OnEnable); }
                else if (!enabled && mb.m_enableSent) { mb.m_enableSent = false; Call(mb, mb.m_msgs.OnDisable); }
            }
            else b.OnEngineActive(enabled);
        }

        // ---- the frame ----

        private static void RunStarts()
        {
            for (int pass = 0; pass < 32 && s_pendingStart.Count > 0; pass++)
            {
                List<MonoBehaviour> batch = s_pendingStart;
                s_pendingStart = new List<MonoBehaviour>();
                bool any = false;
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_destroyed || mb.m_started) continue;
                    if (!mb.isActiveAndEnabled) { s_pendingStart.Add(mb); continue; }
                    mb.m_started = true;
                    any = true;
                    Call(mb, mb.m_msgs.Start);
                }
                if (!any) break;
            }
        }

        private static void Run(List<MonoBehaviour> list, Func<Messages, MethodInfo> message)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = list[i];
                if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled) Call(mb, message(mb.m_msgs));
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            int n = s_coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_coroutines[i];
                if (c.m_done || c.m_waitFor != null || c.m_endOfFrame != endOfFrame || Time.frameCount < c.m_wakeFrame) continue;
                if (Time.s_time + TimeEpsilon < c.m_wakeTime) continue;
                if (c.m_owner.m_destroyed) { c.m_done = true; continue; }
                Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void Advance(Coroutine c)
        {
            if (c.m_done) return;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (c.m_done) return; // stopped from inside
            if (!more) { Finish(c); return; }
            object y = c.m_routine.Current;
            c.m_endOfFrame = false;
            c.m_waitFor = null;
            c.m_wakeTime = 0;
            c.m_wakeFrame = Time.frameCount + 1;
            // Any other yielded value, null included, resumes on the next frame; in the engine
            // some yield objects, such as WaitForFixedUpdate or an AsyncOperation, wait for their
            // own event instead.
            switch (y)
            {
                case WaitForSeconds w:
                    c.m_wakeTime = Time.s_time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.m_endOfFrame = true;
                    if (s_inFrame && !s_endOfFramePass) c.m_wakeFrame = Time.frameCount;
                    break;
                case Coroutine inner:
                    Wait(c, inner);
                    break;
                case System.Collections.IEnumerator nested:
                    Wait(c, c.m_owner.StartCoroutine(nested));
                    break;
            }
        }

        private static void Wait(Coroutine c, Coroutine inner)
        {
            if (inner == null || inner.m_done) return; // finished already: go on next frame
            c.m_waitFor = inner;
            (inner.m_waiters ??= new List<Coroutine>()).Add(c);
        }

        private static void Finish(Coroutine c)
        {
            c.Stop();
            if (c.m_waiters == null) return;
            foreach (Coroutine w in c.m_waiters)
                if (!w.m_done && w.m_waitFor == c) { w.m_waitFor = null; Advance(w); }
        }

        private static void RunInvokes()
        {
            if (s_invokes.Count == 0) return;
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (inv.frame >= Time.frameCount || Time.s_time + TimeEpsilon < inv.due) continue;
                s_invokes.Remove(inv);
                if (!inv.owner.m_destroyed) Call(inv.owner, inv.method);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) s_timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
            else if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        private static void ProcessDestroys()
        {
            for (int i = s_timedDestroy.Count - 1; i >= 0; i--)
                if (s_timedDestroy[i].Value <= Time.s_time + TimeEpsilon) { QueueDestroy(s_timedDestroy[i].Key, 0f); s_timedDestroy.RemoveAt(i); }
            while (s_destroyQueue.Count > 0)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (!s_anyDestroyed) return;
            s_anyDestroyed = false;
            Predicate<MonoBehaviour> dead = mb => mb.m_destroyed;
            s_update.RemoveAll(dead); s_lateUpdate.RemoveAll(dead); s_gui.RemoveAll(dead); s_pendingStart.RemoveAll(dead);
            s_invokes.RemoveAll(i => i.owner.m_destroyed);
            Physics.RemoveDestroyed();
            AudioSource.s_all.RemoveAll(a => a.m_destroyed);
            Camera.s_all.RemoveAll(c => c.m_destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            s_anyDestroyed = true;
            if (obj is GameObject go)
            {
                ForEachComponent(go, c => { if (c is Collider col) Physics.Forget(col); });
                if (go.activeInHierarchy) SetTreeActive(go, false, true);
                ForEachComponent(go, c => { if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Call(mb, mb.m_msgs.OnDestroy); });
                go.m_transform.DetachFromParent();
                MarkDestroyed(go);
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject '" + t.name + "' instead.");
            }
            else if (obj is Component c)
            {
                if (c is Collider col) Physics.Forget(col);
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_enableSent) { mb.m_enableSent = false; Call(mb, mb.m_msgs.OnDisable); }
                    mb.StopAllCoroutines();
                    if (mb.m_awoken) Call(mb, mb.m_msgs.OnDestroy);
                }
                else if (c is Behaviour b && b.isActiveAndEnabled) b.OnEngineActive(false);
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }

        private static void ForEachComponent(GameObject go, Action<Component> action)
        {
            foreach (Component c in go.m_components.ToArray()) action(c);
            foreach (Transform t in go.m_transform.m_children.ToArray()) ForEachComponent(t.m_gameObject, action);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform t in go.m_transform.m_children) MarkDestroyed(t.m_gameObject);
        }
    }
}
