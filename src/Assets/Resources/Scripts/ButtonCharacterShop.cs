/*
 * Button handler that opens the character shop screen.
 */
using UnityEngine;

public class ButtonCharacterShop : MonoBehaviour {
	public void OpenCharacterShop(){
		UICharacterShop.Show ();
	}
}
