/*
 * Holds one cat's localized name, description, sprite and breeding state. A PlayerPrefs key
 * "<English name> new" records whether the player has viewed the cat's info. IsNew treats the cat
 * as new while that key is 0 or absent. SetInfo sets the key to 1 when it shows the info panel,
 * and also removes the badge and refreshes the top bar. Name, Description and SetText pick Russian
 * or English from LocalManager.Ru.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Cat
{
    public bool Opened;
    public int OpenedTimes;
    /// <summary>
    /// Chance this cat adds in Room.GetCurrentPercent; ReducePercent lowers it.
    /// </summary>
    public int Percent = 25;
    public int Book;

    public bool _IsNew;
    public bool Used;

    [NonSerialized]
    public GameObject NewBadge;

    [NonSerialized]
    public int _number;
    private string _nameRu;
    [NonSerialized]
    public string _nameEn;
    private string _descRu;
    private string _descEn;
    [NonSerialized]
    private Sprite image;
    [NonSerialized]
    public Texture2D Texture;

    public Cat(Cat cat)
    {
        _number = cat._number;
        _nameEn = cat._nameEn;
        _nameRu = cat._nameRu;
        _descEn = cat._descEn;
        _descRu = cat._descRu;
        Percent = cat.Percent;
        image = cat.image;
        Opened = cat.Opened;
        OpenedTimes = cat.OpenedTimes;
        // Writes 0 when the source is new and 1 otherwise, so the stored flag keeps its value and
        // _IsNew below matches the source.
        PlayerPrefs.SetInt(_nameEn + " new", cat.IsNew ? 0 : 1);
        _IsNew = IsNew;
        Texture = cat.Texture;
    }

    public Cat(int number, string nameEn, string nameRu, string descEn, string descRu, int percent,
        Texture2D texture)
    {
        _number = number;
        _nameEn = nameEn;
        _nameRu = nameRu;
        _descEn = descEn;
        _descRu = descRu;

        Percent = percent;
        // The sprite covers the whole texture, with its pivot at the bottom-left corner.
        image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        Texture = texture;
    }

    public bool IsNew => PlayerPrefs.GetInt(_nameEn + " new", 0) == 0;

    public Sprite Image => image;
    public string Name => LocalManager.Ru ? _nameRu : _nameEn;
    public string Description => LocalManager.Ru ? _descRu : _descEn;

    public void ReducePercent()
    {
        // Steps 25 down to 10; any other value, including 10 or 5, becomes 5.
        if (Percent == 25)
        {
            Percent = 10;
        }
        else
        {
            Percent = 5;
        }
    }

    public void SetText(LocalText label)
    {
        label.TextEnglish = _nameEn;
        label.TextRussian = _nameRu;
        if (!LocalManager.UIElements.Contains(label))
            LocalManager.UIElements.Add(label);
        // switchLanguage receives true when English is the current language.
        label.switchLanguage(!LocalManager.Ru);
    }

    public void SetInfo(GameObject panelInfo)
    {
        panelInfo.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = image;
        panelInfo.transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = LocalManager.Ru ? _nameRu : _nameEn;
        panelInfo.transform.GetChild(0).transform.GetChild(2).GetComponent<Text>().text = LocalManager.Ru ? _descRu : _descEn;
        panelInfo.SetActive(true);
        PlayerPrefs.SetInt(_nameEn + " new", 1);
        if (NewBadge != null)
        {
            GameObject.Destroy(NewBadge);
            ScreenController.Instance.topBar.UpdateBookState();
        }
    }
}
