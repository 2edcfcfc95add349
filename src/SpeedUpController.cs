/*
 * Shows the remaining breeding time of its parent Room and shortens it gradually on request.
 * ShortenTime sets a target number of seconds. Update then moves the room's TimeEnd back by 20
 * seconds on every third frame until the target is reached. Once it is, Update saves TimeEnd and
 * briefly shows the cut in whole minutes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpController : MonoBehaviour
{
    private Text _timeText;
    private Text _minusText;

    private int _decreaseBy;
    /// <summary>
    /// Public so that Room.ShowMiniGames can hold back mini-game offers while a cut is running.
    /// </summary>
    public bool _decreasing;
    private int _decreaseCounter;
    private int _decreaseDelay;

    private Room _parentRoom;
    private bool _initialized;

    public void Initialize(Room parentRoom)
    {
        if (_initialized) return;
        _initialized = true;
        _parentRoom = parentRoom;
    }

    // Use this for initialization
    private void Start()
    {
        _timeText  = transform.GetChild(0).GetComponent<Text>();
        _minusText = transform.GetChild(1).GetComponent<Text>();

        _decreaseBy = 1;
        _decreasing = false;
        _decreaseCounter = 0;
        // Looks up the Room on the parent transform, replacing any room set by Initialize.
        _parentRoom = transform.parent.GetComponent<Room>();
    }

    public void ShortenTime(int decreaseBy)
    {
        _decreaseBy = 1;
        _decreasing = false;
        // A new request restarts the count from zero; seconds already removed by an earlier cut
        // stay removed.
        _decreaseCounter = 0;

        _decreaseBy = decreaseBy;
        transform.DOKill();
        // The timer pulses to 1.2 scale and back, one second each way.
        transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1).SetEase(Ease.InQuad).SetLoops(2, LoopType.Yoyo);

        _decreasing = true;
    }

    public void StopDecreasing()
    {
        _decreasing = false;
    }

    // Update is called once per frame
    private void Update()
    {
        // _decreaseDelay cycles through 0, 2 and 4 between frames, since it is raised twice unless
        // it hits 5 and resets. A step therefore runs only on frames that start at 2, once every
        // three frames, so a 1500-second cut takes 75 steps, about 225 frames.
        if (_decreaseDelay == 2 && _decreasing)
        {
            _parentRoom.TimeEnd = _parentRoom.TimeEnd.Subtract(new TimeSpan(0, 0, 20));
            _decreaseCounter += 20;
            
            // Stops once the removed total reaches _decreaseBy, so a 1500-second request removes
            // 1500 and a cut overshoots by less than 20 seconds.
            if (_decreaseCounter >= _decreaseBy)
            {
                _decreasing = false;
                // TimeEnd reaches PlayerPrefs only here, after the whole cut.
                PlayerPrefs.SetString(_parentRoom.RoomName + " TimeEnd",
                    _parentRoom.TimeEnd.ToBinary().ToString());
                _minusText.gameObject.SetActive(true);
                _minusText.DOKill();
                _minusText.transform.localScale = Vector3.zero;
                _minusText.transform.DOScale(Vector3.one, 1).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo).OnComplete(
                    () =>
                    {
                        _minusText.gameObject.SetActive(false);
                    });
                // Integer division, so 1500 seconds shows -25 and 1230 seconds shows -20.
                _minusText.text = "-" + (_decreaseBy / 60);
                _minusText.text += LocalManager.Ru ? "<size=30>м.</size>" : "<size=30>min</size>";
                GameValues.Playing = false;
            }
        }
        _decreaseDelay++;
        if (_decreaseDelay == 5)
        {
            _decreaseDelay = 0;
        }
        else
        {
            _decreaseDelay++;
        }

        string guiText = GetTimeString();
        // Once the end time has passed, the last shown text stays unchanged.
        if (guiText == string.Empty) return;
        _timeText.text = guiText;
    }

    public string GetTimeString()
    {
        TimeSpan timeLeft = _parentRoom.TimeEnd - DateTime.Now;
        if (timeLeft.TotalSeconds < 0)
        {
            return string.Empty;
        }
        // Whole hours are folded into the minutes, so 1 h 05 min left shows "65:00".
        return string.Format("{0:00}:{1:00}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
    }
}
