/*
 * Popup shown when a book is finished; its button hides the popup, opens the book screen and hides
 * the book on the top bar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BookIsOverPanel : MonoBehaviour {

    public Transform Panel;
    public bool Shown;

    public void Show()
    {
        // While Shown is true, Show does nothing; only Hide clears the flag.
        if (Shown)
        {
            return;
        }

        gameObject.SetActive(true);
        Panel.DOKill();
        Panel.localScale = new Vector3(0f, 0f, 0f);
        Panel.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutElastic);
    }

    public void ChooseNextBoox()
    {
        Hide();
        ScreenController.Instance.bookScreen.Show();
        ScreenController.Instance.topBar.HideBook();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Shown = false;
    }
}
