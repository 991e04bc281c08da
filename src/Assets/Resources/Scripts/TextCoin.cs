/*
 * Shows the player's coin total in a Text, optionally counting up to it, and floats a "+amount"
 * label for the pending tempCoin gain. It draws once on Start and again on each CoinDisplay event
 * with isDisplay set. The floating label is a copy of motionPrefab, placed at the text under the
 * same parent and reused for every gain.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCoin : MonoBehaviour {
	private GameObject motion;
	public GameObject motionPrefab;
	public float motionDuration;
	public float motionSpeed;
	private Text mText;
	private Text _Text{
		get{
			if(mText == null){
				mText = gameObject.GetComponent<Text>();
			}
			return mText;
		}
	}

	private int coinTarget;
	private int coinDisplay;
	private bool isOnMotion;
	public bool isCounter;

	private void Start(){
		SpawnMotion();
		UseMotion();
		DisplayCoin();
            
		GenericDelegate<UiEvents.CoinDisplay>.TheEvent += ReDisplayCoin;
	}

	private void OnDestroy(){
		GenericDelegate<UiEvents.CoinDisplay>.TheEvent -= ReDisplayCoin;
	}

	private void ReDisplayCoin(UiEvents.CoinDisplay eventParam){
		if(eventParam.isDisplay){
			UseMotion();
			DisplayCoin();
		}
	}

	private void SpawnMotion(){
		if(motionPrefab != null){
			motion = Instantiate(motionPrefab,transform.position,transform.rotation);
			motion.transform.SetParent(transform.parent,true);
			motion.SetActive(false);
		}
	}

	private void Update(){
		MoveUpMotion();
	}

	private void MoveUpMotion(){
		if(motion!=null && motion.activeInHierarchy && isOnMotion){
			motion.transform.Translate(motion.transform.up * motionSpeed);
			// While the label moves, an Invoke is queued each frame and each one hides the label;
			// UseMotion cancels them all before reusing it.
			Invoke("DisableMotion",motionDuration);
		}
	}

	private void DisableMotion(){
		isOnMotion = false;
		motion.SetActive(false);
	}

	private void UseMotion(){
		if(motion != null){
			CancelInvoke("DisableMotion");
			int value = GenericSingleton<TreasureManager>.Instance.tempCoin;
			if(value > 0){ 
				isOnMotion = true;
				motion.SetActive(true);
				motion.transform.position = transform.position;
				motion.GetComponent<Text>().text = "+" + value;
			}
		}
	}

	private void DisplayCoin(){
		coinTarget = GenericSingleton<TreasureManager>.Instance.curCoin;
		if(isCounter){
			// The step size follows the target: 1 below 100, 10 below 1000, 100 below 10000, and
			// otherwise a jump straight there. For example, a target of 250 counts 0, 10, …, 250
			// in 25 ticks of 0.05 s, each with a clang.
			if(coinDisplay < coinTarget){
				if(coinTarget < 100){
					coinDisplay++;
				}else if(coinTarget >= 100 && coinTarget < 1000){
					coinDisplay+=10;
				}else if(coinTarget >= 1000 && coinTarget < 10000){
					coinDisplay+=100;
				}else{
					coinDisplay = coinTarget;
				}
				_Text.text = coinDisplay.ToString();

				Invoke("DelayDisplayCoinAgain",0.05f);
				GenericSingleton<SoundManager>.Instance.PlaySfxClang();
			}else{
				_Text.text = coinTarget.ToString();
			}
		}else{
			_Text.text = coinTarget.ToString();
		}
	}

	private void DelayDisplayCoinAgain(){
		DisplayCoin();
	}
}
