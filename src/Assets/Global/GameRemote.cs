/*
 * Central tuning values and time control for play. When enabled, it sets Time.timeScale to
 * defaultTime and, if isClearPref is set, wipes all PlayerPrefs. It also reacts to stickman state
 * events: DYING raises isPause, REGEN clears it, and CLEAN restores normal time and resets
 * pointCurrent to zero.
 */
using UnityEngine;

public class GameRemote : MonoBehaviour {
  public GAME_MODE mode;
  
  /// <summary>
  /// Interval in seconds that LineShuriken uses as its Invoke delay for repeating movement and rope
  /// redraws.
  /// </summary>
  public float progressTime = 0.01f;
  public float touchDelay = 0.01f;
  public bool isClearPref;
  public bool isTrial;
  public bool isPause;
  public float pointCurrent;
  public float pointComplete;
  public float minGravity = 2;
  public float maxGravity = 4;

  public float nodeActiveRange = 8;
  public float botRebornTime = 0.5f;
  public float botThinkTime = 4f;
  public float botRangeSwing = 12;

  public float defaultTime = 1.4f;
  public float slowTime = 0.6f;

  public int cameraDefaultSize = 10;
  public int cameraCompleteSize = 4;
  public int cameraViewRange = -10;

  /// <summary>
  /// Rope look applied by LineShuriken to its line renderer.
  /// </summary>
  public float ropeWidth = 0.05f;
  public int ropeOrder = 10;
  public Material ropeMaterial;

  /// <summary>
  /// Shadow scale, offset from the owner, sorting order and tint, read by ShadowCreator.
  /// </summary>
  public float shadowScale = 1;
  public float shadowPosX = 0;
  public float shadowPosY = -0.2f;
  public int shadowLayer = 1;
  public Color shadowColor;

  public GameObject intro;
  void OnEnable () {
    RestoreTime ();
    if (isClearPref) {
      PlayerPrefs.DeleteAll ();
    }
    GenericDelegate<STICKMAN_STATE>.TheEvent += OnChangeCompleteStatus;
  }

  void OnDestroy () {
    GenericDelegate<STICKMAN_STATE>.TheEvent -= OnChangeCompleteStatus;
  }

  void OnChangeCompleteStatus (STICKMAN_STATE eventParam) {
    switch (eventParam) {
      case STICKMAN_STATE.DYING:
        isPause = true;
        break;
      case STICKMAN_STATE.REGEN:
        isPause = false;
        break;
      case STICKMAN_STATE.CLEAN:
        RestoreTime ();
        pointCurrent = 0f;
        break;
    }
  }
  public void StopTime () {
    // A scale of zero freezes everything driven by scaled time until RestoreTime or SlowMotionTime
    // sets a new scale.
    Time.timeScale = 0;
  }

  public void RestoreTime () {
    Time.timeScale = defaultTime;
  }

  public void SlowMotionTime () {
    Time.timeScale = slowTime;
  }

  public void ChangeGameMode (GAME_MODE modeParam) {
    mode = modeParam;
  }

  public void SpawnIntro () {
    Instantiate (intro, transform.position, transform.rotation);
  }

  public int minCollectedBoxReward = 20;
  public int maxCollectedBoxReward = 100;
}
