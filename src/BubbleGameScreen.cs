/*
 * Runs a timed tapping round. Show resets the score and timer and parks the bubbles below view,
 * Update lifts them and counts down, and Pop adds seconds per tap. When time runs out a win with
 * code 2 goes to BreedingController, while ForceClose ends without one; both end in Hide.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// Bubbles rise for a fixed round; each one tapped adds seconds to _time, which the room cuts from
    /// its timer when the round ends.
    /// </summary>
    public class BubbleGameScreen : Screen
    {
        private const float RoundTime = 15f;
        private const int SecondsPerBubble = 20;
        private const float Speed = 400f;
        private const float Bottom = -1000f;
        private const float Top = 1000f;

        public Button[] Bubbles;

        public int _time;

        private float _timeLeft;
        private bool _playing;

        public override void Show()
        {
            gameObject.SetActive(true);
            _time = 0;
            _timeLeft = RoundTime;
            _playing = true;

            for (int i = 0; i < Bubbles.Length; i++)
            {
                // Bubbles start one below the other, so they come up in turn.
                int bubble = i;
                // Bubble i first passes Top after (2000 + 400i) / 400 = 5 + i seconds, so bubble 2
                // wraps at 7 s.
                Bubbles[i].transform.localPosition = new Vector3(Bubbles[i].transform.localPosition.x, Bottom - i * 400f);
                Bubbles[i].gameObject.SetActive(true);
                // Clearing first keeps a reopened round from stacking a second Pop call on each
                // tap.
                Bubbles[i].onClick.RemoveAllListeners();
                Bubbles[i].onClick.AddListener(() => Pop(bubble));
            }
        }

        public void Update()
        {
            if (!_playing)
            {
                return;
            }

            foreach (var bubble in Bubbles)
            {
                var position = bubble.transform.localPosition;
                position.y += Speed * Time.deltaTime;
                // A bubble past the top, popped or not, comes up again from the bottom.
                if (position.y > Top)
                {
                    // Snapping to Bottom drops this frame's overshoot, and SetActive brings back a
                    // bubble popped on its way up.
                    position.y = Bottom;
                    bubble.gameObject.SetActive(true);
                    SoundPlayer.Instance.RandomizeSfx(Random.Range(0, 2) == 0 ? SoundPlayer.Instance.Bubble1 : SoundPlayer.Instance.Bubble2);
                }
                bubble.transform.localPosition = position;
            }

            _timeLeft -= Time.deltaTime;
            // The win is reported whatever _time holds, even 0 with nothing popped; _playing is
            // cleared first so Pop and ForceClose then do nothing.
            if (_timeLeft <= 0)
            {
                _playing = false;
                BreedingController.Instance.MiniGameWin(2);
                Hide();
            }
        }

        /// <summary>
        /// A popped bubble is only hidden: Update keeps moving it and shows it again when it wraps,
        /// so it can be popped once per pass; three pops give _time 60.
        /// </summary>
        public void Pop(int bubble)
        {
            if (!_playing)
            {
                return;
            }

            Bubbles[bubble].gameObject.SetActive(false);
            _time += SecondsPerBubble;
            SoundPlayer.Instance.PlaySingle(SoundPlayer.Instance.Pop);
        }

        /// <summary>
        /// Hides a running round without MiniGameWin, so the room gets no win; once the round is
        /// over it does nothing, so Hide is not run twice.
        /// </summary>
        public void ForceClose()
        {
            if (!_playing)
            {
                return;
            }

            _playing = false;
            Hide();
        }

        public override void Hide()
        {
            gameObject.SetActive(false);
            ScreenController.Instance.mainScreen.HideMiniGame();
        }
    }
}
