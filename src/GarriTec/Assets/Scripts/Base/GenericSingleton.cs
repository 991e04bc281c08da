using UnityEngine;

// The scene's one live T, found as SingletonMono<T> finds it.
public class GenericSingleton<T> : SingletonMono<T> where T : MonoBehaviour
{
}
