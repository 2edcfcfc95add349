using System;
using Assets.Scripts;
using UnityEngine;

public class ScreenController : MonoBehaviour
{
    static ScreenController _instance;

    public static ScreenController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ScreenController>();
            }

            return _instance;
        }
    }

    public Screen currentScreen;

    public MainScreen mainScreen;
    public BookScreen bookScreen;
    public ComicScreen comicScreen;
    public CardController gameScreen;
    public ConnectGameScreen connectGameScreen;
    public BubbleGameScreen bubbleGameScreen;
    public MiniGamesChoiceScreen choiceScreen;
    public ShopScreen shop;
    public SettingsScreen settings;
    public RewardScreen rewardScreen;
    public BookIsOverPanel bookIsOverPanel;
    public InappScreen inapp;
    public RoomsPanel roomPanel;
    public DailyScreen dailyScreen;
    public Topbar topBar;

    public void Awake()
    {
        currentScreen = mainScreen;
    }

    public void Start()
    {
        // Rooms restore their breeding from the current book, so the books load first.
        BookController.Instance.LoadBooks();
        RoomController.Instance.Initialize();
        settings.Initialize();
        shop.Initialize();

        // Screen counts the runs before it shows interstitials.
        PlayerPrefs.SetInt("runs", PlayerPrefs.GetInt("runs", 0) + 1);

        if (PlayerPrefs.GetInt("Last Day", 0) != DateTime.Today.DayOfYear)
        {
            dailyScreen.Show();
        }
    }

    /// <summary>
    /// Closes whatever screen or shop page is open and returns to the current room.
    /// </summary>
    public void Back()
    {
        shop.Hide();
        inapp.gameObject.SetActive(false);
        mainScreen.Show();
        topBar.ShowBook();
        topBar.ShowShop();
    }
}
