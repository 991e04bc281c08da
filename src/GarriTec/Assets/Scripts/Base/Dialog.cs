using UnityEngine;

// A screen whose prefab is kept in Resources under the dialog's class name.
public class Dialog<T> : MonoBehaviour where T : Dialog<T>
{
    public static T Instance { get; private set; }

    protected static void Open()
    {
        if (Instance == null)
        {
            // Opening while one is live keeps that copy; the prefab must sit in Resources under
            // the class's exact name.
            Instance = Instantiate(Resources.Load<T>(typeof(T).Name));
        }
    }

    protected static void Close()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            // Cleared at once, so a later Open builds a fresh copy.
            Instance = null;
        }
    }
}
