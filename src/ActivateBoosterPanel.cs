/*
 * Confirmation popup for starting a booster. Show pops the panel in with an elastic scale, sets
 * the booster sprite and a localized question, and stores the booster number. Activate passes that
 * number to the BoostersController and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ActivateBoosterPanel : MonoBehaviour {

    public Transform Panel;
    public Image BoosterImage;
    public Text TimeText;
    public BoostersController Controller;
    private int _number;

    public void Show(int time, Sprite booster, int number)
    {
        gameObject.SetActive(true);
        Panel.DOKill();
        Panel.localScale = new Vector3(0f, 0f, 0f);
        Panel.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutElastic);
        BoosterImage.sprite = booster;
        // A unit is added only for 1 or 3. For example, time 3 in English reads "Do you want to
        // use the booster for 3 hours?".
        TimeText.text = (LocalManager.Ru ? "Хотите использовать бустер на " : "Do you want to use the booster for ") + time;
        if (time == 1)
        {
            TimeText.text +=  (LocalManager.Ru ? " час?" : " hour?");
        }
        if (time == 3)
        {
            TimeText.text += (LocalManager.Ru ? " часа?" : " hours?");
        }

        _number = number;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Activate()
    {
        Controller.StartBooster(_number);
        Hide();
    }

}
