using UnityEngine;

/// <summary>
/// A scene singleton: Instance finds the one in the loaded scenes, or makes one on a new object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}

// The studio's namespace, which Pip_QuestController and Pip_QuestItemPuzzle import.
namespace Selmelin
{
}
