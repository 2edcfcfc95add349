/*
 * Opens every cat of the current book except the last and sets the opened count to match; for
 * example, 10 cats yields 9 opened. AddDiamonds adds 20 diamonds and refreshes the top bar.
 */
using UnityEngine;

public class CHEATS : MonoBehaviour
{
    public void AddMoney()
    {
        for (int i = 0; i < BookController.Instance.currentBook.Cats.Count -1; i++)
        {
            BookController.Instance.currentBook.Cats[i].Opened = true;
        }

        BookController.Instance.currentBook.CatsOpened = BookController.Instance.currentBook.Cats.Count -1;
    }
    public void AddDiamonds()
    {        
        GameValues.Diamonds += 20;
        ScreenController.Instance.topBar.UpdateUI();
    }
}
