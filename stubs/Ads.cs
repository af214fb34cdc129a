// Stand-in for the AppAdvisory ad package and the Chartboost SDK: no ad network here, so each call only says what
// it was asked to show. Nothing in ChartboostSDK is called; only the namespace is there.
using UnityEngine;

namespace AppAdvisory.Ads
{
    public class Singleton<T> where T : class, new()
    {
        static T one;

        public static T instance => one ??= new T();
    }

    public class AdsManager : Singleton<AdsManager>
    {
        public void ShowBanner() => Engine.Asked.Add("ad: banner");

        public void ShowInterstitial() => Engine.Asked.Add("ad: interstitial");

        public void ShowInterstitialStartup() => Engine.Asked.Add("ad: startup interstitial");
    }
}

namespace ChartboostSDK { }
