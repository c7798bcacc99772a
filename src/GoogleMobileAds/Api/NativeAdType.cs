namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only one kind of native request exists; CustomTemplate is the default value.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Defines a custom native ad request.
        /// </summary>
        CustomTemplate,
    }
}
