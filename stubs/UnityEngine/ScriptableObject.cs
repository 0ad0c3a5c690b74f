// Stand-in for UnityEngine.ScriptableObject: a data asset outside the scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineLoop.SendMessageTo(so, "Awake");
            EngineLoop.SendMessageTo(so, "OnEnable");
            return so;
        }
    }
}
