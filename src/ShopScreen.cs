/*
 * Shop screen with three pages: boosters, baskets and in-app purchases. Initialize runs once,
 * loads the saved boost before restoring each room's saved basket into its slot, opens the basket
 * page and starts in-app purchasing. Show hides the top bar's book and shop buttons, refreshes
 * card texts and marks the shop tutorial done.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen : Screen
{
	public Image ExclamationImage;
    public ShopCardsController CardsController;
	public SlotController SlotsGrid;
    public RoomsPanel RoomsBasketsPanel;
    public GameObject BasketPage;
    public InappScreen InAppPage;
    public BoostersController BoosterPage;
	
	private bool _initialized;
   /// <summary>
   /// Guarded by _initialized, so later calls do nothing.
   /// </summary>
   public void Initialize()
    {
        if (_initialized)
        {
            return;
        }
        // Basket 5 extends a running boost, so the boost is loaded first.
        BoosterPage.LoadBooster(PlayerPrefs.GetInt("Boost Type", 0));
        Room[] rooms = RoomController.Instance.Rooms;
        for (int i = 0; i < rooms.Length; ++i)
        {
            // A room without a saved basket gets basket 0, which ShopCardsController always marks
            // as bought.
            int basket = PlayerPrefs.GetInt("Basket in room " + i);
            // Slot.SetCard also applies the basket to the matching room.
            SlotsGrid.Slots[i].SetCard(basket);
            RoomsBasketsPanel.UpdateState();
        }
        SetPage(1);
        _initialized = true;
        InAppPage.Init();
    }
	
	public override void Show()
	{
	    gameObject.SetActive(true);
		ScreenController.Instance.topBar.HideBook();
        ScreenController.Instance.topBar.HideShop();
        CardsController.SetCardValues();
        ExclamationImage.gameObject.SetActive(false);
        // Once this flag is set, TopBar.UpdateTutorial hides the shop marker.
        PlayerPrefs.SetInt("Tutorial Shop Done", 1);

       
    }
    /// <summary>
    /// Hides all pages first, so only one is visible; 0 is boosters, 1 is baskets, 2 is in-app, and
    /// any other value leaves all hidden.
    /// </summary>
    public void SetPage(int i)
    {
        BasketPage.gameObject.SetActive(false);
        InAppPage.gameObject.SetActive(false);
        BoosterPage.gameObject.SetActive(false);

        if (i == 0)
        {
            BoosterPage.Show();
        }
        else if (i == 1) {
            BasketPage.SetActive(true);
        }
        else if (i == 2)
        {
            InAppPage.Show();
        }
    }
}
