/*
 * Drives the book screen: a roulette of books whose sprites show a locked, read or unread state,
 * and a panel that shows either a purchase offer or the chosen book's cat slots. Show routes
 * roulette picks to ChooseBook, shows the current pick, then refreshes the roulette sprites.
 * Purchases and the current book live in PlayerPrefs under "Bought Book" and "Current Book" keys.
 * BuyCurrent spends diamonds, records the purchase, steps back a screen and opens the new-book
 * panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BookScreen : Screen
{
    /// <summary>
    /// After ChooseBook exactly one of Book and BuyBook is active: Book for a bought book, BuyBook
    /// otherwise.
    /// </summary>
    public GameObject Book;
    public GameObject BuyBook;

    public LocalText BookCostText;
    
    /// <summary>
    /// Indexed by roulette position, the same index used for BookController's Books, and compared
    /// against GameValues.Diamonds.
    /// </summary>
    public int[] BookCost;

    public Image ShamanImage;
    public Image ShamanHand1;
    public Image ShamanHand2;

    public Text BookName;

    //Список картинок кошек (заполнят картинки и информационные надписи)
    public GameObject CatsContainer;

    /// <summary>
    /// CurrentCharacter is the selected index, and Characters holds one image per book in the same
    /// order as Books.
    /// </summary>
    public Roulette BookRoulette;

    public Sprite Neutral;

    public GameObject PanelInfo;

    public Sprite NewSprite;

    public void Start() {
    }

    public override void Show() {
        // Plain assignment replaces any earlier handler, so calling Show repeatedly does not stack
        // callbacks.
        BookRoulette.ChooseItem = item => {
            ChooseBook(item);
        };

        gameObject.SetActive(true);
        ChooseBook(BookRoulette.CurrentCharacter);
        CheckBookRoulete();
        base.Show();
    }

    public void CheckBookRoulete() {
        for (int i = 0; i < BookRoulette.Characters.Length; i++) {
            // Here the key uses the 1-based position (index 0 reads "Bought Book 1"), and a
            // missing key counts as 0, that is, locked.
            if (PlayerPrefs.GetInt("Bought Book " + (i+1), 0) == 0) {
                BookRoulette.Characters[i].GetComponent<Image>().sprite = BookController.Instance.Books[i].Locked;
            }
            else {
                if (BookController.Instance.Books[i].IsRead) {
                    BookRoulette.Characters[i].GetComponent<Image>().sprite = BookController.Instance.Books[i].Read;
                } else {
                    BookRoulette.Characters[i].GetComponent<Image>().sprite = BookController.Instance.Books[i].NotRead;
                }
            }
        }
    }

    //Купить книгу (с проверкой денег)
    public void BuyCurrent() {
        // Nothing is spent or changed when the balance is short, e.g. 40 diamonds against a cost
        // of 50 returns here.
        if (GameValues.Diamonds < BookCost[BookRoulette.CurrentCharacter]) {
            return;
        }
        GameValues.Diamonds -= BookCost[BookRoulette.CurrentCharacter];
        BookController.Instance.currentBook = BookController.Instance.Books[BookRoulette.CurrentCharacter];
        // Keyed by the book's _bookName, which is the key ChooseBook checks with HasKey.
        PlayerPrefs.SetInt("Bought Book " + BookController.Instance.Books[BookRoulette.CurrentCharacter]._bookName, 1);
        PlayerPrefs.SetInt("Current Book", BookRoulette.CurrentCharacter);
        ScreenController.Instance.Back();
        // OpenBook ignores its argument; the panel reads BookController's currentBook, which is
        // set above.
        OpenBook(BookRoulette.CurrentCharacter);
    }

    public void OpenBook(int book) {
        ScreenController.Instance.mainScreen.ShowNewBook();
    }

    //Открытие книги
    public void ChooseBook(int book) {
        //book - номер книги (0 - первая)
        Book currentBook = BookController.Instance.Books[book];

        //Открыть вторую книгу - перезагрузить с туториалом
        if (book == 1 && PlayerPrefs.HasKey("Tutorial Book")) {
            // Written only when the second book (index 1) is chosen and the "Tutorial Book" key
            // already exists.
            PlayerPrefs.SetInt("Tutorial Book Done", 1);
        }

        //Если куплено (либо была куплена)
        if (PlayerPrefs.HasKey("Bought Book " + currentBook._bookName)) {
            // The shelf and the current book change only while no room breeds; the book panel is
            // shown in either case.
            if (!Array.Exists(RoomController.Instance.Rooms, room => PlayerPrefs.GetInt(room.RoomName + " Breeding") == 1)) {
                CatController.Instance.currentBook = currentBook;
                // The current room's shelf is moved back to the origin so the new book's content
                // starts from the beginning.
                RoomController.Instance.CurrentRoom.LocalShelf.SetPosition(Vector2.zero);
                PlayerPrefs.SetInt("Current Book", book);
            }
            Book.SetActive(true);
            BuyBook.SetActive(false);
        }
        else {
            //Иначе - панель покупки и информация (имя шамана)
            Book.SetActive(false);
            BuyBook.SetActive(true);
            // Both language strings are filled, e.g. a cost of 50 gives "Buy for 50", and
            // switchLanguage below picks the one to display.
            BookCostText.TextEnglish = "Buy for " + BookCost[book];
            BookCostText.TextRussian = "Купить за " + BookCost[book];

            ShamanImage.sprite = currentBook.Shaman;
            ShamanHand1.sprite = currentBook.ShamanHand;
            ShamanHand2.sprite = currentBook.ShamanHand;

            BookName.text = LocalManager.Ru ? currentBook.NameRu : currentBook.NameEn;

            BookCostText.switchLanguage(!LocalManager.Ru);
            // Returning here leaves the cat slots untouched for an unbought book.
            return;
        }
        // Each child of CatsContainer is one slot, and slot i shows cat i; with 5 slots and 3
        // cats, slots 3 and 4 are hidden.
        for (int i = 0; i < CatsContainer.transform.childCount; i++) {
            GameObject currentContainer = CatsContainer.transform.GetChild(i).gameObject;
            //Не хватает для пяти слотов - нет таких кошек в книгах
            if (i >= currentBook.Cats.Count) {
                currentContainer.SetActive(false);
            } else {
                currentContainer.SetActive(true);
                //Если кошка не открыта - серый череп, открыта - текст на кнопке
                if (!currentBook.Cats[i].Opened) {
                    currentContainer.GetComponent<Image>().sprite = Neutral;
                    currentContainer.transform.GetChild(0).GetComponent<LocalText>().TextEnglish = "Locked";
                    currentContainer.transform.GetChild(0).GetComponent<LocalText>().TextRussian = "Закрыто";

                    // Registered once in LocalManager.UIElements so a later language switch also
                    // reaches this label; the Contains check stops duplicates.
                    if (!LocalManager.UIElements.Contains(currentContainer.transform.GetChild(0).GetComponent<LocalText>()))
                        LocalManager.UIElements.Add(currentContainer.transform.GetChild(0).GetComponent<LocalText>());
                    currentContainer.transform.GetChild(0).GetComponent<LocalText>().switchLanguage(!LocalManager.Ru);

                    //Если была кнопка для информации - убираем
                    Button currentButton = currentContainer.GetComponent<Button>();
                    if (currentButton != null) {
                        currentContainer.GetComponent<Button>().onClick.RemoveAllListeners();
                    }

                    //Если была пометка про новую кошку - убираем
                    if (currentContainer.transform.childCount > 1) {
                        // Child 1 of a slot is the "new" badge added further down, so a locked cat
                        // loses any badge its slot held.
                        Destroy(currentContainer.transform.GetChild(1).gameObject);
                    }
                
                } else {
                    currentContainer.GetComponent<Image>().sprite = currentBook.Cats[i].Image;

                    currentBook.Cats[i].SetText(currentContainer.transform.GetChild(0).GetComponent<LocalText>());

                    currentContainer.transform.GetChild(0).GetComponent<LocalText>().switchLanguage(!LocalManager.Ru);
                    
                    // The for loop shares one variable i across iterations, so the click handler
                    // captures this copy to keep the slot's own index.
                    int safei = i;
                    //Если кошка открыта - кнопка для перехода на страницу
                    Button currentButton = currentContainer.GetComponent<Button>();
                    if (currentButton == null) {
                        currentButton = currentContainer.AddComponent<Button>();
                    }
                    // The slot may hold another book's cat, so its old handler goes first.
                    currentButton.onClick.RemoveAllListeners();
                    currentButton.onClick.AddListener(() => {
                        // InfoLooked grows only when the clicked cat is still marked new.
                        if (currentBook.Cats[safei].IsNew) currentBook.InfoLooked++;
                        currentBook.Cats[safei].SetInfo(PanelInfo);
						ScreenController.Instance.topBar.UpdateBookState();
                        // The top bar and the roulette sprites are refreshed because viewing a
                        // cat's info can change the book's state.
                        CheckBookRoulete();
                    });

                    //Если была пометка - создаем пустой объект с фоном nya и добавляем к нему
                    if (currentBook.Cats[safei].IsNew && currentContainer.transform.childCount == 1) {
                        Image newBadge = new GameObject().AddComponent<Image>();
                        newBadge.sprite = NewSprite;
                        // Assigning parent keeps world scale, so the local scale is reset to 1 on
                        // the next line.
                        newBadge.transform.parent = currentContainer.transform;
                        newBadge.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                        // Anchored to the slot's top-right corner and sized 70 by 50, then offset
                        // 30 left and 38 down from that corner.
                        newBadge.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
                        newBadge.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 1f);
                        newBadge.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 50);
                        newBadge.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-30, -38, 0);
                        newBadge.GetComponent<Image>().preserveAspect = true;

                        // Stored on the cat so the badge can be reached outside this screen.
                        currentBook.Cats[safei].NewBadge = newBadge.gameObject;
                    } else if (currentContainer.transform.childCount > 1) {
                        // A badge left by the slot's previous cat goes to this cat if it is new.
                        if (currentBook.Cats[safei].IsNew) {
                            currentBook.Cats[safei].NewBadge = currentContainer.transform.GetChild(1).gameObject;
                        } else {
                            Destroy(currentContainer.transform.GetChild(1).gameObject);
                        }
                    }
                }
            }
        }
    }
}
