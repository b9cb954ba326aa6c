// Stand-in for the AdMob Android plug-in, an ad service that can't be had here: a banner loads at once
// and raises receivedAdEvent; a requested interstitial is ready until it is shown.
using System;
using UnityEngine;

public enum AdMobAndroidAd
{
    largeBanner
}

public enum AdMobAdPlacement
{
    BOTTOM_CENTER
}

public static class AdMobAndroidManager
{
    public static event Action receivedAdEvent;

    internal static void Raise() => receivedAdEvent?.Invoke();
    internal static void Reset() => receivedAdEvent = null;
}

public static class AdMobAndroid
{
    private static bool _Banner;
    private static bool _Interstitial;

    public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        _Banner = true;
        Debug.Log("banner shown");
        AdMobAndroidManager.Raise();
    }

    public static void destroyBanner()
    {
        if (_Banner)
        {
            Debug.Log("banner removed");
        }
        _Banner = false;
    }

    public static void requestInterstital(string adUnitId)
    {
        _Interstitial = true;
        Debug.Log("interstitial requested");
    }

    public static bool isInterstitalReady() => _Interstitial;

    public static void displayInterstital()
    {
        _Interstitial = false;
        Debug.Log("interstitial shown");
    }

    internal static void Reset()
    {
        _Banner = _Interstitial = false;
        AdMobAndroidManager.Reset();
    }
}
