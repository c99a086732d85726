using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface provides functions to obtain information from a native ad.
    public interface ICustomNativeTemplateClient
    {
        // Gets the identifier of this template.
        string GetTemplateId();

        // Gets the asset with the given key as an image.
        byte[] GetImageByteArray(string key);

        // Gets the list of string assets available in this native ad.
        List<string> GetAvailableAssetNames();

        // Gets the asset with the given key as a string.
        string GetText(string key);

        // Records an impression and triggers any third party impression tracking
        // pixels inside this native ad.
        void RecordImpression();

        // Used to inform click to the underlying Google Mobile Ads SDK.
        void PerformClick(string assetName);
    }
}
