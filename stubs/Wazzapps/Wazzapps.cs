// Stand-in for the Wazzapps ad network plug-in. A rewarded video is always loaded and reports that it
// was watched; every call is logged.
using System;
using UnityEngine;

namespace Wazzapps
{
    public static class WazzappsLocator
    {
        private static readonly WazzappsPlugin _plugin = new WazzappsPlugin();

        public static WazzappsPlugin getPlugin() => _plugin;
    }

    public class WazzappsPlugin
    {
        public bool IsRewardedVideoLoaded => true;

        public void ShowRewardedVideoAd(Action<bool> callback)
        {
            Debug.Log("Ad: rewarded video watched");
            callback(true);
        }

        public void ShowInterstitial() => Debug.Log("Ad: interstitial shown");
    }
}
