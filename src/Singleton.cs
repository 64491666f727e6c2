/*
 * Generic MonoBehaviour singleton. instance returns the cached object; failing that, it finds one
 * in the scene; failing that, it instantiates the prefab at the Resources path given by
 * PrefabAttribute on T. Awake removes duplicate components and marks the surviving one's
 * GameObject to persist across scene loads. PrefabAttribute is the class-level attribute that
 * supplies that path.
 */
using UnityEngine;

//-------------------------------
// モノビヘイビアー継承型 Singleton
//-------------------------------
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance_;
    public static T instance
    {
        get
        {
            // Unity's overloaded null check treats a destroyed object as null, so a destroyed
            // instance is looked up again.
            if (Singleton<T>.instance_ != null)
            {
                return Singleton<T>.instance_;
            }

            Singleton<T>.instance_ = FindObjectOfType<T>();
            if (Singleton<T>.instance_ != null)
            {
                return Singleton<T>.instance_;
            }

            PrefabAttribute attribute = System.Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute)) as PrefabAttribute;
            if (attribute == null || string.IsNullOrEmpty(attribute.Path))
            {
                Debug.LogError("PrefabAttributeのpathが空か、設定されていない \"" + typeof(T) + "\"");
                // Without a path there is nothing to load, so callers receive null after the error
                // is logged.
                return null;
            }

            GameObject prefab = Resources.Load<GameObject>(attribute.Path);
            if (!prefab)
            {
                Debug.LogError("Prefabが存在しない \"" + typeof(T) + "\"");
                return null;
            }

            GameObject obj = Instantiate(prefab);
            T component = obj.GetComponent<T>();
            Singleton<T>.instance_ = component;

            return component;
        }
    }

    void Awake()
    {
        // Reading instance here may itself resolve to this component. A second copy compares
        // unequal, and only its component is destroyed, not its GameObject.
        if (this != Singleton<T>.instance)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
}

[System.AttributeUsage(System.AttributeTargets.Class)]
public class PrefabAttribute : System.Attribute
{
    public readonly string Path;

    public PrefabAttribute(string path)
    {
        this.Path = path;
    }
    public PrefabAttribute()
    {
        this.Path = null;
    }
}
