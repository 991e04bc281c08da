/*
 * Cycles a preview image through every character of every category, one per second, and wraps back
 * to the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgCharacterPreview : MonoBehaviour {
	private Image mImage;
	private Image _Image{ 
		get{
			if(mImage == null){
				mImage = gameObject.GetComponent<Image>();
			}
			return mImage;
		}
	}

	private int groupOrder;
	private int showOrder;
	private int catergoriesView;

	private void Start(){
		ShowPreview();
	}

	/// <summary>
	/// The index advances before display, so the first image shown is character 1 of category 0.
	/// After a category's last character it moves to the next category, wrapping to 0.
	/// </summary>
	private void ShowPreview(){
		if(showOrder < GenericSingleton<CharactersManager>.Instance.catergories[groupOrder].characters.Length - 1){
			showOrder++;
		}else{
			showOrder = 0;
			if(groupOrder < GenericSingleton<CharactersManager>.Instance.catergories.Length-1){
				groupOrder++;
			}else{
				groupOrder = 0;
			}
		}
		_Image.sprite = GenericSingleton<CharactersManager>.Instance.catergories[groupOrder].characters[showOrder].sprPreview;
		_Image.SetNativeSize();
		transform.localScale = new Vector3(1.6f,1.6f);
		Invoke("DelayChange",1f);
	}

	void DelayChange(){
		ShowPreview();
	}
}
