/*
 * Opens the game's store listing when the rate button is pressed, choosing the listing by the
 * platform the game is running on.
 */
using UnityEngine;
using UnityEngine.UI;
using admob;

public class Scr_Rate : MonoBehaviour {
	
	public void btnRate()
	{
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APPSTORE_ID&mt=8");
		} else {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
		}
	}
}
