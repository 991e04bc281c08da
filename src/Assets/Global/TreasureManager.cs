/*
 * Holds the coin total saved in PlayerPrefs, the coins gained since the last ClearTemp, and a box
 * count; every coin change raises a CoinDisplay event.
 */
using UnityEngine;

public class TreasureManager : MonoBehaviour {
  const string coinPref = "curCoin";
  public int curCoin;
  public int tempCoin;
  public int collectedBox;

  void Awake () {
    curCoin = PlayerPrefs.GetInt (coinPref, curCoin);
  }

  /// <summary>
  /// Gains are not saved here; the total is written only by DecreaseCoin or a direct SaveCoinPref
  /// call.
  /// </summary>
  public void IncreaseCoin (int value) {
    curCoin += value;
    tempCoin += value;
    DisplayCoin ();
  }

  public void DecreaseCoin (int value) {
    curCoin -= value;
    SaveCoinPref (curCoin);
    DisplayCoin ();
  }

  public void SaveCoinPref (int value) {
    PlayerPrefs.SetInt (coinPref, value);
  }

  public void TakenCollectedBox (int value) {
    collectedBox += value;
  }

  public void ClearCollectedBox (int value) {
    collectedBox -= value;
  }

  public void ClearTemp () {
    tempCoin = 0;
  }

  void DisplayCoin () {
    GenericDelegate<UiEvents.CoinDisplay>.TriggerEvent (new UiEvents.CoinDisplay () { isDisplay = true });
  }
}
