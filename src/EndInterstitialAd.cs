/*
 * Shows the game-over interstitial on start, if one is cached.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.Analytics;

public class EndInterstitialAd : MonoBehaviour {
	
	void Start() {
		if (Chartboost.hasInterstitial(CBLocation.GameOver)) {
			Chartboost.showInterstitial(CBLocation.GameOver);
		}
	}
}
