namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Constants for unknown, male, and female.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is listed first, so it is the default Gender value.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
