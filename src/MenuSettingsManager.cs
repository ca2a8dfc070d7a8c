/*
 * Shows and toggles three on/off settings (effects, audio, notifications) kept in SessionData,
 * each with a button whose sprite shows the stored value. After every change it asks the menu
 * music changer to reapply its mixer snapshot.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSettingsManager : MonoBehaviour {

    [SerializeField]
    private Image[] settingButtons;

    [SerializeField]
    private Sprite[] switchButtonSprites;

    private void OnEnable()
    {
        // Sprite index 1 means on and 0 means off; button order 0, 1, 2 matches the cases in
        // ChangeSettings.
        settingButtons[0].sprite = switchButtonSprites[SessionData.FXActive ? 1 : 0];
        settingButtons[1].sprite = switchButtonSprites[SessionData.AudioActive ? 1 : 0];

        settingButtons[2].sprite = switchButtonSprites[SessionData.NotificationsActive ? 1 : 0];
    }

    public void ChangeSettings(int setting)
    {
        switch(setting)
        {
            case 0:
                SessionData.FXActive = !SessionData.FXActive;
                settingButtons[setting].sprite = switchButtonSprites[SessionData.FXActive ? 1 : 0];
            break;

            case 1:
                SessionData.AudioActive = !SessionData.AudioActive;
                settingButtons[setting].sprite = switchButtonSprites[SessionData.AudioActive ? 1 : 0];
            break;

            case 2:
                SessionData.NotificationsActive = !SessionData.NotificationsActive;
                settingButtons[setting].sprite = switchButtonSprites[SessionData.NotificationsActive ? 1 : 0];
            break;
        }

        // Runs for every setting value, including ones outside 0 to 2. It needs an active object
        // named MenuMusicChanger that carries that component.
        GameObject.Find("MenuMusicChanger").GetComponent<MenuMusicChanger>().CheckAudioSettings();
    }
}
