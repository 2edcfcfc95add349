/*
 * Tests the shop's booster, basket, room-slot and diamond pages. OpenShop gives each test a fresh
 * run with the comic skipped and one tab open. The tests buy with the cheats' diamonds, then check
 * GameValues, PlayerPrefs keys, room state and the shown text. Store purchases go through
 * UnityPurchasing, whose ConfirmsPurchases flag Play.Start sets back to false.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    private static void OpenShop(string page)
    {
        Play.Start();
        Play.SkipComic();
        Play.Run("click Canvas/TopBar/Shop", "click Canvas/Shop/Tabs/" + page);
    }

    /// <summary>
    /// Returns each booster item's Button.interactable in list order, which shows which boosters
    /// can be bought.
    /// </summary>
    private static bool[] Enabled() =>
        ScreenController.Instance.shop.BoosterPage.ShopItems.Select(item => item.GetComponent<Button>().interactable).ToArray();

    [Fact]
    public void ABoosterIsBoughtForAnHourRunsInTheRoomAndUnlocksTheItemsAtItsEnd()
    {
        OpenShop("Boosters");
        // With the starting 8 diamonds the first three boosters are buyable and items 3 to 5 are
        // not, shown with the booster_off icon.
        Assert.Equal(new[] { true, true, true, false, false, false }, Enabled());
        Assert.Equal("booster_off", Play.Get<Image>("Canvas/Shop/Boosters/Item3/Icon").sprite.name);
        Play.Run("click Canvas/Shop/Boosters/Item0");
        Assert.Contains("Canvas/Shop/Boosters/Activate/Panel/Text: Do you want to use the booster for 1 hour?", Play.Shown());
        Play.Run("click Canvas/Shop/Boosters/Activate/Panel/Yes");
        // The one-hour booster costs 5 of the 8 diamonds and disables every item while it runs.
        Assert.Equal(3, GameValues.Diamonds);
        Assert.True(BoostersController.IsBoosting);
        Assert.Equal(0, GameValues.CurrentBooster);
        Assert.DoesNotContain(true, Enabled());

        Play.Run("click Canvas/TopBar/Back");
        Play.Breed();
        // A breeding room shows the booster's remaining time, 59:59 just after buying.
        Assert.Contains("Canvas/Rooms/Room0/Booster/Time: Booster 59:59", Play.Shown());

        // Setting EndTime to now ends the booster on the next frames: the stored "Boost End"
        // becomes empty, the room's booster region hides, and with more diamonds all six items are
        // buyable again.
        BoostersController.EndTime = DateTime.Now;
        Play.Run("wait 0.1");
        Assert.False(BoostersController.IsBoosting);
        Assert.Equal("", PlayerPrefs.GetString("Boost End"));
        Assert.False(RoomController.Instance.Rooms[0].BoosterRegion.activeSelf);
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/TopBar/Shop", "click Canvas/Shop/Tabs/Boosters");
        Assert.All(Enabled(), Assert.True);
    }

    [Fact]
    public void LongBoostersAskForThreeHours()
    {
        OpenShop("Boosters");
        // Item4 needs the extra diamonds; it asks for three hours and sets CurrentBooster to 1.
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/Shop/Tabs/Boosters", "click Canvas/Shop/Boosters/Item4");
        Assert.Contains("Canvas/Shop/Boosters/Activate/Panel/Text: Do you want to use the booster for 3 hours?", Play.Shown());
        Play.Run("click Canvas/Shop/Boosters/Activate/Panel/Yes");
        Assert.Equal(1, GameValues.CurrentBooster);
        Assert.InRange((BoostersController.EndTime - DateTime.Now).TotalHours, 2.99, 3);
    }

    [Fact]
    public void BoosterTypesRaiseTheChanceOrShortenBreeding()
    {
        OpenShop("Boosters");
        Play.Run("click Canvas/Cheats/AddMoney", "click Canvas/TopBar/Back");
        var room = Play.Breed("Cat4", "Cat5");
        var end = room.TimeEnd;
        // 10 for the book and 25 for each cat.
        Assert.Equal(60, room.GetCurrentPercent());

        // Booster Item0 adds 20 to the chance, from 60 to 80.
        Play.Run("click Canvas/TopBar/Shop", "click Canvas/Shop/Tabs/Boosters", "click Canvas/Shop/Boosters/Item0", "click Canvas/Shop/Boosters/Activate/Panel/Yes");
        Assert.Equal(80, room.GetCurrentPercent());

        // Diamonds and the stored "Boost End" are reset before a second booster is bought; Item1
        // then leaves about 0.8 of the remaining breeding time, within a second either way.
        GameValues.Diamonds = 8;
        PlayerPrefs.SetString("Boost End", "");
        Play.Run("click Canvas/Shop/Tabs/Boosters", "click Canvas/Shop/Boosters/Item1", "click Canvas/Shop/Boosters/Activate/Panel/Yes");
        Assert.InRange((room.TimeEnd - DateTime.Now).TotalSeconds, (end - DateTime.Now).TotalSeconds * 0.8 - 1, (end - DateTime.Now).TotalSeconds * 0.8 + 1);
        // 2880 is 0.8 of 3600 seconds.
        Assert.Equal(2880, BreedingController.Instance.GetBreedTime());
        end = room.TimeEnd;
        // The shortened TimeEnd survives a restart exactly.
        Play.Start(keep: true);
        Assert.Equal(end, RoomController.Instance.Rooms[0].TimeEnd);
    }

    [Fact]
    public void ABoughtBasketDraggedOntoABoughtRoomSlotChangesThatRoomsBasket()
    {
        OpenShop("Baskets");
        // Without diamonds the Card3 price click buys nothing.
        Play.Run("click Canvas/Shop/Baskets/List/Content/Card3/Price");
        Assert.False(ScreenController.Instance.shop.CardsController.Cards[3].Bought);
        // After the cheat, Card2 is bought, leaving 18 diamonds, and "Bought Quick basket" is
        // stored.
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/Shop/Baskets/List/Content/Card2/Price");
        Assert.Equal(18, GameValues.Diamonds);
        Assert.True(PlayerPrefs.HasKey("Bought Quick basket"));

        // Slot2 is not bought, so dropping the basket there leaves room 2 on basket 0.
        Play.Run("drag Canvas/Shop/Baskets/List/Content/Card2 Canvas/Shop/Baskets/Slots/Slot2");
        Assert.Equal(0, RoomController.Instance.Rooms[2].CurrentBasket);
        // Dropping on Slot0 puts basket 2 in room 0, shows sprite basket3 and stores 2 under
        // "Basket in room 0".
        Play.Run("drag Canvas/Shop/Baskets/List/Content/Card2 Canvas/Shop/Baskets/Slots/Slot0");
        var room = RoomController.Instance.Rooms[0];
        Assert.Equal(2, room.CurrentBasket);
        Assert.Equal("basket3", room.Basket.sprite.name);
        Assert.Equal(2, PlayerPrefs.GetInt("Basket in room 0"));
        // A drop on the slots container rather than on a slot changes nothing.
        Play.Run("drag Canvas/Shop/Baskets/List/Content/Card0 Canvas/Shop/Baskets/Slots");
        Assert.Equal(2, room.CurrentBasket);

        // A drag that began as a scroll stays one when it turns vertical.
        var card = ScreenController.Instance.shop.CardsController.Cards[2];
        var list = card.transform.parent;
        // The drag handlers are called directly, horizontal first and then vertical; the card
        // keeps the list as its parent, and OnEndDrag ends the drag.
        card.OnDrag(new PointerEventData { delta = new Vector2(30, 0) });
        card.OnDrag(new PointerEventData { delta = new Vector2(0, 40) });
        Assert.Same(list, card.transform.parent);
        card.OnEndDrag(new PointerEventData());

        Play.Run("click Canvas/TopBar/Back");
        Play.Breed();
        // With basket 2 a breeding ends between 3170 and 3180 s ahead.
        Assert.InRange((room.TimeEnd - DateTime.Now).TotalSeconds, 3170, 3180);
    }

    [Fact]
    public void RoomSlotsAreBoughtWithDiamondsAndTheRoomsPanelSwitchesRooms()
    {
        OpenShop("Baskets");
        // Without diamonds the slot stays unbought.
        Play.Run("click Canvas/Shop/Baskets/Slots/Slot2/Buy");
        Assert.False(PlayerPrefs.HasKey("Slot Bought 2"));
        Play.Run("click Canvas/Cheats/AddDiamonds", "click Canvas/Shop/Baskets/Slots/Slot2/Buy", "click Canvas/TopBar/Back");
        // After the cheat, buying slot 2 leaves 3 diamonds; room 2 becomes AVAILABLE while room 1
        // stays LOCKED.
        Assert.Equal(3, GameValues.Diamonds);
        Assert.Contains("Canvas/RoomsMenu/Panel/Room2/State: AVAILABLE", Play.Shown());
        Assert.Contains("Canvas/RoomsMenu/Panel/Room1/State: LOCKED", Play.Shown());

        Play.Breed();
        // Clicking locked room 1 does not switch; room 2 then becomes current, active and
        // selected, while room 0 shows its countdown.
        Play.Run("click Canvas/RoomsMenu/Toggle", "click Canvas/RoomsMenu/Panel/Room1", "click Canvas/RoomsMenu/Panel/Room2");
        Assert.Equal(2, RoomController.Instance.CurrentRoomIndex);
        Assert.True(RoomController.Instance.Rooms[2].gameObject.activeSelf);
        Assert.False(RoomController.Instance.Rooms[0].gameObject.activeSelf);
        Assert.Matches("Canvas/RoomsMenu/Panel/Room0/State: 59:5[0-9]", string.Join("\n", Play.Shown()));
        Assert.True(Play.Get<Image>("Canvas/RoomsMenu/Panel/Room2/Selection").enabled);
        Assert.False(Play.Get<Image>("Canvas/RoomsMenu/Panel/Room0/Selection").enabled);

        // Ending room 0's time turns its state to DONE within half a second.
        RoomController.Instance.Rooms[0].TimeEnd = DateTime.Now;
        Play.Run("wait 0.5");
        Assert.Contains("Canvas/RoomsMenu/Panel/Room0/State: DONE", Play.Shown());
    }

    [Fact]
    public void TheStoreAnswersUnpaidUnlessATestMakesItConfirm()
    {
        OpenShop("Diamonds");
        Assert.Contains("Canvas/Shop/Diamonds/Pack1/Price: ", Play.Shown());
        // By default the store declines: the log names the product and PaymentDeclined, and money
        // and diamonds stay at 0 and 8.
        string log = Play.Output(() => Play.Run("click Canvas/Shop/Diamonds/Pack1", "click Canvas/Shop/Diamonds/Pack4"));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'gems_50', PurchaseFailureReason: PaymentDeclined", log);
        Assert.Equal((0, 8), (GameValues.Money, GameValues.Diamonds));

        // ConfirmsPurchases makes purchases succeed until the next Play.Start: Pack1 adds 10,
        // Pack2 and Pack3 together 550, and Pack4 from the InApp screen gives 500 money and 15
        // diamonds.
        UnityPurchasing.ConfirmsPurchases = true;
        Play.Run("click Canvas/Shop/Diamonds/Pack1");
        Assert.Equal(18, GameValues.Diamonds);
        Play.Run("click Canvas/Shop/Diamonds/Pack2", "click Canvas/Shop/Diamonds/Pack3");
        Assert.Equal(568, GameValues.Diamonds);
        Play.Run("click Canvas/TopBar/Back", "click Canvas/TopBar/Diamonds", "click Canvas/InApp/Pack4");
        Assert.Equal((500, 583), (GameValues.Money, GameValues.Diamonds));
    }
}
