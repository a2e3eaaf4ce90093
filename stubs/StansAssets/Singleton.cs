// Stand-in for SA.Common.Pattern.Singleton<T> (Stan's Assets): Instance finds the live T or
// creates one on its own GameObject, kept across scene loads.
namespace SA.Common.Pattern
{
    using UnityEngine;

    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        static Singleton() { PlayerLoop.OnReset += () => _instance = null; }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
    }
}
