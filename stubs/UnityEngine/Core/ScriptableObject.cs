// Stand-in for Unity's UnityEngine.ScriptableObject: a plain data object made by CreateInstance.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = "";
            Cloner.FillSerialized(so);
            return so;
        }
    }
}
