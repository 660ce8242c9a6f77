// Stand-in for the Google Mobile Ads plug-in (not its code): no network; LoadAd makes an ad ready
// and Show prints that it was shown, an interstitial only when one is ready.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("[ad] banner shown");
        }
    }

    public class InterstitialAd
    {
        bool ready;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            ready = true;
        }

        public bool IsLoaded()
        {
            return ready;
        }

        public void Destroy()
        {
            ready = false;
        }

        public void Show()
        {
            if (ready)
            {
                ready = false;
                Console.WriteLine("[ad] interstitial shown");
            }
        }
    }
}
