// Stand-in for the engine's ScriptableObject: a data object outside the scene (Awake and OnEnable on creation).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineLoop.Call(so, Messages.Find(type, "Awake", 0));
            EngineLoop.Call(so, Messages.Find(type, "OnEnable", 0));
            return so;
        }
    }
}
