/*
 * Runs room slots that hold baskets and that can be unlocked. Picking up a card calls
 * ShowHighlights, which sets HasActiveCard; hovering over a bought Slot then makes it ActiveSlot,
 * and dropping the card calls SetCard, which hides the highlights, puts the basket in that slot,
 * refreshes the rooms panel and saves every slot's basket. Unlocking costs diamonds, except slot
 * 1, which needs a rewarded ad. Child layout per slot: 0 and 2 show the locked state, 1 shows the
 * basket image and 4 the highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;

public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public SlotController SlotController;
	public bool Bought;
	public int Number;
	/// <summary>
	/// Index into ShopCardsController.ItemSprites; SaveState writes it to PlayerPrefs.
	/// </summary>
	public int CurrentBasketIndex;
	
	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Only a bought slot becomes a drop target, and only while a card is being dragged.
		if (SlotController.HasActiveCard && Bought)
		{
			SlotController.ActiveSlot = this;
		}
	}
	
	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Leaving any slot clears the target, so a drop after leaving goes nowhere.
		if (SlotController.HasActiveCard)
		{
			SlotController.ActiveSlot = null;
		}
	}
	
	public void Buy()
	{
		SlotController.Buy(Number);
	}
	
	public void SetCard(int cardNumber)
	{
		CurrentBasketIndex = cardNumber;
        RoomController.Instance.Rooms[Number].SetBasket(cardNumber);		
		transform.GetChild(1).GetComponent<Image>().sprite = ScreenController.Instance.shop.CardsController.ItemSprites[cardNumber];
        // The first basket placed after the book tutorial has started marks that tutorial done.
        if (PlayerPrefs.HasKey("Tutorial Book") && PlayerPrefs.HasKey("Tutorial Book Done") == false)
        {
            PlayerPrefs.SetInt("Tutorial Book Done", 1);
        }
    }
}

public class SlotController : MonoBehaviour
{
	public Slot ActiveSlot;
	public bool HasActiveCard;
	
	public Slot[] Slots;
	public int[] Prices;
	
	private GameObject[] _highlights;	
	
	public void Start()
	{
		_highlights = new GameObject[Slots.Length];
		for (int i = 0; i < Slots.Length; ++i)
		{
			// Child 4 is the highlight shown while a card is dragged.
			_highlights[i] = Slots[i].transform.GetChild(4).gameObject;
			// Any saved value under this key counts as bought.
			if (PlayerPrefs.HasKey("Slot Bought " + i))
			{
				_setSlotBought(i);
			}
		}
	}
	
	public void Buy(int number)
	{
        // Slot 1 is unlocked by a rewarded ad instead of diamonds; OpenRoom runs only when the ad
        // reports success.
        if (number == 1)
        {
            UAWrap.Instance.ShowAd(OpenRoom);
            return;
        }

        // The event is logged before the price check, so it is logged even when the player cannot
        // pay.
        Amplitude.Instance.logEvent("Activate room " + number);
		if (GameValues.Diamonds < Prices[number])
		{
			return;
		}
		// This is the key Start reads on later sessions.
		PlayerPrefs.SetInt("Slot Bought " + number, 1);
		_setSlotBought(number);
        
		GameValues.Diamonds -= Prices[number];
		ScreenController.Instance.shop.RoomsBasketsPanel.UpdateState();
	}

    private void OpenRoom()
    {
        PlayerPrefs.SetInt("Slot Bought " + 1, 1);
        _setSlotBought(1);
        ScreenController.Instance.shop.RoomsBasketsPanel.UpdateState();
    }

    private void _setSlotBought(int number)
	{
		Slots[number].Bought = true;
		Slots[number].transform.GetChild(0).gameObject.SetActive(false);
		Slots[number].transform.GetChild(2).gameObject.SetActive(false);
		Slots[number].transform.GetChild(1).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Only the children go back to the locked look; Bought and the saved key are left as they are.
	/// </summary>
	public void LockSlot(int number)
	{
		Slots[number].transform.GetChild(0).gameObject.SetActive(true);
		Slots[number].transform.GetChild(2).gameObject.SetActive(true);
		Slots[number].transform.GetChild(1).gameObject.SetActive(false);
	}
	
	public void ShowHighlights()
	{
		HasActiveCard = true;
		ActiveSlot = null;
		for (int i = 0; i < Slots.Length; ++i)
		{
			// Unbought slots get no highlight, which matches OnPointerEnter refusing them as
			// targets.
			if (Slots[i].Bought)
			_highlights[i].SetActive(true);
		}
	}
	
	public void HideHighlights()
	{
		HasActiveCard = false;
		for (int i = 0; i < Slots.Length; ++i)
		{
			_highlights[i].SetActive(false);
		}
	}
	
	public void SetCard(ShopCard card)
	{
		HideHighlights();
		// A drop outside any bought slot discards the card with no state change.
		if (ActiveSlot == null)
		{
			return;
		}
		
		ActiveSlot.SetCard(card.Number);
        ScreenController.Instance.shop.RoomsBasketsPanel.UpdateState();
        SaveState();
	}
    
    /// <summary>
    /// Saves every slot, not only the one that changed; ShopScreen.Initialize reads these keys
    /// back.
    /// </summary>
    public void SaveState()
    {
        for (int i = 0; i < Slots.Length; ++i)
        {
            PlayerPrefs.SetInt("Basket in room " + i, Slots[i].CurrentBasketIndex);
        }
    }
}
