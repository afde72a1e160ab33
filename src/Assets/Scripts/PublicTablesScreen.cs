/*
 * Offers public tables at fixed boot values and joins a public match on the chosen one. While the
 * screen is active it spins a coin. Each time the primary mouse button is released, it snaps the
 * slider content to a page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PublicTablesScreen : MonoBehaviour {

	public Transform publicCoin_rotate;
	public int[] roomBootValues = new int[]{ 10, 20, 50, 100, 500, 1000, 5000, 10000 };
	public RectTransform sliderContent;
	public GameObject[] sliderElements;
	public GameObject shopView;

	void Awake () {
	}

	void OnEnable () {
		UIManager.Instance.MainMenuView.SetActive (false);
	}

	void Update () {
		publicCoin_rotate.Rotate (0f, 0f, Time.deltaTime * 25f);
		if (Input.GetMouseButtonUp (0))
			SetSliderPosition ();
	}

	void SetSliderPosition()
	{
		// The value -425 is halfway to the second page at -850. An x above -425 snaps to 0, an x
		// from -1275 to -425 snaps to -850, and anything further left stays where it is.
		if (sliderContent.localPosition.x > -425f)
			sliderContent.localPosition = new Vector3 (0f, 0f, 0f);
		else if (sliderContent.localPosition.x > -1275f)
			sliderContent.localPosition = new Vector3 (-850f, 0f, 0f);
	}

	public void OnClickPublicRoomButton(int index)
	{
		SoundManager.Instance.PlaySound (3);
		// bootAmount is set even when the connection check below returns early.
		GameManager.Instance.bootAmount = roomBootValues [index];
		if (!PhotonNetwork.connectedAndReady) {
			return;
		}
		UIManager.Instance.LoadingScreen.SetActive (true);
		NetworkManager.Instance.matchType = "public";
		NetworkManager.Instance.bootValue = "" + roomBootValues [index];
		NetworkManager.Instance.agentId = string.Empty;
		// Public matches play with the player's blue chips, clear the agent fields and use -1 as
		// the agent index.
		MyManager.Instance.playingChips = float.Parse (DataManager.Instance.ud.blueChips);
		Debug.Log ("total chips public : " + MyManager.Instance.playingChips);
		GameManager.Instance.isPrivateMatch = false;
		GameManager.Instance.isPublicMatch = true;
		GameManager.Instance.PrivateTableAgentID = string.Empty;
		GameManager.Instance.agentIndex = -1;
		GameManager.Instance.isTournament = false;
		NetworkManager.Instance.JoinRoom ();
	}



}
