/*
 * Base panel holding a Cat. Subclasses read it in Show, so SetCat must come first. Hide slides the
 * panel left, then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel : MonoBehaviour
{

    protected Cat _cat;

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }


    public virtual void SetCat(Cat cat)
    {
        _cat = cat;
    }

    public void Hide()
    {
        transform.DOMoveX(-10f, 1f).SetEase(Ease.OutQuad).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }
}
