using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// This client defines a ICustomNativeTemplateAd that is rendered in Unity.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {

        /// <summary>
        /// Returns the name of the custom native ad template used to load this ICustomNativeTemplateAd.
        /// </summary>
        /// <return> The name of the custome native template ad. </return>
        string GetTemplateId();

        /// <summary>
        /// Returns an image in the form of a byte array for the key.
        /// Enumerate the available images by calling GetAvailableAssetNames() method.
        /// </summary>
        /// <param name="key"> The name of the image asset to return a byte array from. </param>
        /// <return> The image asset for key in a byte array. </return>
        byte[] GetImageByteArray(string key);


        /// <summary>
        /// Returns all the available asset names in the ICustomNativeTemplateAd.
        /// </summary>
        /// <return> All the available asset names. </return>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns strings for the ICustomNativeTemplateAd.
        /// Enumerate the available strings by calling GetAvailableAssetNames() method.
        /// </summary>
        /// <param name="key"> The name of the string asset of the native ad. </param>
        /// <return> The corresponding string for the key if it exists. </return>
        string GetText(string key);

        /// <summary>
        /// Sends a click signal to ICustomNativeTemplateAd.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Sends an impression signal to the ICustomNativeTemplateAd.
        /// </summary>
        void RecordImpression();
    }
}
