using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Anchored y of the top bar; the first test compares it before and after the drag tutorial to
    /// tell whether the bar has moved down into view.
    /// </summary>
    private static float TopBarY => ScreenController.Instance.topBar.GetComponent<RectTransform>().anchoredPosition.y;

    [Fact]
    public void TheFingerShowsTheDragUntilACatIsMovedThenTheTopBarComes()
    {
        Play.Start();
        float hidden = TopBarY;
        Play.SkipComic();
        Assert.NotEqual(Vector3.zero, Finger.Instance.SlideStart);
        Assert.Equal(hidden, TopBarY);

        // Dragging Cat0 into the basket and waiting 1.5 seconds should save the tutorial key and
        // leave the finger at x = -10.
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat0 Canvas/Rooms/Room0/Basket", "wait 1.5");
        Assert.True(PlayerPrefs.HasKey("Tutorial Moving Cats"));
        Assert.Equal(-10, Finger.Instance.transform.position.x, 3);

        // keep: true restarts over the saved progress: the comic shows again, but the finger gets
        // no slide and the bar sits below its first-start height.
        Play.Start(keep: true);
        Assert.True(ScreenController.Instance.comicScreen.gameObject.activeSelf);
        Play.SkipComic();
        Assert.Equal(Vector3.zero, Finger.Instance.SlideStart);
        Assert.True(TopBarY < hidden);
    }

    [Fact]
    public void ExclamationMarksShowUntilTheShopAndTheNextBookAreVisited()
    {
        Play.Start();
        Play.SkipComic();
        var bar = ScreenController.Instance.topBar;
        Play.Run("click Canvas/Cheats/AddDiamonds");
        Assert.True(bar.ImportantShop.activeSelf);
        // After one shop visit, adding diamonds again must not bring the mark back.
        Play.Run("click Canvas/TopBar/Shop", "click Canvas/TopBar/Back", "click Canvas/Cheats/AddDiamonds");
        Assert.False(bar.ImportantShop.activeSelf);

        // Cats 0 and 1 at 50% each make the last cat certain.
        Play.Run("click Canvas/Cheats/AddMoney");
        Play.Breed();
        Play.OpenReward();
        Play.Run("click Canvas/Reward/Final/Get", "wait 1");
        Assert.True(bar.ImportantBook.activeSelf);
        // Opening the book alone may not suffice; the roulette is also scrolled before leaving.
        Play.Run("click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 0.5", "click Canvas/TopBar/Back");
        Assert.False(bar.ImportantBook.activeSelf);
    }
}
