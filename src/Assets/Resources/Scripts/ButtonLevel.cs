/*
 * Shows one level-select button by comparing its zero-based index with the highest unlocked level,
 * and starts that level when pressed. Locked buttons open a coming-soon screen instead. The rotate
 * methods give a short, delayed tilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour {
	private Button thisButton;
	private Button _thisButton{
		get{
			if(thisButton == null){
				thisButton = gameObject.GetComponent<Button>();
			}
			return thisButton;
		}
	}

	public int index;
	public Text txtLevel;
	public Sprite sprUnlocked;
	public Sprite sprStaying;
	public Sprite sprLocking;
	public Sprite sprStayingPress;

	private void Start(){
		DisplayButton();
	}

	/// <summary>
	/// There are three states: above levelUnlocked is locked with blank text, below it is
	/// completed, and equal is current. For example, with levelUnlocked 4, index 2 shows "3" as
	/// completed and index 4 shows "5" as current.
	/// </summary>
	public void DisplayButton(){
		if(index > GenericSingleton<LevelsManager>.Instance.levelUnlocked){
			txtLevel.text = " ";
			_thisButton.image.sprite = sprLocking;
		}else if(index < GenericSingleton<LevelsManager>.Instance.levelUnlocked){
			txtLevel.text = (index+1).ToString();
			_thisButton.image.sprite = sprUnlocked;
		}else if(index == GenericSingleton<LevelsManager>.Instance.levelUnlocked){
			txtLevel.text = (index+1).ToString();
			_thisButton.image.sprite = sprStaying;
		}
	}

	public void CreateLevel(){
		if(index <= GenericSingleton<LevelsManager>.Instance.levelUnlocked){
			GenericSingleton<LevelsManager>.Instance.levelSelecting = index;
			GenericSingleton<LevelsManager>.Instance.CreateLevelArcade(index);
			if(index < GenericSingleton<LevelsManager>.Instance.levelUnlocked){
				txtLevel.color = Color.yellow;
			}else{
				_thisButton.image.sprite = sprStayingPress;
			}
		}else{
			UIComingSoon.Show();
		}
		GenericSingleton<SoundManager>.Instance.PlaySfxClick();
	}

	/// <summary>
	/// delay is in tenths of a second, so 3 waits 0.3 s. Cancelling both pending tilts keeps only
	/// the latest one, and IgnoreRotate undoes it 0.05 s later.
	/// </summary>
	public void OnRotateRight(int delay){
		CancelInvoke("StartRotateRight");
		CancelInvoke("StartRotateLeft");
		Invoke("StartRotateRight",(float)delay/10);
	}

	void StartRotateRight(){
		transform.rotation = Quaternion.Euler(-20,-20,-20);
		Invoke("IgnoreRotate",0.05f);
	}

	public void OnRotateLeft(int delay){
		CancelInvoke("StartRotateRight");
		CancelInvoke("StartRotateLeft");
		Invoke("StartRotateLeft",(float)delay/10);
	}

	void StartRotateLeft(){
		transform.rotation = Quaternion.Euler(20,20,20);
		Invoke("IgnoreRotate",0.05f);
	}

	void IgnoreRotate(){
		transform.rotation = Quaternion.identity;
	}

}
