/*
 * Base class for full-screen views, with one current screen tracked by ScreenController. Show
 * hides the previous screen, records this one and may show an interstitial ad.
 */
using UnityEngine;
using Wazzapps;

public class Screen : MonoBehaviour
{
    public virtual void Show()
    {
        // Showing the current screen again does nothing and does not count toward ads.
        if (ScreenController.Instance.currentScreen == this) return;

        ScreenController.Instance.currentScreen.Hide();
        ScreenController.Instance.currentScreen = this;

        showAd();
    }

    public virtual void Hide()
    {

        gameObject.SetActive(false);

    }

    /// <summary>
    /// Hides this screen, then shows next, which in turn hides whatever is still the current
    /// screen.
    /// </summary>
    public void ShowNext(Screen next)
    {
        Hide();
        next.Show();
    }

    /// <summary>
    /// Static, so the count is shared across all screens.
    /// </summary>
    static int adCount = 0;

    void showAd()
    {
        adCount++;

        if (GameValues.NoAds) return;
        if (PlayerPrefs.GetInt("runs", 0) < 2) return;
        // The counter rises on every screen switch, even when ads are off, and an ad is shown on
        // every third switch (3, 6, 9, …) once "runs" is at least 2.
        if (adCount % 3 != 0) return;

        WazzappsLocator.getPlugin().ShowInterstitial();
    }
}
