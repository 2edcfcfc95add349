/*
 * Checks breeding from drop to reward: shelf cats dragged into the basket fill the two pads, Start
 * begins a one-hour breeding saved in PlayerPrefs, and the reward screen pages through a litter of
 * 4 or 5 kittens before a summary of essence and diamonds. Other tests call CatController directly
 * to check which book cat a litter opens and at what chance, and restart with kept PlayerPrefs to
 * check that a breeding resumes, waits for the opening comic, or opens a new cat when found 25
 * hours late.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BreedTests
{
    /// <summary>
    /// Sums the numbers shown in child 5's Text of the active slots among the first four; callers
    /// then apply the multipliers, e.g. slots of 10, 12, 8 and 15 give 45, and a fifth kitten makes
    /// it (int)(45 * 1.8) = 81.
    /// </summary>
    private static int Essence(RewardScreen reward) =>
        reward.FinalRewardCats.Take(4).Where(c => c.gameObject.activeSelf).Sum(c => int.Parse(c.transform.GetChild(5).GetComponent<Text>().text));

    [Fact]
    public void TwoShelfCatsBreedIntoARewardThatAddsEssenceAndDiamonds()
    {
        Play.Start();
        Play.SkipComic();
        var room = RoomController.Instance.Rooms[0];
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat0 Canvas/Rooms/Room0/Basket", "drag Canvas/Rooms/Room0/Shelf/Items/Cat1 Canvas/Rooms/Room0/Basket");
        Assert.Equal(new[] { 0, 1 }, room.CurrentCats.Select(c => c.Code));
        Assert.False(room.LeftPadFree || room.RightPadFree);
        Assert.Contains("Canvas/Probability/Text: 100%", Play.Shown());
        Assert.Contains("Canvas/Rooms/Room0/Start/Label: Start", Play.Shown());

        Play.Run("click Canvas/Rooms/Room0/Start");
        Assert.True(room.Shaman.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Room 0 Breeding"));
        // The end is expected an hour ahead; the 10-second range absorbs the time the steps take,
        // and the timer shows 59:59.
        Assert.InRange((room.TimeEnd - DateTime.Now).TotalSeconds, 3590, 3600);
        Assert.Contains("Canvas/Rooms/Room0/Timer/Time: 59:59", Play.Shown());

        var reward = Play.OpenReward();
        int kittens = reward.FinalRewardCats.Count(c => c.gameObject.activeSelf);
        int essence = Essence(reward);
        if (kittens == 5) essence = (int)(essence * 1.8f);
        Assert.Contains("Canvas/Reward/Final/Essence: +" + essence, Play.Shown());
        Play.Run("click Canvas/Reward/Final/Get", "wait 1");
        Assert.Equal(essence, GameValues.Money);
        Assert.Equal(kittens == 5 ? 9 : 8, GameValues.Diamonds);
        Assert.Equal(3, BookController.Instance.currentBook.CatsOpened);
        // Three of the book's eight cats open gives a progress fill of 3 / 8 = 0.375.
        Assert.Equal(3f / 8, ScreenController.Instance.topBar.BookProgress.fillAmount);
    }

    [Fact]
    public void RewardScreenPagesEachKittenWithTheNewCatPanelFirst()
    {
        Play.Start();
        Play.SkipComic();
        Play.Breed();
        RoomController.Instance.Rooms[0].TimeEnd = DateTime.Now;
        Play.Run("wait 0.5", "scroll Canvas/Comic/Scroll 0.2", "scroll Canvas/Comic/Scroll 0.5", "wait 2", "scroll Canvas/Comic/Scroll 1", "wait 2");
        Play.Run("click Canvas/Rooms/Room0/Reward", "wait 1");
        var reward = ScreenController.Instance.rewardScreen;
        // Besides one panel per kitten the reward screen has two more children, so the count minus
        // 2 is the litter size.
        int kittens = reward.transform.childCount - 2;
        Assert.InRange(kittens, 4, 5);
        Assert.Contains("Canvas/Reward/Number: Your reward 1/" + kittens, Play.Shown());
        Assert.Contains("Canvas/Reward/NewCat/Name: Smoky", Play.Shown());
        Play.Run("click Canvas/Reward/NewCat/Next", "wait 1.2");
        Assert.Contains("Canvas/Reward/Number: Your reward 2/" + kittens, Play.Shown());
        Assert.Equal("OldCat", reward.transform.Cast<Transform>().Last(t => t.gameObject.activeSelf).gameObject.name);
    }

    [Fact]
    public void AThirdCatOrADropWhileBreedingIsRefused()
    {
        Play.Start();
        Play.SkipComic();
        var room = RoomController.Instance.Rooms[0];
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat0 Canvas/Rooms/Room0/Basket", "drag Canvas/Rooms/Room0/Shelf/Items/Cat1 Canvas/Rooms/Room0/Basket",
            "drag Canvas/Rooms/Room0/Shelf/Items/Cat1 Canvas/Rooms/Room0/Basket");
        Assert.Equal(2, room.SelectPadLeft.childCount + room.SelectPadRight.childCount);
        Play.Run("drag Canvas/Rooms/Room0/Shelf/Items/Cat0 Canvas/Rooms/Room0/PadLeft");
        Play.Run("click Canvas/Rooms/Room0/Start");
        // Forcing LeftPadFree leaves the breeding as the only reason to refuse, and OnEndDrag is
        // called directly with the basket as the object under the pointer.
        room.LeftPadFree = true;
        room.LocalShelf.ContainerCats.GetChild(0).GetComponent<ShelfCat>().OnEndDrag(new UnityEngine.EventSystems.PointerEventData { pointerEnter = room.Basket.gameObject });
        Assert.Equal(2, room.SelectPadLeft.childCount + room.SelectPadRight.childCount);
    }

    [Fact]
    public void LitterHasFourOrFiveKittensAndOpensTheNextCatAtFullChance()
    {
        Play.Start();
        Play.SkipComic();
        var room = Play.Breed();
        var book = BookController.Instance.currentBook;
        room.RoomPercent = 30;
        var litter = CatController.Instance.AddCouple(room.CurrentCats[0], room.CurrentCats[1]);

        Assert.InRange(litter.Length, 4, 5);
        Assert.Equal("Smoky", litter[0].Name);
        Assert.Equal(1, litter[0].OpenedTimes);
        Assert.All(litter.Skip(1), cat => Assert.True(cat.OpenedTimes > 1));
        Assert.Equal(3, book.CatsOpened);
        // The room's 30 extra percent is used up by the litter that opened a new cat, and the two
        // parent cats' percents end at 5 each.
        Assert.Equal(0, room.RoomPercent);
        Assert.True(book.Cats[0].Used);
        Assert.Equal(new[] { 5, 5 }, book.Cats.Take(2).Select(c => c.Percent));
        Assert.Equal(1, PlayerPrefs.GetInt("Book 12"));
        // Book 1's third cat plays the progress comic.
        Assert.True(ScreenController.Instance.comicScreen.gameObject.activeSelf);
    }

    [Fact]
    public void NoChanceMeansNoNewCatAndTheLastCatEndsTheBookTutorial()
    {
        Play.Start();
        Play.SkipComic();
        var room = Play.Breed();
        var book = BookController.Instance.currentBook;
        book.Cats[0].Percent = book.Cats[1].Percent = -10;
        book.CatsOpened = 6;
        for (int i = 2; i < 6; i++) book.Cats[i].Opened = true;
        // Two cats at -10 take 20 off a remaining 10, so the chance is -10 and AddCouple opens no
        // cat: cat 6 stays closed and the count stays 6.
        Assert.Equal(10 - 20, room.GetCurrentPercent());
        CatController.Instance.AddCouple(room.CurrentCats[0], room.CurrentCats[1]);
        Assert.False(book.Cats[6].Opened);
        Assert.Equal(6, book.CatsOpened);

        book.CatsOpened = 7;
        book.Cats[6].Opened = true;
        // With seven cats counted open, the forced new-cat litter opens Shadow, writes the
        // Tutorial Book key, and the current chance then reads 0.
        var litter = CatController.Instance.AddCoupleNewCat(room.CurrentCats[0], room.CurrentCats[1]);
        Assert.Equal("Shadow", litter[0].Name);
        Assert.True(PlayerPrefs.HasKey("Tutorial Book"));
        Assert.Equal(0, room.GetCurrentPercent());
    }

    [Theory]
    [InlineData(5, 1, true)]
    [InlineData(5, 5, true)]
    [InlineData(4, 6, false)]
    [InlineData(4, 4, false)]
    public void SummaryAppliesTheFullLitterBasketAndBoosterInTurn(int kittens, int basket, bool essenceBooster)
    {
        Play.Start();
        Play.SkipComic();
        var room = RoomController.Instance.Rooms[0];
        room.CurrentBasket = basket;
        BoostersController.IsBoosting = essenceBooster;
        BoostersController.EndTime = DateTime.Now.AddHours(1);
        GameValues.CurrentBooster = 2;
        var cat = BookController.Instance.currentBook.Cats[0];
        var reward = ScreenController.Instance.rewardScreen;
        // The summary is reached without breeding: Show gets copies of the book's first cat, each
        // Next pages one kitten, and the final wait lets the summary fill in.
        reward.Show(Enumerable.Range(0, kittens).Select(_ => new Cat(cat)).ToArray());
        for (int i = 0; i < kittens; i++) Play.Run("click Canvas/Reward/NewCat/Next", "wait 1.2");
        Play.Run("wait 6");

        int essence = Essence(reward);
        if (kittens == 5) essence = (int)(essence * 1.8f);
        // Each multiplier truncates to int in turn, so order matters: 100 essence with five
        // kittens gives 180, basket 1 makes it 198, and the booster gives (int)237.6 = 237; basket
        // 5 raises the booster to 1.25.
        if (basket == 1) essence = (int)(essence * 1.1f);
        if (basket == 6) essence = (int)(essence * 1.2f);
        if (essenceBooster) essence = (int)(essence * (basket == 5 ? 1.25f : 1.2f));
        Assert.Equal("+" + essence, reward.FinalRewardEssenseCount.text);
        // Diamonds are one for a full litter plus one for basket 4, so the four rows expect +1,
        // +1, +0 and +1.
        Assert.Equal("+" + ((kittens == 5 ? 1 : 0) + (basket == 4 ? 1 : 0)), reward.FinalRewardDiamondText.text);
    }

    [Fact]
    public void ARestartResumesTheBreedingAndItsEndTime()
    {
        Play.Start();
        Play.SkipComic();
        var end = Play.Breed().TimeEnd;

        Play.Start(keep: true);
        var room = RoomController.Instance.Rooms[0];
        Assert.True(room.IsBreeding && room.Loaded);
        Assert.Equal(end, room.TimeEnd);
        Assert.Equal(new[] { 0, 1 }, room.CurrentCats.Select(c => BookController.Instance.currentBook.Cats.IndexOf(c.Cat)));
        Assert.False(room.LocalShelf.gameObject.activeSelf);
        Assert.True(room.Shaman.gameObject.activeSelf);
        room.TimeEnd = DateTime.Now.AddMinutes(65);
        Play.Run("wait 0.1");
        // With 65 minutes left and a moment gone, the pattern accepts 64 or 65 minutes, as the
        // elapsed seconds decide which.
        Assert.Matches("^6[45]:[0-9]{2}$", room.TimerObject.GetTimeString());

        room.TimeEnd = DateTime.Now;
        Play.SkipComic();
        // Ending the time and skipping the comic shows the reward button and clears the saved
        // breeding flag.
        Assert.True(room.GR_Button.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Room 0 Breeding"));
    }

    [Fact]
    public void ABreedingThatEndedWhileClosedWaitsForTheOpeningComic()
    {
        Play.Start();
        Play.SkipComic();
        Play.Breed();
        // End times are saved as the text of DateTime.ToBinary; this one lies an hour back, so the
        // restarted room finishes only after the opening comic is skipped.
        PlayerPrefs.SetString("Room 0 TimeEnd", DateTime.Now.AddHours(-1).ToBinary().ToString());

        Play.Start(keep: true);
        Play.Run("wait 0.5");
        Assert.True(RoomController.Instance.Rooms[0].IsBreeding);
        Play.SkipComic();
        Assert.True(ScreenController.Instance.comicScreen.gameObject.activeSelf);
        Assert.True(Play.OpenReward().FinalRewardPanel.gameObject.activeSelf);
        Assert.Equal(3, BookController.Instance.currentBook.CatsOpened);
    }

    [Fact]
    public void ABreedingFoundADayLateAlwaysBringsANewCat()
    {
        Play.Start();
        Play.SkipComic();
        Play.Breed();
        var book = BookController.Instance.currentBook;
        // The same negative chance opened no cat in the no-chance test; it is saved with book.Save
        // so the restart reads it, yet an end 25 hours back opens cat 6 regardless.
        book.Cats[0].Percent = book.Cats[1].Percent = -10;
        for (int i = 2; i < 6; i++) book.Cats[i].Opened = true;
        book.CatsOpened = 6;
        book.Save();
        PlayerPrefs.SetString("Room 0 TimeEnd", DateTime.Now.AddHours(-25).ToBinary().ToString());

        Play.Start(keep: true);
        Play.SkipComic();
        Assert.True(BookController.Instance.currentBook.Cats[6].Opened);
    }
}
