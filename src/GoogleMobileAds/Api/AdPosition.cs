namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The screen position in which the banner ad is placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The top edge of the screen with horizontal center alignment.
        /// </summary>
        Top,

        /// <summary>
        /// The bottom edge of the screen with horizontal center alignment.
        /// </summary>
        Bottom,

        /// <summary>
        /// The upper left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The upper right edge of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// The bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The lower right edge of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// The center of the screen both horizontally and vertically.
        /// </summary>
        Center
    }
}
