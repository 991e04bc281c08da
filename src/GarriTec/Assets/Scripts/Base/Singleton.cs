/*
 * Lazily creates one shared T with its parameterless constructor on the first read of Instance,
 * then returns that same object.
 */
using UnityEngine;

public abstract class Singleton<T> where T : class, new()
{
    #region Component

    private static T _instance;

    protected Singleton() { }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }

    #endregion
}
