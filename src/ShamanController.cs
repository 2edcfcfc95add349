/*
 * Starts and stops a looping squash-and-stretch of this transform; each call first kills its
 * running tweens and resets the scale, and finishing also hides the object.
 */
using DG.Tweening;
using UnityEngine;

public class ShamanController : MonoBehaviour
{
    public void StartAnimation()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        // The shaman sways until the breeding is complete.
        transform.DOScale(new Vector3(1.05f, 0.95f, 1f), 0.8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    public void FinishAnimation()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}
