/*
 * Wraps rewarded video ads and reacts to their boolean result. ShowAdCoins adds 125 money on
 * success. ShowAdFinishBreeding finishes breeding in the current room on success. ShowAd runs
 * caller-supplied callbacks, and SlotController uses it to unlock slot 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Wazzapps;

public class AdValues : MonoBehaviour
{
    private void Awake()
    {
    }
}

public class UAWrap : MonoBehaviour
{
    static private UAWrap _instance;

    public static UAWrap Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found in the scene on first access; if no UAWrap exists, the result stays null
                // and is searched for again on the next access.
                _instance = FindObjectOfType<UAWrap>();
            }
            return _instance;
        }
    }

    public void ShowAdCoins()
    {
        Amplitude.Instance.logEvent("Show Ad For Coins", new Dictionary<string, object>
        {
            { "", "" }
        });

        WazzappsLocator.getPlugin().ShowRewardedVideoAd((bool result) =>
        {
            // A failed or skipped ad grants nothing.
            if (result)
            {
                GameValues.Money += 125;
            }
        });
    }

    public void ShowAdFinishBreeding()
    {
        Amplitude.Instance.logEvent("Show Ad Breeding Finish");

        WazzappsLocator.getPlugin().ShowRewardedVideoAd((bool result) =>
        {
            if (result)
            {
                RoomController.Instance.CurrentRoom.FinishBreeding();
            }
        });
    }

    public void ShowAd(Action successCallback, Action failedCallback = null, Action skipCallback = null)
    {        
        WazzappsLocator.getPlugin().ShowRewardedVideoAd((bool result) =>
        {
            // Each callback is optional and checked for null before it is called.
            if (result)
            {
                if (successCallback != null)
                    successCallback();
            }
            else
            {
                // On a false result, both the failed and the skip callbacks run, in that order.
                if (failedCallback != null)
                    failedCallback();
                if (skipCallback != null)
                    skipCallback();                
            }
        });
    }
}
