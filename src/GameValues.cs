using UnityEngine;

/// <summary>
/// Values shared by every screen. Money and Diamonds refresh the top bar, which shows and saves them,
/// whenever they are set. BoosterBoosted is saved like the boost end time it guards.
/// </summary>
public static class GameValues
{
    private static int _money;
    private static int _diamonds;

    public static int CurrentBooster;
    public static bool Playing;
    public static bool NoAds;
    public static int MG_PlayTimes;

    public static bool BoosterBoosted
    {
        get { return PlayerPrefs.GetInt("Booster Boosted") == 1; }
        set { PlayerPrefs.SetInt("Booster Boosted", value ? 1 : 0); }
    }

    public static int Money
    {
        get { return _money; }
        set
        {
            _money = value;
            ScreenController.Instance.topBar.UpdateUI();
        }
    }

    public static int Diamonds
    {
        get { return _diamonds; }
        set
        {
            _diamonds = value;
            ScreenController.Instance.topBar.UpdateUI();
        }
    }
}
