/*
 * Contract for a loaded custom native template ad: it exposes the template id and the text and
 * image assets by key, and it reports clicks and impressions.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  public interface ICustomNativeTemplateClient
  {

    string GetTemplateId();

    byte[] GetImageByteArray(string key);

    List<string> GetAvailableAssetNames();

    string GetText(string key);

    void PerformClick(string assetName);

    void RecordImpression();

  }
}
