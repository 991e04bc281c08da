/*
 * Makes a node an anchor that stickmen hang from through HingeJoint2D components. Shortly after
 * being enabled it adds one joint for the player plus one per counted bot. Joint 0 is reserved for
 * the player, and the rest go to bots, lowest index first. Stickman state events release or
 * re-enable the player joint, and every frame each attached body is turned so its up axis points
 * at the node.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NodeController : MonoBehaviour {
  private Animator mAnimator;
  private NodeContainer mNodeContainer;
  private Animator _Animator {
    get {
      if (mAnimator == null) {
        mAnimator = gameObject.GetComponent<Animator> ();
      }
      return mAnimator;
    }
  }
  private NodeContainer _NodeContainer {
    get {
      if (mNodeContainer == null) {
        mNodeContainer = gameObject.GetComponentInParent<NodeContainer> ();
      }
      return mNodeContainer;
    }
  }
  private HingeJoint2D[] mHingeJoints;
  private List<int> freeJoints = new List<int> ();
  private void OnEnable () {
    // Joints are created only after 0.1 s, using the bot count reached by then. Before that,
    // mHingeJoints is null: ControlAllLookUp skips, while ConnectBody and ClearConnect would
    // throw.
    Invoke ("DelayAddJoint", 0.1f);
    GenericDelegate<STICKMAN_STATE>.TheEvent += OnStickmanControlNode;
  }

  private void OnDestroy () {
    GenericDelegate<STICKMAN_STATE>.TheEvent -= OnStickmanControlNode;
  }

  void Update () {
    ControlAllLookUp ();
  }

  void DelayAddJoint () {
    gameObject.AddComponent<HingeJoint2D> ();
    for (int i = 0; i < _NodeContainer.bots; i++) {
      gameObject.AddComponent<HingeJoint2D> ();
    }
    // Any HingeJoint2D already on the object is included in this array too.
    mHingeJoints = gameObject.GetComponents<HingeJoint2D> ();
  }

  void OnStickmanControlNode (STICKMAN_STATE paramState) {
    switch (paramState) {
      case STICKMAN_STATE.DYING:
        EnableJoints (STICKMAN_BODY.PLAYER, false);
        ClearConnect (STICKMAN_BODY.PLAYER, 0);
        break;
      // WINNING is handled like DYING: the player joint is disabled and its body released.
      case STICKMAN_STATE.WINNING:
        EnableJoints (STICKMAN_BODY.PLAYER, false);
        ClearConnect (STICKMAN_BODY.PLAYER, 0);
        break;
      case STICKMAN_STATE.REGEN:
        EnableJoints (STICKMAN_BODY.PLAYER, true);
        break;
      // NORMAL only releases the player body and leaves the joint enabled.
      case STICKMAN_STATE.NORMAL:
        ClearConnect (STICKMAN_BODY.PLAYER, 0);
        break;
    }
  }

  public void ConnectBody (STICKMAN_BODY typeParam, Rigidbody2D bodyParam) {
    switch (typeParam) {
      case STICKMAN_BODY.PLAYER:
        // Set only when empty, and it always uses the StickmanController singleton's body rather
        // than bodyParam.
        if (mHingeJoints[0].connectedBody == null) {
          mHingeJoints[0].connectedBody = GenericSingleton<StickmanController>.Instance.gameObject.GetComponent<Rigidbody2D> ();
        }
        break;
      case STICKMAN_BODY.BOT:
        // Every empty bot joint is recorded as free, then the lowest one is taken. For example,
        // with joints 1 and 3 empty the bot gets 1, its StickBot.jointIndex becomes 1, and 3 stays
        // listed as free. With none free, nothing is connected.
        for (int i = 1; i < mHingeJoints.Length; i++) {
          if (mHingeJoints[i].connectedBody == null) {
            if(!freeJoints.Contains(i)){
              freeJoints.Add(i);
            }
          }
        }
        if(freeJoints.Count > 0){
          int lowerIndex = freeJoints.Min();
          mHingeJoints[lowerIndex].connectedBody = bodyParam;
          bodyParam.GetComponent<StickBot>().jointIndex = lowerIndex;
          freeJoints.Remove(lowerIndex);
        }
        break;
    }
  }

  void ControlAllLookUp () {
    if (mHingeJoints != null && mHingeJoints.Length > 0) {
      for (int i = 0; i < mHingeJoints.Length; i++) {
        if (mHingeJoints[i].connectedBody != null) {
          // Points from the body to the node, so each hanging figure's up axis faces its pivot.
          Vector2 dir = transform.position - mHingeJoints[i].connectedBody.transform.position;
          mHingeJoints[i].connectedBody.transform.up = dir;
        }
      }
    }

  }

  /// <summary>
  /// For PLAYER, jointIndex is ignored; for BOT it must be a valid joint index. Either way the node
  /// returns to its idle animation.
  /// </summary>
  public void ClearConnect (STICKMAN_BODY typeParam, int jointIndex) {
    switch (typeParam) {
      case STICKMAN_BODY.PLAYER:
        mHingeJoints[0].connectedBody = null;
        break;
      case STICKMAN_BODY.BOT:
        mHingeJoints[jointIndex].connectedBody = null;
        freeJoints.Remove(jointIndex);
        break;
    }
    ChangeSwingAnim (false);
  }
  void EnableJoints (STICKMAN_BODY bodyType, bool isStatus) {
    switch (bodyType) {
      case STICKMAN_BODY.PLAYER:
        if (isStatus) {
          mHingeJoints[0].enabled = true;
        } else {
          mHingeJoints[0].enabled = false;
        }
        break;
      case STICKMAN_BODY.BOT:
        for (int i = 1; i < mHingeJoints.Length; i++) {
          if (isStatus) {
            mHingeJoints[i].enabled = true;
          } else {
            mHingeJoints[i].enabled = false;
          }
        }
        break;
    }
  }

  public void ChangeSwingAnim (bool isSwing) {
    if (isSwing) {
      _Animator.Play ("nodeSwing");
    } else {
      _Animator.Play ("nodeIdle");
    }
  }
}
