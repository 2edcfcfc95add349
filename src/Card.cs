using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    //Изображения карты (рубашка и лицо)
    public Sprite BackImage;
    public Sprite FrontImage;

    //Позиция карты (в руке, и на столе)
    public Vector3 TablePosition;
    public Vector3 TableScale;
    public Vector3 Position;

    //Тип карты - определение пары
    public int Type;

    //Открыта ли карта
    public bool Opened;

    //Карта открыта лицевой стороной
    public bool FaceUp;

    //Рендерер карты
    private SpriteRenderer renderer;

    //Задачи - перелистывания карты, бросания и раздачи
    private bool _done;
    /// <summary>
    /// _busy gates Update: while false, no flip or move runs, except the spin branch, which ignores
    /// it.
    /// </summary>
    private bool _busy;
    private bool _fliping;
    private bool _spining;

    //Контроллер
    private CardController _controller;

    //Обновление карты, сброс флагов
    private bool _reset() {
        // Only _done and _busy are cleared; _fliping and _spining keep their values.
        _done = false;
        _busy = false;
        return true;
    }

    //Заполнить ссылку на контроллер, сохранить позиции и рендерер
    public void setController(CardController controller) {
        _controller = controller;
        // The position and scale at this moment become the table slot that Reset returns the card
        // to.
        TablePosition = transform.position;
        TableScale = transform.localScale;
        renderer = GetComponent<SpriteRenderer>();
        Position = TablePosition;
    }

    //Начать раздачу - поставить карту в руку
    //Вернет true при завершении, повторно вызывать
    public bool Begin(Vector3 from) {
        // Polled every frame: the first call arms the move, later calls return false until Update
        // sets _done, then one call clears the flags and returns true.
        if (_done) {
            return _reset();
        }

        if (_busy) {
            return false;
        }

        // The card jumps to the deck point and Update moves it back toward Position, its table
        // slot.
        transform.position = from;
        _busy = true;
        _done = false;

        return false;
    }

    //Работает аналогично, но бросает на стол
    public bool End(Vector3 to) {
        if (_done) {
            return _reset();
        }

        if (_busy) {
            return false;
        }

        // Only the target changes here; Update moves the card there by halving the remaining
        // distance each frame.
        Position = to;
        _busy = true;
        _done = false;

        return false;
    }

    //Реакция на нажатие
    public void OnMouseDown() {
        // Taps are ignored while dealing, on matched cards, on face-up cards and on cards already
        // moving.
        if (_controller.givingCards) {
            return;
        }

        if (Opened) {
            return;
        }

        if (FaceUp) {
            return;
        }

        if (_busy) return;
        _fliping = true;
        _busy = true;
    }

    //Перевернуть обратно, если карта не совпала
    public void FlipBack() {
        _fliping = true;
        _busy = true;
    }

    //Сброс (перетасовака)
    public void Reset() {
        transform.position = TablePosition;
        transform.localScale = TableScale;

        transform.localRotation = new Quaternion();

        Opened = false;
        FaceUp = false;
        renderer.sprite = BackImage;

        _reset();

        _fliping = false;
        _spining = false;
    }

    //Смена лицевой стороны
    private void _flip() {
        FaceUp = ! FaceUp;

        if (FaceUp) {
            renderer.sprite = FrontImage;
        } else {
            renderer.sprite = BackImage;
        }

        // The rotation is set to -90 so the new face turns in from edge-on and the spin keeps
        // going toward 0.
        transform.localRotation = Quaternion.Euler(0, -90, 0);
    }

    //Вращение карты на нижней части экрана
    public void Spin() {
        _spining = true;
        _busy = false;
    }

    void Update() { 
        if (_spining) {
            float step = 10;
            // Spin adds 10 degrees a frame; the face swaps whenever the angle is within 10 of 90.
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y + step, 0);
            if (Mathf.Abs(transform.localRotation.eulerAngles.y - 90) < 10) {
                _flip();
            }

            if (transform.localScale.x < 1) {
                // Scale grows by 0.1 a frame until x reaches 1, so it can end slightly above 1.
                transform.localScale += new Vector3(step/100, step/100);
            }
            if ((transform.position - Position).magnitude > 0.1f) {
                // Each frame covers 1/50 of the remaining distance, much slower than the dealing
                // move.
                transform.position += (Position - transform.position)/50;
            }

            
        }


        if (!_busy) {
            return;
        }
        if (_fliping) {
            
            //Переворачивание
            //Угол переворота каждый кадр
            float step = 10f;
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y + step, 0);

            //На 90 градусах переворачиваем сторону
            if (!_done) {
                // After _flip sets -90, eulerAngles reads about 270, so this check passes only
                // once per flip because of _done.
                if (transform.localRotation.eulerAngles.y > 90) {
                    _done = true;
                    _flip();
                    return;
                }
            }

            //И заканчиваем на 180
            if (_done)
            {
                // The flip ends when the angle wraps back near 0, which is 180 degrees after the
                // start.
                if (Mathf.Abs(transform.localRotation.eulerAngles.y) < 0.5f)
                {
                    _fliping = false;
                    _reset();
                    if (FaceUp) {
                        // Only a card that ends face up is reported, so flipping back never
                        // reaches OpenCard.
                        _controller.OpenCard(this);
                    }
                }
            }
        } else {
            //Раздачи карт идет по прямой, т.к. достаточно и ее
            if ((transform.position - Position).magnitude > 0.1f) {
                transform.position += (Position - transform.position) / 2;
            } else {
                _done = true;
            }
        }
    }
}
