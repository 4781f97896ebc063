/*
 * Reads a loaded custom-template ad's text and image assets by name, and reports clicks on an
 * asset and impressions.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common {
 internal interface ICustomNativeTemplateClient {
	string GetTemplateId();
	Byte[] GetImageByteArray(string key);
    List<string> GetAvailableAssetNames();
	String GetText(string key);
    void PerformClick(string assetName);
    void RecordImpression();
 }
}
