/*
 * Drives a stickman's sprite from its state and motion. SpriteSetup copies one character's sprites
 * from the characters manager. Start adds a shadow, shows the start sprite, begins a polling loop
 * and subscribes to STICKMAN_STATE events. While the stickman is swinging and the game is not
 * paused, the loop picks the swinging or hanging sprite from its horizontal speed and re-runs
 * every progressTime seconds. Touching a barriel-tagged object switches to the rolling sprite.
 */
using UnityEngine;

public class StickmanSprites : MonoBehaviour{
	private SpriteRenderer mSpriteRenderer;
	private SpriteRenderer _SpriteRenderer{ 
		get{
			if(mSpriteRenderer == null){
				mSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			}
			return mSpriteRenderer;
		}
	}

	private Rigidbody2D mBody;
	private Rigidbody2D _Body{ 
		get{
			if(mBody == null){
				mBody = gameObject.GetComponent<Rigidbody2D>();
			}
			return mBody;
		}
	}

	private TrailRenderer mTrailRenderer;
	private TrailRenderer _TrailRenderer{ 
		get{
			if(mTrailRenderer == null){
				mTrailRenderer	= gameObject.GetComponent<TrailRenderer>();
			}
			return mTrailRenderer;
		}
	}

	private Sprite sprRolling;
	private Sprite sprSwinging;
	private Sprite sprNotSwing;
	private Sprite sprStart;
	private Sprite sprWinning;

	public bool isSwinging;
	/// <summary>
	/// Only PLAYER stickmen react to state events; others change sprite through the polling loop,
	/// collisions or direct ChangeSprite calls.
	/// </summary>
	public STICKMAN_TYPE type;

	private void Start(){
		gameObject.AddComponent<ShadowCreator>();
		HoldingRope();
		ChangeSprite(STICKMAN_SPRITE.START);

		GenericDelegate<STICKMAN_STATE>.TheEvent += OnStateChangeSprite;
	}

	private void OnDestroy(){
		GenericDelegate<STICKMAN_STATE>.TheEvent -= OnStateChangeSprite;
	}

	public void SpriteSetup(SKIN_GROUP group, int index){
		for(int i=0;i<GenericSingleton<CharactersManager>.Instance.catergories.Length;i++){
			// Groups are matched by comparing enum names as text, and the character at index is
			// taken from every matching category.
			if(GenericSingleton<CharactersManager>.Instance.catergories[i].thisGroup.ToString().Equals(group.ToString())){
				sprRolling 	= GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprRolling;
				// One swinging pose is picked at random on each setup call and is kept until the
				// next call.
				int order = Random.Range(0,GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprSwinging.Length);
				sprSwinging = GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprSwinging[order];
				sprNotSwing = GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprNotSwinging;
				sprStart 	= GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprStart;
				sprWinning 	= GenericSingleton<CharactersManager>.Instance.catergories[i].characters[index].sprWinning;
			}
		}
	}

	/// <summary>
	/// DYING and CLEAN only clear the swing flag and leave the current sprite; WINNING also turns
	/// the trail off.
	/// </summary>
	void OnStateChangeSprite(STICKMAN_STATE paramState){
		if(type == STICKMAN_TYPE.PLAYER){
			switch(paramState)
			{
			case STICKMAN_STATE.NORMAL:
				ChangeSprite(STICKMAN_SPRITE.ROLLING);
				isSwinging = false;
				break;
			case STICKMAN_STATE.WINNING:
				ChangeSprite(STICKMAN_SPRITE.WINNING);
				_TrailRenderer.enabled = false;
				isSwinging = false;
				break;
			case STICKMAN_STATE.DYING:
				isSwinging = false;
				break;
			case STICKMAN_STATE.CLEAN:
				isSwinging = false;
				break;
			case STICKMAN_STATE.SWINGING:
				isSwinging = true;
				break;
			}
		}
	}

	public void ChangeSprite(STICKMAN_SPRITE sprite){
		switch(sprite)
		{
		case STICKMAN_SPRITE.ROLLING:
			_SpriteRenderer.sprite = sprRolling;
			break;
		case STICKMAN_SPRITE.SWINGING:
			_SpriteRenderer.sprite = sprSwinging;
			break;
		case STICKMAN_SPRITE.NOTSWING:
			_SpriteRenderer.sprite = sprNotSwing;
			break;
		case STICKMAN_SPRITE.START:
			_SpriteRenderer.sprite = sprStart;
			break;
		case STICKMAN_SPRITE.WINNING:
			_SpriteRenderer.sprite = sprWinning;
			break;
		}
	}

	public void ClearSprite(){
		// Hiding uses a clear colour rather than disabling the renderer, and RebornSprite undoes
		// it by setting white, so any other tint is replaced.
		_SpriteRenderer.color = Color.clear;
		if (transform.childCount > 0) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
	}

	public void RebornSprite(){
		_SpriteRenderer.color = Color.white;
		if (transform.childCount > 0) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).gameObject.SetActive (true);
			}
		}
	}

	void HoldingRope(){
		if(isSwinging && !GenericSingleton<GameRemote>.Instance.isPause){
			// Below 1 unit per second sideways, the stickman is drawn hanging still; faster than
			// that, it gets the swinging pose.
			if (Mathf.Abs (_Body.velocity.x) < 1f) {
				ChangeSprite (STICKMAN_SPRITE.NOTSWING);
			} else {
				ChangeSprite (STICKMAN_SPRITE.SWINGING);
			}
		}
		// This is rescheduled every time, even when not swinging, so the loop runs for the
		// object's whole lifetime at progressTime intervals.
		Invoke("DelayHoldingAgain",GenericSingleton<GameRemote>.Instance.progressTime);
	}

	void DelayHoldingAgain(){
		HoldingRope();
	}

	private void OnCollisionEnter2D(Collision2D other){
		if(other.gameObject.CompareTag("barriel")){
			ChangeSprite(STICKMAN_SPRITE.ROLLING);
		}
	}
}
