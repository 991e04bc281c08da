/*
 * Keeps which tutorials have been seen as one JSON record under the tutorials key, loaded on Awake
 * only when one is saved and written by SaveTut; the other methods just open each tutorial dialog.
 */
using UnityEngine;

[System.Serializable]
public class Tutorials {
  public bool isStory;
  public bool isSwing;
  public bool isOpenShop;
  public bool isCollected;
  public bool isOpenBox;
}

public class TutsManager : MonoBehaviour {
  const string tutPref = "tutorials";
  public Tutorials tutorials = new Tutorials ();

  void Awake () {
    if (PlayerPrefs.HasKey (tutPref)) {
      tutorials = GenericPlayerPref<Tutorials>.LoadPlayerPref (tutPref);
    }
  }

  public void SaveTut () {
    GenericPlayerPref<Tutorials>.SavePlayerPref (tutPref, tutorials);
  }

  public void SwingTut () {
    UISwingTut.Show ();
  }

  public void CollectedTut () {
    UICollectedTut.Show ();
  }

  public void OpenBoxTut () {
    UIOpenBoxTut.Show ();
  }

  public void OnCharacterShop () {
    UICharacterShopTut.Show ();
  }
}
