/*
 * Builds a book of cats from a SerializedBook asset under Resources/Cats and keeps each cat's
 * progress in PlayerPrefs. InitializeFromResources creates one Cat per texture. It then either
 * loads saved state or, when the "Initialized" key is absent, opens the first two cats at 50
 * percent and saves them. Save and Load build keys from the book name followed by the cat index,
 * so the Cats list must be in the same order when loading as it was when saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Book
{
    public Sprite Locked;
    public Sprite NotRead;
    public Sprite Read;
    public Sprite Shaman;
    public Sprite ShamanHand;
    public Sprite Progress;
    public string NameRu;
    public string NameEn;

    public List<Cat> Cats = new List<Cat>();
    /// <summary>
    /// Number of opened cats; starts at 2, matching the two cats opened on a first run.
    /// </summary>
    public int CatsOpened = 2;
    public int LuckPercent;

    public string _bookName;

    public int InfoLooked
    {
        get { return PlayerPrefs.GetInt("Book " + _bookName + " Looked Info"); }
        set { PlayerPrefs.SetInt("Book " + _bookName + " Looked Info", value); }
    }

    /// <summary>
    /// True once the stored looked-info count equals CatsOpened; with no key stored, InfoLooked
    /// reads 0.
    /// </summary>
    public bool IsRead => InfoLooked == CatsOpened;

    public static Book InitializeFromResources(string bookName)
    {
        Book book = new Book();
        book._bookName = bookName;

        // Serialized loader.
        SerializedBook serBook = Resources.Load<SerializedBook>("Cats/" + bookName);
        // Zero-based book index, so book "1" gives 0; a non-numeric name makes Convert throw.
        int bookNumber = Convert.ToInt16(bookName) - 1;

        for (int i = 0; i < serBook.Textures.Length; i++)
        {
            book.Cats.Add(new Cat(i, serBook.NameEn[i], serBook.NameRu[i], serBook.DescriptionEn[i], serBook.DescriptionRu[i], 25, serBook.Textures[i]){Book=bookNumber});
        }

        if (PlayerPrefs.HasKey("Initialized"))
        {
            book.Load();
        }
        else
        {
            book.Cats[0].Opened = true;
            book.Cats[1].Opened = true;
            book.Cats[0].Percent = 50;
            book.Cats[1].Percent = 50;
            book.Cats[0].OpenedTimes = 1;
            book.Cats[1].OpenedTimes = 1;
            // The first-run state is written at once, so the next Load reads these values.
            book.Save();
        }

        return book;
    }

    public void Save()
    {
        var book = _bookName;
        PlayerPrefs.SetInt("Book " + book + " Opened", CatsOpened);
        for (int i = 0; i < Cats.Count; i++)
        {
            PlayerPrefs.SetInt("Book " + book + i, Cats[i].Opened ? 1 : 0);
            PlayerPrefs.SetInt("Book Percent " + book + i, Cats[i].Percent);
            PlayerPrefs.SetInt("Book OpenedTimes " + book + i, Cats[i].OpenedTimes);
            PlayerPrefs.SetInt("Book Used " + book + i, Cats[i].Used ? 1 : 0);
        }
    }

    public void Load()
    {
        var book = _bookName;
        CatsOpened = PlayerPrefs.GetInt("Book " + book+ " Opened");
        for (int i = 0; i < Cats.Count; i++)
        {
            Cats[i].Percent = PlayerPrefs.GetInt("Book Percent " + book + i);
            Cats[i].OpenedTimes = PlayerPrefs.GetInt("Book OpenedTimes " + book + i);
            if (PlayerPrefs.GetInt("Book " + book + i) == 1)
            {
                Cats[i].Opened = true;
            }
            if (PlayerPrefs.GetInt("Book Used " + book + i) == 1)
            {
                Cats[i].Used = true;
            }
        }
    }
}
