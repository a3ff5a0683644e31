using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Instance finds the scene's one when first asked, and makes one
/// on a new GameObject when the scene has none.
/// </summary>
public class GenericSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a newly loaded scene is searched
            // again.
            if (!instance)
            {
                instance = FindObjectOfType<T>();
                if (!instance)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
