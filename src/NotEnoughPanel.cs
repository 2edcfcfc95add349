/*
 * Popup shown on lack of money. Show pops it in, and ShowAd logs an event, requests a coin ad and
 * sets Shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NotEnoughPanel : MonoBehaviour {

    public Transform Panel;
    public bool Shown;

    public void Show()
    {
        // Once an ad was requested, Show is ignored until Hide clears Shown.
        if(Shown)
        {
            return;
        }

        gameObject.SetActive(true);
        Panel.DOKill();
        Panel.localScale = new Vector3(0f, 0f, 0f);
        Panel.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutElastic);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Shown = false;
    }

    public void ShowAd()
    {
        Amplitude.Instance.logEvent("Get essense VA Event");
        UAWrap.Instance.ShowAdCoins();
        Shown = true;
    }

}
