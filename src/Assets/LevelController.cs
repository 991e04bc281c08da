/*
 * Shows the gameplay UI on Start. When a CLEAN stickman event arrives, it sets the game mode to
 * NONE and destroys this level object; other states are ignored.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
  // Start is called before the first frame update

  void Start () {
    UIGamePlay.Show();
    GenericDelegate<STICKMAN_STATE>.TheEvent += CleanLevel;
  }

  void OnDestroy () {
    GenericDelegate<STICKMAN_STATE>.TheEvent -= CleanLevel;
  }

  void CleanLevel(STICKMAN_STATE theparam){
    if(theparam != STICKMAN_STATE.CLEAN){
      return;
    }else{
      GenericSingleton<GameRemote>.Instance.ChangeGameMode(GAME_MODE.NONE);
      Destroy(gameObject);
    }
  }
}
