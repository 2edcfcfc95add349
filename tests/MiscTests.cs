/*
 * Covers the settings screen, the info pages, the daily reward, the apology screen, the cheats,
 * and the page list, links and critical animator. Most tests change something, then call
 * Play.Start(keep: true) to restart on the same PlayerPrefs file and check the change came back
 * from storage. UI text is checked through Play.Shown, whose lines read as path, colon, text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
    [Fact]
    public void TheLanguageButtonSwitchesEveryLocalizedPartAndIsRemembered()
    {
        Play.Start();
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Language");
        // One Language click switches texts on the settings screen and on other screens, and swaps
        // sprites to their _ru variants.
        Assert.Contains("Canvas/Settings/Language/Label: Язык: русский", Play.Shown());
        Assert.Contains("Canvas/NewBook/Open/Label: Открыть книгу", Play.Shown());
        Assert.Equal("settings_title_ru", Play.Get<Image>("Canvas/Settings/Title").sprite.name);
        Assert.Equal("sound_on_ru", Play.Get<Image>("Canvas/Settings/Sound").sprite.name);
        // Any finds the shop tab even though the shop is not open.
        Assert.Equal("tab0_ru", Play.Any<Image>("Canvas/Shop/Tabs/Boosters").sprite.name);

        // Restarting on the same prefs file brings Russian back, including on the daily screen
        // that opens at start.
        Play.Start(keep: true);
        Assert.True(LocalManager.Ru);
        Assert.Contains("Canvas/Daily/Title: Ежедневная награда: выбери коробку", Play.Shown());
        Assert.Equal("sound_on_ru", Play.Any<Image>("Canvas/Settings/Sound").sprite.name);
        Assert.Equal("tab0_ru", Play.Any<Image>("Canvas/Shop/Tabs/Boosters").sprite.name);
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Language");
        Assert.Contains("Canvas/Settings/Language/Label: Language: English", Play.Shown());
        // Switching back to English stores 0 under "Russian".
        Assert.Equal(0, PlayerPrefs.GetInt("Russian"));
    }

    [Fact]
    public void TheSoundButtonMutesMusicAndSoundsAndIsRemembered()
    {
        Play.Start();
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Sound");
        // Sound off sets both audio sources' volume to 0 and the button sprite to sound_off_en.
        Assert.Equal(0, SoundPlayer.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal("sound_off_en", Play.Get<Image>("Canvas/Settings/Sound").sprite.name);

        // The mute survives a restart; toggling again restores volume 1 and the sound_on_en
        // sprite.
        Play.Start(keep: true);
        Assert.Equal(0, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Sound");
        Assert.Equal(1, SoundPlayer.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal("sound_on_en", Play.Get<Image>("Canvas/Settings/Sound").sprite.name);
        // Output captures console lines, so the MoreGames click is checked by the OpenURL line it
        // logs.
        Assert.Contains("OpenURL: market://search?q=Selrarel", Play.Output(() => Play.Run("click Canvas/Settings/MoreGames")));
    }

    [Fact]
    public void TheInfoScreenPagesThroughTheInstructionsAndStopsAtTheEnds()
    {
        Play.Start();
        // Previous on the first page stays there.
        Play.Run("click Canvas/TopBar/Settings", "click Canvas/Settings/Info", "click Canvas/Info/Previous");
        Assert.Contains("Canvas/Info/Text: Drag two cats from the shelf onto the basket and press Start.", Play.Shown());
        // Four Next clicks reach the book page; one Previous then goes back to the essence page.
        Play.Run("click Canvas/Info/Next", "click Canvas/Info/Next", "click Canvas/Info/Next", "click Canvas/Info/Next");
        Assert.Contains("Canvas/Info/Text: Open every cat of a book, then buy the next book with diamonds.", Play.Shown());
        Play.Run("click Canvas/Info/Previous");
        Assert.Contains("Canvas/Info/Text: Every kitten turns into essence; a litter of five also brings a diamond.", Play.Shown());
    }

    [Fact]
    public void TheDailyRewardGivesOneBoxOncePerDay()
    {
        Play.Start();
        // Only the first box counts: Basic gives 100 and the Premium click after it adds nothing.
        Play.Run("click Canvas/Daily/Boxes/Basic", "click Canvas/Daily/Boxes/Premium", "wait 1.5");
        Assert.Equal(100, GameValues.Money);
        Assert.Contains("Canvas/Daily/Money: +100 Coins!", Play.Shown());
        // The daily screen hides itself within 3 s after the reward.
        Play.Run("wait 3");
        Assert.False(ScreenController.Instance.dailyScreen.gameObject.activeSelf);

        // A restart on the same day does not show the daily screen again.
        Play.Start(keep: true);
        Assert.False(ScreenController.Instance.dailyScreen.gameObject.activeSelf);

        // Writing yesterday's day of the year to "Last Day" makes the next start offer boxes
        // again; Premium then adds 350 to the kept 100, giving 450.
        PlayerPrefs.SetInt("Last Day", DateTime.Today.AddDays(-1).DayOfYear);
        Play.Start(keep: true);
        Play.Run("click Canvas/Daily/Boxes/Premium");
        Assert.Equal(450, GameValues.Money);
    }

    [Fact]
    public void TheApologyScreenGivesItsEssenceWhenHidden()
    {
        Play.Start();
        var screen = Play.Any<SorryScreen>("Canvas/Sorry");
        screen.Show();
        // Closing without setEssenseReward gives nothing.
        Play.Run("click Canvas/Sorry/Close", "wait 3");
        Assert.Equal(0, GameValues.Money);

        screen.Show();
        // With the reward set, closing pays 1000 and hides the screen; showing it again afterwards
        // pays nothing more, so the reward is used once.
        screen.setEssenseReward();
        Play.Run("click Canvas/Sorry/Close", "wait 3");
        Assert.Equal(1000, GameValues.Money);
        Assert.False(screen.gameObject.activeSelf);

        screen.Show();
        Play.Run("click Canvas/Sorry/Close", "wait 3");
        Assert.Equal(1000, GameValues.Money);
    }

    [Fact]
    public void CheatsOpenAllButTheLastCatAndGiveDiamonds()
    {
        Play.Start();
        Play.Run("click Canvas/Cheats/AddMoney", "click Canvas/Cheats/AddDiamonds");
        var book = BookController.Instance.currentBook;
        // Cats 0 to 6 are opened and cat 7 stays closed; diamonds read 28 against the 8 a first
        // run starts with.
        Assert.Equal(7, book.CatsOpened);
        Assert.False(book.Cats[7].Opened);
        Assert.True(book.Cats[6].Opened);
        Assert.Contains("Canvas/TopBar/Diamonds: 28", Play.Shown());
    }

    [Fact]
    public void ScrollListLinksAndCriticalUiWork()
    {
        Play.Start();
        Play.Run("click Canvas/Pages/Viewport/Content/Page3");
        // Page3 scrolls to 2/3 and Page1 to 0, a third of the list per page, checked to three
        // decimals.
        Assert.Equal(2 / 3f, Play.Get<ScrollRect>("Canvas/Pages").horizontalNormalizedPosition, 3);
        Play.Run("click Canvas/Pages/Viewport/Content/Page1");
        Assert.Equal(0, Play.Get<ScrollRect>("Canvas/Pages").horizontalNormalizedPosition, 3);

        // The Links click is checked by the console line it writes.
        Assert.Contains("Click on the rules", Play.Output(() => Play.Run("click Canvas/Links")));

        var animator = Play.Get<Animator>("Canvas/Critical");
        Assert.True(animator.enabled);
        // Moving the critical object 2000 units along x turns its animator off within a 0.1 s
        // wait.
        animator.transform.localPosition = new Vector3(2000, 0);
        Play.Run("wait 0.1");
        Assert.False(animator.enabled);
    }
}
