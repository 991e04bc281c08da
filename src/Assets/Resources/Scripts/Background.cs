/*
 * Swaps the background sprite between the backgrounds manager's themes and raises the matching
 * quad event so listeners can build scenery for that theme index. The sprite renderer is fetched
 * on first use and cached.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	private SpriteRenderer mSprRenderer;
	private SpriteRenderer _SprRenderer{
		get{
			if(mSprRenderer == null){
				mSprRenderer = gameObject.GetComponent<SpriteRenderer>();
			}
			return mSprRenderer;
		}
	}

	public void ReturnBackground(){
		GenericSingleton<GameRemote>.Instance.SpawnIntro();
		_SprRenderer.sprite = GenericSingleton<BackgroundsManager>.Instance.backgrounds[0].theme;
		GenericDelegate<UiEvents.SpawnArcadeQuad>.TriggerEvent(new UiEvents.SpawnArcadeQuad() {index = 0});
	}

	public void RandomArcadeBackground(){
		// Integer Random.Range excludes its upper bound, so order runs from 1 to Length-1 and
		// theme 0, used by ReturnBackground, never comes up here.
		int order = Random.Range(1,GenericSingleton<BackgroundsManager>.Instance.backgrounds.Length);
		_SprRenderer.sprite = GenericSingleton<BackgroundsManager>.Instance.backgrounds[order].theme;
		GenericDelegate<UiEvents.SpawnArcadeQuad>.TriggerEvent(new UiEvents.SpawnArcadeQuad() {index = order});
	}

	public void CreateTrainingBackground(){
		_SprRenderer.sprite = GenericSingleton<BackgroundsManager>.Instance.traning.theme;
		GenericDelegate<UiEvents.SpawnTrainingQuad>.TriggerEvent(new UiEvents.SpawnTrainingQuad() {isTraining = true});
	}
}
