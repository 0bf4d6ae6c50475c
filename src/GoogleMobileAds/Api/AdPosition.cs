namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a banner ad's positioning.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Aligns the ad at the top of the screen and at the center of the screen horizontally.
        /// </summary>
        Top,

        /// <summary>
        /// Aligns the ad at the bottom of the screen and at the center of the screen horizontally.
        /// </summary>
        Bottom,

        /// <summary>
        /// Aligns the ad at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Aligns the ad at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Aligns the ad at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Aligns the ad at the bottom right of the screen.
        /// </summary>
        BottomRight,
    }
}
