using System;
using UnityEngine;

public class BreedingController : MonoBehaviour
{
    static BreedingController _instance;

    public static BreedingController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BreedingController>();
            }

            return _instance;
        }
    }

    public ProbabiltyPanel ProbabiltyPanel;

    // Seconds one breeding takes.
    public int BreedTime;

    public void MiniGameWin(int minigameCode)
    {
        RoomController.Instance.CurrentRoom.MiniGameWin(minigameCode);
    }

    public int GetBreedTime()
    {
        // Booster type 1 makes breeding a fifth shorter.
        if (BoostersController.IsBoosting && GameValues.CurrentBooster == 1)
        {
            return BreedTime * 4 / 5;
        }
        return BreedTime;
    }

    public void NotifyNewCat()
    {
        Amplitude.Instance.logEvent("Breeding Started");
    }

    public void Update()
    {
        // The booster page is mostly closed, so the end of a boost is checked here too.
        ScreenController.Instance.shop.BoosterPage.Update();
        foreach (var room in RoomController.Instance.Rooms)
        {
            // A comic holds room 0 as its last page, so nothing completes while one is up.
            if (ScreenController.Instance.comicScreen.gameObject.activeSelf) return;
            if (room.IsBreeding && DateTime.Now.CompareTo(room.TimeEnd) > 0)
            {
                room.CompleteBreeding();
            }
        }

        RoomController.Instance.CurrentRoom.ShowMiniGames();
    }
}
