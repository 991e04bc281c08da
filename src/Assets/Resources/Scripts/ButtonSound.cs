/*
 * Toggles game audio through the sound manager and shows iconSound[0] while sound is on and
 * iconSound[1] while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {
	private Button mButton;
	private Button _Button{
		get{
			if(mButton == null){
				mButton = gameObject.GetComponent<Button>();
			}
			return mButton;
		}
	}

	public Sprite[] iconSound;

	private void Start(){
		UpdateIconSound();
	}

	public void SwitchAudio(){
		GenericSingleton<SoundManager>.Instance.OnSwitchAudio();
		// The icon is refreshed after the toggle so it shows the new state.
		UpdateIconSound ();
	}

	void UpdateIconSound(){
		if(GenericSingleton<SoundManager>.Instance.isOnSound){
			_Button.image.sprite = iconSound[0];
		}else{
			_Button.image.sprite = iconSound[1];
		}
	}
}
