/*
 * Deactivates its object timeLife seconds after each enable, unless isLoop is set.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {
	public bool isLoop;
	public float timeLife;
	private void OnEnable(){
		Invoke("DelayDisable",timeLife);
	}

	private void DelayDisable(){
		if(!isLoop){
			gameObject.SetActive(false);
		}
	}
}
