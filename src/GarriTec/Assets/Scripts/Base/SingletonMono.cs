/*
 * Caches the first scene object of type T that Instance finds, and searches again whenever the
 * cached reference is null or destroyed.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    #region Component

    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    #endregion

}
