/*
 * Plays a fixed animation on Start, or, when isRandom is set, plays anim suffixed with 0 or 1,
 * because the int Random.Range excludes its upper bound.
 */
using UnityEngine;

public class HybridBlade : MonoBehaviour {
  private Animator mAnimator;
  private Animator _Animator {
    get {
      if (mAnimator == null) {
        mAnimator = gameObject.GetComponent<Animator> ();
      }
      return mAnimator;
    }
  }
  public bool isRandom;
  public string anim;
  void Start () {
    if (isRandom) {
      RandomAnimation ();
    } else {
      _Animator.Play (anim);
    }
  }

  private void RandomAnimation () {
    int x = Random.Range (0, 2);
    _Animator.Play (anim + x);
  }
}
