namespace GoogleMobileAds.Common
{
    using Api;

    /// <summary>
    /// IGoogleMobileAdsClient defines a platform-independent API for requesting and displaying
    /// banner ads.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates a BannerView.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads a banner ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the ad.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the ad.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner ad, cleaning up any resources associated with it.
        /// </summary>
        void DestroyBannerView();
    }
}
