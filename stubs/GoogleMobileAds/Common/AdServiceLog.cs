// Stand-in for the Google Mobile Ads plug-in, GoogleMobileAds.Common part: the stand-in's record of
// what the game asked of the ad service (not part of the plug-in's API), for the host to read.

namespace GoogleMobileAds.Common
{
    public static class AdServiceLog
    {
        public static int bannerLoads;
        public static int bannerShows;
        public static int interstitialLoads;
        public static int interstitialShows;
        /// The ad unit id of the latest ad loaded or shown.
        public static string lastAdUnitId;

        public static void Reset()
        {
            bannerLoads = 0;
            bannerShows = 0;
            interstitialLoads = 0;
            interstitialShows = 0;
            lastAdUnitId = null;
        }
    }
}
