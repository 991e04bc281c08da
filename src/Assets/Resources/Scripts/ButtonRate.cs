/*
 * Button handler that opens the rating prompt.
 */
using UnityEngine;

public class ButtonRate : MonoBehaviour {
	public void OpenRate(){
		UIRate.Show();
	}
}
