// Stand-in for UnityEngine.ScriptableObject and Resources (Unity engine): data assets. The start
// registers what Resources.Load finds by path, as Unity finds it in a Resources folder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            PlayerLoop.CallAwake(so);
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Makes an asset loadable by path; the start calls it for the game's Resources.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object a) ? a : null; }
        public static Object Load(string path, Type type) { Object a = Load(path); return a != null && type.IsInstanceOfType(a) ? a : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        internal static void Clear() { assets.Clear(); }
    }
}
