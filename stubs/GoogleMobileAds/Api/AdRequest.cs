// Stand-in for the Google Mobile Ads plug-in: AdRequest, made with new AdRequest.Builder().Build().
// It carries nothing; the stand-in fills every request the same way.

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
