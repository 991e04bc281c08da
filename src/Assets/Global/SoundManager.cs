/*
 * Plays one-shot effects through sfxSource while sound is on, and saves the on/off choice in
 * PlayerPrefs as 1 or 0. Each named Play method passes its clip to PlaySfx, which checks the
 * setting; the cheering source is only stopped here.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
  const string soundPref = "isOnSound";
  public bool isOnSound = true;
  public AudioSource sfxSource;
  public AudioSource cheeringSource;
  public AudioClip sfxClick;
  public AudioClip sfxCollected;
  public AudioClip sfxClang;
  public AudioClip sfxSpring;
  public AudioClip sfxDie;
  public AudioClip sfxSwinging;
  public AudioClip sfxSwipePage;
  public AudioClip sfxCoin;
  public AudioClip sfxOwned;

  void Awake () {
    // The field's default is overwritten here: nothing saved means on, and any saved value other
    // than 1 means off.
    isOnSound = PlayerPrefs.GetInt (soundPref, 1) == 1;
  }

  public void OnSwitchAudio () {
    isOnSound = !isOnSound;
    PlayerPrefs.SetInt (soundPref, isOnSound ? 1 : 0);
  }

  public void PlaySfxClick () {
    PlaySfx (sfxClick);
  }

  public void PlaySfxCollected () {
    PlaySfx (sfxCollected);
  }

  public void PlaySfxClang () {
    PlaySfx (sfxClang);
  }

  public void PlaySfxSpring () {
    PlaySfx (sfxSpring);
  }

  public void PlaySfxDie () {
    PlaySfx (sfxDie);
  }

  public void PlaySfxSwinging () {
    PlaySfx (sfxSwinging);
  }

  public void PlaySfxSwipePage () {
    PlaySfx (sfxSwipePage);
  }

  public void PlaySfxCoin () {
    PlaySfx (sfxCoin);
  }

  public void PlaySfxOwned () {
    PlaySfx (sfxOwned);
  }

  public void StopSfxCheering () {
    cheeringSource.Stop ();
  }

  void PlaySfx (AudioClip clip) {
    if (isOnSound) {
      sfxSource.PlayOneShot (clip);
    }
  }
}
