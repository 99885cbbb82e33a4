// Stand-in for the Google Mobile Ads plug-in: InterstitialAd, a full-screen ad. Nothing is
// contacted or drawn: LoadAd fills at once (unless the host turned filling off, see AdService), so
// IsLoaded() is true right away; Show() "shows" it and, as if the player closed it at once, raises
// OnAdClosed before returning. A shown ad is used up (IsLoaded() false until the next LoadAd);
// after Destroy() it does nothing.

using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        string adUnitId;
        bool loaded;
        bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            AdServiceLog.interstitialLoads++;
            AdServiceLog.lastAdUnitId = adUnitId;
            loaded = AdService.fillRequests;
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            AdServiceLog.interstitialShows++;
            AdServiceLog.lastAdUnitId = adUnitId;

            EventHandler<EventArgs> handler = OnAdClosed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
