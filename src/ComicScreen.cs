using UnityEngine;

public class ComicScreen : Screen
{
    //Страницы комиксов на разных языках (в инспекторе задать по картинке комиксов)
    public Sprite[] StartComic_Ru;
    public Sprite[] StartComic_En;

    public Sprite[] ProgressComic_Ru;
    public Sprite[] ProgressComic_En;

    public Sprite[] BookOpenedComic_Ru;
    public Sprite[] BookOpenedComic_En;

    ////Контроллер комиксов
    private Comic _comic;

    //В скрипте устанавливать в зависимости от языка

    public void Start() {
        ////Кеширование компонента
        _comic = transform.GetChild(0).GetComponent<Comic>();
        ////Установка комикса
        _comic.SetPages(LocalManager.Ru ? StartComic_Ru : StartComic_En);
    }

    public void ShowThirdCatComic() {
        // The language is read each call, so a language change is picked up on the next comic.
        _comic.SetPages(LocalManager.Ru ? ProgressComic_Ru : ProgressComic_En);
        Show();
    }

    public void ShowBookComic() {
        _comic.SetPages(LocalManager.Ru ? BookOpenedComic_Ru : BookOpenedComic_En);
        Show();
    }

    //Обычное показание/скрытие панели
    public override void Show() {
        // The top bar is hidden and base.Show is not called, so this screen bypasses the shared
        // show logic.
        ScreenController.Instance.topBar.Hide();
        gameObject.SetActive(true);
    }
    public override void Hide() {
        gameObject.SetActive(false);
    }

}
