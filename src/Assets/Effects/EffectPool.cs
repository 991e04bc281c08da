/*
 * Keeps a fixed ring of pre-instantiated, inactive effect objects. On each CallEffects event whose
 * type matches, it moves the next object to the requested pose and activates it. The slot advances
 * before use, so with poolSize 3 the first three calls use slots 1, 2 and then 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectPool : MonoBehaviour {

  List<GameObject> effects = new List<GameObject> ();
  public EFFECT_TYPE type;
  public GameObject prefab;
  public int poolSize;
  int activeOrder;

  void OnEnable () {
    CreatePool ();
    GenericDelegate<EffectsEvents.CallEffects>.TheEvent += UsePool;
  }
  void OnDestroy () {
    GenericDelegate<EffectsEvents.CallEffects>.TheEvent -= UsePool;
  }
  void CreatePool () {
    for (int i = 0; i < poolSize; i++) {
      GameObject newObject = Instantiate (prefab, transform);
      effects.Add (newObject);
      newObject.SetActive (false);
    }
  }

  void UsePool (EffectsEvents.CallEffects eventParam) {
    if (eventParam.type.ToString ().Equals (type.ToString ())) {
      if (activeOrder < (poolSize - 1)) {
        activeOrder++;
      } else {
        activeOrder = 0;
      }
      effects[activeOrder].transform.position = eventParam.position;
      effects[activeOrder].transform.rotation = eventParam.rotation;
      effects[activeOrder].SetActive (true);
    }
  }
}
