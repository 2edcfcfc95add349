/*
 * Shows a percentage with a pop-in and offers a rewarded video that raises it. UpdateButton
 * decides whether the video button is visible; if no video is loaded yet, it polls once per second
 * through CheckVAReady until one is. After a watched video, _resultCallback raises the current
 * room's percent and spins the new value in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProbabiltyPanel : MonoBehaviour {

    public Text ProbabilityText;
    public GameObject VAButton;

    /// <summary>
    /// Last shown percent; UpdateButton hides the button at 100 or more.
    /// </summary>
    private int _percent;

    public void Show(int probabilty)
    {
        _percent = probabilty;
        gameObject.SetActive(true);
        ProbabilityText.transform.localScale = new Vector3(0f, 0f, 0f);
        ProbabilityText.transform.DOKill();
        ProbabilityText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.9f).SetEase(Ease.OutElastic);
        ProbabilityText.text = probabilty + "%";
        UpdateButton();
    }

    public void UpdateButton()
    {
        // The button is hidden when exactly two cats are opened, the percent is 100 or more, a
        // mini-game is playing, or every cat of the book is opened.
        if(BookController.Instance.currentBook.CatsOpened == 2 || _percent >= 100 || GameValues.Playing)
        {
            VAButton.SetActive(false);
        }
        else if (BookController.Instance.currentBook.CatsOpened == BookController.Instance.currentBook.Cats.Count)
        {
            VAButton.SetActive(false);
        }
        else if (Wazzapps.WazzappsLocator.getPlugin().IsRewardedVideoLoaded)
        {
            VAButton.SetActive(true);
        }
        else
        {
            // While no video is loaded, the button stays hidden and the coroutine retries.
            VAButton.SetActive(false);
            StartCoroutine(CheckVAReady());
        }
    }

    private System.Collections.IEnumerator CheckVAReady()
    {
        yield return new WaitForSeconds(1f);
        // Rechecks each second and calls UpdateButton only once a video has loaded, so all the
        // other conditions are applied again.
        if (Wazzapps.WazzappsLocator.getPlugin().IsRewardedVideoLoaded)
        {
            UpdateButton();
        }
        else
        {
            StartCoroutine(CheckVAReady());
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowVA()
    {
        Amplitude.Instance.logEvent("Increase Percent VA Event");
        VAButton.SetActive(false);
        UAWrap.Instance.ShowAd(_resultCallback);

    }

    private void _resultCallback()
    {
        RoomController.Instance.CurrentRoom.IncreasePercent();
        _percent = RoomController.Instance.CurrentRoom.GetCurrentPercent();
        // Two half-second 720 degree spins; the text changes between them, so the new value
        // appears mid-spin.
        ProbabilityText.transform.DORotate(new Vector3(0f, 0f, 720f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InQuint).OnComplete(() => {
            ProbabilityText.text = _percent + "%";
            ProbabilityText.transform.DORotate(new Vector3(0f, 0f, 720f), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutQuint);
        });
        VAButton.SetActive(false);
        StartCoroutine(CheckVAReady());
    }
}
