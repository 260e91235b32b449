/*
 * Splash scene that gives the startup interstitial time to cache before it loads the Inhouse
 * scene.
 */
using UnityEngine;
using ChartboostSDK;

public class InHousePreloadScript : MonoBehaviour {
	private float startTime;
	private bool canGoNext;
	
	void Start() {
		startTime = Time.time;
		
		if (PlayerPrefs.GetInt("GamePlayed") == 0) {
			canGoNext = true;
		} else {
			Chartboost.cacheInterstitial(CBLocation.Startup);
		}
		
	}
	
	void Update() {
		// Loads after 5 seconds in any case. It loads after 3.5 seconds once canGoNext is set by a
		// cache or failure event, or straight away for first-time players, who skip caching.
		if (Time.time - startTime > 5) {
			Application.LoadLevel("Inhouse");
		} else if (Time.time - startTime > 3.5f && canGoNext) {
			Application.LoadLevel("Inhouse");
		}
	}
	
	void OnEnable() {
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
	}

	void OnDisable() {
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
	}

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
		Debug.Log("Failed to load ads");
		canGoNext = true;
	}

	void didCacheInterstitial(CBLocation location) {
		Debug.Log("Ads is loaded!!!");
		canGoNext = true;
	}
}
