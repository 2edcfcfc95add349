/*
 * Offers a one-time reward: the basic box adds 100 money and the premium box 350. Either choice
 * opens its box and starts a coroutine chain that records today's day of year under "Last Day",
 * swaps the boxes for a spinning shine and a reward text, and deactivates the screen three seconds
 * later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DailyScreen : MonoBehaviour {
    public Image BoxPremium;
    public Image BoxBasic;

    public Sprite SpritePremiumOpened;
    public Sprite SpriteBasicOpened;
    public GameObject Shine;
    public Text MoneyText;


    /// <summary>
    /// Set by the first choice and never cleared in this class, so later taps on either box are
    /// ignored.
    /// </summary>
    private bool _gave;
    private bool _showReward;

    /// <summary>
    /// Kept only to build the reward text, e.g. 350 gives "+350 Coins!".
    /// </summary>
    private int money;

    
    public void Show() {
        gameObject.SetActive(true);
    }

    public void ChooseBasic() {
        if (_gave) {
            return;
        }

        _gave = true;

        money = 100;
        GameValues.Money += 100;

        BoxBasic.sprite = SpriteBasicOpened;

        StartCoroutine(GiveReward());
    }

    public void ChoosePremium() {
        if (_gave) {
            return;
        }

        _gave = true;

        money = 350;
        GameValues.Money += 350;

        BoxPremium.sprite = SpritePremiumOpened;

        StartCoroutine(GiveReward());
    }

    IEnumerator GiveReward() {
        yield return new WaitForSeconds(1);

        PlayerPrefs.SetInt("Last Day", DateTime.Today.DayOfYear);

        transform.GetChild(0).gameObject.SetActive(false);
        Shine.SetActive(true);

        MoneyText.text = "+" + money.ToString() + (LocalManager.Ru ? " Монет!" : " Coins!");
        MoneyText.gameObject.SetActive(true);
        _showReward = true;

        StartCoroutine(Hide());
    }

    IEnumerator Hide() {
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);
    }

    public void Update() {
        if (!_showReward) {
            return;
        }

        // Turns the shine 1 degree around Z each frame once the reward is shown, so its speed
        // follows the frame rate.
        Shine.transform.localRotation *= Quaternion.Euler(0, 0, 1);
    }
}
