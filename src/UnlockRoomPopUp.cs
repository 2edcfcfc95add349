/*
 * Confirmation popup for unlocking a room. It pops in with an elastic scale, and Activate calls
 * the shop's SlotsGrid.Buy with 1, then hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnlockRoomPopUp : MonoBehaviour {

    public Transform Panel;
    private int _number;

    public void Show()
    {
        gameObject.SetActive(true);
        Panel.DOKill();
        Panel.localScale = new Vector3(0f, 0f, 0f);
        Panel.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutElastic);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Activate()
    {
        ScreenController.Instance.shop.SlotsGrid.Buy(1);
        Hide();
    }

}
