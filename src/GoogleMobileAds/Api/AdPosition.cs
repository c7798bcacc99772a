namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specify the position of an anchor banner ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner positioned at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Banner positioned at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Banner positioned at the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Banner positioned at the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Banner positioned at the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Banner positioned at the bottom right of the screen.
        /// </summary>
        BottomRight,
        
        /// <summary>
        /// Banner positioned at the center of the screen.
        /// </summary>
        Center
    }
}
