/*
 * Holds the game-over screen until Chartboost has answered both cache requests or five seconds
 * pass. It then either hides itself when a rewarded video is ready or loads the next scene. Start
 * requests the caches, and the callbacks registered in OnEnable set the two flags. Update reads
 * those flags each frame and calls GoOn, which picks the scene from saved preferences.
 */
using ChartboostSDK;
using UnityEngine;

public class AdsScript : MonoBehaviour
{
    private float startTime;
    /// <summary>
    /// Set by either rewarded-video callback, on success or failure alike; canGoNextInterstitial
    /// does the same for the interstitial.
    /// </summary>
    private bool canGoNext;
    private bool canGoNextInterstitial;

    // Use this for initialization
    void Start()
    {
        startTime = Time.time;

        Chartboost.cacheRewardedVideo(CBLocation.GameOver);
        Chartboost.cacheInterstitial(CBLocation.GameOver);
    }

    // Update is called once per frame
    void Update()
    {
        // The timeout is tested first, so after 5 seconds GoOn runs even if no callback has
        // arrived.
        if (Time.time - startTime > 5)
        {
            GoOn();
        }
        else if (canGoNext && canGoNextInterstitial)
        {
            if (Chartboost.hasRewardedVideo(CBLocation.GameOver))
            {
                // Deactivating stops Update and, through OnDisable, unsubscribes the callbacks, so
                // no scene is loaded from here.
                gameObject.SetActive(false);
            }
            else
            {
                GoOn();
            }
        }
    }

    void GoOn()
    {
        // GetInt gives 0 for a missing key, so an unrated player goes to RateUs on every tenth
        // game: GamePlayed 20 loads RateUs, 21 loads EndGame.
        if (PlayerPrefs.GetInt("Rated") == 0 && PlayerPrefs.GetInt("GamePlayed") % 10 == 0)
        {
            Application.LoadLevel("RateUs");
        }
        else
        {
            Application.LoadLevel("EndGame");
        }
    }

    void OnEnable()
    {
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;

        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
    }

    void OnDisable()
    {
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;

        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
    }

    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        this.canGoNext = true;
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        this.canGoNext = true;
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        this.canGoNextInterstitial = true;
    }

    void didCacheInterstitial(CBLocation location)
    {
        this.canGoNextInterstitial = true;
    }
}
