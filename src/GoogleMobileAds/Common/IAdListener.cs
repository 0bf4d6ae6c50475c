namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An ad load listener used to propagate ad loading and opening errors.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Called when an ad is loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad failed to load.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when ad starts showing a fullscreen content.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called when ad is closing a fullscreen content.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when ad fullscreen content is closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when ad leaves the application.
        /// </summary>
        void FireAdLeftApplication();
    }
}
