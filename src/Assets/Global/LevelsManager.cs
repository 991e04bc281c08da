/*
 * Tracks the highest unlocked level, saved in PlayerPrefs, and the selected one. CreateLevelArcade
 * closes open UI, sends CLEAN, switches to arcade mode and instantiates that level prefab. A
 * WINNING state opens the level-complete dialog one second later.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {
  const string levelPref = "levelUnlocked";
  const float completeDelay = 1f;
  public GameObject[] levels;
  public int levelUnlocked;
  public int levelSelecting;
  public int levelReward;

  void Awake () {
    levelUnlocked = PlayerPrefs.GetInt (levelPref, levelUnlocked);
  }

  void OnEnable () {
    GenericDelegate<STICKMAN_STATE>.TheEvent += OnLevelComplete;
  }

  void OnDestroy () {
    GenericDelegate<STICKMAN_STATE>.TheEvent -= OnLevelComplete;
  }

  void OnLevelComplete (STICKMAN_STATE eventParam) {
    if (eventParam == STICKMAN_STATE.WINNING) {
      Invoke ("ShowLevelComplete", completeDelay);
    }
  }

  void ShowLevelComplete () {
    UILevelComplete.Show ();
  }

  public void CreateLevelArcade (int index) {
    GenericDelegate<UiEvents.AnyUIClose>.TriggerEvent (new UiEvents.AnyUIClose () { isClose = true });
    GenericDelegate<STICKMAN_STATE>.TriggerEvent (STICKMAN_STATE.CLEAN);
    GenericSingleton<GameRemote>.Instance.ChangeGameMode (GAME_MODE.ARCADE);
    Instantiate (levels[index]);
  }

  public void UnlockNewLevel () {
    // Only finishing the newest unlocked level unlocks the next, and never past the last; with
    // three levels, levelUnlocked stops at 2.
    if (levelSelecting == levelUnlocked && levelUnlocked < levels.Length - 1) {
      levelUnlocked++;
      PlayerPrefs.SetInt (levelPref, levelUnlocked);
    }
  }
}
