// Stand-in for the engine's Animator: no animation is played; parameters and the state last asked for
// are kept so that the game and the host can read them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        public bool IsName(string name) => m_name == name;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        [NonSerialized] private string m_state;
        public float speed = 1f;

        // Host API: the state last started with Play (null before any).
        public string CurrentState => m_state;

        public void SetBool(string name, bool value) { m_params[name] = value; }
        public bool GetBool(string name) => m_params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public float GetFloat(string name) => m_params.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetTrigger(string name) { m_params[name] = true; }
        public void ResetTrigger(string name) { m_params[name] = false; }
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity) { m_state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_name = m_state };
    }
}
