/// <summary>
/// Values shared by every screen. Money and Diamonds refresh the top bar, which shows and saves them,
/// whenever they are set.
/// </summary>
public static class GameValues
{
    private static int _money;
    private static int _diamonds;

    public static int CurrentBooster;
    public static bool BoosterBoosted;
    public static bool Playing;
    public static bool NoAds;
    public static int MG_PlayTimes;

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
