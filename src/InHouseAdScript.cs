/*
 * Startup ad scene. It shows a cached startup interstitial and moves on when that is dismissed, or
 * moves on at once if none is cached. A GamePlayed count of 0 leads to the tutorial; otherwise it
 * loads Game1.
 */
using UnityEngine;
using ChartboostSDK;

public class InHouseAdScript : MonoBehaviour {
	
	void Start() {
		if (Chartboost.hasInterstitial(CBLocation.Startup)) {
			Chartboost.showInterstitial(CBLocation.Startup);
		} else {
			if (PlayerPrefs.GetInt("GamePlayed") == 0) {
				Application.LoadLevel("Tutorial");
			} else {
				Application.LoadLevel("Game1");
			}
		}
	}

	void OnEnable() {
		Chartboost.didDismissInterstitial += didDismissInterstitial;
	}

	void OnDisable() {
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
	}

	void didDismissInterstitial(CBLocation location) {
		Debug.Log("Ads dissmised!");
		if (PlayerPrefs.GetInt("GamePlayed") == 0) {
			Application.LoadLevel("Tutorial");
		} else {
			Application.LoadLevel("Game1");
		}
	}
}
