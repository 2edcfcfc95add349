using System.Collections.Generic;
using UnityEngine;

public class BookController : MonoBehaviour
{
    static BookController _instance;

    public static BookController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BookController>();
            }

            return _instance;
        }
    }

    // One entry per book, in book order.
    public string[] NamesEn;
    public string[] NamesRu;
    public int[] LuckPercents;
    public Sprite[] LockedSprites;
    public Sprite[] NotReadSprites;
    public Sprite[] ReadSprites;
    public Sprite[] ShamanSprites;
    public Sprite[] ShamanHandSprites;
    public Sprite[] ProgressSprites;

    public List<Book> Books = new List<Book>();
    public Book currentBook;

    public void LoadBooks()
    {
        Books.Clear();
        for (int i = 0; i < NamesEn.Length; i++)
        {
            // Books are named "1", "2", "3"; the name keys their data and saved progress.
            Book book = Book.InitializeFromResources((i + 1).ToString());
            book.NameEn = NamesEn[i];
            book.NameRu = NamesRu[i];
            book.LuckPercent = LuckPercents[i];
            book.Locked = LockedSprites[i];
            book.NotRead = NotReadSprites[i];
            book.Read = ReadSprites[i];
            book.Shaman = ShamanSprites[i];
            book.ShamanHand = ShamanHandSprites[i];
            book.Progress = ProgressSprites[i];
            Books.Add(book);
        }

        // Set only after every book has seeded its first cats, since Book loads instead once it is set.
        if (!PlayerPrefs.HasKey("Initialized"))
        {
            PlayerPrefs.SetInt("Initialized", 1);
            PlayerPrefs.SetInt("Bought Book 1", 1);
        }

        currentBook = Books[PlayerPrefs.GetInt("Current Book", 0)];
    }
}
