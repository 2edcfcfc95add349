/*
 * Runs the settings menu: a language toggle and a sound toggle, both persisted in PlayerPrefs.
 * Initialize runs at startup to read the saved mute flag and language, letting a forced choice
 * override the system language, and syncs LocalManager and the sound tab.
 */
using UnityEngine;

public class SettingsScreen : Screen
{
    public LocalTab SoundTab;
    
    private bool _muteSound;

    public override void Show()
    {
        gameObject.SetActive(true);
        base.Show();
    }

    public void PressLanguageButton()
    {
        LocalManager.Ru = !LocalManager.Ru;
        // Switch is passed the negation of Ru, here just as in Initialize.
        LocalManager.Instance.Switch(!LocalManager.Ru);

        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);

        PlayerPrefs.SetInt("Russian", LocalManager.Ru ? 1 : 0);
        // Marks the language as chosen explicitly so Initialize stops following the system
        // language.
        PlayerPrefs.SetInt("Force Language", 1);
    }

    public void ToggleSound()
    {
        SoundPlayer.Instance.mute();
        MusicPlayer.Instance.mute();

        // The players' mute state is not read back; _muteSound mirrors it for the tab and
        // PlayerPrefs.
        _muteSound = !_muteSound;
        SoundTab.Active = !_muteSound;

        PlayerPrefs.SetInt("sound mute", _muteSound ? 1 : 0);
        
        SoundPlayer.Instance.RandomizeSfx(SoundPlayer.Instance.Button);
    }

    public void MoreGames()
    {
        Application.OpenURL("market://search?q=Selrarel");
    }

    public void ShowGPServicesUI()
    {
    }

    public void Initialize()
    {
        _muteSound = PlayerPrefs.GetInt("sound mute", 0) == 1;

        LocalManager.Ru = Application.systemLanguage == SystemLanguage.Russian;

        if (PlayerPrefs.GetInt("Force Language", 0) == 1)
        {
            LocalManager.Ru = PlayerPrefs.GetInt("Russian", 0) == 1;
        }

        LocalManager.Instance.Switch(!LocalManager.Ru);

        // mute() is called only when the saved flag is set; otherwise the players are left as they
        // start.
        if (_muteSound)
        {
            SoundPlayer.Instance.mute();
            MusicPlayer.Instance.mute();
            SoundTab.Active = !_muteSound;
        }
        SoundTab.switchLanguage(!LocalManager.Ru);
    }
}
