/*
 * Publishes the shared avatar and chat sprites through Instance. GetRandomAvatar returns any
 * avatar with equal chance, and indexing throws if the array is empty.
 */
using UnityEngine;

public class StaticObjects : MonoBehaviour {

	public Sprite[] avatarIcons,chatIcons;
	public static StaticObjects Instance;

	void Awake () {
		Instance = this;
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public Sprite GetRandomAvatar()
	{
		return avatarIcons [UnityEngine.Random.Range (0, avatarIcons.Length)];
	}




}
