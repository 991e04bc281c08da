/*
 * Gives a sprite a drop shadow. On Start it makes a child object with its own SpriteRenderer,
 * tinted, scaled and layered from GameRemote. Every frame it copies the owner's current sprite and
 * rotation and places the shadow at the owner's position plus a fixed offset.
 */
using UnityEngine;

public class ShadowCreator : MonoBehaviour {
  private SpriteRenderer mSprRenderer;
  private SpriteRenderer _SprRenderer {
    get {
      if (mSprRenderer == null) {
        mSprRenderer = gameObject.GetComponent<SpriteRenderer> ();
      }
      return mSprRenderer;
    }
  }

  private SpriteRenderer sprShadow;
  private GameObject shadow;
  void Start () {
    CreateShadow ();
  }

  // Update is called once per frame
  void Update () {
    DragShadow ();
  }

  private void CreateShadow () {
    shadow = new GameObject ();
    shadow.name = name + "shadow";
    shadow.transform.SetParent (transform, true);
    shadow.transform.localScale = new Vector3 (GenericSingleton<GameRemote>.Instance.shadowScale, GenericSingleton<GameRemote>.Instance.shadowScale, GenericSingleton<GameRemote>.Instance.shadowScale);
    sprShadow = shadow.AddComponent<SpriteRenderer> ();
    sprShadow.sortingOrder = GenericSingleton<GameRemote>.Instance.shadowLayer;
    // Flip flags are copied only once, at creation, so later flips of the owner are not mirrored.
    if (_SprRenderer.flipX) {
      sprShadow.flipX = true;
    }
    if (_SprRenderer.flipY) {
      sprShadow.flipY = true;
    }
    sprShadow.color = GenericSingleton<GameRemote>.Instance.shadowColor;
    DragShadow ();
  }

  private void DragShadow () {
    sprShadow.sprite = _SprRenderer.sprite;
    // Set in world space each frame, so the offset ignores the parent's rotation; with the
    // defaults the shadow sits 0.2 units below.
    shadow.transform.position = new Vector3 (transform.position.x + GenericSingleton<GameRemote>.Instance.shadowPosX, transform.position.y + GenericSingleton<GameRemote>.Instance.shadowPosY);
    shadow.transform.rotation = transform.rotation;
  }
}
