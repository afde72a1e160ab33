/*
 * Loads the scene named "MainScene" as soon as this object starts, and ChangeScene loads the same
 * scene when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class SplashScreenVideoController : MonoBehaviour {

	public VideoPlayer video;
	public AudioSource audioS;
	bool isDone = false;

	void Start () {
		SceneManager.LoadScene ("MainScene");
	}
	
	void Update () {

	}

	void ChangeScene()
	{
		SceneManager.LoadScene ("MainScene");
	}

}
