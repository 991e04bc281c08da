/*
 * Payload for effect requests: the effect type plus a spawn position and rotation.
 */
using UnityEngine;

// ** ** EffectsEvents ** **
public abstract class EffectsEvents : MonoBehaviour {
  public class CallEffects {
    public EFFECT_TYPE type;
    public Vector3 position;
    public Quaternion rotation;
  }
}
