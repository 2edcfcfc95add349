/*
 * Walks the player through a batch of reward cats, then shows a summary that pays out essence and
 * diamonds. Show builds one hidden panel per cat, using the new-cat prefab when OpenedTimes is 1,
 * and shows the first. Each Next hides the current panel and either shows the following one or
 * calls _showFinalReward. The summary rolls essence for each of the first four cats, animates
 * them, and applies batch, basket and booster multipliers. _countDissolve counts finished
 * animations to slide in the finish button, GetRewards adds the totals to GameValues, and Hide
 * resets the animated pieces and destroys the spawned panels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RewardScreen : Screen
{
    public RewardPanelNewCat NewCatPanelPrefab;
    public RewardPanelOldCat OldCatPanelPrefab;
    public Text RewardNumber;
    public Panel FinalRewardPanel;
    public Image[] FinalRewardCats;
    public Text FinalRewardEssenseCount;
    public Text FinalRewardDiamondText;
    public GameObject ButtonFinish;
    
    /// <summary>
    /// _panels and _rewards line up index for index with the array given to Show; _currentReward
    /// indexes both, and reaching Length marks the summary stage.
    /// </summary>
    private Panel[] _panels;
    private int _currentReward;
    private int _essenseReward;
    private int _diamondReward;

    private Cat[] _rewards;
    private int _catsCount;

    /// <summary>
    /// At least one cat is expected, since the first panel is shown right after the loop.
    /// </summary>
    public void Show(Cat[] reward)
    {
        gameObject.SetActive(true);
        _panels = new Panel[reward.Length];
        _rewards = reward;

        RewardNumber.gameObject.SetActive(true);
        SoundPlayer.Instance.StopSong();

        _catsCount = 0;

        int i = 0;

        foreach (var cat in reward)
        {
            if (cat.OpenedTimes == 1)
            {
                _panels[i] = Instantiate(NewCatPanelPrefab);
                // SetParent with worldPositionStays false keeps the prefab's own layout values
                // under this screen's RectTransform.
                _panels[i].GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>(), false);
                _panels[i].SetCat(cat);
            }
            else
            {
                _panels[i] = Instantiate(OldCatPanelPrefab);
                _panels[i].GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>(), false);
                _panels[i].SetCat(cat);
            }

            // Every panel starts hidden; only the one at _currentReward is shown at a time.
            _panels[i].gameObject.SetActive(false);

            i++;
        }

        _currentReward = 0;
        _panels[_currentReward].Show();

        _essenseReward = 0;
        _diamondReward = 0;

        // The counter text is built in Russian or English depending on LocalManager.Ru and counts
        // from 1.
        RewardNumber.text = LocalManager.Ru ? "Твоя награда " + 1 + "/" + _rewards.Length : "Your reward " + 1 + "/" + _rewards.Length;
    }

    public void Next()
    {
        // Once past the last panel, the summary is already up, so further presses do nothing.
        if (_currentReward >= _panels.Length)
        {
            return;
        }
        
        _panels[_currentReward].Hide();

        _currentReward++;

        // The label is updated before the range check; _showFinalReward hides it when the summary
        // starts.
        RewardNumber.text = LocalManager.Ru ? "Твоя награда " + (_currentReward + 1) + "/" + _rewards.Length : "Your reward " + (_currentReward + 1) + "/" + _rewards.Length;

        if (_currentReward < _panels.Length)
        {
            _panels[_currentReward].Show();
        }
        else
        {
            _showFinalReward();
        }
    }

    private void _showFinalReward()
    {
        for (int i = 0; i < FinalRewardCats.Length; i++)
        {
            // A per-iteration copy gives each OnComplete closure its own index instead of the
            // shared loop variable.
            var safeIndex = i;
            if (i < _rewards.Length)
            {
                FinalRewardCats[i].gameObject.SetActive(true);

                FinalRewardCats[i].sprite = _rewards[i].Image;
                FinalRewardCats[i].transform.localScale = new Vector3(0f, 0f, 0f);
                // Cats pop in half a second apart, so the third cat starts at 1 s.
                FinalRewardCats[i].transform.DOScale(new Vector3(1f, 1f, 1f), 0.7f).SetEase(Ease.OutBounce).SetDelay(0.5f * i);
                FinalRewardCats[i].transform.DORotate(new Vector3(0f, 0f, 360f * 4), 0.5f, RotateMode.FastBeyond360).SetDelay(0.5f * i).OnComplete(() =>
                {
                    // The first four slots dissolve into essence; the fifth turns into a diamond
                    // instead.
                    if(safeIndex < 4)
                        _dissolveCat(FinalRewardCats[safeIndex]);
                    else
                    {
                        _spawnDiamond(FinalRewardCats[safeIndex]);
                    }
                });

                if (i < 4)
                {
                    // A roll of 0-99 picks the essence: below 70 gives 10 (70%), 70-89 gives 25
                    // with a red tint (20%), and 90-99 gives 50 with a yellow tint (10%). The tint
                    // starts at zero alpha and is faded in on the shadow by _dissolveCat.
                    int random = Random.Range(0, 100);
                    int essense = 0;
                    Color color = new Color(1f, 1f, 1f, 0f);

                    if (random < 70)
                        essense = 10;
                    else if (random < 90)
                    {
                        essense = 25;
                        color = new Color(1f, 0f, 0f, 0f);
                    }
                    else if (random < 100)
                    {
                        essense = 50;
                        color = new Color(0.8f, 0.8f, 0f, 0f);
                    }

                    FinalRewardCats[i].transform.GetChild(5).GetComponent<Text>().text = "+" + essense;

                    FinalRewardCats[i].transform.GetChild(0).GetComponent<Image>().color = color;
                    
                    _essenseReward += essense;
                }
            }
            else
            {
                FinalRewardCats[i].gameObject.SetActive(false);
            }
        }

        // A full batch of five adds one diamond and multiplies essence by 1.8, truncated, so 4 x
        // 25 = 100 becomes 180.
        if (_rewards.Length == 5)
        {
            _diamondReward += 1;
            _essenseReward = (int) (_essenseReward * 1.8f);
        }
            

        // Only one basket bonus applies because CurrentBasket holds a single value: basket 1 gives
        // x1.1, basket 6 gives x1.2 and basket 4 gives one extra diamond, each truncated to an
        // int.
        if (RoomController.Instance.CurrentRoom.CurrentBasket == 1)
        {
            _essenseReward = (int)(_essenseReward * 1.1f);
        }
        if (RoomController.Instance.CurrentRoom.CurrentBasket == 6)
        {
            _essenseReward = (int)(_essenseReward * 1.2f);
        }
        if (RoomController.Instance.CurrentRoom.CurrentBasket == 4)
        {
            _diamondReward += 1;
        }
        // Booster kind 2 multiplies essence by 1.2, or by 1.25 in basket 5, so 180 becomes 216 or
        // 225.
        if (BoostersController.IsBoosting && GameValues.CurrentBooster == 2)
        {
            float k = 1.2f;
            if (RoomController.Instance.CurrentRoom.CurrentBasket == 5)
                k = 1.25f;
            _essenseReward = (int)(_essenseReward * k);
        }

        RewardNumber.gameObject.SetActive(false);
        FinalRewardPanel.Show();

        // The total stays invisible for 5 s while the cats animate, then fades in.
        FinalRewardEssenseCount.color = new Color(1f, 1f, 1f, 0f);
        FinalRewardEssenseCount.DOFade(1f, 0.4f).SetDelay(5f);

        FinalRewardDiamondText.text = "+" + _diamondReward;
        FinalRewardEssenseCount.text = "+" + _essenseReward;
        
        var y = FinalRewardEssenseCount.transform.position.y;
        var z = FinalRewardEssenseCount.transform.position.z;

        // With five cats the essence total moves to x = 1, where _dissolveCat flies the essence
        // icons, leaving x = -1 for the diamond from _spawnDiamond.
        if (_rewards.Length == 5)
            FinalRewardEssenseCount.transform.position = new Vector3(1f, y, z);
        else
            FinalRewardEssenseCount.transform.position = new Vector3(0f, y, z);
    }
    
    /// <summary>
    /// Shakes the fifth cat, fades in its second child as a diamond, moves it to x = -1 and fades
    /// in the diamond count at the same moment.
    /// </summary>
    private void _spawnDiamond(Image cat)
    {
        var diamond = cat.transform.GetChild(1).GetComponent<Image>();
        diamond.gameObject.SetActive(true);
        diamond.color = new Color(1f, 1f, 1f, 0f);

        var sequence = DOTween.Sequence();
        sequence.
            Append(cat.transform.DOShakeScale(0.5f, 0.8f, 19, 60, true)).
            Append(diamond.DOFade(1f, 0.8f)).
            Append(diamond.transform.DOMove(new Vector3(-1f, 0f, diamond.transform.position.z), 1f)).
            Join(FinalRewardDiamondText.DOFade(1f, 0.4f));
    }

    private void _dissolveCat(Image cat)
    {
        // Child order comes from the slot prefab: 0 to 5 are shadow, lighting, field, particles,
        // essence icon and the "+N" text filled in _showFinalReward.
        var catShadow = cat.transform.GetChild(0).GetComponent<Image>();
        var catLighting = cat.transform.GetChild(1).GetComponent<Image>();
        var catField = cat.transform.GetChild(2).GetComponent<Image>();
        var dissolveEffect = cat.transform.GetChild(3).GetComponent<ParticleSystem>();
        var essense = cat.transform.GetChild(4).GetComponent<Image>();
        var essensePlusText = cat.transform.GetChild(5).GetComponent<Text>();

        catShadow.gameObject.SetActive(true);

        catLighting.gameObject.SetActive(true);
        catLighting.color = new Color(1f, 1f, 1f, 0f);

        catField.gameObject.SetActive(true);
        catField.color = new Color(1f, 1f, 1f, 0f);

        essense.gameObject.SetActive(true);
        essense.color = new Color(1f, 1f, 1f, 0f);

        essensePlusText.gameObject.SetActive(true);
        essensePlusText.color = new Color(1f, 1f, 1f, 0f);

        // The field flashes in, then the cat image goes transparent so the lighting and shadow
        // flashes play over an empty slot. A 20-particle burst follows, then the essence icon
        // fades in and flies to y = 0 and x 0 or 1.
        var sequence = DOTween.Sequence();
        sequence.Append(catField.DOFade(1f, 0.2f).OnComplete(() =>
        {
            cat.color = new Color(1f, 1f, 1f, 0f);
        })).Append(catField.DOFade(0f, 0.2f)).Join(catLighting.DOFade(1f, 0.2f).SetEase(Ease.Linear)).Append(catLighting.DOFade(0f, 0.2f)).
            Join(catShadow.DOFade(1f, 0.2f).SetEase(Ease.Linear)).Append(catShadow.DOFade(0f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                dissolveEffect.gameObject.SetActive(true);
                dissolveEffect.Emit(20);
            })).Append(essense.DOFade(1f, 0.4f)).Join(essensePlusText.DOFade(1f, 0.4f)).Append(essense.transform.DOMoveX(_rewards.Length == 5 ? 1 : 0, 0.5f).SetDelay(0.8f)).Join(essense.transform.DOMoveY(0f, 0.5f)).Join(essensePlusText.DOFade(0f, 0.4f)).OnComplete(() =>
            {
                _countDissolve();
            });
    }

    /// <summary>
    /// Counts finished dissolves; the finish button slides in after the last one, the fourth at most.
    /// </summary>
    private void _countDissolve()
    {
        _catsCount++;

        if (_catsCount == Mathf.Min(_rewards.Length, 4))
        {
            // Killing earlier tweens on the button stops them from fighting this slide to y = -2.
            ButtonFinish.transform.DOKill();
            ButtonFinish.transform.DOMoveY(-2f, 1f);
        }
    }
    
    public void GetRewards()
    {
        // Essence is credited as Money; the totals reach GameValues only here, and Hide then
        // resets the screen.
        GameValues.Money += _essenseReward;
        GameValues.Diamonds += _diamondReward;
        Hide();
    }

    public override void Hide()
    {
        // The top bar stays hidden while book "1" has three or fewer cats opened; any other book,
        // or more opened cats, shows it.
        if(BookController.Instance.currentBook._bookName != "1" || BookController.Instance.currentBook.CatsOpened > 3)
            ScreenController.Instance.topBar.Show();

        // Undoes _dissolveCat for the slots before the last: essence icons go back to the slot
        // center hidden, and cat images become opaque again.
        for (int i = 0; i < FinalRewardCats.Length - 1; i++)
        {
            FinalRewardCats[i].transform.GetChild(4).localPosition = new Vector3(0f, 0f, 0f);
            FinalRewardCats[i].transform.GetChild(4).gameObject.SetActive(false);
            FinalRewardCats[i].color = new Color(1f, 1f, 1f, 1f);
        }

        // Resets the fifth slot's diamond to the slot center at zero alpha and hides the diamond
        // total for the next run.
        if (FinalRewardCats.Length == 5)
        {
            FinalRewardDiamondText.color = new Color(1f, 1f, 1f, 0f);

            var diamond = FinalRewardCats[4].transform.GetChild(1).GetComponent<Image>();
            diamond.gameObject.SetActive(true);
            diamond.color = new Color(1f, 1f, 1f, 0f);

            diamond.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        ButtonFinish.transform.DOKill();

        var x = ButtonFinish.transform.position.x;
        var z = ButtonFinish.transform.position.z;

        // Puts the finish button back at y = -7.5, the start of the slide _countDissolve plays
        // next time.
        ButtonFinish.transform.position = new Vector3(x, -7.5f, z);

        FinalRewardPanel.gameObject.SetActive(false);

        // Children from index 2 onward are treated as the panels Show instantiated; the first two
        // children are kept.
        for (int i = 2; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        
        RoomController.Instance.CurrentRoom.ShowBack();

        gameObject.SetActive(false);
    }
}
