using System.Collections.Generic;
using UnityEngine;

public class CatController : MonoBehaviour
{
    static CatController _instance;

    public static CatController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CatController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// The same book as BookController.currentBook.
    /// </summary>
    public Book currentBook
    {
        get { return BookController.Instance.currentBook; }
        set { BookController.Instance.currentBook = value; }
    }

    /// <summary>
    /// The first kitten is the next closed cat with the current room's chance.
    /// </summary>
    public Cat[] AddCouple(ShelfCat left, ShelfCat right)
    {
        bool newCat = Random.Range(0, 100) < RoomController.Instance.CurrentRoom.GetCurrentPercent();
        return _breed(left, right, newCat);
    }

    public Cat[] AddCoupleNewCat(ShelfCat left, ShelfCat right)
    {
        return _breed(left, right, true);
    }

    /// <summary>
    /// A litter of 4 or 5 copies; the first is the book's next closed cat when newCat is set and one
    /// is left, the others are opened cats.
    /// </summary>
    private Cat[] _breed(ShelfCat left, ShelfCat right, bool newCat)
    {
        Book book = currentBook;
        Cat next = book.Cats.Find(cat => !cat.Opened);
        bool opened = newCat && next != null;
        Cat[] litter = new Cat[Random.Range(4, 6)];

        for (int i = 0; i < litter.Length; i++)
        {
            Cat kitten;
            if (i == 0 && opened)
            {
                kitten = next;
                kitten.Opened = true;
                kitten.OpenedTimes = 1;
                book.CatsOpened++;
                // The room's extra chance is spent on the new cat.
                RoomController.Instance.CurrentRoom.RoomPercent = 0;
            }
            else
            {
                List<Cat> openedCats = book.Cats.FindAll(cat => cat.Opened);
                kitten = openedCats[Random.Range(0, openedCats.Count)];
                kitten.OpenedTimes++;
            }
            litter[i] = new Cat(kitten);
        }

        left.Cat.Used = true;
        left.Cat.ReducePercent();
        right.Cat.Used = true;
        right.Cat.ReducePercent();
        book.Save();
        ScreenController.Instance.topBar.UpdateBookState();

        if (opened && book._bookName == "1" && book.CatsOpened == 3)
        {
            ScreenController.Instance.comicScreen.ShowThirdCatComic();
        }
        if (opened && book.CatsOpened == book.Cats.Count)
        {
            PlayerPrefs.SetInt("Tutorial Book", 1);
        }

        return litter;
    }
}
