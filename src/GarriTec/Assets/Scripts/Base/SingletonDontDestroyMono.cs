/*
 * Keeps one scene-persistent component of type T. Reading Instance finds an existing T in the
 * scene when nothing is cached. Awake registers the first copy and keeps it across scene loads,
 * while any later copy with a different instance ID destroys its own GameObject at once.
 */
using UnityEngine;

public class SingletonDontDestroyMono<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Component

    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    #endregion

    #region Unity Method

    protected virtual void Awake()
    {
        InitSingleton();
    }

    #endregion

    #region CustomMethod

    private void InitSingleton()
    {
        if (instance != null && instance.GetInstanceID() != GetInstanceID())
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this as T;
        DontDestroyOnLoad(this.gameObject);
    }

    #endregion
}
