/*
 * Settings panel that toggles music and sound and picks one of three languages, storing each
 * choice in LocalStoreManager and saving it. Music and language changes are also announced through
 * DataModel's musicDelegate and languageChangeDelegate, which LobbyWindow listens to. Init wires
 * the buttons and toggles only on its first call.
 */
using UnityEngine;

public class SettingWindow : MonoBehaviour {

    public GameObject back;

    public GameObject music;

    public GameObject musicChoosed;

    public GameObject sound;

    public GameObject soundChoosed;

    public UIToggle chinese;

    public UIToggle english;

    public UIToggle simpleChinese;

    /// <summary>
    /// Static, so the one-time setup in Init is shared by every instance for the rest of the run;
    /// later calls never re-sync the toggles from stored values.
    /// </summary>
    private static bool isFirst = true;

    public void Init() {
        if (isFirst) {
            isFirst = false;
            // Stored language values 0, 1 and 2 map to the chinese, english and simpleChinese
            // toggles.
            chinese.value = SingleInstance<LocalStoreManager>.Instance.language == 0;
            english.value = SingleInstance<LocalStoreManager>.Instance.language == 1;
            simpleChinese.value = SingleInstance<LocalStoreManager>.Instance.language == 2;
            UIEventListener.Get(back).onClick = OnBackClicked;
            UIEventListener.Get(music).onClick = OnMusicClicked;
            UIEventListener.Get(sound).onClick = OnSoundClicked;
            chinese.onChange.Add(new EventDelegate(OnChineseChanged));
            english.onChange.Add(new EventDelegate(OnEnglishChanged));
            simpleChinese.onChange.Add(new EventDelegate(OnSimpleChineseChanged));
            musicChoosed.SetActive(SingleInstance<LocalStoreManager>.Instance.music == 1);
            soundChoosed.SetActive(SingleInstance<LocalStoreManager>.Instance.sound == 1);
        }
    }

    public void OnBackClicked(GameObject go) {
        SingleInstance<LocalStoreManager>.Instance.Save();
        transform.gameObject.SetActive(false);
        SingleInstance<LocalStoreManager>.Instance.Save();
    }

    private void OnMusicClicked(GameObject go) {
        // Flips music between 0 and 1, then passes true to musicDelegate when music is now off.
        SingleInstance<LocalStoreManager>.Instance.music = SingleInstance<LocalStoreManager>.Instance.music == 0 ? 1 : 0;
        musicChoosed.SetActive(SingleInstance<LocalStoreManager>.Instance.music == 1);
        SingleInstance<DataModel>.Instance.musicDelegate(SingleInstance<LocalStoreManager>.Instance.music == 0);
        SingleInstance<LocalStoreManager>.Instance.Save();
    }

    private void OnSoundClicked(GameObject go) {
        // Sound is only stored and saved; no delegate is raised for it.
        SingleInstance<LocalStoreManager>.Instance.sound = SingleInstance<LocalStoreManager>.Instance.sound == 0 ? 1 : 0;
        soundChoosed.SetActive(SingleInstance<LocalStoreManager>.Instance.sound == 1);
        SingleInstance<LocalStoreManager>.Instance.Save();
    }

    private void OnChineseChanged() {
        // onChange runs when this toggle turns on or off; only turning on stores the language and
        // raises the change.
        if (chinese.value) {
            SingleInstance<LocalStoreManager>.Instance.language = 0;
            SingleInstance<LocalStoreManager>.Instance.Save();
            SingleInstance<DataModel>.Instance.languageChangeDelegate();
        }
    }

    private void OnEnglishChanged() {
        if (english.value) {
            SingleInstance<LocalStoreManager>.Instance.language = 1;
            SingleInstance<LocalStoreManager>.Instance.Save();
            SingleInstance<DataModel>.Instance.languageChangeDelegate();
        }
    }

    private void OnSimpleChineseChanged() {
        if (simpleChinese.value) {
            SingleInstance<LocalStoreManager>.Instance.language = 2;
            SingleInstance<DataModel>.Instance.languageChangeDelegate();
            SingleInstance<LocalStoreManager>.Instance.Save();
        }
    }

}
