/*
 * Pages through instruction texts in Ru or En by the current language. _current survives between
 * shows, so the screen reopens on the last page viewed, and Next stops at En's last index.
 */
using UnityEngine;
using UnityEngine.UI;

//Простое инфо-окно для листанья инструкций
public class InfoScreen : Screen
{
    public string[] En;
    public string[] Ru;

    public Text Text;

    private int _current;

    public override void Show() {
        gameObject.SetActive(true);
        Text.text = LocalManager.Ru ? Ru[_current] : En[_current];
        base.Show();
    }

    public void Next() {
        if (_current == En.Length - 1) {
            return;
        }

        _current++;
        Text.text = LocalManager.Ru ? Ru[_current] : En[_current];
    }
    public void Previous() {
        if (_current == 0) {
            return;
        }

        _current--;
        Text.text = LocalManager.Ru ? Ru[_current] : En[_current];
    }
}
