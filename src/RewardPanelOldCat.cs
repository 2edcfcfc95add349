/*
 * Lighter reward screen for an already known cat, shown after SetCat. It sets picture, name and
 * description, and fades the background to 0.8 alpha. It bounces the picture in after 0.1 s and
 * raises both texts 8 units over 0.7 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPanelOldCat : Panel {

    public Image ImageCat;
    public Text TextName;
    public Text TextDescription;

    public override void Show()
    {
        gameObject.SetActive(true);

        ImageCat.sprite = _cat.Image;
        TextName.text = _cat.Name;
        TextDescription.text = _cat.Description;

        GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        GetComponent<Image>().DOFade(0.8f, 0.7f);

        ImageCat.transform.localScale = new Vector3(0f, 0f, 0f);
        ImageCat.transform.DOScale(new Vector3(1f, 1f, 1f), 0.7f).SetEase(Ease.OutBounce).SetDelay(0.1f);

        float y0 = TextName.transform.position.y;
        TextName.transform.position += new Vector3(0f, -8f);
        TextName.transform.DOMoveY(y0, 0.7f).SetEase(Ease.OutQuint);

        y0 = TextDescription.transform.position.y;
        TextDescription.transform.position += new Vector3(0f, -8f);
        TextDescription.transform.DOMoveY(y0, 0.7f).SetEase(Ease.OutQuint);
    }

}
