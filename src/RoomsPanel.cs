/*
 * Slide-out list of rooms. Start caches four child components of each room button. UpdateState
 * shows a lock or the basket for each room from the "Slot Bought" PlayerPrefs keys, and Update
 * refreshes each state text every frame and highlights the current room. Show and Hide move the
 * parent horizontally between its recorded start and an offset chosen by screen shape.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomsPanel : MonoBehaviour {

    private bool _shown;

    public Transform[] RoomButtons;
    private Text[] _stateTexts;
    private Image[] _roomBaskets;
    private Image[] _selection;
    private Image[] _locks;
    public bool _initialized = false;

    /// <summary>
    /// -999 marks that the parent's start x is not yet recorded; the first Show sets it.
    /// </summary>
    private float _x0 = -999f;

	public void Start()
    {
        if (_initialized)
            return;

        // Children are read by position: 0 basket, 1 state text, 2 selection, 3 lock.
        _stateTexts = new Text[RoomButtons.Length];
        _roomBaskets = new Image[RoomButtons.Length];
        _selection = new Image[RoomButtons.Length];
        _locks = new Image[RoomButtons.Length];
        for (int i = 0; i < RoomButtons.Length; i++)
        {
            _roomBaskets[i] = RoomButtons[i].GetChild(0).GetComponent<Image>();
            _stateTexts[i] = RoomButtons[i].GetChild(1).GetComponent<Text>();
            _selection[i] = RoomButtons[i].GetChild(2).GetComponent<Image>();
            _locks[i] = RoomButtons[i].GetChild(3).GetComponent<Image>();
        }

        _initialized = true;
    }

    public void Show()
    {
        _shown = true;
        gameObject.SetActive(true);

        if (_x0 == -999f)
        {
            _x0 = transform.parent.position.x;
        }

        float endX = 1.25f;

        // The offset depends on height/width. 1920x1080 gives about 1.78 and keeps 1.25; below 1.7
        // gives 1.4. Below about 1.43, as 4:3 at 1.33, gives 1.6, since the second check overrides
        // the first.
        if(((float)UnityEngine.Screen.height/UnityEngine.Screen.width) - 1.6f < 0.1)
        {
            endX = 1.4f;
        }

        if (((float)UnityEngine.Screen.height / UnityEngine.Screen.width) - 1.3333334f < 0.1)
        {
            endX = 1.6f;
        }

        transform.parent.DOMoveX(_x0 - endX, 0.8f);
        
        UpdateState();
    }

    public void Hide()
    {
        _shown = false;

        transform.parent.DOMoveX(_x0, 0.8f);
    }

    public void Toggle()
    {
        if(!_shown)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void UpdateState()
    {
        // UpdateState can run before Start, so it builds the caches itself.
        if(_roomBaskets == null)
        {
            Start();
        }

        for(int i = 0; i < RoomButtons.Length; i++)
        {
            if(PlayerPrefs.HasKey("Slot Bought " + i))
            {
                _locks[i].gameObject.SetActive(false);
                _roomBaskets[i].gameObject.SetActive(true);
            }
            else
            {
                _locks[i].gameObject.SetActive(true);
                _roomBaskets[i].gameObject.SetActive(false);

                _stateTexts[i].text = LocalManager.Ru ? "ЗАКРЫТО" : "LOCKED";
            }
            // The basket sprite copies the room's BasketBack for locked rooms too.
            _roomBaskets[i].sprite = RoomController.Instance.Rooms[i].BasketBack.sprite;
        }
    }

    public void Update()
    {
        for (int i = 0; i < RoomButtons.Length; i++)
        {
            Room room = RoomController.Instance.Rooms[i];

            _selection[i].enabled = false;

            // Locked rooms keep their LOCKED text; room 0 is always updated.
            if (i > 0 && _locks[i].gameObject.activeSelf)
                continue;

            if (room.IsBreeding || room.IsWaiting)
            {
                string time = room.TimerObject.GetTimeString();
                // An empty timer string is shown as DONE.
                if(time == string.Empty)
                {
                    _stateTexts[i].text = LocalManager.Ru ? "ЗАВЕРШЕНО" : "DONE";
                }
                else
                {
                    _stateTexts[i].text = time;
                }
            }
            else
            {
                _stateTexts[i].text = LocalManager.Ru ? "ДОСТУПНО" : "AVAILABLE";
            }
        }

        // All highlights are cleared above, so only the current room's stays on.
        _selection[RoomController.Instance.CurrentRoomIndex].enabled = true;
    }

    public void SetButtonVisible(bool visible)
    {
        transform.parent.gameObject.SetActive(visible);
    }
}
