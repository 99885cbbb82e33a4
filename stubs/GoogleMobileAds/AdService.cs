// Stand-in for the Google Mobile Ads plug-in (ad service): nothing is contacted. This file is the
// stand-in's host handle (not part of the plug-in's API), in the GoogleMobileAds namespace that
// AdManager imports: whether ad requests are filled, and a reset between runs.
// The ads themselves are in Api/, the record of what was shown in Common/AdServiceLog.cs.

namespace GoogleMobileAds
{
    public static class AdService
    {
        /// Host handle: when true (the default) every LoadAd fills at once, so IsLoaded() is true
        /// right after it; when false, loads never fill and IsLoaded() stays false.
        public static bool fillRequests = true;

        /// Host handle: back to the start state (requests filled, empty log).
        public static void Reset()
        {
            fillRequests = true;
            GoogleMobileAds.Common.AdServiceLog.Reset();
        }
    }
}
