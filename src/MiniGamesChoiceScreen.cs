/*
 * Mini-game selection screen. Show restores the saved video-offer time from PlayerPrefs and calls
 * ShowCards, which snaps the three cards back to their recorded places and slides them up with a
 * bob; the first card can be replaced by a rewarded-video card. StartMiniGame charges the card's
 * cost, drops the other cards, flies the chosen one to the centre and then opens the matching game
 * through _start. ForceCloseGame sets _stop so a pending flight opens no game, and FinishGame
 * clears GameValues.Playing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MiniGamesChoiceScreen : Screen {

    public Transform[] Cards;
    public Transform VACard;
    public int[] Costs;

    public Image Backdrop;
    public NotEnoughPanel Panel;
    private Sequence _sequence;
    /// <summary>
    /// Rest positions of the first three cards, captured once by _init and reused each time the
    /// cards are reset.
    /// </summary>
    private Vector3[] _positions;
    private bool _starting;

    public GameObject CloseButton;
    public GameObject ConnectGameTip;
    private bool _stop;

    /// <summary>
    /// Earliest time the rewarded-video card may appear again, kept in PlayerPrefs as
    /// DateTime.ToBinary text so it survives restarts.
    /// </summary>
    private DateTime _nextVAThreshold;

    private void _init()
    {
        _positions = new Vector3[3];
        for(int i = 0; i < 3; i++)
        {
            _positions[i] = Cards[i].localPosition;
        }
    }

    public override void Show()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        // On first run the threshold is now, so the video card is eligible at once.
        if (!PlayerPrefs.HasKey("_nextVAThreshold"))
        {
            _nextVAThreshold = DateTime.Now;
            PlayerPrefs.SetString("_nextVAThreshold", _nextVAThreshold.ToBinary().ToString());
        }
        else
        {
            _nextVAThreshold = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("_nextVAThreshold")));
        }

        gameObject.SetActive(true);
        ShowCards();
    }

    public override void Hide()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].DOKill();
            Cards[i].DOMoveY(-10f, 0.8f).SetEase(Ease.InCubic);
        }

        Backdrop.DOKill();
        // The object is deactivated only after the 2 second fade, so the falling cards stay
        // visible until then.
        Backdrop.DOFade(0f, 2f).OnComplete(() => { gameObject.SetActive(false); });
        CloseButton.SetActive(false);
    }

    public void FinishGame()
    {
        GameValues.Playing = false;
        ScreenController.Instance.topBar.Show();
        CloseButton.SetActive(false);
    }

    public void ForceCloseGame()
    {
        // The StartMiniGame sequence callback checks this, so a game closed during the card flight
        // is not opened afterwards.
        _stop = true;
        ScreenController.Instance.gameScreen.ForceClose();
        ScreenController.Instance.connectGameScreen.ForceClose();
        ScreenController.Instance.bubbleGameScreen.ForceClose();
        RoomController.Instance.CurrentRoom.CloseMiniGame();
        FinishGame();
    }

    public void ShowVA()
    {
        VACard.GetComponent<Button>().interactable = false;
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].DOKill();
            Cards[i].DOMoveY(-10f, 2f).SetEase(Ease.InCubic);
        }

        // Same flight as a chosen game card: to x 0 while scaling to 1.5 and dropping, then back
        // to scale 1. At the end the screen closes, the ad is shown and Playing is set.
        _sequence = DOTween.Sequence();
        VACard.DOKill();
        _sequence
            .Append(VACard.DOMoveX(0f, 1f).SetEase(Ease.InCubic))
            .Join(VACard.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1f))
            .Join(VACard.DOMoveY(-10f, 1f).SetEase(Ease.InCubic))
            .Append(VACard.DOScale(new Vector3(1f, 1f, 1f), 1f))
            .OnComplete(() => {
                gameObject.SetActive(false);
                Amplitude.Instance.logEvent("Special Offer VA Event");
                UAWrap.Instance.ShowAdFinishBreeding();
                GameValues.Playing = true;
            });
    }

    private void _showVACard()
    {
        // Showing the card pushes the next offer 10 minutes ahead; shown at minute 0, it can
        // return from minute 10.
        _nextVAThreshold = DateTime.Now.Add(new TimeSpan(0, 10, 0));
        PlayerPrefs.SetString("_nextVAThreshold", _nextVAThreshold.ToBinary().ToString());
        VACard.GetComponent<Button>().interactable = true;
        float endY = VACard.localPosition.y;
        // The card starts 800 units below its rest height and rises after 0.4 s, then bobs 20
        // units down and back with no end.
        VACard.localPosition += new Vector3(0f, -800f);
        VACard.gameObject.SetActive(true);
        VACard.DOKill();
        VACard.DOLocalMoveY(endY, 2f).SetDelay(0.4f).SetEase(Ease.OutCubic)
            .OnComplete(() => {
                VACard.DOKill();
                VACard.DOLocalMoveY(endY - 20f, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            });
    }

    public void ShowCards()
    {
        // No reshuffle while a mini-game is running.
        if (GameValues.Playing)
        {
            return;
        }

        _starting = false;
        if (_positions == null)
        {
            _init();
        }

        for (int i = 0; i < 3; i++)
        {
            Cards[i].localPosition = _positions[i];
        }
        VACard.gameObject.SetActive(false);
        // The video card takes the first card's slot.
        VACard.localPosition = _positions[0];

        float endY = Cards[0].localPosition.y;

        for (int i = 0; i < Cards.Length; i++)
        {
            if(RoomController.Instance.CurrentRoom.CurrentBasket == 3)
            {
                Cards[i].transform.GetChild(4).gameObject.SetActive(true);
            }                
            else
            {
                Cards[i].transform.GetChild(4).gameObject.SetActive(false);
            }
                

            // Only the first card can be replaced, and only when the offer time has passed, the
            // current room's TimeEnd is over 30 minutes away and a rewarded video is loaded.
            if (i == 0 && _nextVAThreshold.CompareTo(DateTime.Now) < 0)
            {
                if (RoomController.Instance.CurrentRoom.TimeEnd.CompareTo(DateTime.Now.AddMinutes(30)) > 0 && Wazzapps.WazzappsLocator.getPlugin().IsRewardedVideoLoaded)
                {
                    _showVACard();
                    Cards[i].gameObject.SetActive(false);
                    continue;
                }
            }

            Cards[i].gameObject.SetActive(true);

            // A C# for-loop shares one variable across iterations, so the callback needs its own
            // copy of i.
            int safei = i;
            Cards[i].localPosition += new Vector3(0f, -800f);

            Cards[i].DOKill();
            // Cards rise with a 0.2 s stagger per index; card 2 starts after 0.4 s.
            Cards[i].DOLocalMoveY(endY, 0.8f).SetDelay(0.2f * i).SetEase(Ease.OutCubic)
                .OnComplete(() => {
                    Cards[safei].DOKill();
                    Cards[safei].DOLocalMoveY(endY - 20f, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

                });


        }

        _stop = false;
        RoomController.Instance.CurrentRoom.HideParticles();
    }

    public void StartMiniGame(int card)
    {
        // The cost check comes before the _starting guard. A short purse shakes the card's fifth
        // child and opens the NotEnoughPanel without locking the screen.
        if(GameValues.Money < Costs[card])
        {
            Cards[card].transform.GetChild(4).DOShakeScale(0.5f, 1, 5, 45f);
            Panel.Show();
            return;
        }

        // Blocks a second tap during the flight; ShowCards resets it.
        if (_starting)
            return;
        _starting = true;

        GameValues.Money -= Costs[card];

        // Moving the card to sibling index 3 draws it over the siblings placed before it.
        Cards[card].transform.SetSiblingIndex(3);
        
        for (int i = 0; i < Cards.Length; i++)
        {
            if(card == i)
            {
                continue;
            }            

            Cards[i].DOKill();
            Cards[i].DOMoveY(-10f, 0.8f).SetEase(Ease.InCubic);
        }

        VACard.DOKill();
        VACard.DOMoveY(-10f, 0.8f).SetEase(Ease.InCubic);
        CloseButton.SetActive(true);
        ScreenController.Instance.topBar.Hide();


        _sequence = DOTween.Sequence();
        Cards[card].DOKill();

        _sequence
            .Append(Cards[card].DOMoveX(0f, 1f).SetEase(Ease.InCubic))
            .Join(Cards[card].DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1f))
            .Join(Cards[card].DOMoveY(-10f, 1f).SetEase(Ease.InCubic))
            .Append(Cards[card].DOScale(new Vector3(1f, 1f, 1f), 1f))
            .OnComplete(() => {
                if (!_stop)
                    _start(card);
            });

        Backdrop.enabled = true;

        // Each game gets its own backdrop tint at half alpha, blended in over 10 s.
        if (card == 0)
        {
            Backdrop.DOColor(new Color(82f / 255f, 189f / 255f, 133f / 255f, 0.5f), 10f);
        }

        if (card == 1)
        {
            Backdrop.DOColor(new Color(81f / 255f, 189f / 255f, 191f / 255f, 0.5f), 10f);
        }

        if (card == 2)
        {
            Backdrop.DOColor(new Color(82f / 255f, 151f / 255f, 190f / 255f, 0.5f), 10f);
        }

    }

    private void _start(int i)
    {
        GameValues.MG_PlayTimes++;
        GameValues.Playing = true;
        RoomController.Instance.ProbabiltyPanel.UpdateButton();

        // The card index picks the game: 0 is gameScreen, 1 is connectGameScreen plus the connect
        // tip, 2 is bubbleGameScreen.
        if (i == 0)
        {
            ScreenController.Instance.gameScreen.Show();
        }
        else if (i == 1)
        {
            ScreenController.Instance.connectGameScreen.Show();
            ConnectGameTip.SetActive(true);
        }
        else if (i == 2)
        {
            ScreenController.Instance.bubbleGameScreen.Show();
        }
    }
}
