/*
 * Holds the StickmanEquipt event payload, which carries a character index.
 */
using UnityEngine;

// STICKMAN EVENTS
public abstract class StickmanEvents : MonoBehaviour {

  public class StickmanEquipt {
    public int index;
  }
}
