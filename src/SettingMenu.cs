/*
 * Keeps the global audio volume in sync with a settings slider and a mute toggle, and stores both
 * in PlayerPrefs.
 */
using UnityEngine;

public class SettingMenu : MonoBehaviour {
    public UISlider soundSlider;
    public UISprite soundButtonSprite;
    private void OnEnable()
    {
        // Starts the slider at the current volume, so opening the menu does not change the sound.
        soundSlider.value = AudioListener.volume;
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            // Tutorial step 8 is started only when an object tagged GameController exists.
            GameObject.FindGameObjectWithTag("GameController").GetComponent<GameTutorial>().MainTutorialStart(8);
        }
    }

    void Update() {
        AudioListener.volume = soundSlider.value;
        // The slider drives the volume every frame while the menu is enabled, and the result is
        // saved each frame.
        PlayerPrefs.SetFloat("GameVolume", AudioListener.volume);
    }

    public void SoundButtonClicked() {
        // Flips soundSetting between 0 and 1. A missing key reads as 0, so the first click gives
        // 1, which mutes.
        PlayerPrefs.SetInt ("soundSetting", PlayerPrefs.GetInt ("soundSetting") == 0 ? 1 : 0);
        soundButtonSprite.spriteName = PlayerPrefs.GetInt ("soundSetting") == 0? "开" : "关";
        // 0 means sound on: full volume and a draggable thumb. 1 mutes and disables the thumb
        // collider so the slider cannot be dragged.
        if (PlayerPrefs.GetInt ("soundSetting") == 0) {
            AudioListener.volume = 1;
            soundSlider.value = 1;
            soundSlider.thumb.GetComponent<Collider> ().enabled = true;
        } else {
            AudioListener.volume = 0;
            soundSlider.value = 0;
            soundSlider.thumb.GetComponent<Collider>().enabled = false;
        }
    }
}
