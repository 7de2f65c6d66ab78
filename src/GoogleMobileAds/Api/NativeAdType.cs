namespace GoogleMobileAds.Api{public enum NativeAdType{CustomTemplate/// The custom native ad template type.
}}
