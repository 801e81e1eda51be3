// Stand-ins for the ad SDK (UnityEngine.Advertisements and its helpers) and the analytics plug-in
// (Analytics.gua): no ad network is reached. Each prints what it would show or send, and an ad is
// reported as watched to its end by calling back.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string appId, bool testMode) => Debug.Log("Ads initialized: " + appId);
    }
}

public static class UnityAdsHelper
{
    public static void ShowAd(string zone, Action onFinished)
    {
        Debug.Log("Ad shown: " + zone);
        onFinished();
    }
}

public class ShowAdOnLoad : MonoBehaviour
{
    public string zoneID;
}

public static class vg_interstitial
{
    public static string unityAdsid = "stand-in";
}

public class VideoAdHandler
{
    public static VideoAdHandler instance = new VideoAdHandler();

    public void ShowAdvertisement(Action onFinished) => UnityAdsHelper.ShowAd("video", onFinished);
}

public class Analytics
{
    public static Analytics gua = new Analytics();

    public void sendEventHit(string category, string action, string label, int value) =>
        Debug.Log("Analytics event: " + category + " | " + action);

    public void sendAppScreenHit(string screen) => Debug.Log("Analytics screen: " + screen);
}
