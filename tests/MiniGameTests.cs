/*
 * Checks the three mini-games offered on the choice screen during a breeding: the memory cards,
 * the connect tiles and the bubbles. Each test starts a breeding through Play, opens a game by
 * clicking a choice card and plays it by clicking named UI objects. Cut measures how many seconds
 * the win took off the room's TimeEnd. The theory calls BreedingController.MiniGameWin directly to
 * check how the room's basket changes each game's cut.
 */
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests
{
    // A breeding with the choice screen up; adCard leaves the ad card in card 0's place.
    private static Room ChoiceScreen(bool adCard = false)
    {
        Play.Start();
        Play.SkipComic();
        if (!adCard) PlayerPrefs.SetString("_nextVAThreshold", DateTime.Now.AddMinutes(10).ToBinary().ToString());
        var room = Play.Breed();
        // The choice screen appears after clock time rather than frames, so RealTime lets 2.2 s of
        // wall clock pass before the screen is asserted active.
        Play.RealTime(2.2f);
        Assert.True(ScreenController.Instance.choiceScreen.gameObject.activeSelf);
        return room;
    }

    /// <summary>
    /// Returns how many seconds the commands moved TimeEnd earlier, so a positive value is a
    /// shortened breeding and 0 means the timer was untouched; 1500, for example, is the 25 minutes
    /// the memory test's label shows.
    /// </summary>
    private static double Cut(Room room, params string[] commands)
    {
        var end = room.TimeEnd;
        Play.Run(commands);
        return (end - room.TimeEnd).TotalSeconds;
    }

    [Fact]
    public void MemoryCardsCostMoneyAndMatchingEveryPairCutsTheTimer()
    {
        var room = ChoiceScreen();
        // With the starting money of 0 the paid card opens the not-enough panel instead of the
        // game.
        Play.Run("click Canvas/Choice/Card0");
        Assert.True(ScreenController.Instance.choiceScreen.Panel.gameObject.activeSelf);
        Assert.False(ScreenController.Instance.gameScreen.gameObject.activeSelf);

        GameValues.Money = 100;
        // Closing that panel and clicking again with 100 coins starts the game; 100 minus the 70
        // left shows it costs 30.
        Play.Run("click Canvas/Choice/NotEnough/Panel/Close", "click Canvas/Choice/Card0", "wait 5");
        Assert.Equal(70, GameValues.Money);
        var cards = ScreenController.Instance.gameScreen.transform.Cast<Transform>().Select(t => t.GetComponent<Card>()).ToArray();
        var pairs = cards.GroupBy(c => c.Type).Select(g => g.ToArray()).ToArray();
        // Opens one card of each of two different types; after the 1 s wait both turn back, so no
        // card stays opened or face up.
        Play.Run("click Canvas/MemoryGame/" + pairs[0][0].name, "wait 0.5", "click Canvas/MemoryGame/" + pairs[1][0].name, "wait 1");
        Assert.DoesNotContain(cards, c => c.Opened || c.FaceUp);
        // Matching both cards of every pair, then waiting out the win, cuts 1500 s, which the room
        // timer shows as -25 min.
        var cut = Cut(room, pairs.SelectMany(p => new[] { "click Canvas/MemoryGame/" + p[0].name, "wait 0.5", "click Canvas/MemoryGame/" + p[1].name, "wait 1" })
            .Append("wait 10").ToArray());
        Assert.Equal(1500, cut);
        Assert.Equal("-25<size=30>min</size>", room.TimerObject.transform.GetChild(1).GetComponent<Text>().text);
    }

    [Fact]
    public void ClosingAMiniGameMidwayGivesNothing()
    {
        var room = ChoiceScreen();
        GameValues.Money = 100;
        // Popping one bubble and then closing the choice screen leaves TimeEnd unchanged even
        // after 20 s, and play stops.
        Assert.Equal(0, Cut(room, "click Canvas/Choice/Card2", "wait 3", "click Canvas/BubbleGame/Bubble0", "click Canvas/Choice/Close", "wait 20"));
        Assert.False(GameValues.Playing);
        Assert.False(ScreenController.Instance.bubbleGameScreen.gameObject.activeSelf);

        // The main screen's close stops the bubble game too.
        Play.RealTime(2.2f);
        Play.Run("click Canvas/Choice/Card2", "wait 3");
        Assert.True(ScreenController.Instance.bubbleGameScreen.gameObject.activeSelf);
        // CloseMiniGame on the main screen, called directly, also ends the bubble game with no
        // cut.
        ScreenController.Instance.mainScreen.CloseMiniGame();
        Assert.Equal(0, Cut(room, "wait 20"));
        Assert.False(ScreenController.Instance.bubbleGameScreen.gameObject.activeSelf);
    }

    [Fact]
    public void ConnectingEveryPairCutsTheTimerAndAWrongPairOnlyClearsTheChoice()
    {
        var room = ChoiceScreen();
        GameValues.Money = 100;
        Play.Run("click Canvas/Choice/Card1", "wait 3");
        var connect = ScreenController.Instance.connectGameScreen;
        var tiles = connect.Tiles.Select((tile, i) => (tile, sprite: tile.GetComponent<Image>().sprite)).ToArray();
        // Tiles with the same sprite form a pair; each pair becomes the click commands for its
        // tiles.
        var pairs = tiles.GroupBy(t => t.sprite).Select(g => g.Select(t => "click Canvas/ConnectGame/" + t.tile.name).ToArray()).ToArray();
        // The first tile of two different pairs is a wrong pair; every tile stays interactable
        // afterwards, so nothing was removed.
        Play.Run(pairs[0][0], pairs[1][0]);
        Assert.All(connect.Tiles, tile => Assert.True(tile.interactable));
        // Clicking both tiles of every pair cuts 1200 s, 20 minutes, and hides the connect tip.
        var cut = Cut(room, pairs.SelectMany(p => p).Append("wait 10").ToArray());
        Assert.Equal(1200, cut);
        Assert.False(ScreenController.Instance.choiceScreen.ConnectGameTip.activeSelf);
    }

    [Fact]
    public void PoppedBubblesAddTheirSecondsToTheRoundsCut()
    {
        var room = ChoiceScreen();
        GameValues.Money = 100;
        // Bubble1 is clicked twice; _time ends at 40 and the cut of 640 s includes those 40
        // seconds.
        var cut = Cut(room, "click Canvas/Choice/Card2", "wait 3", "click Canvas/BubbleGame/Bubble0", "click Canvas/BubbleGame/Bubble1",
            "click Canvas/BubbleGame/Bubble1", "wait 20");
        Assert.Equal(40, ScreenController.Instance.bubbleGameScreen._time);
        Assert.Equal(640, cut);
    }

    /// <summary>
    /// Rows are game, basket and expected cut: basket 3 raises memory from 1500 to 1800, connect
    /// from the connect test's 1200 to 1440, and the bubble game with 40 s from 640 to 700.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 1500)]
    [InlineData(0, 3, 1800)]
    [InlineData(1, 3, 1440)]
    [InlineData(2, 3, 700)]
    public void BasketThreeAddsToEveryMiniGamesCut(int game, int basket, int expected)
    {
        Play.Start();
        Play.SkipComic();
        var room = Play.Breed();
        room.CurrentBasket = basket;
        // _time is set to 40 so the bubble rows start from the same 640 s base as the bubble test.
        ScreenController.Instance.bubbleGameScreen._time = 40;
        // MiniGameWin is called without playing, so the cut depends only on the game index and the
        // basket.
        BreedingController.Instance.MiniGameWin(game);
        Assert.Equal(expected, Cut(room, "wait 12"));
    }
}
