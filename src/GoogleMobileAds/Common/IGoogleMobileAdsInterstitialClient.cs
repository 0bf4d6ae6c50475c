namespace GoogleMobileAds.Common
{
    using Api;

    /// <summary>
    /// In IGoogleMobileAdsInterstitialClient defines a platform-independent API for requesting and
    /// displaying interstitial ads.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an instance of an interstitial ad.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an interstitial ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines if the interstitial ad has loaded.
        /// </summary>
        /// <returns><c>true</c>, if the ad has loaded, <c>false</c> otherwise.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial ad if it is loaded, otherwise if load is called again for the
        /// interstitial object, it will show the ad once it finishes loading.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad, cleaning up any resources associated with it.  Use this to
        /// protect the user against interstitials that have expired.
        /// </summary>
        void DestroyInterstitial();
    }
}
