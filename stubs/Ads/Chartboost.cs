// Stand-in for the Chartboost SDK (namespace ChartboostSDK): the network never has an ad. Caching or showing an
// interstitial or a rewarded video raises didFailToLoadInterstitial / didFailToLoadRewardedVideo with
// CBImpressionError.NoAdFound, hasInterstitial and hasRewardedVideo stay false, and the complete, click, close and
// dismiss events of rewarded videos never fire.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        /// <summary>
        /// Only the Default location exists in this stub, whereas the SDK's CBLocation offers
        /// further named locations and a way to make one from a name.
        /// </summary>
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
        public override bool Equals(object obj) => obj is CBLocation l && l.name == name;
        public override int GetHashCode() => name.GetHashCode();
    }

    public enum CBImpressionError
    {
        Internal = 0, InternetUnavailable = 1, TooManyConnections = 2, WrongOrientation = 3,
        FirstSessionInterstitialsDisabled = 4, NetworkFailure = 5, NoAdFound = 6, SessionNotStarted = 7
    }

    public class Chartboost
    {
        static Chartboost instance;

        Chartboost()
        {
        }

        public static Chartboost Create() => instance ?? (instance = new Chartboost());

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static bool hasInterstitial(CBLocation location) => false;
        public static bool hasRewardedVideo(CBLocation location) => false;

        public static void cacheInterstitial(CBLocation location) => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        public static void showInterstitial(CBLocation location) => didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        public static void cacheRewardedVideo(CBLocation location) => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
        public static void showRewardedVideo(CBLocation location) => didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
    }
}
