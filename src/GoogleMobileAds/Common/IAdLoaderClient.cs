using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform client behind an ad loader; the outcome of LoadAd arrives through one of the two
    /// events below.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when an ad fails to load into the IAdLoader.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom native ad is loaded into the IAdLoader.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Starts loading an ad using the ad loader.
        /// </summary>
        /// <param name="request"> A request to load an Ad. </param>
        void LoadAd(AdRequest request);
    }
}
