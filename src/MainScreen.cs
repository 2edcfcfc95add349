/*
 * Serves as the main room screen, forwarding most requests to the current room from RoomController
 * and opening the new-book panel and tutorial hints. Hide is empty, so hiding this screen does
 * nothing. CloseMiniGame shuts down every mini-game before the room closes its own mini-game view.
 * HideMiniGame, which the card game's Hide calls, fades the choice screen's backdrop out before
 * hiding it.
 */
using System;
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainScreen : Screen
{
    public GameObject DarkOverlay;

    public GameObject CloudReward;

    public ParticleSystem particles;
    private static TweenCallback de;

    public Image ImageReward;

    public GameObject MinigameTutorial;

    public GameObject CloseMiniGameButton;

    public void ShowNewBook() {
        // Passes the position of BookController's currentBook within Books, which BuyCurrent sets
        // just before calling this.
        NewBookPanel.Instance.Show(BookController.Instance.Books.IndexOf(BookController.Instance.currentBook));
    }

    public override void Hide() {

    }

    public override void Show() {
        RoomController.Instance.CurrentRoom.Show();
        base.Show();
    }

    //Функции вызываются из галерей
    public void Tutorial_ShowCat() {
        if (PlayerPrefs.HasKey("Tutorial Moving Cats")) {
            ScreenController.Instance.topBar.Show();
        } else {
            // Without the moving-cats tutorial key, the finger hint runs from the first cat on
            // room 0's shelf to that room's basket.
            Finger.Instance.Set(RoomController.Instance.Rooms[0].LocalShelf.ContainerCats.transform.GetChild(0).position,
                RoomController.Instance.Rooms[0].Basket.transform.position);
        }
        
    }

    //Анимация - оверлей налетает, клоуд выползает и показывает награду
    public void ShowGetReward() {
        RoomController.Instance.CurrentRoom.ShowGetReward();
    }

    public void ShowMagic() {
        // Runs the same room animation as ShowGetReward.
        RoomController.Instance.CurrentRoom.ShowGetReward();
    }

    public void HideForRewards() {
        RoomController.Instance.CurrentRoom.HideForRewards();
    }

    public void ShowBack() {
        RoomController.Instance.CurrentRoom.ShowBack();
    }

    public void ShowBooks() {
        RoomController.Instance.CurrentRoom.ShowBooks();
    }

    public void CloseMiniGame() {
        // Every mini-game is force closed; ForceClose returns early on one that is idle.
        ScreenController.Instance.gameScreen.ForceClose();
        ScreenController.Instance.connectGameScreen.ForceClose();
        ScreenController.Instance.bubbleGameScreen.ForceClose();
        RoomController.Instance.CurrentRoom.CloseMiniGame();
    }

	public void HideMiniGame() {
        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
	    // Running backdrop tweens are killed first so an unfinished fade can't fight the new one.
	    // The choice screen hides only after the one-second fade to alpha 0, while the particles
	    // come back at once.
	    ScreenController.Instance.choiceScreen.Backdrop.DOKill();
		ScreenController.Instance.choiceScreen.Backdrop.DOFade(0.0f, 1.0f).OnComplete(() => {
			ScreenController.Instance.choiceScreen.Hide();
		});
		RoomController.Instance.CurrentRoom.BringBackParticles();
	}
}
