/*
 * Stands in for the AdMob plug-in, an ad service (a plain stand-in, no network, no ads): it keeps
 * which banners show under which name and whether an interstitial is ready, and prints what it does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public class Admob
    {
        static Admob instance;
        readonly Dictionary<string, string> banners = new Dictionary<string, string>();
        bool interstitialReady;

        static Admob() { Engine.resets += () => instance = null; }

        public static Admob Instance() { return instance = instance ?? new Admob(); }

        public void initSDK(string appID, AdProperties adProperties) { Debug.Log("AdMob: started with " + appID); }

        public void showBannerRelative(string adUnitID, AdSize size, int position, int marginY, string instanceName)
        {
            banners[instanceName] = adUnitID;
            Debug.Log("AdMob: banner " + instanceName + " shows " + adUnitID);
        }

        public void removeBanner(string instanceName)
        {
            Debug.Log(banners.Remove(instanceName) ? "AdMob: banner " + instanceName + " removed" : "AdMob: no banner " + instanceName);
        }

        public void loadInterstitial(string adUnitID)
        {
            interstitialReady = true;
            Debug.Log("AdMob: interstitial " + adUnitID + " loaded");
        }

        public bool isInterstitialReady() { return interstitialReady; }

        public void showInterstitial()
        {
            Debug.Log(interstitialReady ? "AdMob: interstitial shown" : "AdMob: no interstitial ready");
            interstitialReady = false;
        }
    }

    public class AdProperties { }

    public class AdSize
    {
        public static readonly AdSize BANNER = new AdSize();
    }

    public static class AdPosition
    {
        public const int BOTTOM_CENTER = 1;
    }
}
