/*
 * Claims the collected-box reward. It rolls a random coin amount from the remote range, clears the
 * box, adds and saves the coins, shows the amount and greys out the button. ShowFxItem switches
 * the icon between an animated, lit state and a blocked, tinted one. A second after claiming, the
 * character-shop tutorial opens if it has not been shown yet.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CollectedBox : MonoBehaviour {
	private Animator mIcoAnimator;
	private Animator _IcoAnimator{ 
		get{
			if(mIcoAnimator == null){
				mIcoAnimator = icoButton.GetComponent<Animator>();
			}
			return mIcoAnimator;
		}
	}

	private Button mButton;
	private Button _Button{ 
		get{
			if(mButton == null){
				mButton = gameObject.GetComponent<Button>();
			}
			return mButton;
		}
	}

	private int value;

	public Text txtValue;
	public Image icoButton;
	public GameObject fxItem;
	public GameObject valueMotion;

	public float motionDuration;
	public Color blockColor;
	private bool isMoveMotion;

	private void OnEnable(){
		valueMotion.SetActive(false);
	}

	private void Update(){

	}

	public void CollectReward(){
		// tempCoin is zeroed so coin labels that read it show no "+" popup for this reward.
		GenericSingleton<TreasureManager>.Instance.tempCoin = 0;
		// Integer Random.Range excludes the maximum, so a range of 10 and 50 yields 10 to 49.
		value = UnityEngine.Random.Range (GenericSingleton<GameRemote>.Instance.minCollectedBoxReward, GenericSingleton<GameRemote>.Instance.maxCollectedBoxReward);

		GenericSingleton<TreasureManager>.Instance.ClearCollectedBox (1);
		txtValue.text = "+" + value;
		_Button.interactable = false;

		ShowFxItem (false);
		isMoveMotion = true;

		GenericSingleton<TreasureManager>.Instance.IncreaseCoin (value);
		GenericSingleton<TreasureManager>.Instance.SaveCoinPref (GenericSingleton<TreasureManager>.Instance.curCoin);

		Invoke("DelayShowTut",1f);
		GenericSingleton<SoundManager>.Instance.PlaySfxCollected();
	}

	void MoveMotion(){
		if (isMoveMotion) {
			valueMotion.transform.Translate (Vector2.up * motionDuration);
		}
	}

	public void ShowFxItem(bool isShow){
		if (isShow) {
			_IcoAnimator.Play ("icoCollectedBox");
			icoButton.color = Color.white;
			fxItem.SetActive (true);
		} else {
			_IcoAnimator.Play ("animNull");
			icoButton.color = blockColor;
			fxItem.SetActive (false);
		}
	}

	void DelayShowTut(){
		if(!GenericSingleton<TutsManager>.Instance.tutorials.isOpenShop){
			GenericSingleton<TutsManager>.Instance.OnCharacterShop();
		}
	}
}
