/*
 * Runs a timed, diamond-priced booster shop. SetBooster opens a confirmation panel, and
 * StartBooster charges diamonds, stores the end time and type in PlayerPrefs, and sets the shared
 * static EndTime and IsBoosting. LoadBooster rebuilds the same state from the saved string. While
 * a boost runs, Show and Deactivate grey out every shop item. Update polls the clock each frame;
 * once EndTime passes, it clears the saved end, refreshes the current room and calls Activate to
 * restore the cached sprites. An empty saved end string marks that no boost is running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoostersController : MonoBehaviour
{
    public GameObject[] ShopItems;
    /// <summary>
    /// Static so other screens can read it, as RewardScreen does with IsBoosting; StartBooster,
    /// BoostBooster and LoadBooster set it, and it is persisted as DateTime.ToBinary text.
    /// </summary>
    public static DateTime EndTime;
    public static bool IsBoosting;

    public ActivateBoosterPanel Panel;

    public int[] Price;

    public Sprite InactiveSprite;

    /// <summary>
    /// Holds each item's original icon, cached the first time Show or Deactivate sees it, so
    /// Activate and affordable items can swap back from InactiveSprite; sized for six items.
    /// </summary>
    private Sprite[] _boosterSprites; 

    public void SetBooster(int booster)
    {
        var sprite = ShopItems[booster].transform.GetChild(0).GetComponent<Image>().sprite;

        // Indices 0-2 are passed to the panel as 1 and index 3 and above as 3, the same one-hour
        // and three-hour split StartBooster uses for the duration.
        Panel.Show(booster < 3 ? 1 : 3, sprite, booster); 
    }

    public void Show()
    {
        gameObject.SetActive(true);

        var endTime = PlayerPrefs.GetString("Boost End");

        // A non-empty saved end means a boost is running, so every item is locked instead of being
        // checked against its price.
        if (endTime != string.Empty)
        {
            Deactivate();
            return;
        }


        if (_boosterSprites == null)
        {
            _boosterSprites = new Sprite[6];
        }

        for (int i = 0; i < ShopItems.Length; i++)
        {
            if (_boosterSprites[i] == null)
            {
                _boosterSprites[i] = ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite;
            }

            // Items the player cannot afford get InactiveSprite at half alpha with their button
            // disabled; the rest get their cached sprite back at full alpha.
            if (GameValues.Diamonds < Price[i])
            {
                ShopItems[i].GetComponent<Button>().interactable = false;
                ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite = InactiveSprite;
                ShopItems[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                ShopItems[i].transform.GetChild(1).GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
                ShopItems[i].transform.GetChild(2).GetComponent<Button>().interactable = false;
            }
            else
            {
                ShopItems[i].GetComponent<Button>().interactable = true;
                ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite = _boosterSprites[i];
                ShopItems[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                ShopItems[i].transform.GetChild(1).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                ShopItems[i].transform.GetChild(2).GetComponent<Button>().interactable = true;
            }
        }
    }

    public void StartBooster(int booster)
    {
        if (GameValues.Diamonds < Price[booster])
        {
            return;
        }


        // Indices 3-5 are the longer versions of 0-2, so the modulo gives the effect kind: index 4
        // gives kind 1.
        GameValues.CurrentBooster = booster % 3;

        float delay = 1f;

        if (booster > 2)
        {
            delay = 3f;
        }

        // Basket 5 lengthens the boost by 5%, so three hours become 3.15 hours; BoosterBoosted
        // records that the extension was applied.
        if (RoomController.Instance.CurrentRoom.CurrentBasket == 5)
        {
            delay = delay + (delay * 0.05f);
            GameValues.BoosterBoosted = true;
        }
        
        // The end is saved as ToBinary text so LoadBooster can rebuild the exact DateTime after a
        // restart; the type index is saved under its own key.
        EndTime = DateTime.Now.AddHours(delay);
        PlayerPrefs.SetString("Boost End", EndTime.ToBinary().ToString());
        PlayerPrefs.SetInt("Boost Type", booster);

        IsBoosting = true;
        RoomController.Instance.CurrentRoom.UpdateBoosterState();

        // Kind 1 also cuts a fifth off every breeding room's remaining time at activation, so 50
        // minutes left becomes 40; each new end is saved under the room's name.
        if (GameValues.CurrentBooster == 1)
        {
            foreach (var room in RoomController.Instance.Rooms)
            {
                if (room.IsBreeding)
                {
                    room.TimeEnd = room.TimeEnd.AddSeconds(-(room.TimeEnd - DateTime.Now).TotalSeconds / 5);
                    PlayerPrefs.SetString(room.RoomName + " TimeEnd", room.TimeEnd.ToBinary().ToString());
                }
            }
        }

        Deactivate();
        
        // The price is charged last; the affordability check at the top is the only guard before
        // it.
        GameValues.Diamonds -= Price[booster];
    }

    public void BoostBooster()
    {
        if (PlayerPrefs.GetString("Boost End") == string.Empty)
            return;

        // Extends the remaining time by 5%: with 20 minutes left, EndTime moves 60 seconds later.
        double delta = (EndTime - DateTime.Now).TotalSeconds * 0.05f;

        EndTime = EndTime.AddSeconds(delta);
        PlayerPrefs.SetString("Boost End", EndTime.ToBinary().ToString());
        GameValues.BoosterBoosted = true;
    }

    /// <summary>
    /// The persisted end time decides whether a boost runs; the argument is its stored index.
    /// </summary>
    public void LoadBooster(int booster)
    {
        var endTime = PlayerPrefs.GetString("Boost End");
        if (endTime == string.Empty)
        {
            return;
        }

        GameValues.CurrentBooster = booster % 3;

        // Rebuilds the DateTime from the ToBinary text written by StartBooster or BoostBooster.
        EndTime = DateTime.FromBinary(Convert.ToInt64(endTime));
        IsBoosting = true;
        RoomController.Instance.CurrentRoom.UpdateBoosterState();
        Deactivate();
    }

    public void Deactivate()
    {
        if (_boosterSprites == null)
        {
            _boosterSprites = new Sprite[6];
        }

        // Locks every item and hides its third child while a boost runs; the sprite is cached
        // before InactiveSprite replaces it so Activate can restore it.
        for (int i = 0; i < ShopItems.Length; i++)
        {
            ShopItems[i].GetComponent<Button>().interactable = false;

            if (_boosterSprites[i] == null)
            {
                _boosterSprites[i] = ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite;
            }

            ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite = InactiveSprite;
            ShopItems[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            ShopItems[i].transform.GetChild(1).GetComponent<Text>().color = new Color(1f, 1f, 1f, 0.5f);
            ShopItems[i].transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reverses Deactivate for every item regardless of price, restoring the sprites cached in
    /// _boosterSprites by an earlier Show or Deactivate.
    /// </summary>
    public void Activate()
    {
        for (int i = 0; i < ShopItems.Length; i++)
        {
            ShopItems[i].GetComponent<Button>().interactable = true;
            ShopItems[i].transform.GetChild(0).GetComponent<Image>().sprite = _boosterSprites[i];
            ShopItems[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            ShopItems[i].transform.GetChild(1).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            ShopItems[i].transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        if (!IsBoosting)
        {
            return;
        }

        // Negative remaining time means the boost has expired; clearing the saved string makes
        // Show and LoadBooster treat it as not running.
        if ((EndTime - DateTime.Now).TotalSeconds < 0)
        {
            IsBoosting = false;
            PlayerPrefs.SetString("Boost End", string.Empty);
            RoomController.Instance.CurrentRoom.UpdateBoosterState();
            Activate();
        }
    }
    
    public static string GetTimeString()
    {
        var time = EndTime - DateTime.Now;

        if (time.TotalSeconds < 0)
        {
            return string.Empty;
        }

        // Hours are folded into minutes so long boosts do not wrap: 1 h 5 min 7 s gives "65:07".
        return string.Format("{0:00}:{1:00}", time.Minutes + time.Hours * 60, time.Seconds);
    }
}
