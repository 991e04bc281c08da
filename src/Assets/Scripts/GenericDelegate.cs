/*
 * Static event per payload type T, which TriggerEvent raises only when it has subscribers.
 */
using UnityEngine;

public static class GenericDelegate<T> {
  public static event TheDelegate TheEvent;
  public delegate void TheDelegate (T eventParam);
  public static void TriggerEvent (T eventParam) {
    if (TheEvent != null) {
      TheEvent (eventParam);
    }
  }
}
