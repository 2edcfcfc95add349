/*
 * Fills and runs the shop's basket cards from parallel inspector arrays indexed by card number.
 * Start first restores owned baskets from PlayerPrefs, then caches each card's child components,
 * hides the price on owned cards and wires drag callbacks that pass a dropped card to the
 * SlotController. Buy spends diamonds to unlock a card and saves it under a key built from its
 * English name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCardsController : MonoBehaviour
{
    /// <summary>
    /// Every array here is indexed by card number and must be at least as long as Cards.
    /// </summary>
    public Sprite[] ItemSprites;
    public string[] ItemNamesRu;
    public string[] ItemNamesEn;
    public string[] ItemDescriptionsRu;
    public string[] ItemDescriptionsEn;
    public int[] ItemPrices;
    public SlotController Slots;
    public ShopCard[] Cards;

    private Image[] _cardImages;
    private Text[] _cardNames;
    private Text[] _cardDescriptions;
    private Text[] _cardPrices;     
	
	public void Start()
	{
        // Item 0 is recorded as bought on every start, so the first basket is always owned.
        PlayerPrefs.SetInt("Bought " + ItemNamesEn[0], 1);
        // Must run before the loop below, which reads Cards[i].Bought to hide prices and enable
        // raycasts.
        LoadBaskets();
        _cardImages = new Image[Cards.Length];
        _cardNames = new Text[Cards.Length];
        _cardDescriptions = new Text[Cards.Length];
        _cardPrices = new Text[Cards.Length];     

        for (int i = 0; i < Cards.Length; ++i)
        {
            // Expected child layout: 0 image, 1 name, 2 description, 3 price container with the
            // price text as its first child.
            _cardImages[i] = Cards[i].transform.GetChild(0).GetComponent<Image>();
            _cardNames[i] = Cards[i].transform.GetChild(1).GetComponent<Text>();
            _cardDescriptions[i] = Cards[i].transform.GetChild(2).GetComponent<Text>();
            _cardPrices[i] = Cards[i].transform.GetChild(3).GetChild(0).GetComponent<Text>();

            Cards[i].transform.GetChild(3).gameObject.SetActive(!Cards[i].Bought);
            if (Cards[i].Bought)
            {
                Cards[i].ActivateRayCast();
            }
            Cards[i].Number = i;
            Cards[i].SetCallback(_take, _put);         
        }    
        
        SetCardValues();
	}

    public void Buy(int number)
    {
        // Without enough diamonds nothing changes; for example, a price of 30 with 25 diamonds
        // returns here.
        if (GameValues.Diamonds < ItemPrices[number])
        {
            return;
        }

        Cards[number].Bought = true;
        Cards[number].transform.GetChild(3).gameObject.SetActive(false);        
        // Uses the same key that LoadBaskets reads, so renaming an English item name makes an
        // owned basket appear unbought.
        PlayerPrefs.SetInt("Bought " + ItemNamesEn[number], 1);
        Cards[number].ActivateRayCast();
        GameValues.Diamonds -= ItemPrices[number];
    }

    public void SetCardValues()
    {
        // Before Start has cached the components, calls from ShopScreen.Show do nothing.
        if (_cardImages == null)
        {
            return;
        }

        for (int i = 0; i < Cards.Length; i++)
        {
            _cardImages[i].sprite = ItemSprites[i];
            _cardNames[i].text = LocalManager.Ru ? ItemNamesRu[i] : ItemNamesEn[i];
            _cardDescriptions[i].text = LocalManager.Ru ? ItemDescriptionsRu[i] : ItemDescriptionsEn[i];
            _cardPrices[i].text = string.Empty + ItemPrices[i];
        }

    }

    public void LoadBaskets()
    {
        for (int i = 0; i < ItemNamesEn.Length; ++i)
        {
            // The -1 default means the key was never written; any saved value of 0 or more counts
            // as bought.
            int bought = PlayerPrefs.GetInt("Bought " + ItemNamesEn[i], -1);
            if (bought >= 0)
            {
                Cards[i].Bought = true;
            }
        }
    }	
	
	/// <summary>
	/// Called when a card is picked up; shows which slots can take it.
	/// </summary>
	void _take()
	{
		Slots.ShowHighlights();
	}
	
	void _put(ShopCard card)
	{
		Slots.SetCard(card);
	}
}
