/*
 * Holds the rooms and which one is current, and switches between them. Initialize must run before
 * any room is used: it marks room 0 bought, hands each room the shared probability panel and shows
 * the current room.
 */
using UnityEngine;

public class RoomController : MonoBehaviour
{
    static RoomController _instance;

    public static RoomController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RoomController>();
            }

            return _instance;
        }
    }

    public Room[] Rooms;
    public int CurrentRoomIndex;
    public Sprite[] BasketSprites;
    public Sprite[] BasketBackSprites;
    public ProbabiltyPanel ProbabiltyPanel;

    public Room CurrentRoom
    {
        get { return Rooms[CurrentRoomIndex]; }
    }

    public void Initialize()
    {
        // Room 0 is open from the first run.
        if (!PlayerPrefs.HasKey("Slot Bought 0"))
        {
            PlayerPrefs.SetInt("Slot Bought 0", 1);
        }

        foreach (var room in Rooms)
        {
            room.Initialize(ProbabiltyPanel);
        }
        CurrentRoom.Show();
    }

    /// <summary>
    /// Only a bought room is shown.
    /// </summary>
    public void ShowRoom(int room)
    {
        // Only the key's presence is checked, so any stored value counts as bought.
        if (!PlayerPrefs.HasKey("Slot Bought " + room))
        {
            return;
        }

        CurrentRoom.Hide();
        CurrentRoomIndex = room;
        CurrentRoom.Show();
    }
}
