/*
 * Switches sound, music and vibration on or off from three sliders. Each switch swaps its icon and
 * saves the choice as 0 or 1 in PlayerPrefs under "sound", "music" or "vibration".
 * SetSettingsOnAwake restores the saved state by setting each slider and then calling its handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour {

	public Slider soundSlider;
	public Slider musicSlider;
	public Slider vibrationSlider;
	public Image sound;
	public Image music;
	public Image vibration;
	public Sprite soundOn, soundOff, musicOn, musicOff, vibrationOn, vibrationOff;




	
	public void OnOffSound(){
		// A slider value of exactly 0 means off, and any other value means on.
		if (soundSlider.value == 0f) {
			SoundManager.Instance.OnOffSounds (false);
			sound.sprite = soundOff;
			PlayerPrefsManager.Instance.SaveIntData ("sound", 0);
		} else {
			SoundManager.Instance.OnOffSounds (true);
			sound.sprite = soundOn;
			PlayerPrefsManager.Instance.SaveIntData ("sound", 1);
		}
	}

	public void OnOffMusic(){
		if (musicSlider.value == 0f) {
			SoundManager.Instance.OnOffMusic (false);
			music.sprite = musicOff;
			PlayerPrefsManager.Instance.SaveIntData ("music", 0);
		} else {
			SoundManager.Instance.OnOffMusic (true);
			music.sprite = musicOn;
			PlayerPrefsManager.Instance.SaveIntData ("music", 1);
		}
	}

	public void OnOffVibration(){
		if (vibrationSlider.value == 0f) {
			vibration.sprite = vibrationOff;
			PlayerPrefsManager.Instance.SaveIntData ("vibration", 0);
		} else {
			vibration.sprite = vibrationOn;;
			PlayerPrefsManager.Instance.SaveIntData ("vibration", 1);
		}
	}

	public void SetSettingsOnAwake(){
		// Only the "sound" key is checked. If music or vibration was never saved, GetInt returns 0
		// and that setting loads as off.
		if (PlayerPrefs.HasKey ("sound")) {
			int temp = PlayerPrefs.GetInt ("sound");
			if (temp == 0) {
				soundSlider.value = 0;
				OnOffSound ();
			} else 
			{
				soundSlider.value = 1;
				OnOffSound ();
			}
	
			temp = PlayerPrefs.GetInt ("music");
			if (temp == 0) {
				musicSlider.value = 0;
				OnOffMusic ();
			} else 
			{
				musicSlider.value = 1;
				OnOffMusic ();
			}
			temp = PlayerPrefs.GetInt ("vibration");
			if (temp == 0) {
				vibrationSlider.value = 0;
				OnOffVibration ();
			} else 
			{
				vibrationSlider.value = 1;
				OnOffVibration ();
			}
	
		} else{
			// When nothing is saved, all three settings start on, and the handlers save 1 under
			// each key.
			soundSlider.value = 1;
			OnOffSound ();
			musicSlider.value = 1;
			OnOffMusic ();
			vibrationSlider.value = 1;
			OnOffVibration ();
		}
	}

}
