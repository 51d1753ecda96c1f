namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents positions on the screen where ad views can be placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// The top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// The bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// The top-left corner of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// The top-right corner of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// The bottom-left corner of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// The bottom-right corner of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Centered on the screen.
        /// </summary>
        Center = 6
    }
}
