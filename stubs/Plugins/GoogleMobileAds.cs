// Stand-in for the Google Mobile Ads plug-in: BannerView hands each call to a banner client, and the
// stand-in client logs what it is asked to do instead of showing an ad.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    public class AdSize
    {
        public int width, height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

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

    /// <summary>
    /// Unlike the plug-in's BannerView, this one has no Destroy method, so the client's
    /// DestroyBannerView is never called.
    /// </summary>
    public class BannerView
    {
        readonly IGoogleMobileAdsBannerClient client = new LoggingBannerClient();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request)
        {
            client.LoadAd(request);
        }

        public void Show()
        {
            client.ShowBannerView();
        }

        public void Hide()
        {
            client.HideBannerView();
        }
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    internal class LoggingBannerClient : IGoogleMobileAdsBannerClient
    {
        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Debug.Log("banner created: " + adSize.width + "x" + adSize.height + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("banner loaded");
        }

        public void ShowBannerView()
        {
            Debug.Log("banner shown");
        }

        public void HideBannerView()
        {
            Debug.Log("banner hidden");
        }

        public void DestroyBannerView()
        {
            Debug.Log("banner destroyed");
        }
    }
}
