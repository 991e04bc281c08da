/*
 * Bounces characters that collide with the spring by overwriting parts of their velocity with
 * powerPush, and plays the spring animation and sound. In arcade mode it also starts the swing
 * tutorial while the tutorial's isSwing flag is false. A ShadowCreator is attached at Start.
 */
using UnityEngine;
public class SpringController : MonoBehaviour {
  public enum PUSH_SIDE {
    VERTICAL,
    HORIZONTAL,
    ALLSIDE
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
  public PUSH_SIDE side;
  public int powerPush = 0;

  void Start () {
    gameObject.AddComponent<ShadowCreator> ();
  }

  private void OnCollisionEnter2D (Collision2D other) {
    if (other.gameObject.CompareTag ("character")) {
      _Animator.Play ("springCollision");
      GenericSingleton<SoundManager>.Instance.PlaySfxSpring ();
      Rigidbody2D body = other.gameObject.GetComponent<Rigidbody2D> ();
      switch (side) {
        case PUSH_SIDE.VERTICAL:
          // Keeps horizontal speed and sends the body up when it is level with or above the
          // spring's pivot, otherwise down.
          if (other.transform.position.y >= transform.position.y) {
            body.velocity = new Vector2 (body.velocity.x, powerPush);
          } else {
            body.velocity = new Vector2 (body.velocity.x, -powerPush);
          }
          break;
        case PUSH_SIDE.HORIZONTAL:
          // Keeps vertical speed and pushes the body toward whichever side of the pivot it is on;
          // being exactly level counts as the right side.
          if (other.transform.position.x >= transform.position.x) {
            body.velocity = new Vector2 (powerPush, body.velocity.y);
          } else {
            body.velocity = new Vector2 (-powerPush, body.velocity.y);
          }
          break;
        case PUSH_SIDE.ALLSIDE:
          // Keeps the travel direction on both axes but sets both speeds to powerPush. For
          // example, (-3, 5) with powerPush 8 becomes (-8, 8), and a zero component counts as
          // positive.
          if (body.velocity.y >= 0) {
            body.velocity = new Vector2 (body.velocity.x, powerPush);
          } else {
            body.velocity = new Vector2 (body.velocity.x, -powerPush);
          }
          if (body.velocity.x >= 0) {
            body.velocity = new Vector2 (powerPush, body.velocity.y);
          } else {
            body.velocity = new Vector2 (-powerPush, body.velocity.y);
          }
          break;
        default:
          break;
      }
      if (GenericSingleton<GameRemote>.Instance.mode == GAME_MODE.ARCADE) {
        if (!GenericSingleton<TutsManager>.Instance.tutorials.isSwing) {
          GenericSingleton<TutsManager>.Instance.SwingTut ();
        }
      }
    }
  }
}
