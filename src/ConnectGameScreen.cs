/*
 * Runs a pair-matching round: Show deals shuffled pair types onto the tiles and wires each click
 * to Tap, which holds one pending choice until a second tap completes or clears it. Matching every
 * pair reports a win with code 1 and hides the screen, and ForceClose hides it without a win.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// Tiles come in pairs of one type; tapping two of a type connects them, and connecting every pair
    /// wins the round.
    /// </summary>
    public class ConnectGameScreen : Screen
    {
        public Button[] Tiles;
        public Sprite[] TileSprites;

        private int[] _types;
        private bool[] _connected;
        private int _chosen;
        private int _pairsLeft;
        private bool _playing;

        public override void Show()
        {
            gameObject.SetActive(true);

            _types = new int[Tiles.Length];
            for (int i = 0; i < _types.Length; i++)
            {
                // i / 2 gives 0, 0, 1, 1, 2, 2 for six tiles; with an odd count the last type
                // stands alone, e.g. seven tiles leave three pairs to match.
                _types[i] = i / 2;
            }
            ArrayShuffle.Shuffle(_types);

            _connected = new bool[Tiles.Length];
            _pairsLeft = Tiles.Length / 2;
            _chosen = -1;
            _playing = true;

            for (int i = 0; i < Tiles.Length; i++)
            {
                // A copy of i for the listener, which would otherwise see the loop's final value.
                int tile = i;
                // TileSprites needs one sprite per type, which is Tiles.Length / 2 rounded up.
                Tiles[i].GetComponent<Image>().sprite = TileSprites[_types[i]];
                Tiles[i].interactable = true;
                Tiles[i].onClick.RemoveAllListeners();
                Tiles[i].onClick.AddListener(() => Tap(tile));
            }
        }

        public void Tap(int tile)
        {
            // A tap on a connected tile is ignored and leaves any pending choice as it was.
            if (!_playing || _connected[tile])
            {
                return;
            }

            // _chosen is -1 while no tile waits for its partner.
            if (_chosen < 0)
            {
                _chosen = tile;
                return;
            }

            // A wrong pair only clears the choice.
            if (_chosen != tile && _types[_chosen] == _types[tile])
            {
                _connected[_chosen] = _connected[tile] = true;
                Tiles[_chosen].interactable = Tiles[tile].interactable = false;
                _pairsLeft--;
            }
            // Tapping the chosen tile a second time fails the _chosen != tile test, so it only
            // clears the choice.
            _chosen = -1;

            if (_pairsLeft == 0)
            {
                _playing = false;
                BreedingController.Instance.MiniGameWin(1);
                Hide();
            }
        }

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
            ScreenController.Instance.choiceScreen.ConnectGameTip.SetActive(false);
            ScreenController.Instance.mainScreen.HideMiniGame();
        }
    }
}
