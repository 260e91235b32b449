// Stand-in for the Chartboost ad SDK (ChartboostSDK): the ad network can't be reached here, so every
// cache request reports its failure through the matching event, nothing is cached and a show does
// nothing. Only a test's own call to ServeAds(true) makes it serve: then a cache request succeeds,
// has... answers true and a show raises didDismissInterstitial at once.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Startup = new CBLocation();
        public static readonly CBLocation GameOver = new CBLocation();

        CBLocation()
        {
        }
    }

    public enum CBImpressionError
    {
        InternetUnavailable
    }

    public static class Chartboost
    {
        static bool serving;
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> videos = new HashSet<CBLocation>();

        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissInterstitial;

        /// <summary>For tests only; switching back drops what was cached.</summary>
        public static void ServeAds(bool on)
        {
            serving = on;
            interstitials.Clear();
            videos.Clear();
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (serving)
            {
                interstitials.Add(location);
                didCacheInterstitial?.Invoke(location);
            }
            else
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.InternetUnavailable);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (serving)
            {
                videos.Add(location);
                didCacheRewardedVideo?.Invoke(location);
            }
            else
                didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.InternetUnavailable);
        }

        public static bool hasInterstitial(CBLocation location) => interstitials.Contains(location);

        public static bool hasRewardedVideo(CBLocation location) => videos.Contains(location);

        public static void showInterstitial(CBLocation location)
        {
            if (interstitials.Remove(location))
                didDismissInterstitial?.Invoke(location);
        }
    }
}
