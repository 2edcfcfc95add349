/*
 * Reward screen for a newly obtained cat, shown after SetCat. It sets the cat's picture, name and
 * description, and fades the background to full opacity over 1 s. It bounces the picture in from
 * zero scale, drops the ribbon from 3 units above, raises both texts from 10 units below and plays
 * the Steam sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPanelNewCat : Panel {

    public GameObject NewBadge;
    public GameObject NewCatRibbon;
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
        GetComponent<Image>().DOFade(1f, 1f);

        ImageCat.transform.localScale = new Vector3(0f, 0f, 0f);
        ImageCat.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.OutBounce);

        // y0 keeps each element's rest height before the offset, so the tween ends exactly there.
        float y0 = NewCatRibbon.transform.position.y;
        NewCatRibbon.transform.position += new Vector3(0f, 3f);
        NewCatRibbon.transform.DOMoveY(y0, 2f).SetEase(Ease.OutElastic);

        y0 = TextName.transform.position.y;
        TextName.transform.position += new Vector3(0f, -10f);
        TextName.transform.DOMoveY(y0, 0.7f);

        y0 = TextDescription.transform.position.y;
        TextDescription.transform.position += new Vector3(0f, -10f);
        TextDescription.transform.DOMoveY(y0, 0.7f);

        SoundPlayer.Instance.PlaySingle(SoundPlayer.Instance.Steam);


    }
	
}
