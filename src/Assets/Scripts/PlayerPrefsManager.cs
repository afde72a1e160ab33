/*
 * Wraps Unity PlayerPrefs to save and read strings, ints and floats, and publishes the instance in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPrefsManager : MonoBehaviour {

	public static PlayerPrefsManager Instance;


	void Awake () {
		Instance = this;
	}
	
	//player prefs
	public void SaveStringData(string key, string value){
		PlayerPrefs.SetString (key, value);
	}
	/// <summary>
	/// A missing key returns null for strings, -999 for ints and -999.0 for floats, so a stored
	/// -999 looks the same as an absent key.
	/// </summary>
	public string GetStringData(string key){
		if (PlayerPrefs.HasKey (key))
			return (PlayerPrefs.GetString (key));
		else
			return (null);
	}
	public void SaveIntData(string key, int value){
		PlayerPrefs.SetInt (key, value);
	}
	public int GetIntData(string key){
		if (PlayerPrefs.HasKey (key))
			return (PlayerPrefs.GetInt (key));
		else
			return (-999);
	}
	public void SaveFloatData(string key, float value){
		PlayerPrefs.SetFloat (key, value);
	}
	public float GetFloatData(string key){
		if (PlayerPrefs.HasKey (key))
			return (PlayerPrefs.GetFloat (key));
		else
			return (-999.000f);
	}

}
