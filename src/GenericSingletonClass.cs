using UnityEngine;

/// <summary>
/// A singleton that lives across scene loads: the first one awake is kept, and a second copy that
/// wakes up later removes itself.
/// </summary>
public class GenericSingletonClass<T> : Singleton<T> where T : MonoBehaviour
{
    public virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
