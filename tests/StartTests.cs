/*
 * Checks what a first run loads, that a Russian system language starts the game in Russian, and
 * that a restart brings back money, books, baskets, room slots, a running breeding, a booster and
 * the settings. The restart test builds that state through the UI in one run and records the
 * values. It then calls Play.Start(keep: true) on the same PlayerPrefs file and compares.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunLoadsTheBooksAndPlaysTheOpeningComicIntoTheRoom()
    {
        Play.Start();
        var books = BookController.Instance.Books;
        // Three books load in order; book 1 is current with its first two cats open at chances 50,
        // 50 and 25, and is stored as bought.
        Assert.Equal(new[] { "1", "2", "3" }, books.Select(b => b._bookName));
        Assert.Same(books[0], CatController.Instance.currentBook);
        Assert.Equal(new[] { true, true, false }, books[0].Cats.Take(3).Select(c => c.Opened));
        Assert.Equal(new[] { 50, 50, 25 }, books[0].Cats.Take(3).Select(c => c.Percent));
        Assert.True(PlayerPrefs.HasKey("Bought Book 1"));
        // A first run starts with 0 money, 8 diamonds, room 0 available and the opening comic
        // shown.
        Assert.Contains("Canvas/TopBar/Money: 0", Play.Shown());
        Assert.Contains("Canvas/TopBar/Diamonds: 8", Play.Shown());
        Assert.Contains("Canvas/RoomsMenu/Panel/Room0/State: AVAILABLE", Play.Shown());
        Assert.True(ScreenController.Instance.comicScreen.gameObject.activeSelf);

        Play.SkipComic();

        var room = RoomController.Instance.Rooms[0];
        Assert.False(ScreenController.Instance.comicScreen.gameObject.activeSelf);
        Assert.Equal("Rooms", room.transform.parent.gameObject.name);
        // After the comic the room's shelf holds the two opened cats, and the finger hint slides
        // from the first of them to the basket.
        Assert.Equal(new[] { "Cat0", "Cat1" }, room.LocalShelf.ContainerCats.Cast<Transform>().Select(t => t.gameObject.name));
        Assert.Equal(room.LocalShelf.ContainerCats.GetChild(0).position, Finger.Instance.SlideStart);
        Assert.Equal(room.Basket.transform.position, Finger.Instance.SlideEnd);
    }

    [Fact]
    public void RussianSystemLanguageStartsInRussian()
    {
        // LANG is set only around Play.Start and cleared in finally, so the tests after this one
        // start in English even if the start throws.
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        try
        {
            Play.Start();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", null);
        }

        Assert.True(LocalManager.Ru);
        Assert.Contains("Canvas/Daily/Title: Ежедневная награда: выбери коробку", Play.Shown());
        Assert.Equal("comic_start_ru1", Play.Get<Image>("Canvas/Comic/Scroll/Viewport/Content/Page").sprite.name);
    }

    [Fact]
    public void RestartKeepsMoneyBooksBasketsRoomsBoosterAndSettings()
    {
        Play.Start();
        Play.SkipComic();
        // The Basic box gives the 100 money checked below; four cheat clicks pay for book 2,
        // basket card 5 in room 0, slot 2 and booster Item2.
        Play.Run("click Canvas/Daily/Boxes/Basic", "wait 1.5");
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/Cheats/AddDiamonds", "click Canvas/Cheats/AddDiamonds", "click Canvas/Cheats/AddDiamonds");
        Play.Run("click Canvas/TopBar/Book", "scroll Canvas/BookScreen/Roulette 0.5", "click Canvas/BookScreen/Buy/Button");
        Play.Run("click Canvas/TopBar/Shop", "click Canvas/Shop/Tabs/Baskets", "click Canvas/Shop/Baskets/List/Content/Card5/Price",
            "drag Canvas/Shop/Baskets/List/Content/Card5 Canvas/Shop/Baskets/Slots/Slot0", "click Canvas/Shop/Baskets/Slots/Slot2/Buy",
            "click Canvas/Shop/Tabs/Boosters", "click Canvas/Shop/Boosters/Item2", "click Canvas/Shop/Boosters/Activate/Panel/Yes", "click Canvas/TopBar/Back");
        // Language and sound are each switched once, to Russian and muted.
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Language", "click Canvas/Settings/Sound", "click Canvas/TopBar/Back");
        Assert.Equal(100, GameValues.Money);
        Assert.Equal(18, GameValues.Diamonds);
        Play.Breed();
        // OpenReward ends the breeding and pages to the final panel, and Get collects it; a second
        // breeding follows so that one is running at restart.
        Play.OpenReward();
        Play.Run("click Canvas/Reward/Final/Get", "wait 1");
        var room = Play.Breed("Cat0", "Cat2");
        // These values are read just before the restart so they can be compared after it.
        int money = GameValues.Money;
        int diamonds = GameValues.Diamonds;
        var end = room.TimeEnd;
        var boostEnd = BoostersController.EndTime;

        Play.Start(keep: true);

        room = RoomController.Instance.Rooms[0];
        Assert.Equal(money, GameValues.Money);
        Assert.Equal(diamonds, GameValues.Diamonds);
        Assert.Equal("2", BookController.Instance.currentBook._bookName);
        Assert.True(PlayerPrefs.HasKey("Bought Book 2"));
        // Book 2 has 3 cats open after the reward.
        Assert.Equal(3, BookController.Instance.currentBook.Cats.Count(c => c.Opened));
        Assert.True(room.IsBreeding);
        Assert.Equal(end, room.TimeEnd);
        // Basket 5 is the one bought and dropped on slot 0.
        Assert.Equal(5, room.CurrentBasket);
        Assert.True(PlayerPrefs.HasKey("Slot Bought 2"));
        Assert.True(BoostersController.IsBoosting);
        Assert.Equal(boostEnd, BoostersController.EndTime);
        Assert.Equal(2, GameValues.CurrentBooster);
        Assert.True(LocalManager.Ru);
        Assert.Equal(0, SoundPlayer.Instance.GetComponent<AudioSource>().volume);
    }
}
