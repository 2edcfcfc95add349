/*
 * Fills the shelf with one draggable item per opened cat of the current book and moves its
 * container; Show rebuilds all the items on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShelfController : MonoBehaviour
{
    private const float ItemWidth = 200f;

    public RectTransform ContainerCats;

    /// <summary>
    /// Rebuilds the items: one per opened cat of the current book, named "Cat" and the cat's index.
    /// </summary>
    public void Show()
    {
        SetVisible(true);
        foreach (Transform item in ContainerCats)
        {
            // Destroy takes effect at the end of the frame, so old items stay children until then.
            Destroy(item.gameObject);
        }

        Book book = CatController.Instance.currentBook;
        int position = 0;
        for (int i = 0; i < book.Cats.Count; i++)
        {
            if (!book.Cats[i].Opened) continue;

            Image image = new GameObject("Cat" + i).AddComponent<Image>();
            image.sprite = book.Cats[i].Image;
            image.transform.SetParent(ContainerCats, false);
            // position counts only opened cats, so there are no gaps: opened cats 0 and 3 land at
            // x 0 and 200.
            image.transform.localPosition = new Vector3(ItemWidth * position++, 0f, 0f);

            ShelfCat cat = image.gameObject.AddComponent<ShelfCat>();
            cat.Cat = book.Cats[i];
            cat.Code = i;
        }
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void SetPosition(Vector2 position)
    {
        ContainerCats.anchoredPosition = position;
    }
}
