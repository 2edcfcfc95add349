/*
 * Drives a looping pointer hint: the object moves to a start point, pulses a Selection image,
 * slides to an end point and returns, all as one DOTween sequence. Set rebuilds the sequence from
 * scratch after killing any running tweens, Kill stops it and slides the object toward world x =
 * −10, and Instance finds the single scene instance on first use.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Finger : MonoBehaviour
{
    static Finger _instance;

    public Vector3 SlideStart, SlideEnd;

    public Image Selection;

    Sequence seq;

    public static Finger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Finger>();
            }

            return _instance;
        }
    }

    public void Set(Vector3 start, Vector3 end)
    {
        SlideStart = start;
        SlideEnd = end;

        // Resets the selection to full scale and fully transparent so every run starts from the
        // same look.
        Selection.transform.localScale = new Vector3(1f, 1f, 1f);
        Selection.color = new Color(1f, 1f, 1f, 0f);


        // Kills tweens on the image, the transform and the old sequence first, so the new moves
        // don't compete with leftovers.
        Selection.DOKill();
        transform.DOKill();

        seq.Kill();

        seq = DOTween.Sequence();

        // The move to SlideStart (0.7 s) runs alongside an inner sequence. That sequence shrinks
        // and fades in the selection, waits 0.8 s, slides to SlideEnd over 1 s, fades and regrows
        // the selection, waits 0.8 s, moves back over 0.8 s, and repeats 50 times.
        seq.Append(transform.DOMove(SlideStart, 0.7f).SetEase(Ease.InQuad))
        .Join(
            DOTween.Sequence()
            .Append(Selection.transform.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 0.3f))
            .Join(Selection.DOFade(1, 0.4f))
            .Append(transform.DOMove(SlideEnd, 1f).SetEase(Ease.OutQuad).SetDelay(0.8f))
            .Append(Selection.DOFade(0, 0.4f))
            .Join(Selection.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f))
            .Append(transform.DOMove(SlideStart, 0.8f).SetEase(Ease.InOutCubic).SetDelay(0.8f))
            .SetLoops(50)
        );

    }




    public void Kill()
    {
        Selection.DOKill();
        transform.DOKill();
        seq.Kill();

        transform.DOMoveX(-10, 1f);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
