/*
 * Nested payload classes for UI messages, each carrying one flag or index. Each distinct class
 * gets its own GenericDelegate<T> event, so payloads with the same field shape still stay on
 * separate channels.
 */
using UnityEngine;

public abstract class UiEvents : MonoBehaviour {
  public class ClearIntro {
    public bool isClear;
  }
  public class CoinDisplay {
    public bool isDisplay;
  }
  public class SpawnArcadeQuad {
    public int index;
  }
  public class SpawnTrainingQuad {
    public bool isTraining;
  }
  public class IAPOpen {
    public bool isOpen;
  }
  public class SkipLevelShow {
    public bool isShow;
  }
  public class AnyUIClose {
    public bool isClose;
  }
  public class CharacterShopPageClean {
    public bool isClear;
  }

  public class CharacterSelected {
    public int index;
  }
  public class ComboPurchaseOwned {
    public bool isOwned;
  }
  public class CharacterClearSprite {
    public bool isClear;
  }

  public class ButtonNextInteractive {
    public bool isInteractive;
  }
  public class StartSpin {
    public bool isStart;
  }
  public class ReportSpinTurn {
    public int spinTurn;
  }
}
