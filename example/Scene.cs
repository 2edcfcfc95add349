/*
 * Builds the whole scene in code each time Load runs. Each root is created inactive and added to
 * Roots, components are attached and their fields filled, and button clicks and scroll listeners
 * are wired. Camera, Game and Canvas are activated only at the end. Commands finds objects by
 * walking Roots and then child names, and prints labels in sibling order, so the names and child
 * orders chosen here are the paths that typed commands use. A set of small helpers makes each node
 * under a parent with a local position and an active flag, so each builder reads as a tree of
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The scene the engine would load, built in code: the objects and fields the scripts read, children in
/// the orders they read them, and the button handlers and scroll listeners a scene wires. Art is blank
/// placeholder sprites.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Every root made by Root, in creation order. Commands.Find takes the first root whose name
    /// matches the path's first segment.
    /// </summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>
    /// Localized labels handed to the LocalManager at the end of Load. Loc does not add its result
    /// here; only the book-over and sorry texts are added, by their builders.
    /// </summary>
    private static readonly List<LocalText> _texts = new List<LocalText>();
    /// <summary>
    /// Localized images for the LocalManager; the shop and settings titles are added here.
    /// </summary>
    private static readonly List<LocalImage> _images = new List<LocalImage>();

    /// <summary>
    /// The builders run in an order set by what each one reads. For example, BuildShop reads
    /// screens.topBar and screens.roomPanel, so both are built before it, and BuildSettings wires a
    /// button to the info screen built just before it.
    /// </summary>
    public static void Load()
    {
        // Clearing all three lists lets a second Load start fresh; roots from an earlier Load drop
        // out of Commands' lookups.
        Roots.Clear();
        _texts.Clear();
        _images.Clear();

        var camera = Root("Camera");
        camera.AddComponent<Camera>();

        // LocalManager's Start applies English, so it runs before ScreenController's, which applies the
        // saved language after loading the books and rooms.
        var game = Root("Game");
        // Game stays inactive until the end of Load, so its components are activated only after
        // every field below has been assigned.
        var local = game.AddComponent<LocalManager>();
        var screens = game.AddComponent<ScreenController>();
        var books = game.AddComponent<BookController>();
        game.AddComponent<CatController>();
        var rooms = game.AddComponent<RoomController>();
        var breeding = game.AddComponent<BreedingController>();
        game.AddComponent<UAWrap>();
        // Sound and Music become children of Game, so they go active along with it.
        BuildSound(game.transform);

        var canvas = Root("Canvas").transform;
        // Prefabs is never activated, so the reward panels built under it stay out of reach of
        // Commands.Find, which returns active objects only, and out of show.
        var prefabs = Root("Prefabs").transform;

        // Fills the BookController's parallel arrays, three entries each, indexed by book.
        BuildBooks(books);
        var main = Node("Rooms", canvas).AddComponent<MainScreen>();
        // The same probability panel is shared by the room and breeding controllers on the next
        // lines, and its Ad button calls the panel's own ShowVA.
        var probability = Add<ProbabiltyPanel>("Probability", canvas);
        probability.ProbabilityText = Txt("Text", probability.transform);
        probability.VAButton = Btn("Ad", probability.transform, probability.ShowVA).gameObject;
        rooms.ProbabiltyPanel = breeding.ProbabiltyPanel = probability;
        breeding.BreedTime = 3600;
        // Room i is named "Room" + i under Rooms. Only Room0 starts active, so a path such as
        // Canvas/Rooms/Room0/Shelf resolves at start.
        rooms.Rooms = Enumerable.Range(0, 3).Select(i => BuildRoom(i, main.transform)).ToArray();
        // Sprites makes new sprite objects on each call, so these seven are separate from the
        // shop's basket sprites even though their names match, basket1 to basket7.
        rooms.BasketSprites = Sprites("basket", 7);
        rooms.BasketBackSprites = Sprites("basket_back", 7);
        // FrontDecals is created after the rooms, so it is the last child of Rooms. BuildComic
        // later hands it to the comic.
        var frontDecals = Img("FrontDecals", main.transform);

        screens.mainScreen = main;
        screens.choiceScreen = BuildChoice(canvas);
        screens.gameScreen = BuildMemory(canvas);
        screens.connectGameScreen = BuildConnect(canvas);
        screens.bubbleGameScreen = BuildBubbles(canvas);
        var unlock = BuildUnlock(canvas);
        screens.roomPanel = BuildRoomsPanel(canvas, unlock);
        screens.topBar = BuildTopBar(canvas, screens);
        screens.bookScreen = BuildBookScreen(canvas);
        screens.shop = BuildShop(canvas, screens);
        // This InApp screen is separate from the one BuildShop makes inside the shop under the
        // name Diamonds.
        screens.inapp = BuildInApp("InApp", canvas, false);
        var info = BuildInfo(canvas);
        screens.settings = BuildSettings(canvas, info);
        screens.rewardScreen = BuildReward(canvas, prefabs);
        screens.bookIsOverPanel = BuildBookOver(canvas);
        screens.dailyScreen = BuildDaily(canvas);
        BuildSorry(canvas);
        screens.comicScreen = BuildComic(canvas, frontDecals.transform);
        // Built after BuildComic, because the panel's Open button calls the comic screen it
        // returns.
        BuildNewBook(canvas, screens.comicScreen);
        var finger = Add<Finger>("Finger", canvas);
        finger.Selection = Img("Selection", finger.transform);
        BuildExtras(canvas);

        // The lists are copied to arrays only after every builder has run, so anything added to
        // them later would not reach the LocalManager.
        local.m_text = _texts.ToArray();
        local.m_images = _images.ToArray();

        // Activation runs Camera, then Game, then Canvas. Prefabs stays inactive.
        camera.SetActive(true);
        game.SetActive(true);
        canvas.gameObject.SetActive(true);
    }

    private static void BuildSound(Transform parent)
    {
        // Each node gets its AudioSource before its player component. Every clip is a new
        // AudioClip named after the field it fills.
        var sound = Node("Sound", parent);
        sound.AddComponent<AudioSource>();
        var player = sound.AddComponent<SoundPlayer>();
        player.Shuffle = Clip("shuffle");
        player.Result = Clip("result");
        player.Win = Clip("win");
        player.Buy = Clip("buy");
        player.Button = Clip("button");
        player.Pop = Clip("pop");
        player.Bubble1 = Clip("bubble1");
        player.Bubble2 = Clip("bubble2");
        player.Steam = Clip("steam");
        player.Basket = Clip("basket");

        var music = Node("Music", parent);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicPlayer>().Main = Clip("main");
    }

    private static void BuildBooks(BookController books)
    {
        // English names, Russian names, luck percents and sprites all share the book index.
        // Sprites numbers its names from 1, giving book_locked1 to book_locked3.
        books.NamesEn = new[] { "Home cats", "Sea cats", "Star cats" };
        books.NamesRu = new[] { "Домашние кошки", "Морские кошки", "Звёздные кошки" };
        books.LuckPercents = new[] { 10, 10, 10 };
        books.LockedSprites = Sprites("book_locked", 3);
        books.NotReadSprites = Sprites("book_not_read", 3);
        books.ReadSprites = Sprites("book_read", 3);
        books.ShamanSprites = Sprites("shaman", 3);
        books.ShamanHandSprites = Sprites("shaman_hand", 3);
        books.ProgressSprites = Sprites("progress", 3);
    }

    private static Room BuildRoom(int number, Transform parent)
    {
        // Only room 0 is made active. Its node is also what RoomController.Rooms holds at the same
        // index.
        var room = Node("Room" + number, parent, number == 0).AddComponent<Room>();
        room.RoomName = "Room " + number;
        // Room 1 is opened by an ad for one breeding at a time.
        room.VARoom = number == 1;
        // Children are created in this order under the room: BasketBack, Basket, PadLeft,
        // PadRight, Shaman, Start, Timer, Dark, Light, Reward, MagicLights, MagicBasket,
        // Particles, Booster, Shelf.
        var t = room.transform;
        room.BasketBack = Img("BasketBack", t, y: -200);
        room.Basket = Img("Basket", t, y: -200);
        room.SelectPadLeft = Img("PadLeft", t, x: -300, y: -100).transform;
        room.SelectPadRight = Img("PadRight", t, x: 300, y: -100).transform;
        room.Shaman = Img("Shaman", t, false, y: 300);
        room.Shaman.gameObject.AddComponent<ShamanController>();
        room.ShamanArmLeft = Img("ArmLeft", room.Shaman.transform);
        room.ShamanArmRight = Img("ArmRight", room.Shaman.transform);
        var start = Btn("Start", t, room.StartBreeding, false, y: -450);
        Loc("Label", start.transform, "Start", "Начать");
        room.ButtonStart = start.gameObject;
        // The timer's children are Time and then an inactive Minus. The booster region below has
        // its own Time label under a different parent, so the two paths stay distinct.
        room.TimerObject = Add<SpeedUpController>("Timer", t, false, y: 600);
        Txt("Time", room.TimerObject.transform);
        Txt("Minus", room.TimerObject.transform, active: false);
        room.GR_ImageDark = Img("Dark", t, false);
        room.GR_ImageLight = Img("Light", t, false);
        var reward = Btn("Reward", t, room.ShowReward, false);
        Loc("Label", reward.transform, "Get reward", "Забрать награду");
        room.GR_Button = reward.gameObject;
        room.GR_MagicLights = Img("MagicLights", t, false).gameObject;
        room.GR_MagicBasket = Img("MagicBasket", t, false).gameObject;
        room.GR_Particles = Add<ParticleSystem>("Particles", t, false);
        room.BoosterRegion = Img("Booster", t, false, y: 450).gameObject;
        room.BoosterTime = Txt("Time", room.BoosterRegion.transform);
        // The shelf sits 700 below the room's origin, and its Items container is 400 to the left
        // of the shelf.
        room.LocalShelf = Add<ShelfController>("Shelf", t, y: -700);
        room.LocalShelf.ContainerCats = Node("Items", room.LocalShelf.transform, x: -400).GetComponent<RectTransform>();
        return room;
    }

    private static MiniGamesChoiceScreen BuildChoice(Transform canvas)
    {
        var choice = Add<MiniGamesChoiceScreen>("Choice", canvas, false);
        var t = choice.transform;
        choice.Backdrop = Img("Backdrop", t);
        choice.Costs = new[] { 30, 40, 50 };
        string[] en = { "Memory", "Connect", "Bubbles" };
        string[] ru = { "Память", "Пары", "Пузыри" };
        choice.Cards = new Transform[3];
        // Each card is a button 350 apart: card 0 at x -350, card 2 at x 350, all at y -500. Its
        // children come in the order Picture, Name, Cost, Coin, Bonus.
        for (int i = 0; i < 3; i++)
        {
            // The loop variable is copied because the lambdas would otherwise all share one
            // variable and, when clicked, see its final value of 3.
            int card = i;
            var c = Btn("Card" + i, t, () => choice.StartMiniGame(card), x: -350 + 350 * i, y: -500).transform;
            Img("Picture", c);
            Loc("Name", c, en[i], ru[i]);
            Txt("Cost", c, choice.Costs[i].ToString());
            Img("Coin", c);
            // Child 4 marks basket 3's bonus.
            Img("Bonus", c, false);
            choice.Cards[i] = c;
        }
        // The ad card starts inactive at card 0's position.
        choice.VACard = Btn("AdCard", t, choice.ShowVA, false, x: -350, y: -500).transform;
        Loc("Label", choice.VACard, "Finish now", "Закончить сейчас");
        choice.CloseButton = Btn("Close", t, choice.ForceCloseGame, false).gameObject;
        choice.ConnectGameTip = Txt("ConnectTip", t, "Tap two equal tiles", false).gameObject;

        // The panel's children are Text, Ad and Close under a Panel node, and Panel is the field
        // the NotEnoughPanel gets.
        var panel = Add<NotEnoughPanel>("NotEnough", t, false);
        panel.Panel = Node("Panel", panel.transform).transform;
        Loc("Text", panel.Panel, "Not enough essence", "Не хватает эссенции");
        Btn("Ad", panel.Panel, panel.ShowAd);
        Btn("Close", panel.Panel, panel.Hide);
        choice.Panel = panel;
        return choice;
    }

    private static CardController BuildMemory(Transform canvas)
    {
        var memory = Add<CardController>("MemoryGame", canvas, false);
        // Six face sprites, card_face1 to card_face6, for six cards.
        memory.CardFaces = Sprites("card_face", 6);
        // Every child is a card.
        for (int i = 0; i < 6; i++)
        {
            // Cards use SpriteRenderer rather than Image, in a 3 by 2 grid: i = 5 gives x 2, y -2.
            // Each card gets its own card_back sprite object.
            var card = Add<SpriteRenderer>("Card" + i, memory.transform, x: -2 + 2 * (i % 3), y: i < 3 ? 2 : -2).gameObject.AddComponent<Card>();
            card.BackImage = Sprite("card_back");
        }
        return memory;
    }

    private static ConnectGameScreen BuildConnect(Transform canvas)
    {
        var connect = Add<ConnectGameScreen>("ConnectGame", canvas, false);
        connect.TileSprites = Sprites("tile", 4);
        // Eight tiles in a 4 by 2 grid: i = 6 gives x 100, y -100. Passing null as onClick leaves
        // the buttons with no listener here.
        connect.Tiles = Enumerable.Range(0, 8).Select(i => Btn("Tile" + i, connect.transform, null, x: -300 + 200 * (i % 4), y: i < 4 ? 100 : -100)).ToArray();
        return connect;
    }

    private static BubbleGameScreen BuildBubbles(Transform canvas)
    {
        var bubbles = Add<BubbleGameScreen>("BubbleGame", canvas, false);
        // Five bubbles in a row from x -400 to 400, 200 apart, with no click listener added.
        bubbles.Bubbles = Enumerable.Range(0, 5).Select(i => Btn("Bubble" + i, bubbles.transform, null, x: -400 + 200 * i)).ToArray();
        return bubbles;
    }

    private static UnlockRoomPopUp BuildUnlock(Transform canvas)
    {
        var unlock = Add<UnlockRoomPopUp>("Unlock", canvas, false);
        // Watch and Close are wired to the popup's Activate and Hide. BuildRoomsPanel hooks Show
        // to room 1's lock.
        unlock.Panel = Node("Panel", unlock.transform).transform;
        Loc("Text", unlock.Panel, "Watch an ad to open this room for one breeding", "Посмотри рекламу, чтобы открыть комнату на одно разведение");
        Btn("Watch", unlock.Panel, unlock.Activate);
        Btn("Close", unlock.Panel, unlock.Hide);
        return unlock;
    }

    private static RoomsPanel BuildRoomsPanel(Transform canvas, UnlockRoomPopUp unlock)
    {
        // The panel slides its parent, which also holds the button that opens it.
        var menu = Node("RoomsMenu", canvas, x: 400, y: 700).transform;
        // RoomsPanel is added before Toggle, so the panel is child 0 of RoomsMenu and Toggle is
        // child 1.
        var panel = Add<RoomsPanel>("Panel", menu);
        Btn("Toggle", menu, panel.Toggle);
        panel.RoomButtons = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            int room = i;
            // RoomController.Instance is read when the button is clicked, not when it is built.
            // Room buttons are stacked 150 apart downward: room 2 at y -300.
            var button = Btn("Room" + i, panel.transform, () => RoomController.Instance.ShowRoom(room), y: -150 * i).transform;
            // Each room button's children are Basket, State, Selection and Lock, in that order.
            Img("Basket", button);
            Txt("State", button);
            Img("Selection", button);
            var locked = Img("Lock", button);
            if (i == 1)
            {
                // Only room 1's lock gets a Button. Since Commands.Click invokes an enabled,
                // interactable Button first, clicking Canvas/RoomsMenu/Panel/Room1/Lock opens the
                // unlock popup.
                locked.gameObject.AddComponent<Button>().onClick.AddListener(unlock.Show);
            }
            panel.RoomButtons[i] = button;
        }
        return panel;
    }

    private static Topbar BuildTopBar(Transform canvas, ScreenController screens)
    {
        var bar = Add<Topbar>("TopBar", canvas, y: 900);
        bar.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 200);
        var t = bar.transform;
        bar.MoneyText = Txt("Money", t);
        bar.DiamondText = Txt("Diamonds", t);
        // The diamond counter is itself clickable: a Button is added to the Text's object and
        // opens the in-app screen.
        bar.DiamondText.gameObject.AddComponent<Button>().onClick.AddListener(bar.ShowInApp);
        // Lambdas are used because screens.shop is assigned only after BuildTopBar returns. A
        // method group would be bound to the field's value now, while it is still unassigned.
        bar.BookButton = Btn("Book", t, () => screens.mainScreen.ShowBooks()).gameObject;
        bar.ProgressContaner = Node("Progress", t);
        bar.BookProgress = Img("Fill", bar.ProgressContaner.transform);
        bar.ShopButton = Btn("Shop", t, () => screens.shop.Show()).gameObject;
        bar.BackButton = Btn("Back", t, () => screens.Back(), false).gameObject;
        Btn("Settings", t, bar.ShowSettings);
        bar.ImportantShop = Img("ImportantShop", t, false).gameObject;
        bar.ImportantBook = Img("ImportantBook", t, false).gameObject;
        return bar;
    }

    private static BookScreen BuildBookScreen(Transform canvas)
    {
        var screen = Add<BookScreen>("BookScreen", canvas, false);
        var t = screen.transform;
        // One cost per book, in book order; the first book costs 0.
        screen.BookCost = new[] { 0, 20, 40 };
        screen.Neutral = Sprite("neutral");
        screen.NewSprite = Sprite("new");

        // The roulette centres its viewport on a book: book i sits at 540 + 540 i in a content twice
        // the viewport's width.
        var roulette = Add<ScrollRect>("Roulette", t, y: 500);
        // With a 2160 wide content in a 1080 wide viewport, the content can move 1080. A
        // normalized position of 0.5 therefore shifts it 540, the spacing between books.
        var viewport = Node("Viewport", roulette.transform).GetComponent<RectTransform>();
        viewport.sizeDelta = new Vector2(1080, 400);
        roulette.content = Node("Content", viewport).GetComponent<RectTransform>();
        roulette.content.sizeDelta = new Vector2(2160, 400);
        screen.BookRoulette = roulette.gameObject.AddComponent<Roulette>();
        // Range starts at 1, so the books are Book1 to Book3 at x 540, 1080 and 1620, and the
        // Roulette's Characters array holds them in that order.
        screen.BookRoulette.Characters = Enumerable.Range(1, 3).Select(i => Img("Book" + i, roulette.content, x: 540 * i).gameObject).ToArray();
        roulette.onValueChanged.AddListener(screen.BookRoulette.ScrollChangeListener);

        screen.Book = Node("Book", t);
        screen.CatsContainer = Node("Cats", screen.Book.transform);
        // Eight cat slots in a 4 by 2 grid: i = 7 gives x 300, y -200. Each slot has a localized
        // Name that starts empty.
        for (int i = 0; i < 8; i++)
        {
            var slot = Img("Cat" + i, screen.CatsContainer.transform, x: -300 + 200 * (i % 4), y: i < 4 ? 100 : -200);
            Loc("Name", slot.transform, "", "");
        }

        screen.BuyBook = Node("Buy", t, false);
        screen.BookName = Txt("Name", screen.BuyBook.transform);
        screen.ShamanImage = Img("Shaman", screen.BuyBook.transform);
        screen.ShamanHand1 = Img("Hand1", screen.ShamanImage.transform);
        screen.ShamanHand2 = Img("Hand2", screen.ShamanImage.transform);
        // BookCostText is the localized label inside the Buy button, not the button itself.
        screen.BookCostText = Loc("Cost", Btn("Button", screen.BuyBook.transform, screen.BuyCurrent).transform, "", "");

        screen.PanelInfo = Node("Info", t, false);
        // The info card holds Picture, Name and Description, and Close hides the whole info panel
        // rather than the card.
        var card = Node("Card", screen.PanelInfo.transform).transform;
        Img("Picture", card);
        Txt("Name", card);
        Txt("Description", card);
        Btn("Close", screen.PanelInfo.transform, () => screen.PanelInfo.SetActive(false));
        return screen;
    }

    private static ShopScreen BuildShop(Transform canvas, ScreenController screens)
    {
        var shop = Add<ShopScreen>("Shop", canvas, false);
        var t = shop.transform;
        // The shop's exclamation mark is the one on the top bar.
        shop.ExclamationImage = screens.topBar.ImportantShop.GetComponent<Image>();
        // The localized title is registered in _images so the LocalManager receives it.
        _images.Add(LocalImg("Title", t, "shop_title"));
        var tabs = Node("Tabs", t).transform;
        string[] names = { "Boosters", "Baskets", "Diamonds" };
        for (int i = 0; i < 3; i++)
        {
            // Copied for the same reason as the card index in BuildChoice, so each tab opens its
            // own page.
            int page = i;
            var tab = Add<LocalTab>(names[i], tabs);
            // Tab sprites are numbered from 0, so the Boosters tab uses tab0_en, tab0_ru and their
            // _off forms.
            tab.ImageEnglishActive = Sprite("tab" + i + "_en");
            tab.ImageRussianActive = Sprite("tab" + i + "_ru");
            tab.ImageEnglishInactive = Sprite("tab" + i + "_en_off");
            tab.ImageRussianInactive = Sprite("tab" + i + "_ru_off");
            tab.gameObject.AddComponent<Button>().onClick.AddListener(() => shop.SetPage(page));
            // Set as the scene sets it, which registers the tab, so the start's language reaches it.
            tab.Active = true;
        }

        shop.BoosterPage = BuildBoosters(t);
        // The basket page is a plain node; BuildBaskets adds its controller to that node rather
        // than to a child.
        shop.BasketPage = Node("Baskets", t, false);
        shop.CardsController = BuildBaskets(shop.BasketPage.transform);
        shop.SlotsGrid = shop.CardsController.Slots;
        shop.RoomsBasketsPanel = screens.roomPanel;
        shop.InAppPage = BuildInApp("Diamonds", t, false);
        return shop;
    }

    private static BoostersController BuildBoosters(Transform shop)
    {
        var boosters = Add<BoostersController>("Boosters", shop, false);
        // Six prices, indexed like the items below.
        boosters.Price = new[] { 5, 5, 5, 12, 12, 12 };
        boosters.InactiveSprite = Sprite("booster_off");
        boosters.ShopItems = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int booster = i;
            // Items form a 3 by 2 grid: i = 4 gives x 0, y -200. Clicking the item and clicking
            // its Buy button both call SetBooster with the same index.
            var item = Btn("Item" + i, boosters.transform, () => boosters.SetBooster(booster), x: -300 + 300 * (i % 3), y: i < 3 ? 200 : -200);
            // Icon sprites are named from booster0, because the index is used directly rather than
            // through Sprites.
            Img("Icon", item.transform, sprite: "booster" + i);
            Txt("Price", item.transform, boosters.Price[i].ToString());
            Btn("Buy", item.transform, () => boosters.SetBooster(booster));
            boosters.ShopItems[i] = item.gameObject;
        }

        // The confirm panel's Yes and No call Activate and Hide, and its Controller points back at
        // the boosters page.
        var panel = Add<ActivateBoosterPanel>("Activate", boosters.transform, false);
        panel.Panel = Node("Panel", panel.transform).transform;
        panel.BoosterImage = Img("Icon", panel.Panel);
        panel.TimeText = Txt("Text", panel.Panel);
        panel.Controller = boosters;
        Btn("Yes", panel.Panel, panel.Activate);
        Btn("No", panel.Panel, panel.Hide);
        boosters.Panel = panel;
        return boosters;
    }

    private static ShopCardsController BuildBaskets(Transform page)
    {
        var cards = page.gameObject.AddComponent<ShopCardsController>();
        cards.ItemSprites = Sprites("basket", 7);
        // Names, descriptions, prices and sprites are parallel arrays of seven, indexed by basket.
        cards.ItemNamesEn = new[] { "Wicker basket", "Essence basket", "Quick basket", "Game basket", "Diamond basket", "Booster basket", "Golden basket" };
        cards.ItemNamesRu = new[] { "Плетёная корзина", "Корзина эссенции", "Быстрая корзина", "Игровая корзина", "Алмазная корзина", "Корзина бустеров", "Золотая корзина" };
        cards.ItemDescriptionsEn = new[]
        {
            "A simple basket.", "Essence x1.1.", "Breeding 7 minutes shorter.", "Mini-games cut 20% more.",
            "One more diamond for each reward.", "Boosters last 5% longer.", "Essence x1.2."
        };
        cards.ItemDescriptionsRu = new[]
        {
            "Простая корзина.", "Эссенция x1.1.", "Разведение на 7 минут короче.", "Мини-игры сокращают на 20% больше.",
            "Ещё один алмаз за каждую награду.", "Бустеры длятся на 5% дольше.", "Эссенция x1.2."
        };
        cards.ItemPrices = new[] { 0, 10, 10, 15, 15, 20, 20 };

        var list = Node("List", page, y: 300).GetComponent<RectTransform>();
        list.sizeDelta = new Vector2(1080, 400);
        var content = Node("Content", list).GetComponent<RectTransform>();
        // The content is 7 cards × 250 = 1750 wide, with card i at x 250 × i, so the last card
        // sits at 1500.
        content.sizeDelta = new Vector2(1750, 400);
        var action = Node("Action", page).transform;
        cards.Cards = new ShopCard[7];
        for (int i = 0; i < 7; i++)
        {
            // Every card shares the same content, action node and controller references.
            var card = Img("Card" + i, content, x: 250 * i).gameObject.AddComponent<ShopCard>();
            card.ScrollContent = content;
            card.ActionGrid = action;
            card.Controller = cards;
            Img("Picture", card.transform);
            Txt("Name", card.transform);
            Txt("Description", card.transform);
            Txt("Value", Btn("Price", card.transform, card.Buy).transform);
            cards.Cards[i] = card;
        }

        var slots = Add<SlotController>("Slots", page, y: -300);
        // Slot prices are indexed by slot; the first two are 0.
        slots.Prices = new[] { 0, 0, 25 };
        slots.Slots = new Slot[3];
        for (int i = 0; i < 3; i++)
        {
            var slot = Img("Slot" + i, slots.transform, x: -350 + 350 * i).gameObject.AddComponent<Slot>();
            slot.SlotController = slots;
            slot.Number = i;
            Img("Lock", slot.transform);
            Img("Basket", slot.transform, false);
            // Slot 1's price label reads "Ad" in place of its number. Slot children come in the
            // order Lock, Basket, Buy, Label, Highlight.
            Txt("Price", Btn("Buy", slot.transform, slot.Buy).transform, i == 1 ? "Ad" : slots.Prices[i].ToString());
            Loc("Label", slot.transform, "Room " + (i + 1), "Комната " + (i + 1));
            Img("Highlight", slot.transform, false);
            slots.Slots[i] = slot;
        }
        cards.Slots = slots;
        return cards;
    }

    /// <summary>
    /// Used twice, as the standalone InApp screen and as the shop's Diamonds page, each with its
    /// own packs and price texts.
    /// </summary>
    private static InappScreen BuildInApp(string name, Transform parent, bool active)
    {
        var inapp = Add<InappScreen>(name, parent, active);
        string[] packs = { "10 diamonds", "150 diamonds", "400 diamonds", "15 diamonds and 500 essence" };
        inapp.PriceText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Packs are numbered from 1 for BuyInApp, while PriceText is indexed from 0, so pack
            // 3's price is PriceText[2].
            int pack = i + 1;
            var button = Btn("Pack" + pack, inapp.transform, () => inapp.BuyInApp(pack), y: 300 - 200 * i);
            Txt("Name", button.transform, packs[i]);
            inapp.PriceText[i] = Txt("Price", button.transform);
        }
        return inapp;
    }

    private static InfoScreen BuildInfo(Transform canvas)
    {
        var info = Add<InfoScreen>("Info", canvas, false);
        // En and Ru pages are paired by index, four each. Text starts empty until the screen fills
        // it.
        info.En = new[]
        {
            "Drag two cats from the shelf onto the basket and press Start.",
            "While the cats breed, play a mini-game to make the wait shorter.",
            "Every kitten turns into essence; a litter of five also brings a diamond.",
            "Open every cat of a book, then buy the next book with diamonds."
        };
        info.Ru = new[]
        {
            "Перетащи двух кошек с полки в корзину и нажми «Начать».",
            "Пока кошки разводятся, сыграй в мини-игру, чтобы ждать меньше.",
            "Каждый котёнок превращается в эссенцию, а помёт из пяти приносит ещё и алмаз.",
            "Открой всех кошек книги, а потом купи следующую книгу за алмазы."
        };
        info.Text = Txt("Text", info.transform);
        Btn("Next", info.transform, info.Next);
        Btn("Previous", info.transform, info.Previous);
        return info;
    }

    private static SettingsScreen BuildSettings(Transform canvas, InfoScreen info)
    {
        var settings = Add<SettingsScreen>("Settings", canvas, false);
        var t = settings.transform;
        _images.Add(LocalImg("Title", t, "settings_title"));
        // The Language button's label is a LocalText, so it switches along with other localized
        // labels. Its English and Russian texts differ in the language they name.
        Loc("Label", Btn("Language", t, settings.PressLanguageButton).transform, "Language: English", "Язык: русский");
        // The sound toggle is a LocalTab with on and off sprites for each language, and its added
        // Button calls ToggleSound.
        settings.SoundTab = Add<LocalTab>("Sound", t);
        settings.SoundTab.ImageEnglishActive = Sprite("sound_on_en");
        settings.SoundTab.ImageRussianActive = Sprite("sound_on_ru");
        settings.SoundTab.ImageEnglishInactive = Sprite("sound_off_en");
        settings.SoundTab.ImageRussianInactive = Sprite("sound_off_ru");
        settings.SoundTab.gameObject.AddComponent<Button>().onClick.AddListener(settings.ToggleSound);
        Loc("Label", Btn("MoreGames", t, settings.MoreGames).transform, "More games", "Другие игры");
        Loc("Label", Btn("Info", t, info.Show).transform, "How to play", "Как играть");
        return settings;
    }

    private static RewardScreen BuildReward(Transform canvas, Transform prefabs)
    {
        var reward = Add<RewardScreen>("Reward", canvas, false);
        var t = reward.transform;
        // Children 0 and 1 stay; the panels of a reward are added after them.
        reward.RewardNumber = Txt("Number", t);
        reward.FinalRewardPanel = Add<Panel>("Final", t, false);
        var final = reward.FinalRewardPanel.transform;
        reward.FinalRewardCats = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            // Five cat slots from x -400 to 400. Shadow is always child 0 of each slot.
            var cat = Img("Cat" + i, final, x: -400 + 200 * i);
            Img("Shadow", cat.transform, false);
            // The fifth slot's child 1 is the diamond.
            if (i == 4)
            {
                Img("Diamond", cat.transform, false);
            }
            else
            {
                // Slots 0 to 3 have children Shadow, Light, Field, Dissolve, Essence and Plus, in
                // that order.
                Img("Light", cat.transform, false);
                Img("Field", cat.transform, false);
                Add<ParticleSystem>("Dissolve", cat.transform, false);
                Img("Essence", cat.transform, false);
                Txt("Plus", cat.transform, active: false);
            }
            reward.FinalRewardCats[i] = cat;
        }
        reward.FinalRewardEssenseCount = Txt("Essence", final);
        reward.FinalRewardDiamondText = Txt("Diamonds", final);
        reward.ButtonFinish = Btn("Get", final, reward.GetRewards, y: -750).gameObject;
        Loc("Label", reward.ButtonFinish.transform, "Get", "Забрать");

        // Both reward panels are built under the inactive Prefabs root. The new-cat panel's
        // children are NewBadge, Ribbon, Picture, Name, Description and Next.
        var fresh = Img("NewCat", prefabs).gameObject.AddComponent<RewardPanelNewCat>();
        fresh.NewBadge = Img("NewBadge", fresh.transform).gameObject;
        fresh.NewCatRibbon = Img("Ribbon", fresh.transform).gameObject;
        // The out arguments write the panel's fields directly from CatPanel's results.
        CatPanel(fresh, out fresh.ImageCat, out fresh.TextName, out fresh.TextDescription, reward);
        reward.NewCatPanelPrefab = fresh;

        var known = Img("OldCat", prefabs).gameObject.AddComponent<RewardPanelOldCat>();
        CatPanel(known, out known.ImageCat, out known.TextName, out known.TextDescription, reward);
        reward.OldCatPanelPrefab = known;
        return reward;
    }

    /// <summary>
    /// Gives any reward panel the same Picture, Name, Description and Next children, in that order,
    /// with Next calling the reward screen's Next.
    /// </summary>
    private static void CatPanel(Panel panel, out Image picture, out Text name, out Text description, RewardScreen reward)
    {
        picture = Img("Picture", panel.transform);
        name = Txt("Name", panel.transform);
        description = Txt("Description", panel.transform);
        Loc("Label", Btn("Next", panel.transform, reward.Next).transform, "Next", "Далее");
    }

    private static BookIsOverPanel BuildBookOver(Transform canvas)
    {
        var over = Add<BookIsOverPanel>("BookOver", canvas, false);
        over.Panel = Node("Panel", over.transform).transform;
        // The completion text is registered in _texts, so the LocalManager receives it.
        _texts.Add(Loc("Text", over.Panel, "The book is complete! Choose the next one.", "Книга собрана! Выбери следующую."));
        Btn("Choose", over.Panel, over.ChooseNextBoox);
        return over;
    }

    private static DailyScreen BuildDaily(Transform canvas)
    {
        var daily = Add<DailyScreen>("Daily", canvas, false);
        // The title is created first, so once Boxes is moved to index 0 the title becomes child 1.
        Loc("Title", daily.transform, "Daily reward: choose a box", "Ежедневная награда: выбери коробку");
        // Child 0 holds the boxes.
        var boxes = Node("Boxes", daily.transform).transform;
        boxes.SetSiblingIndex(0);
        // The box Images are taken from the buttons, so the box that is clicked is also the image
        // whose sprite can be swapped for an opened one.
        daily.BoxBasic = Btn("Basic", boxes, daily.ChooseBasic, x: -250).GetComponent<Image>();
        daily.BoxPremium = Btn("Premium", boxes, daily.ChoosePremium, x: 250).GetComponent<Image>();
        daily.SpriteBasicOpened = Sprite("box_basic_open");
        daily.SpritePremiumOpened = Sprite("box_premium_open");
        daily.Shine = Img("Shine", daily.transform, false).gameObject;
        daily.MoneyText = Txt("Money", daily.transform, active: false);
        return daily;
    }

    private static void BuildSorry(Transform canvas)
    {
        var sorry = Add<SorryScreen>("Sorry", canvas, false);
        sorry.Spirit = Img("Spirit", sorry.transform);
        // The apology text is registered in _texts along with the book-over text.
        _texts.Add(Loc("Text", sorry.transform, "Sorry for the trouble!", "Простите за неудобства!"));
        sorry.Essense1 = Img("Essence1", sorry.transform, false).transform;
        sorry.Essense2 = Img("Essence2", sorry.transform, false).transform;
        Btn("Close", sorry.transform, sorry.Hide);
    }

    private static ComicScreen BuildComic(Transform canvas, Transform frontDecals)
    {
        // Active when the scene loads, so the opening comic plays at every start.
        var screen = Add<ComicScreen>("Comic", canvas);
        // Sprites adds 1-based numbers, giving comic_start_en1 to comic_start_en3. Start comics
        // have three pages; the progress and book comics have two.
        screen.StartComic_En = Sprites("comic_start_en", 3);
        screen.StartComic_Ru = Sprites("comic_start_ru", 3);
        screen.ProgressComic_En = Sprites("comic_progress_en", 2);
        screen.ProgressComic_Ru = Sprites("comic_progress_ru", 2);
        screen.BookOpenedComic_En = Sprites("comic_book_en", 2);
        screen.BookOpenedComic_Ru = Sprites("comic_book_ru", 2);

        // The scroll is an Image carrying a ScrollRect. Its single content page starts inactive.
        var scroll = Img("Scroll", screen.transform).gameObject.AddComponent<ScrollRect>();
        var viewport = Node("Viewport", scroll.transform).GetComponent<RectTransform>();
        viewport.sizeDelta = new Vector2(1080, 1920);
        scroll.content = Node("Content", viewport).GetComponent<RectTransform>();
        Img("Page", scroll.content, false);
        var comic = scroll.gameObject.AddComponent<Comic>();
        // The comic receives the FrontDecals image from the rooms screen.
        comic.FrontDecals = frontDecals;
        scroll.onValueChanged.AddListener(comic.ScrollChangeListener);
        return screen;
    }

    private static void BuildNewBook(Transform canvas, ComicScreen comics)
    {
        // NewBookPanel.Instance finds active objects only, so the panel waits active and off screen.
        var panel = Add<NewBookPanel>("NewBook", canvas, x: -5000);
        panel.Book = Img("Book", panel.transform);
        panel.Book1 = Sprite("new_book2");
        panel.Book2 = Sprite("new_book3");
        Loc("Label", Btn("Open", panel.transform, () =>
        {
            // Hides the panel before the book comic is shown.
            panel.Hide();
            comics.ShowBookComic();
        }).transform, "Open the book", "Открыть книгу");
    }

    private static void BuildExtras(Transform canvas)
    {
        var cheats = Add<CHEATS>("Cheats", canvas);
        Btn("AddMoney", cheats.transform, cheats.AddMoney);
        Btn("AddDiamonds", cheats.transform, cheats.AddDiamonds);

        // The link text is rich text with an anchor, and the testHref component sits on the same
        // object.
        var links = Add<TextPic>("Links", canvas, y: -900);
        links.text = "Read the <a href=rules>rules</a>";
        links.gameObject.AddComponent<testHref>();

        // The list's first child is a spacer, which SnapTo's page numbers leave out.
        var pages = Add<ScrollRect>("Pages", canvas);
        var viewport = Node("Viewport", pages.transform).GetComponent<RectTransform>();
        viewport.sizeDelta = new Vector2(1080, 300);
        pages.content = Node("Content", viewport).GetComponent<RectTransform>();
        // The content is 3 × 1080 = 3240 wide, and page i sits at x 1080 × (i − 1): 0, 1080 and
        // 2160.
        pages.content.sizeDelta = new Vector2(3240, 300);
        var list = pages.gameObject.AddComponent<ClickableScrollList>();
        list._scroll = pages.gameObject.AddComponent<ScrollSnap>();
        Img("Spacer", pages.content);
        for (int i = 1; i <= 3; i++)
        {
            // page is declared inside the loop body, so each lambda captures its own page without
            // a copy.
            var page = Img("Page" + i, pages.content, x: 1080 * (i - 1)).rectTransform;
            page.gameObject.AddComponent<Button>().onClick.AddListener(() => list.SnapTo(page));
        }

        var critical = Add<CriticalUI>("Critical", canvas);
        // The critical strip is 1080 × 100, with an Animator on the same object.
        critical.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 100);
        critical.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// A root starts inactive so that no component added to it is activated before Load has filled
    /// it.
    /// </summary>
    private static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        Roots.Add(root);
        return root;
    }

    private static GameObject Node(string name, Transform parent, bool active = true, float x = 0, float y = 0)
    {
        var node = new GameObject(name);
        // Passing false keeps the local position relative to the parent, so the x and y given
        // below are offsets from the parent's origin.
        node.transform.SetParent(parent, false);
        node.transform.localPosition = new Vector3(x, y);
        // The active flag is set after parenting and positioning. An inactive node hides its whole
        // subtree from Commands.Find and show.
        node.SetActive(active);
        return node;
    }

    private static T Add<T>(string name, Transform parent, bool active = true, float x = 0, float y = 0) where T : Component =>
        Node(name, parent, active, x, y).AddComponent<T>();

    private static Image Img(string name, Transform parent, bool active = true, float x = 0, float y = 0, string sprite = null)
    {
        var image = Add<Image>(name, parent, active, x, y);
        // With no sprite name given, the sprite is named after the node, so an Image named Basket
        // gets a sprite named Basket.
        image.sprite = Sprite(sprite ?? name);
        return image;
    }

    /// <summary>
    /// Labels take no position, so every Text sits at its parent's origin.
    /// </summary>
    private static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    private static LocalText Loc(string name, Transform parent, string english, string russian)
    {
        // The label starts with the English text, matching the language applied at start.
        var label = Add<LocalText>(name, parent);
        label.TextEnglish = english;
        label.TextRussian = russian;
        label.text = english;
        return label;
    }

    private static LocalImage LocalImg(string name, Transform parent, string sprite)
    {
        var image = Add<LocalImage>(name, parent);
        // The two sprites are named with _en and _ru suffixes, such as shop_title_en and
        // shop_title_ru.
        image.ImageEnglish = Sprite(sprite + "_en");
        image.ImageRussian = Sprite(sprite + "_ru");
        return image;
    }

    private static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true, float x = 0, float y = 0)
    {
        // Every button is an Image node with a Button added. A null onClick adds no listener, so
        // clicking it falls through to any OnMouseDown in Commands.Click.
        var button = Img(name, parent, active, x, y).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A 1×1 texture named after the sprite, cut as one pixel with its pivot at (0, 0). Each call
    /// makes a new texture.
    /// </summary>
    private static Sprite Sprite(string name) => UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);

    /// <summary>
    /// Numbers run from 1 to count: Sprites("tile", 4) gives tile1 to tile4.
    /// </summary>
    private static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => Sprite(name + i)).ToArray();

    private static AudioClip Clip(string name) => new AudioClip { name = name };
}
