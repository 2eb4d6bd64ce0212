// Stand-in for the engine's MonoBehaviour: messages found by reflection (any access level) and called by
// the frame loop, coroutines (null, WaitForSeconds, WaitForEndOfFrame, nested ones) and Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal Messages m_msgs;
        internal bool m_awoken, m_enableSent, m_started;
        internal List<Coroutine> m_coroutines;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = this, m_routine = routine };
            (m_coroutines ??= new List<Coroutine>()).Add(c);
            EngineLoop.s_coroutines.Add(c);
            EngineLoop.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }

        public void StopCoroutine(IEnumerator routine)
        {
            if (m_coroutines == null) return;
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_routine == routine) c.Stop();
        }

        public void StopAllCoroutines()
        {
            if (m_coroutines == null) return;
            foreach (Coroutine c in m_coroutines.ToArray()) c.Stop();
            m_coroutines.Clear();
        }

        // Calls the named method (any access level, no parameters) after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            EngineLoop.s_invokes.Add(new EngineLoop.Invocation { owner = this, name = methodName, method = m, due = Time.s_time + time, frame = Time.frameCount });
        }

        public void CancelInvoke() => EngineLoop.s_invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineLoop.s_invokes.RemoveAll(i => i.owner == this && i.name == methodName);
        public bool IsInvoking(string methodName) => EngineLoop.s_invokes.Exists(i => i.owner == this && i.name == methodName);
    }

    // The engine messages one behaviour type answers, looked up once per type.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> s_cache = new Dictionary<Type, Messages>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnGUI, OnDrawGizmos;
        public readonly MethodInfo[] Trigger = new MethodInfo[3]; // Enter, Stay, Exit

        public static Messages For(Type type)
        {
            if (s_cache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake", 0), OnEnable = Find(type, "OnEnable", 0), Start = Find(type, "Start", 0),
                Update = Find(type, "Update", 0), LateUpdate = Find(type, "LateUpdate", 0), OnDisable = Find(type, "OnDisable", 0),
                OnDestroy = Find(type, "OnDestroy", 0), OnGUI = Find(type, "OnGUI", 0), OnDrawGizmos = Find(type, "OnDrawGizmos", 0),
            };
            // Any single-parameter method with this name is taken here, whatever the parameter's
            // type. Unity expects that parameter to be a Collider and reports a script error for
            // any other type.
            m.Trigger[0] = Find(type, "OnTriggerEnter", 1) ?? Find(type, "OnTriggerEnter", 0);
            m.Trigger[1] = Find(type, "OnTriggerStay", 1) ?? Find(type, "OnTriggerStay", 0);
            m.Trigger[2] = Find(type, "OnTriggerExit", 1) ?? Find(type, "OnTriggerExit", 0);
            return s_cache[type] = m;
        }

        // The most derived instance method of that name and parameter count, below the engine's own classes.
        public static MethodInfo Find(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == parameters) return mi;
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal int m_wakeFrame;          // not before this frame
        internal double m_wakeTime;        // not before this game time
        internal bool m_endOfFrame;        // in the end-of-frame pass
        internal Coroutine m_waitFor;      // until this one has finished
        internal List<Coroutine> m_waiters;

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines?.Remove(this);
        }
    }
}
