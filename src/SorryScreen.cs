/*
 * Tween-driven popup whose spirit image fades in a loop while shown. setEssenseReward starts two
 * floating essence objects and arms a reward. Hide flies everything upward, deactivates the popup,
 * and adds 1000 money when the second essence finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SorryScreen : MonoBehaviour
{
    public Image Spirit;
    public Transform Essense1;
    public Transform Essense2;
    private bool _essense = false;

    public void Show()
    {
        gameObject.SetActive(true);


        // Stops a fade left over from an earlier Show, so repeated calls do not stack loops.
        Spirit.DOKill();
        Spirit.DOFade(0.7f, 1.3f).SetLoops(-1, LoopType.Yoyo);
    }

    public void setEssenseReward()
    {
        _essense = true;

        float firstPos = Essense1.position.y;
        float secondPos = Essense2.position.y;

        Essense1.gameObject.SetActive(true);
        Essense1.DOMoveY(firstPos + 0.15f, 0.9f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        
        Essense2.gameObject.SetActive(true);
        Essense2.DOMoveY(secondPos + 0.05f, 0.9f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    public void Hide()
    {
        Spirit.rectTransform.DOMoveY(10, 2).OnComplete(() => { gameObject.SetActive(false); });

        if (_essense)
        {
            // Reset first, so a second Hide cannot pay the reward again.
            _essense = false;
            Essense1.DOKill();
            Essense1.DOMoveY(9, 1.9f);

            Essense2.DOKill();
            // Money is added only when this tween finishes, not when Hide is called.
            Essense2.DOMoveY(9, 1.9f).OnComplete(() => { GameValues.Money += 1000; });
        }
    }
}
