/*
 * Persists which character skins are unlocked and equipped through PlayerPrefs, and spawns the
 * shared character prefab. On Awake the saved data replaces the inspector defaults. When no save
 * exists, the defaults are written first and then read back. Unlocking a normal skin adds its
 * index to the normal group's list, or refunds the skin's price in coins if it was already owned,
 * and every call ends by saving.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterInfo {
  public string name;
  public int price;
  public Sprite sprPreview;
  public Sprite sprRolling;
  public Sprite sprStart;
  public Sprite[] sprSwinging;
  public Sprite sprNotSwinging;
  public Sprite sprWinning;
}

[System.Serializable]
public class CharacterOwneds {
  public SKIN_GROUP thisGroup;
  public int equipted;
  public List<int> unlocked = new List<int> ();
}
[System.Serializable]
public class CharacterCatergories {
  public string name;
  public SKIN_GROUP thisGroup;
  public CharacterInfo[] characters;
}

[System.Serializable]
public class CharacterData {
  public SKIN_GROUP equiptedGroup;
  public CharacterOwneds[] owneds;
}
public class CharactersManager : MonoBehaviour {
  public string dataPref;
  public GameObject characterPrefab;
  public CharacterData data;
  public CharacterCatergories[] catergories;

  void Awake () {
    LoadCharacterEquipted ();
  }
  public void CreateCharacter (Transform transParam, Transform parentParam) {
    GameObject character = Instantiate (characterPrefab, transParam.position, transParam.rotation);
    character.name = "player";
    character.transform.SetParent (parentParam, true);
  }

  public void LoadCharacterEquipted () {
    if (PlayerPrefs.HasKey (dataPref)) {
      data = GenericPlayerPref<CharacterData>.LoadPlayerPref (dataPref);
    } else {
      SaveCharacterEquipted ();
    }
  }

  public void SaveCharacterEquipted () {
    GenericPlayerPref<CharacterData>.SavePlayerPref (dataPref, data);
    // Load calls back into Save when dataPref is missing, so this pair only ends once the save has
    // written that key; afterwards data is a freshly loaded copy.
    LoadCharacterEquipted ();
  }

  public void AddNormalSkin (int skinIndex) {
    for (int i = 0; i < data.owneds.Length; i++) {
      // Groups are matched by their enum name text. An index already in the list counts as a
      // repeat purchase.
      if (data.owneds[i].thisGroup.ToString ().Equals (SKIN_GROUP.NORMAL.ToString ())) {
        if (!data.owneds[i].unlocked.Contains (skinIndex)) {
          data.owneds[i].unlocked.Add (skinIndex);
        } else {
          // Reward for purchased character.
          for (int x = 0; x < catergories.Length; x++) {
            if (catergories[x].thisGroup.ToString ().Equals (SKIN_GROUP.NORMAL.ToString ())) {
              // skinIndex must be valid for the normal category's characters array or this
              // indexing throws.
              int reward = catergories[x].characters[skinIndex].price;
              GenericSingleton<TreasureManager>.Instance.IncreaseCoin (reward);
              GenericSingleton<TreasureManager>.Instance.SaveCoinPref (GenericSingleton<TreasureManager>.Instance.curCoin);
            }
          }
        }
      }
    }
    SaveCharacterEquipted ();
  }
}
