/*
 * Top bar that shows money and diamonds, sets up the book and shop buttons and their tutorial
 * markers, and slides in and out. Start seeds currency on the first run, copies the saved values
 * into GameValues, and works out the two slide positions. UpdateUI is what writes GameValues back
 * to PlayerPrefs, so currency is saved only when it runs. Show and Hide set flags that Update
 * reads each frame to ease the bar toward one of the positions.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Topbar : MonoBehaviour
{
    public Text MoneyText;
    public Text DiamondText;
    public GameObject BookButton;
    public GameObject ShopButton;
    public GameObject BackButton;

    public GameObject ProgressContaner;
    public Image BookProgress;

    public GameObject ImportantShop;
    public GameObject ImportantBook;

    private bool _active;
    private bool _showed;
    private Vector2 _activePosition;
    private Vector2 _inactivePosition;

    private RectTransform _transform;

    public void Start()
    {
        // A missing Money key means a first run, which starts with 0 money and 8 diamonds.
        if (!PlayerPrefs.HasKey("Money"))
        {
            PlayerPrefs.SetInt("Money", 0);
            PlayerPrefs.SetInt("Diamonds", 8);
        }

        int money = PlayerPrefs.GetInt("Money");
        int diamonds = PlayerPrefs.GetInt("Diamonds");

        GameValues.Money = money;
        GameValues.Diamonds = diamonds;

        _transform = GetComponent<RectTransform>();
        _activePosition = _transform.anchoredPosition;
        // The hidden position sits a quarter of the bar's height above the shown one; a height of
        // 200 gives an offset of 50.
        _inactivePosition = _activePosition + new Vector2(0, _transform.rect.height / 4);
        // The bar starts at the hidden position, and Update leaves it there until Show or Hide
        // sets _active.
        _transform.anchoredPosition = _inactivePosition;
        UpdateBookState();
        UpdateTutorial();
        UpdateUI();
    }

    public void UpdateUI()
    {
        MoneyText.text = string.Empty + GameValues.Money;
        DiamondText.text = string.Empty + GameValues.Diamonds;

        // Saving here keeps the stored values in step with what the bar displays.
        PlayerPrefs.SetInt("Money", GameValues.Money);
        PlayerPrefs.SetInt("Diamonds", GameValues.Diamonds);

        // The shop tutorial starts once diamonds reach 12, four more than a new player gets.
        if (PlayerPrefs.HasKey("Tutorial Shop") == false && GameValues.Diamonds >= 12)
        {
            PlayerPrefs.SetInt("Tutorial Shop", 1);
        }

        UpdateTutorial();
    }

    public void UpdateTutorial()
    {
        // Each marker keeps being shown until its done flag is set: by ShopScreen.Show for the
        // shop and by Slot.SetCard for the book.
        if (PlayerPrefs.HasKey("Tutorial Book"))
        {
            if (PlayerPrefs.HasKey("Tutorial Book Done") == false)
            {
                Tutorial_ShowBookInfo();
            }
            else
            {
                ImportantBook.SetActive(false);
            }
        }

        if (PlayerPrefs.HasKey("Tutorial Shop"))
        {
            if (PlayerPrefs.HasKey("Tutorial Shop Done") == false)
            {
                Tutorial_ShowShopInfo();
            }
            else
            {
                ImportantShop.SetActive(false);
            }
        }
    }

    public void Tutorial_ShowShopInfo()
    {
        ImportantShop.SetActive(true);
        // The shake is replayed on every call, so each UpdateUI or UpdateBookState shakes a
        // pending marker again.
        ImportantShop.transform.DOShakeRotation(1f, 0.2f, 5, 0, true);
    }

    public void Tutorial_ShowBookInfo()
    {
        ImportantBook.SetActive(true);
        ImportantBook.transform.DOShakeRotation(1f, 0.2f, 5, 0, true);
    }


    public void ShowSettings()
    {
        ScreenController.Instance.settings.Show();
        HideBook();
        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
    }
    public void ShowInApp()
    {
        ScreenController.Instance.inapp.Show();
        HideBook();

        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
    }

    /// <summary>
    /// Swaps the book button and progress bar for the back button while another screen is open.
    /// </summary>
    public void HideBook()
    {
        ProgressContaner.SetActive(false);
        BookButton.SetActive(false);
        BackButton.SetActive(true);
    }

    public void HideShop()
    {
        ShopButton.SetActive(false);
    }

    public void ShowShop()
    {
        ShopButton.SetActive(true);
    }

    public void ShowBook()
    {
        BookButton.SetActive(true);
        BackButton.SetActive(false);

        ProgressContaner.SetActive(true);

        UpdateBookState();
    }

    public void UpdateBookState()
    {
        // The float cast avoids integer division; 3 of 12 cats opened gives a fill of 0.25.
        BookProgress.fillAmount = (float) BookController.Instance.currentBook.CatsOpened / CatController.Instance.currentBook.Cats.Count;
        BookProgress.sprite = CatController.Instance.currentBook.Progress;

        UpdateTutorial();

        if (CatController.Instance.currentBook.IsRead)
        {
            BookButton.GetComponent<Image>().sprite = CatController.Instance.currentBook.Read;
        }
        else
        {
            BookButton.GetComponent<Image>().sprite = CatController.Instance.currentBook.NotRead;
        }
    }

    /// <summary>
    /// _showed false makes Update ease toward the shown position.
    /// </summary>
    public void Show()
    {
        _active = true;
        _showed = false;
        ScreenController.Instance.roomPanel.SetButtonVisible(true);
    }

    /// <summary>
    /// _showed true makes Update ease toward the hidden position above.
    /// </summary>
    public void Hide()
    {
        _active = true;
        _showed = true;
        ScreenController.Instance.roomPanel.SetButtonVisible(false);
    }

    /// <summary>
    /// Lerp with t = speed times deltaTime eases by a fraction of the remaining gap each frame; at
    /// 60 fps, showing covers about 8% per frame and hiding about 1.7%, so showing is five times
    /// faster.
    /// </summary>
    public void Update()
    {
        if (!_active)
        {
            return;
        }

        if (_showed)
        {
            _transform.anchoredPosition = Vector2.Lerp(
                _transform.anchoredPosition,
                _inactivePosition,
                1 * Time.deltaTime
            );
        }
        else
        {
            _transform.anchoredPosition = Vector2.Lerp(
                _transform.anchoredPosition,
                _activePosition,
                5 * Time.deltaTime
            );
        }
    }
}
