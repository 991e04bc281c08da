/*
 * Moves a spinning shuriken back and forth between its starting position and goalPos, with a line
 * renderer drawing a rope from the start point to the shuriken. Movement and the rope redraw each
 * reschedule themselves with Invoke every GameRemote.progressTime seconds instead of running in
 * Update. The rope's material, width and sorting order come from GameRemote.
 */
using UnityEngine;

public class LineShuriken : MonoBehaviour {
  public enum MOVE_STATE {
    FOWARD,
    BACKWARD,
  }

  private LineRenderer mLineRenderer;
  private LineRenderer _LineRenderer {
    get {
      if (mLineRenderer == null) {
        mLineRenderer = gameObject.GetComponent<LineRenderer> ();
      }
      return mLineRenderer;
    }
  }

  public GameObject shuriken;
  private Vector3 rootPos;
  public Transform goalPos;
  public float moveSpeed = 2;
  public float rotateSpeed = 8;
  private MOVE_STATE moveState;
  void Start () {
    SetupProperties ();
    RenderRope ();
    MoveShuriken ();
  }

  void SetupProperties () {
    // The shuriken's position at Start becomes the fixed rope anchor and the return target.
    rootPos = shuriken.transform.position;
    _LineRenderer.material = GenericSingleton<GameRemote>.Instance.ropeMaterial;
    _LineRenderer.startWidth = GenericSingleton<GameRemote>.Instance.ropeWidth;
    _LineRenderer.sortingOrder = GenericSingleton<GameRemote>.Instance.ropeOrder;
  }

  void RenderRope () {
    _LineRenderer.SetPosition (0, rootPos);
    _LineRenderer.SetPosition (1, shuriken.transform.position);
    Invoke ("RenderRope", GenericSingleton<GameRemote>.Instance.progressTime);
  }

  void MoveShuriken () {
    switch (moveState) {
      case MOVE_STATE.FOWARD:
        if (shuriken.transform.position != goalPos.position) {
          // MoveTowards lands exactly on the target, which lets the exact comparison flip the
          // state. Each call steps moveSpeed * Time.deltaTime, for example 2 * 0.02 = 0.04 units.
          shuriken.transform.position = Vector3.MoveTowards (shuriken.transform.position, goalPos.position, moveSpeed * Time.deltaTime);
        } else {
          moveState = MOVE_STATE.BACKWARD;
        }
        // The spin about Z reverses with the travel direction, at rotateSpeed degrees per call.
        shuriken.transform.Rotate (Vector3.forward * rotateSpeed);
        break;
      case MOVE_STATE.BACKWARD:
        if (shuriken.transform.position != rootPos) {
          shuriken.transform.position = Vector3.MoveTowards (shuriken.transform.position, rootPos, moveSpeed * Time.deltaTime);
        } else {
          moveState = MOVE_STATE.FOWARD;
        }
        shuriken.transform.Rotate (Vector3.back * rotateSpeed);
        break;
    }
    Invoke ("MoveShuriken", GenericSingleton<GameRemote>.Instance.progressTime);
  }
}
