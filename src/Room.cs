/*
 * Runs one breeding room: two pads take cats, a start button begins a timed breeding, mini-games
 * and boosters shorten or improve it, and a reward step hands out the litter. The breeding flag,
 * end time, chosen cats and room bonus persist in PlayerPrefs under the room name, and Initialize
 * restores a running breeding from them. The usual flow is CheckIfReadyForBreeding, StartBreeding,
 * then CompleteBreeding once the timer ends, followed by ShowGetReward, ShowReward and ShowBack.
 * IsBreeding and IsWaiting together mark three phases: breeding, finished with the reward not yet
 * collected, and idle.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Room : MonoBehaviour
{
    public string RoomName;
    public bool VARoom;

    public ShelfController LocalShelf;
    public Sprite FrontDecalSprite;
    public Image Shaman;
    public Image ShamanArmLeft;
    public Image ShamanArmRight;
    public Image Basket;
    public Image BasketBack;
    public int CurrentBasket;
    public Transform SelectPadLeft;
    public Transform SelectPadRight;
    public GameObject ButtonStart;
    public SpeedUpController TimerObject;
    public Image GR_ImageDark;
    public Image GR_ImageLight;
    public GameObject GR_Button;
    public GameObject GR_MagicLights;
    public GameObject GR_MagicBasket;
    public ParticleSystem GR_Particles;
    public GameObject BoosterRegion;
    public Text BoosterTime;

    /// <summary>
    /// Lasting bonus of this room, raised 10 at a time by IncreasePercent and added in
    /// GetCurrentPercent.
    /// </summary>
    [HideInInspector]
    public int RoomPercent;
    /// <summary>
    /// Index 0 holds the left pad's cat and index 1 the right pad's; an entry is read only while
    /// the matching pad flag is false.
    /// </summary>
    [HideInInspector]
    public ShelfCat[] CurrentCats;
    public bool LeftPadFree = true;
    public bool RightPadFree = true;
    [HideInInspector]
    public bool IsBreeding;
    [HideInInspector]
    public bool IsWaiting;
    [HideInInspector]
    public DateTime TimeStart;
    [HideInInspector]
    public DateTime TimeEnd;
    /// <summary>
    /// Earliest moment a mini-game offer may appear; set two seconds ahead after each mini-game win
    /// or close.
    /// </summary>
    [HideInInspector]
    public DateTime TimeGame;
    /// <summary>
    /// True when the current cats were rebuilt from PlayerPrefs in Initialize rather than placed on
    /// the pads.
    /// </summary>
    [HideInInspector]
    public bool Loaded;

    private ProbabiltyPanel _probabilityPanel;
    private bool _initialized;
    private float _startButtonY0;
    private Cat[] _reward;

    public void Initialize(ProbabiltyPanel probabilityPanel)
    {
        // Guarded so that a second call does not rebuild CurrentCats or restart a restored
        // breeding.
        if (_initialized) return;
        _probabilityPanel = probabilityPanel;
        // Resting height of the start button, used as the base of its bobbing tween so that
        // repeated calls do not drift.
        _startButtonY0 = ButtonStart.transform.position.y;
        TimerObject.Initialize(this);
        TimeGame = DateTime.Now.AddSeconds(2);
        IsBreeding = PlayerPrefs.GetInt(RoomName + " Breeding") == 1;
        RoomPercent = PlayerPrefs.GetInt(RoomName + " Percent", 0);
        CurrentCats = new ShelfCat[2];
        if (IsBreeding)
        {
            Loaded = true;
            // TimeEnd is saved as the string of DateTime.ToBinary, which FromBinary turns back
            // into the same moment.
            var binaryTime = Convert.ToInt64(PlayerPrefs.GetString(RoomName + " TimeEnd"));
            TimeEnd = DateTime.FromBinary(binaryTime);
            RightPadFree = false;
            LeftPadFree = false;
            var catCode = PlayerPrefs.GetInt(RoomName + " Cat left");
            // Saved codes are indices into the current book's Cats; these ShelfCat objects are
            // created only to carry the cat.
            CurrentCats[0] = new ShelfCat { Cat = CatController.Instance.currentBook.Cats[catCode] };
            catCode = PlayerPrefs.GetInt(RoomName + " Cat right");
            CurrentCats[1] = new ShelfCat { Cat = CatController.Instance.currentBook.Cats[catCode] };
            // IsBreeding is already true, so StartBreeding only sets up the visuals and keeps the
            // saved end time.
            StartBreeding();
        }
        _initialized = true;
    }

    internal void ShowMiniGames()
    {
        if(ScreenController.Instance.choiceScreen.gameObject.activeSelf) return;
        if (!IsBreeding) return;
        // Offers a mini-game only when more than 10 seconds remain, and not while a time cut is
        // running with under a minute left.
        if (DateTime.Now.CompareTo(TimeGame) > 0)
        {
            if ((TimeEnd - DateTime.Now).TotalSeconds > 10)
            {
                if (TimerObject._decreasing)
                {
                    if ((TimeEnd - DateTime.Now).TotalSeconds < 60 /*minute*/)
                    {
                        return;
                    }
                }
                ScreenController.Instance.choiceScreen.Show();
            }
        }
    }

    public void SetBasket(int basket)
    {
        CurrentBasket = basket;
        Basket.sprite = RoomController.Instance.BasketSprites[basket];
        BasketBack.sprite = RoomController.Instance.BasketBackSprites[basket];
        // Basket 5 also triggers the booster upgrade once, while GameValues.BoosterBoosted is
        // false.
        if (basket == 5)
        {
            if (!GameValues.BoosterBoosted)
            {
                ScreenController.Instance.shop.BoosterPage.BoostBooster();
            }
        }
    }

    public void ShowReward()
    {
        // Null when no litter is waiting; cleared after showing so that the same reward is not
        // shown twice.
        if (_reward == null) return;
        HideForRewards();
        ScreenController.Instance.rewardScreen.Show(_reward);
        _reward = null;
    }

    public void MiniGameWin(int minigameCode)
    {
        TimeGame = DateTime.Now.AddSeconds(2);
        int time = 0;
        // Seconds removed per game are 1500, 1200, or 600 plus the bubble game's _time, and basket
        // 3 adds 300, 240 or 60. For example, game 0 with basket 3 cuts 1800 seconds, which the
        // timer removes in 20-second steps.
        if (minigameCode == 0)
        {
            time = 1500 + ((CurrentBasket == 3) ? 300 : 0);
        }
        if (minigameCode == 1)
        {
            time = 1200 + ((CurrentBasket == 3) ? 240 : 0);
        }
        if (minigameCode == 2)
        {
            time = 600 + ((CurrentBasket == 3) ? 60 : 0) + ScreenController.Instance.bubbleGameScreen._time;
        }
        ScreenController.Instance.choiceScreen.FinishGame();
        TimerObject.ShortenTime(time);
        // sound and count.
        SoundPlayer.Instance.PlaySingle(SoundPlayer.Instance.Win);
        Amplitude.Instance.logEvent("MiniGame Finished");
    }

    public void CloseMiniGame()
    {
        TimeGame = DateTime.Now.AddSeconds(2);
    }

    public void CompleteBreeding()
    {
        IsBreeding = false;
        IsWaiting = true;

        // When the room is hidden only the flags change; Show later sees IsWaiting and calls this
        // again to hand out the reward.
        if (!gameObject.activeSelf) return;
        GameValues.Playing = false;
        PlayerPrefs.SetInt(RoomName + " Breeding", 0);
        // More than 23 hours after the end, the litter is sure to bring a new cat.
        if ((DateTime.Now - TimeEnd).TotalHours < 23)
        {
            _reward = CatController.Instance.AddCouple(CurrentCats[0], CurrentCats[1]);
        }
        else
        {
            _reward = CatController.Instance.AddCoupleNewCat(CurrentCats[0], CurrentCats[1]);
        }
        PlayerPrefs.SetInt(RoomName + " Percent", RoomPercent);
        // ResetInner is skipped for cats rebuilt in Initialize, and Loaded is cleared so that the
        // next breeding resets its cats.
        if (!Loaded)
        {
            CurrentCats[0].ResetInner();
            CurrentCats[1].ResetInner();
        }
        Loaded = false;
        Shaman.GetComponent<ShamanController>().FinishAnimation();
        LeftPadFree = RightPadFree = true;
        if (gameObject.activeSelf)
        {
            ScreenController.Instance.choiceScreen.Hide();
            if (!ScreenController.Instance.shop.gameObject.activeSelf &&
                !ScreenController.Instance.bookScreen.gameObject.activeSelf &&
                !ScreenController.Instance.settings.gameObject.activeSelf)
            {
                ScreenController.Instance.topBar.Hide();
            }
            CheckIfReadyForBreeding();
        }
        TimerObject.gameObject.SetActive(false);
        TimerObject.StopDecreasing();
        // The litter stays in _reward until ShowReward runs.
        ShowGetReward();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _probabilityPanel.Show(GetCurrentPercent());
        UpdateBoosterState();
        // While breeding, the pads and shelf are left as they are and the timer keeps running.
        if (IsBreeding)
        {
            return;
        }
        if (IsWaiting)
        {
            CompleteBreeding();
            return;
        }
        LocalShelf.Show();
        // Pads still holding cats from the last breeding are cleared, and their objects destroyed,
        // before the player chooses again.
        if (!LeftPadFree)
        {
            LeftPadFree = true;
            Destroy(CurrentCats[0].gameObject);
            CurrentCats[0] = null;
        }
        if (!RightPadFree)
        {
            RightPadFree = true;
            Destroy(CurrentCats[1].gameObject);
            CurrentCats[1] = null;
        }
        CheckIfReadyForBreeding();
    }

    public void UpdateBoosterState()
    {
        if (IsBreeding && BoostersController.IsBoosting)
        {
            BoosterRegion.SetActive(true);
        }
        else
        {
            BoosterRegion.SetActive(false);
        }
        UpdatePercent();
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        ScreenController.Instance.choiceScreen.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (IsBreeding && BoostersController.IsBoosting)
        {
            // Shows the booster's remaining time in the current language while a booster runs
            // during breeding.
            BoosterTime.text = (LocalManager.Ru ? "Бустер\r\n" : "Booster\r\n") + BoostersController.GetTimeString();
        }
    }

    public void ShowGetReward()
    {
        GR_ImageLight.gameObject.SetActive(true);
        GR_ImageDark.gameObject.SetActive(true);
        GR_Button.SetActive(true);
        GR_MagicLights.SetActive(true);

        GR_ImageDark.color = new Color(1, 1, 1, 0);
        // Both images start fully transparent and fade in over one second.
        GR_ImageDark.DOFade(1, 1);
        GR_ImageLight.color = new Color(1, 1, 1, 0);
        GR_ImageLight.DOFade(1, 1);

        var mainModule = GR_Particles.main;
        // Longer particle lifetimes for the reward effect; ShowBack restores the 1.8 upper bound.
        mainModule.startLifetime = new ParticleSystem.MinMaxCurve(0.74f, 13.8f);

        // The button drops 5 units and rises to y = 1 in one second, then bobs 0.15 down and back
        // every 2.5 seconds without end; DOKill in HideForRewards stops that loop.
        GR_Button.transform.position -= new Vector3(0, 5, 0);
        GR_Button.transform.DOMoveY(1, 1).SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                var yPos = GR_Button.transform.position.y;
                GR_Button.transform.DOKill();
                GR_Button.transform.DOMoveY(yPos - 0.15f, 2.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            });

        BoosterRegion.SetActive(false);

        if (gameObject.activeSelf)
        {
            BreedingController.Instance.ProbabiltyPanel.Hide();
        }

        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Result);
    }

    public void ShowMagic()
    {
        GR_Particles.gameObject.SetActive(true);
        GR_MagicBasket.SetActive(true);
    }

    public void HideForRewards()
    {
        // Slides the basket, its back and the reward button to x = 10 over one second.
        Basket.transform.DOMoveX(10, 1);
        BasketBack.transform.DOMoveX(10, 1);
        GR_Button.transform.DOKill();
        GR_Button.transform.DOMoveX(10, 1);
        HideParticles();
        // Cleared here so that a later Show does not call CompleteBreeding again.
        IsWaiting = false;
    }

    public void ShowBack()
    {
        Basket.transform.DOMoveX(0, 1);
        BasketBack.transform.DOMoveX(0, 1);
        GR_Button.transform.localPosition = new Vector3(0, 0, 0);
        GR_Button.SetActive(false);
        GR_MagicLights.SetActive(false);
        GR_Particles.gameObject.SetActive(false);
        var mainModule = GR_Particles.main;
        mainModule.startLifetime = new ParticleSystem.MinMaxCurve(0.74f, 1.8f);
        GR_MagicBasket.SetActive(false);
        GR_ImageDark.DOFade(0, 1);
        GR_ImageLight.DOFade(0, 1).OnComplete(() =>
        {
            GR_ImageDark.gameObject.SetActive(false);
        });
        // A VARoom is given back after one use: its slot purchase key is deleted, slot 1 is locked
        // and room 0 is shown.
        if (VARoom)
        {
            PlayerPrefs.DeleteKey("Slot Bought 1");
            ScreenController.Instance.shop.RoomsBasketsPanel.UpdateState();
            ScreenController.Instance.shop.SlotsGrid.LockSlot(1);
            RoomController.Instance.ShowRoom(0);
        }
        else
        {
            Show();
        }
        FreeObjects();
    }

    public void ShowBooks()
    {
        ScreenController.Instance.bookScreen.Show();
        ScreenController.Instance.topBar.HideBook();
        LocalShelf.SetVisible(false);
        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
    }

    public void BringBackParticles()
    {
        // Particles come back only while the saved breeding flag is 1.
        if (PlayerPrefs.GetInt(RoomName + " Breeding", 0) == 1)
        {
            GR_Particles.gameObject.SetActive(true);
        }
    }

    public void HideParticles()
    {
        GR_Particles.gameObject.SetActive(false);
    }

    public void FinishBreeding()
    {
        // Cuts one hour, removed in the same 20-second steps as mini-game wins.
        TimerObject.ShortenTime(3600);
    }

    public void FreeObjects()
    {
        SelectPadLeft.gameObject.SetActive(true);
        SelectPadRight.gameObject.SetActive(true);
    }

    public int GetCurrentPercent()
    {
        // Fewer than 6 opened cats gives 100 and a fully opened book gives 0; the first check
        // wins.
        if (BookController.Instance.currentBook.CatsOpened < 6)
        {
            return 100;
        }
        if (BookController.Instance.currentBook.CatsOpened == BookController.Instance.currentBook.Cats.Count)
        {
            return 0;
        }

        // Otherwise the result is the sum of book luck, room bonus, 20 for booster 0 (25 with
        // basket 5) and each placed cat's Percent, capped at 100. For example, luck 10, room 20,
        // the booster with basket 5 and cats at 25 and 10 give 10+20+25+35 = 90.
        int percent = BookController.Instance.currentBook.LuckPercent;
        percent += RoomPercent;
        if (BoostersController.IsBoosting && GameValues.CurrentBooster == 0)
        {
            percent += 20;
            if (CurrentBasket == 5)
            {
                percent += 5;
            }
        }

        if (!RightPadFree)
        {
            percent += CurrentCats[1].Cat.Percent;
        }
        if (!LeftPadFree)
        {
            percent += CurrentCats[0].Cat.Percent;
        }

        return percent > 100 ? 100 : percent;
    }

    public void UpdatePercent()
    {
        _probabilityPanel.Show(GetCurrentPercent());
    }

    public void IncreasePercent()
    {
        // Saved at once; the total is capped only inside GetCurrentPercent.
        RoomPercent += 10;
        PlayerPrefs.SetInt(RoomName + " Percent", RoomPercent);
    }

    public void CheckIfReadyForBreeding()
    {
        if (IsBreeding) return;
        if (!LeftPadFree && !RightPadFree)
        {
            // With both pads full, a completed book other than "3" shows the book-is-over panel,
            // unless a reward is still waiting.
            if (BookController.Instance.currentBook._bookName != "3" &&
                BookController.Instance.currentBook.CatsOpened ==
                BookController.Instance.currentBook.Cats.Count && !IsWaiting)
            {
                ScreenController.Instance.bookIsOverPanel.Show();
            }
        }
        _probabilityPanel.Show(GetCurrentPercent());
        if (!LeftPadFree && !RightPadFree)
        {
            ButtonStart.SetActive(true);
            // The old tween is killed first so that bobbing tweens do not stack, and each new one
            // starts from _startButtonY0.
            ButtonStart.transform.DOKill();
            ButtonStart.transform.DOMoveY(_startButtonY0 + 0.15f, 1.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            ButtonStart.SetActive(false);
        }
    }

    public void StartBreeding()
    {
        SelectPadLeft.gameObject.SetActive(false);
        SelectPadRight.gameObject.SetActive(false);
        ButtonStart.SetActive(false);
        LocalShelf.SetVisible(false);
        Shaman.gameObject.SetActive(true);
        Shaman.GetComponent<ShamanController>().StartAnimation();
        TimerObject.gameObject.SetActive(true);

        ShowMagic();

        // A restored breeding returns here, keeping the end time and cats loaded in Initialize.
        if (IsBreeding)
        {
            return;
        }

        IsBreeding = true;
        IsWaiting = true;

        var breedTime = BreedingController.Instance.GetBreedTime();
        // Basket 2 shortens the breeding by 420 seconds.
        if (CurrentBasket == 2)
        {
            breedTime -= 420;
        }
        TimeStart = DateTime.Now;
        TimeEnd = TimeStart.AddSeconds(breedTime);

        PlayerPrefs.SetInt(RoomName + " Breeding", 1);
        // Saved as a binary string so that Initialize can rebuild TimeEnd after a restart.
        PlayerPrefs.SetString(RoomName + " TimeEnd", TimeEnd.ToBinary().ToString());
        PlayerPrefs.SetInt(RoomName + " Cat left", CurrentCats[0].Code);
        PlayerPrefs.SetInt(RoomName + " Cat right", CurrentCats[1].Code);

        BreedingController.Instance.NotifyNewCat();
        UpdateBoosterState();
    }
}
