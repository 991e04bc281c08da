/*
 * Gives a UI button press feedback by scaling it and swapping its image, then restoring both.
 * Start records the resting scale. ScaleOnClick restores it after timeReturn seconds, while
 * ScalePointerDown leaves restoring to a later ReturnScale call. Buttons marked isForSound choose
 * their sprite by the sound manager's on/off flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonEffector : MonoBehaviour {
	private Button mButton;
	private Button _Button{
		get{
			if(mButton == null){
				mButton = gameObject.GetComponent<Button>();
			}
			return mButton;
		}
	}

	private Vector3 defaultScale;
	private Vector3 scale;

	public bool isForSound;
	public float timeReturn;
	/// <summary>
	/// Sprite slots: 0 is resting and 1 is pressed; for sound buttons, 2 and 3 are the resting and
	/// pressed sprites while sound is off.
	/// </summary>
	public Sprite[] sprActives;

	private void Start(){
		scale = transform.localScale;
		defaultScale = transform.localScale;
	}

	public void ScaleOnClick(float paramScale){
		scale.x = paramScale;
		scale.y = paramScale;
		SetupScale();

		// The restore is invoked by method name, so renaming ReturnScale silently stops the button
		// from returning to its resting scale.
		Invoke("ReturnScale",timeReturn);
		ChangeSprite(true);
	}

	public void ScalePointerDown(float paramScale){
		scale.x = paramScale;
		scale.y = paramScale;
		SetupScale();
		ChangeSprite(true);
	}

	private void SetupScale(){
		transform.localScale = scale;
	}

	public void ReturnScale(){
		transform.localScale = defaultScale;
		ChangeSprite(false);
	}

	void ChangeSprite(bool isActive){
		if(!isForSound){
			if(isActive){
				if(sprActives.Length > 0 && sprActives[1] != null){
					_Button.image.sprite = sprActives[1];
				}
			}else{
				if(sprActives.Length > 0 && sprActives[0] != null){
					_Button.image.sprite = sprActives[0];
				}
			}
		}else{
			if(isActive){
				if(GenericSingleton<SoundManager>.Instance.isOnSound){
					if(sprActives.Length > 0 && sprActives[1] != null){
						_Button.image.sprite = sprActives[1];
					}
				}else{
					if(sprActives.Length > 0 && sprActives[3] != null){
						_Button.image.sprite = sprActives[3];
					}
				}
			}else{
				if(GenericSingleton<SoundManager>.Instance.isOnSound){
					if(sprActives.Length > 0 && sprActives[0] != null){
						_Button.image.sprite = sprActives[0];
					}
				}else{
					if(sprActives.Length > 0 && sprActives[2] != null){
						_Button.image.sprite = sprActives[2];
					}
				}
			}
		}
	}
}
