using UnityEngine;

/// <summary>
/// A component the scene holds one of. Instance is that component, found in the scene or made on
/// first use; Awake records it and calls onAwake, which subclasses override.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    protected void Awake()
    {
        instance = this as T;
        onAwake();
    }

    protected virtual void onAwake()
    {
    }
}
