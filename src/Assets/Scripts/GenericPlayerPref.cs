/*
 * Stores a value as a JsonUtility JSON string in PlayerPrefs under the given key and reads it back
 * the same way.
 */
using UnityEngine;

public static class GenericPlayerPref<T> {
  public static T LoadPlayerPref (string key) {
    return JsonUtility.FromJson<T> (PlayerPrefs.GetString (key));
  }

  public static void SavePlayerPref (string key, T data) {
    PlayerPrefs.SetString (key, JsonUtility.ToJson (data));
  }
}
