/*
 * Drives the game through Play scripts of clicks, waits and scrolls, then checks what each ad
 * placement gives: the choice screen's ad card ends a breeding, the not-enough panel's ad adds
 * money, the probability panel's ad raises the room's chance, the unlock pop-up lends a room, and
 * interstitials follow screen changes. The ad plug-in stub always has a video loaded and reports
 * it watched at once, so every rewarded ad here succeeds without waiting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests
{
    [Fact]
    public void TheAdCardFinishesTheBreeding()
    {
        Play.Start();
        Play.SkipComic();
        var room = Play.Breed();
        Play.RealTime(2.2f);
        Assert.False(ScreenController.Instance.choiceScreen.Cards[0].gameObject.activeSelf);
        Play.Run("click Canvas/Choice/AdCard", "wait 14");
        Assert.False(room.IsBreeding);
        Assert.True(room.GR_Button.activeSelf);
    }

    [Fact]
    public void TheNotEnoughPanelsAdGivesMoney()
    {
        Play.Start();
        Play.SkipComic();
        PlayerPrefs.SetString("_nextVAThreshold", DateTime.Now.AddMinutes(10).ToBinary().ToString());
        Play.Breed();
        Play.RealTime(2.2f);
        Play.Run("click Canvas/Choice/Card1", "click Canvas/Choice/NotEnough/Panel/Ad");
        Assert.Equal(125, GameValues.Money);
    }

    [Fact]
    public void TheProbabilityPanelsAdRaisesTheRoomsChance()
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/Cheats/AddMoney", "click Canvas/TopBar/Shop", "click Canvas/TopBar/Back");
        Assert.Contains("Canvas/Probability/Text: 10%", Play.Shown());
        Play.Run("click Canvas/Probability/Ad", "wait 1.5");
        // The ad adds 10 to the room's own percent, both in memory and under its PlayerPrefs key,
        // and the shown chance goes from 10% to 20%.
        Assert.Equal(10, RoomController.Instance.CurrentRoom.RoomPercent);
        Assert.Equal(10, PlayerPrefs.GetInt("Room 0 Percent"));
        Assert.Contains("Canvas/Probability/Text: 20%", Play.Shown());
    }

    [Fact]
    public void TheUnlockPopUpOpensRoomOneForOneBreeding()
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/RoomsMenu/Panel/Room1/Lock", "click Canvas/Unlock/Panel/Watch", "click Canvas/RoomsMenu/Panel/Room1");
        Assert.Equal(1, RoomController.Instance.CurrentRoomIndex);
        Assert.Contains("Canvas/RoomsMenu/Panel/Room1/State: AVAILABLE", Play.Shown());
        Play.Breed(room: "Room1");
        Play.OpenReward();
        Play.Run("click Canvas/Reward/Final/Get", "wait 1");
        // The watched ad lends Room1 for one breeding only: no purchase key is written, and once
        // the reward is taken room 0 is current again and Room1 shows LOCKED.
        Assert.False(PlayerPrefs.HasKey("Slot Bought 1"));
        Assert.Equal(0, RoomController.Instance.CurrentRoomIndex);
        Assert.True(RoomController.Instance.Rooms[0].gameObject.activeSelf);
        Assert.Contains("Canvas/RoomsMenu/Panel/Room1/State: LOCKED", Play.Shown());
    }

    [Fact]
    public void EveryThirdScreenShowsAnInterstitialFromTheSecondRun()
    {
        Play.Start();
        string[] screens = { "click Canvas/TopBar/Book", "click Canvas/TopBar/Back", "click Canvas/TopBar/Settings", "click Canvas/TopBar/Back" };
        Assert.DoesNotContain("interstitial", Play.Output(() => Play.Run(screens)));

        Play.Start(keep: true);
        string shown = Play.Output(() => Play.Run(screens.Concat(screens).ToArray()));
        // Split yields one more piece than there are matches, so Length - 1 counts the messages;
        // the eight screen changes of the second run must give two.
        Assert.Equal(2, shown.Split("Ad: interstitial shown").Length - 1);

        GameValues.NoAds = true;
        Assert.DoesNotContain("interstitial", Play.Output(() => Play.Run(screens)));
    }
}
