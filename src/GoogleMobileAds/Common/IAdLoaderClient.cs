/*
 * Ad loader contract: a caller subscribes to the failure and custom-template-loaded events, then
 * calls LoadAd with a request.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
  public interface IAdLoaderClient
  {

    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

    void LoadAd(AdRequest request);

  }
}
