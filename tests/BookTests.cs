/*
 * Walks the book screen: the roulette scroll picks which book's page is shown, a locked book is
 * bought with diamonds and opens its comic, an owned book becomes current and the room's shelf
 * follows it, cat taps open info cards and move the new badge, and a finished book offers the next
 * one once both pads are full. State is read back through the controllers, PlayerPrefs keys and
 * Play.Shown text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookTests
{
    [Fact]
    public void ALockedBookIsBoughtWithDiamondsAndOpensWithItsComic()
    {
        Play.Start();
        Play.SkipComic();
        // The tests scroll the roulette to 0, 0.5 and 1 to reach books 1, 2 and 3, waiting a
        // second after each scroll.
        Play.Run("click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 0.5", "wait 1");
        Assert.Contains("Canvas/BookScreen/Buy/Button/Cost: Buy for 20", Play.Shown());
        Assert.Contains("Canvas/BookScreen/Buy/Name: Sea cats", Play.Shown());
        Assert.Equal("shaman2", Play.Get<Image>("Canvas/BookScreen/Buy/Shaman").sprite.name);

        // The first try fails with only 8 diamonds against a price of 20: the balance stays and no
        // Bought Book 2 key is written.
        Play.Run("click Canvas/BookScreen/Buy/Button");
        Assert.Equal(8, GameValues.Diamonds);
        Assert.False(PlayerPrefs.HasKey("Bought Book 2"));

        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/BookScreen/Buy/Button");
        // The balance ends at 8 again, so the 20-diamond price took back exactly what the cheat
        // added.
        Assert.Equal(8, GameValues.Diamonds);
        Assert.True(PlayerPrefs.HasKey("Bought Book 2"));
        Assert.Equal("2", BookController.Instance.currentBook._bookName);
        Assert.False(ScreenController.Instance.bookScreen.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, NewBookPanel.Instance.transform.localPosition);
        Assert.Equal("new_book2", NewBookPanel.Instance.Book.sprite.name);

        Play.Run("click Canvas/NewBook/Open", "wait 1");
        Assert.True(ScreenController.Instance.comicScreen.gameObject.activeSelf);
        Assert.Equal("comic_book_en1", Play.Get<Image>("Canvas/Comic/Scroll/Viewport/Content/Page").sprite.name);
    }

    [Fact]
    public void ChoosingAnOwnedBookMakesItCurrentAndTheShelfFollows()
    {
        Play.Start();
        Play.SkipComic();
        PlayerPrefs.SetInt("Bought Book 3", 1);
        Play.Run("click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 1", "wait 1");
        Assert.Equal("3", BookController.Instance.currentBook._bookName);
        // Current Book holds a zero-based index, so the book named 3 is stored as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("Current Book"));
        Assert.Contains("Canvas/BookScreen/Book/Cats/Cat0/Name: Comet", Play.Shown());

        Play.Run("click Canvas/TopBar/Back");
        var shelf = RoomController.Instance.CurrentRoom.LocalShelf.ContainerCats;
        // Leaving the book screen refills the current room's shelf from the new current book,
        // whose first cat is Comet.
        Assert.Equal("Comet", shelf.GetChild(0).GetComponent<ShelfCat>().Cat.Name);

        // While a room breeds, another book's page is shown but the current book stays.
        Play.Breed();
        Play.Run("click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 0", "wait 1");
        Assert.Contains("Canvas/BookScreen/Book/Cats/Cat0/Name: Tabby", Play.Shown());
        Assert.Equal("3", BookController.Instance.currentBook._bookName);
        Assert.Equal(2, PlayerPrefs.GetInt("Current Book"));
    }

    [Fact]
    public void ATapActsOnTheCatShownAndTheNewBadgeFollowsIt()
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 0.5",
            "click Canvas/BookScreen/Buy/Button", "click Canvas/TopBar/Book", "wait 1");
        var slot = ScreenController.Instance.bookScreen.CatsContainer.transform.GetChild(0);
        var badge = slot.GetChild(1).gameObject;
        // The badge is the second child of slot 0 and is the same object as the NewBadge of book
        // 2's first cat, the cat that slot is showing.
        Assert.Same(badge, BookController.Instance.Books[1].Cats[0].NewBadge);

        // Tapping Cat0 while book 2 is shown counts the look for book 2 only; book 1's first cat
        // is still new.
        Play.Run("click Canvas/BookScreen/Book/Cats/Cat0", "click Canvas/BookScreen/Info/Close");
        Assert.True(BookController.Instance.Books[0].Cats[0].IsNew);
        Assert.Equal((0, 1), (BookController.Instance.Books[0].InfoLooked, BookController.Instance.Books[1].InfoLooked));
        Play.Run("scroll Canvas/BookScreen/Roulette 0", "wait 1");
        // Scrolling back to book 1 puts the badge into slot 0 again for its still-new cat; on book
        // 2, whose first cat was looked at, the slot keeps one child.
        Assert.Equal(2, slot.childCount);
        Play.Run("scroll Canvas/BookScreen/Roulette 0.5", "wait 1");
        Assert.Equal(1, slot.childCount);
    }

    [Fact]
    public void OpenedCatsShowTheirInfoAndReadingAllMarksTheBookRead()
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/TopBar/Book");
        var cats = ScreenController.Instance.bookScreen.CatsContainer.transform;
        Assert.Contains("Canvas/BookScreen/Book/Cats/Cat2/Name: Locked", Play.Shown());
        Assert.Equal("neutral", cats.GetChild(2).GetComponent<Image>().sprite.name);
        // Slot 0 starts with two children, the second being its new badge; after its info card is
        // opened it has one.
        Assert.Equal(2, cats.GetChild(0).childCount);
        var button = ScreenController.Instance.topBar.BookButton.GetComponent<Image>();
        Assert.Equal("book_not_read1", button.sprite.name);

        Play.Run("click Canvas/BookScreen/Book/Cats/Cat0");
        Assert.Contains("Canvas/BookScreen/Info/Card/Name: Tabby", Play.Shown());
        Assert.Contains("Canvas/BookScreen/Info/Card/Description: A striped cat who loves warm windowsills.", Play.Shown());
        Assert.Equal(1, cats.GetChild(0).childCount);
        Assert.Equal(1, BookController.Instance.currentBook.InfoLooked);
        Assert.Equal("book_not_read1", button.sprite.name);

        Play.Run("click Canvas/BookScreen/Info/Close", "click Canvas/BookScreen/Book/Cats/Cat1");
        // Opening the second open cat's info means both open cats were looked at, so the book
        // counts as read and the top-bar button and the roulette's Book1 switch to the read
        // sprite.
        Assert.True(BookController.Instance.currentBook.IsRead);
        Assert.Equal("book_read1", button.sprite.name);
        Assert.Equal("book_read1", Play.Get<Image>("Canvas/BookScreen/Roulette/Viewport/Content/Book1").sprite.name);
        Assert.Equal("book_locked2", Play.Get<Image>("Canvas/BookScreen/Roulette/Viewport/Content/Book2").sprite.name);
    }

    [Fact]
    public void AFinishedBookWithBothPadsFullOffersTheNextBook()
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/Cheats/AddMoney");
        Play.Breed();
        Play.OpenReward();
        Play.Run("click Canvas/Reward/Final/Get", "wait 1");
        Assert.Equal(8, BookController.Instance.currentBook.CatsOpened);
        // After the AddMoney cheat and one breeding CatsOpened reaches 8; a single drop leaves the
        // book-over panel hidden, and it appears only once the second cat fills the other pad.
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat2 Canvas/Rooms/Room0/Basket");
        Assert.False(ScreenController.Instance.bookIsOverPanel.gameObject.activeSelf);
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat3 Canvas/Rooms/Room0/Basket");
        Assert.Contains("Canvas/BookOver/Panel/Text: The book is complete! Choose the next one.", Play.Shown());

        Play.Run("click Canvas/BookOver/Panel/Choose");
        Assert.True(ScreenController.Instance.bookScreen.gameObject.activeSelf);
        Assert.False(ScreenController.Instance.bookIsOverPanel.gameObject.activeSelf);
    }
}
