// Stand-in for the Google Mobile Ads plug-in: banner sizes (AdSize) and screen places (AdPosition).
// Nothing is drawn, so a size is only a name.

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        /// Full screen width, height chosen by the device.
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        string name;

        AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
