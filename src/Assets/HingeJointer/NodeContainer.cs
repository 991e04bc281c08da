/*
 * On Start, spawns the player character at each direct child tagged path_start and, in arcade mode
 * only, asks Background for a random arcade background. bots counts bots spawned beneath it, and
 * NodeController reads it to size its joints.
 */
using UnityEngine;

public class NodeContainer : MonoBehaviour {
  public int bots = 0;
  void Start () {
    CreateCharacter ();
    CreateBackground ();
  }

  private RaycastHit2D xRay2D;
  void CreateBackground(){
    GAME_MODE mode = GenericSingleton<GameRemote>.Instance.mode;
    switch(mode){
      case GAME_MODE.ARCADE:
        GenericSingleton<Background>.Instance.RandomArcadeBackground();
        break;
      default: 
        break;
    }
  }
  void CreateCharacter () {
    if (this.transform.childCount > 0) {
      for (int i = 0; i < this.transform.childCount; i++) {
        if (this.transform.GetChild (i).tag.Equals ("path_start")) {
          GenericSingleton<CharactersManager>.Instance.CreateCharacter (this.transform.GetChild (i).transform, transform);
        }
      }
    }
  }
}
