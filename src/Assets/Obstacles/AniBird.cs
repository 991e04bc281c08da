/*
 * Moves a bird in a zigzag by setting its velocity on a repeating timer. Each FlappingBody call
 * alternates an upward and a downward push at the same horizontal speed, tilts the body and
 * schedules itself again after flappingDelay. It also counts steps toward a turn: after stepToSwap
 * plus one calls the horizontal direction reverses, and the sprite flips half a second later.
 * Touching a character plays the collision animation.
 */
using UnityEngine;

public class AniBird : MonoBehaviour {
  private Rigidbody2D mBody;
  private Rigidbody2D _Body {
    get {
      if (mBody == null) {
        mBody = gameObject.GetComponent<Rigidbody2D> ();
      }
      return mBody;
    }
  }
  private SpriteRenderer mSpriteRenderer;
  private SpriteRenderer _SpriteRenderer {
    get {
      if (mSpriteRenderer == null) {
        mSpriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
      }
      return mSpriteRenderer;
    }
  }
  private Animator mAnimator;
  private Animator _Animator {
    get {
      if (mAnimator == null) {
        mAnimator = gameObject.GetComponent<Animator> ();
      }
      return mAnimator;
    }
  }
  private Vector3 startPosition;
  private Quaternion rotate;
  public float moveRange = -2;
  public float jumpRange = 4;

  private bool isFlapping = true;
  private bool isFaceLeft = true;
  public float flappingDelay = 0.5f;
  public float rotatePower = 30;
  public int stepToSwap = 4;
  private float distance;
  private int curStep;
  void Start () {
    // Starting the counter at stepToSwap means that, with the default of 4, the first turn comes
    // on the fifth flap.
    curStep = stepToSwap;
    FlappingBody ();
  }

  void CurvingBody () {
    Vector2 v = _Body.velocity;
    float angle = Mathf.Atan2 (v.y, v.x) * Mathf.Rad2Deg;
    transform.eulerAngles = new Vector3 (0, 0, -angle);
  }

  void FlipFace () {
    if (curStep > 0) {
      curStep--;
    } else {
      // Negating reverses horizontal travel from the next flap on; for example, -2 becomes 2.
      moveRange = -moveRange;
      curStep = stepToSwap;
      Invoke ("DelayFlipFace", 0.5f);
    }
  }

  void DelayFlipFace () {
    _SpriteRenderer.flipX = !_SpriteRenderer.flipX;
  }

  void FlappingBody () {
    rotate = transform.rotation;
    if (isFlapping) {
      _Body.velocity = new Vector2 (moveRange, jumpRange);
      if (_SpriteRenderer.flipX) {
        rotate.z += rotatePower;
      } else {
        rotate.z -= rotatePower;
      }
    } else {
      _Body.velocity = new Vector2 (moveRange, -jumpRange);
      if (_SpriteRenderer.flipX) {
        rotate.z -= rotatePower;
      } else {
        rotate.z += rotatePower;
      }
    }
    transform.rotation = Quaternion.Euler (0, 0, rotate.z);
    SwapFlappingStatus ();
    // The chain of Invoke calls keeps the bird flapping for as long as the component runs.
    Invoke ("DelayFlappingAgain", flappingDelay);
    FlipFace ();
  }

  void SwapFlappingStatus () {
    isFlapping = !isFlapping;
  }

  void DelayFlappingAgain () {
    FlappingBody ();
  }

  void OnTriggerEnter2D (Collider2D other) {
    if (other.CompareTag ("character")) {
      _Animator.Play ("collision");
    }
  }
}
