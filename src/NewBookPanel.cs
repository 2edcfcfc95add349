/*
 * Lazily found singleton panel announcing a new book. Show resets its position and uses Book1 or
 * Book2 for book 1 or 2, keeping the previous sprite otherwise. Hide slides it to world x -10,
 * then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewBookPanel : MonoBehaviour {

    private static NewBookPanel _instance;
    public static NewBookPanel Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<NewBookPanel>();
            }

            return _instance;
        }
    }

    public Image Book;

    public Sprite Book1;
    public Sprite Book2;

	public virtual void Show(int book)
    {
        // Needed because Hide leaves the panel off to the side.
        transform.localPosition = Vector3.zero;

        gameObject.SetActive(true);

        if(book == 1)
        {
            Book.sprite = Book1;
        }
        if (book == 2)
        {
            Book.sprite = Book2;
        }
    }

    public void Hide()
    {
        transform.DOMoveX(-10f, 1f).SetEase(Ease.OutQuad).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

}
