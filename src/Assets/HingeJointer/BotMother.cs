/*
 * Turns this placeholder into a bot when it is enabled. It counts the bot on the parent
 * NodeContainer and spawns the player character prefab at this spot under the same parent. It then
 * marks the sprites as a bot and swaps the player controller and point components for a StickBot.
 * Finally it deactivates itself.
 */
using UnityEngine;

public class BotMother : MonoBehaviour {
  private NodeContainer mNodeContainer;
  private NodeContainer _NodeContainer {
    get {
      if (mNodeContainer == null) {
        mNodeContainer = gameObject.GetComponentInParent<NodeContainer> ();
      }
      return mNodeContainer;
    }
  }
  private void OnEnable () {
    SpawnBot ();
  }

  private void SpawnBot () {
    // NodeController reads this count in its delayed setup to add one extra joint per bot.
    _NodeContainer.bots++;
    GameObject playerSpawned = Instantiate (GenericSingleton<CharactersManager>.Instance.characterPrefab, transform.position, transform.rotation);
    playerSpawned.transform.SetParent (transform.parent, true);
    StickmanController stickman = playerSpawned.GetComponent<StickmanController> ();
    PointCurrency pointCurrency = playerSpawned.GetComponent<PointCurrency> ();
    StickmanSprites stickmanSprite = playerSpawned.GetComponent<StickmanSprites> ();
    stickmanSprite.type = STICKMAN_TYPE.BOT;
    playerSpawned.AddComponent<StickBot> ();
    Destroy (stickman);
    Destroy (pointCurrency);
    gameObject.SetActive (false);
  }
}
