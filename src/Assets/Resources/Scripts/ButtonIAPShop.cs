/*
 * Button handler that opens the in-app purchase shop screen.
 */
using UnityEngine;

public class ButtonIAPShop : MonoBehaviour {
	public void OpenIAPShop(){
		UIIAP.Show();
	}
}
