/*
 * Lazily resolves one instance of T. Instance returns the cached object, otherwise one found in
 * the scene, otherwise a new GameObject with T added. OnEnable claims the first component and
 * destroys later duplicates. OnDisable and OnDestroy clear the cache so the next access searches
 * again.
 */
using UnityEngine;

public class GameObjectSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance => GetInstance();

    /// <summary>
    /// Whether the singleton survives scene loads.
    /// </summary>
    protected virtual bool dontDestroyOnLoad => true;

    private static T GetInstance()
    {
        // Equals(null) also catches Unity objects that were destroyed while the C# reference still
        // exists.
        if (instance != null && !instance.Equals(null))
            return instance;

        instance = FindObjectOfType<T>();
        if (instance == null || instance.Equals(null))
        {
            var singletonObject = new GameObject("[" + typeof(T).Name + "] (Singleton)");
            instance = singletonObject.AddComponent<T>();
        }

        setupInstanceAsSingleton();
        return instance;
    }

    private static void setupInstanceAsSingleton()
    {
        // T must derive from GameObjectSingleton<T>; otherwise the cast yields null.
        if (((object)instance as GameObjectSingleton<T>).dontDestroyOnLoad)
        {
            // DontDestroyOnLoad only applies to root objects, so the instance is detached from its
            // parent first.
            instance.transform.SetParent(null);
            if (Application.isPlaying)
            {
                DontDestroyOnLoad(instance.gameObject);
            }
        }
    }

    protected virtual void OnEnable()
    {
        if (instance == null)
        {
            instance = GetComponent<T>();
            setupInstanceAsSingleton();
            return;
        }

        if (this != instance)
        {
            // Only the duplicate component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    protected virtual void OnDisable()
    {
        if (instance == this)
        {
            instance = default(T);
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = default(T);
        }
    }
}
