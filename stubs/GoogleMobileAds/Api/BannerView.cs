// Stand-in for the Google Mobile Ads plug-in: BannerView, a banner ad. Nothing is contacted or
// drawn: LoadAd and Show are only counted in AdServiceLog.

using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdServiceLog.bannerLoads++;
            AdServiceLog.lastAdUnitId = adUnitId;
        }

        public void Show()
        {
            AdServiceLog.bannerShows++;
            AdServiceLog.lastAdUnitId = adUnitId;
        }
    }
}
