/*
 * Holds the background music and effect sources. PlaySound plays one effect by its index in
 * sounds. The on/off methods mute or restore audio by setting volume to 0 or 1, so playing sources
 * keep running while muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {


	public static SoundManager Instance;
	public AudioSource bgMusic;
	public AudioSource[] sounds;
	public AudioSource				splashAudio;


	void Awake () {
		Instance = this;

	}


	public void PlaySound(int index)
	{
		sounds [index].Play ();
	}



		


	public void OnOffSounds(bool isSoundOn){
		
		if (isSoundOn) {
			for (int i = 0; i < sounds.Length; i++)
				sounds [i].volume = 1f;
		}
		else {
			for (int i = 0; i < sounds.Length; i++)
				sounds [i].volume = 0f;
		}

	}

	public void OnOffMusic(bool isMusicOn){
		
		if (isMusicOn) {
			bgMusic.volume = 1f;
		}
		else {
			bgMusic.volume = 0f;
		}

	}



}
