/*
 * Destroys its object when a ClearIntro event arrives with isClear set, and unsubscribes on
 * destroy.
 */
using UnityEngine;

public class IntroController : MonoBehaviour {
	private void Start(){
		GenericDelegate<UiEvents.ClearIntro>.TheEvent += ClearThis;
	}

	private void OnDestroy(){
		GenericDelegate<UiEvents.ClearIntro>.TheEvent -= ClearThis;
	}

	private void ClearThis(UiEvents.ClearIntro eventParam){
		if(eventParam.isClear){
			Destroy(gameObject);
		}
	}
}
