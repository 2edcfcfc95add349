using UnityEngine;
using UnityEngine.UI;

//Контроллер (взаимодействие окна и карт)
public class CardController : Screen
{
    //Ссылка на спрайты лиц карт
    public Sprite[] CardFaces;

    //Карты в массиве
    private Card[] _cards;
    //Текущая карта (для перебора)
    private Card _currentCard;

    //Раздача карт
    public bool givingCards;
    //Собирание
    private bool collectingCards;

    //Сколько карт открыто
    private int _opened;

    //Текущая карта (любая)
    private int _cardIndex;

    ////Idle - отсутствие активности
    private bool _idle = true;

    public override void Show() {
        // Show does nothing while a round is running.
        if (!_idle) {
            return;
        }
        gameObject.SetActive(true);

        // The cards are rebuilt from the children each time, so every child must have a Card
        // component.
        _cards = new Card[transform.childCount];
        _currentCard = null;
        _cardIndex = 0;
        for (int i = 0; i < transform.childCount; i++) {
            _cards[i] = transform.GetChild(i).GetComponent<Card>();
            _cards[i].setController(this);
        }

        GiveCards();
    }
    public override void Hide() {
        gameObject.SetActive(false);
        ScreenController.Instance.mainScreen.HideMiniGame();
    }

    //Заполнить колоду (карты перемешиваются)
    //Во всех картах заполняется тип и лицо карты
    private void _fillCards() {
        int[] numbers = new int[_cards.Length];
        for (int i = 0; i < _cards.Length; i++) {
            numbers[i] = i;
        }

        // numbers is a random permutation of the card indices and sets both seat order and face
        // choice.
        ArrayShuffle.Shuffle(numbers);

        //В этом коде сделал однообразное заполнение - пары с 2 кратным индексом подряд
        int k = 0;
        for (int i = 0; i < _cards.Length; i++) {
            _cards[numbers[i]].transform.position = new Vector3(0, -7);
            // Every two seats share one k: with 6 cards, the seats at numbers[0..1] get type 0,
            // numbers[2..3] type 1, and so on. An odd count leaves one card with no pair.
            _cards[numbers[i]].Type = k;
            // The face is picked by numbers[k], so CardFaces needs at least as many entries as
            // there are cards.
            _cards[numbers[i]].FrontImage = CardFaces[numbers[k]];
            
            if (i % 2 == 1) {
                k++;
            }
        }
    }

    //Открыть карту (необходимо для того чтобы не открывать карту 2 раза)
    public void OpenCard(Card card) {
        //Если эту карту открыть первой
        if (_currentCard == null) {
            _currentCard = card;
            return;
        }

        //ЕСли пара
        if (_currentCard.Type == card.Type && _currentCard != card)
        {
            _currentCard.Opened = card.Opened = true;
            _currentCard = null;

            // When every card is matched, collection starts; _opened counts matched cards two at a
            // time.
            _opened += 2;

            if (_opened == _cards.Length) {
                CollectCards();
            }
        }
        else
        {
            // On a miss both cards turn back and the selection clears.
            _currentCard.FlipBack();
            card.FlipBack();
            _currentCard = null;
            _cardIndex = 0;
        }
    }

    //Раздача карт
    public void GiveCards() {
        if (!_idle) {
            return;
        }

        SoundPlayer.Instance.PlaySingle(SoundPlayer.Instance.Shuffle);
        _fillCards();
        
        //Раздача каждого кадра
        givingCards = true;
        _idle = false;
    }

    //Сброс карт на колоду (с телепортацией)
    public void CollectCards() {
        collectingCards = true;
        SoundPlayer.Instance.PlaySingle(SoundPlayer.Instance.Shuffle);
    }

    void Update() {
        //Раздача карт по очереди
        if (givingCards) {
            // Begin returns true once per card, after its move is finished, so cards are dealt one
            // at a time in child order.
            if (_cards[_cardIndex].Begin(new Vector3(0, -7))) {
                if (_cardIndex < _cards.Length - 1) {
                    _cardIndex++;
                } else {
                    givingCards = false;
                    _cardIndex = 0;
                }
            }
        }

        //Сброс карт на место колоды (прим. см. выше)
        if (collectingCards) {
            // The card held in _currentCard is skipped without being moved.
            if (_cards[_cardIndex] == _currentCard) {
                if (_cardIndex < _cards.Length) {
                    _cardIndex++;
                }
            } else {
                if (_cards[_cardIndex].End(new Vector3(0, -7)) && _cardIndex < _cards.Length) {
                    _cardIndex++;
                }
            }

            // Collection ends as soon as the index reaches the last card, before that card's End
            // finishes.
            if (_cardIndex == _cards.Length - 1) {
                _reset();
            }
        }
    }

    //Принудительный возврат карт в колоду со скоростью всех карт
    public void EndReset() {
        if (_idle) {
            return;
        }

        _idle = true;
        givingCards = false;
        collectingCards = false;

        _opened = 0;
        _cardIndex = 0;
        for (int i = 0; i < _cards.Length; i++) {
            _cards[i].Reset();
        }

        // Unlike ForceClose, this path reports a mini-game win with 0.
        BreedingController.Instance.MiniGameWin(0);

        Hide();
    }

    //Принудительный "выход из таблицы" всех карт со скоростью одной
    public void ForceClose() {
        if (_idle) {
            return;
        }

        _idle = true;
        givingCards = false;
        collectingCards = false;

        _opened = 0;
        _cardIndex = 0;
        for (int i = 0; i < _cards.Length; i++) {
            _cards[i].Reset();
        }

        Hide();
    }

    //Сброс при завершении (все карты в колоду со скоростью всех карт)
    private void _reset() {
        _idle = true;
        givingCards = false;
        collectingCards = false;
        _opened = 0;
        for (int i = 0; i < _cards.Length; i++) {
            _cards[i].Reset();
        }
        // The normal finish also reports MiniGameWin(0) and then hides the screen.
        BreedingController.Instance.MiniGameWin(0);

        Hide();
    }
}
