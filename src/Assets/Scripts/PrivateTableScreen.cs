/*
 * Lets the player pick an agent, lists that agent's private tables by boot value and joins a
 * private match on one of them. Enabling resets the screen to the agent list with every table
 * entry hidden. Picking an agent stores its index in currentSelectedAgent and asks FirebaseManager
 * for its tables. SetPrivateAgentsTable then shows one entry per string in agentTableBootValues,
 * and joining reads currentSelectedAgent, so an agent must be chosen first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PrivateTableScreen : MonoBehaviour {

	public static PrivateTableScreen Instance;
	public Transform Coin_rotate;
	public List<string> agentTableBootValues;
	public GameObject agentsContainer, Tables_agentsContainer;
	public GameObject[] agentsTables;
	public Text[] txt_agentTablesBootValue;
	public int currentSelectedAgent=-1;


	void Awake () {
		Instance = this;
	}

	void OnEnable () {
		agentsContainer.SetActive (true);
		Tables_agentsContainer.SetActive (false);
		for (int i = 0; i < agentsTables.Length; i++)
			agentsTables [i].gameObject.SetActive (false);
	}

	void Update () {
		Coin_rotate.Rotate (0f, 0f, Time.deltaTime * 25f);
	}

	public void OnClickAgentButton(int index)
	{
		SoundManager.Instance.PlaySound (0);
		currentSelectedAgent = index;
		// Clearing the list first keeps boot values from the previously chosen agent out of it.
		agentTableBootValues.Clear ();
		FirebaseManager.Instance.GetAgentTables (DataManager.Instance.ud.agentIds [index]);
		agentsContainer.SetActive (false);
		Tables_agentsContainer.SetActive (true);
	}

	public void SetPrivateAgentsTable()
	{
		if (agentTableBootValues.Count > 0) {
			// Entries are matched by index, so agentsTables and txt_agentTablesBootValue need at
			// least as many elements as there are boot values.
			for (int i = 0; i < agentTableBootValues.Count; i++) {
				agentsTables [i].gameObject.SetActive (true);
				txt_agentTablesBootValue [i].text = "Boot Value : " + agentTableBootValues [i];
			}
		}
	}
		
	public void OnClickPrivateTable(int index)
	{
		if (!PhotonNetwork.connectedAndReady) {
			return;
		}
		SoundManager.Instance.PlaySound (0);
		float agentRedChips = float.Parse (DataManager.Instance.ud.myAgentList [currentSelectedAgent].redChips);
		Debug.Log ("red chips of this agent : " + agentRedChips.ToString ());
		// The table is refused unless the agent's red chips are strictly greater than the boot
		// value, so boot 500 with 500 chips returns here.
		if (float.Parse (agentTableBootValues [index]) >= agentRedChips)
			return;
		// Match settings go to NetworkManager and GameManager before JoinRoom, which is called
		// last. The boot value must also parse as an int for bootAmount.
		UIManager.Instance.LoadingScreen.SetActive (true);
		NetworkManager.Instance.matchType = "private";
		NetworkManager.Instance.bootValue = agentTableBootValues [index];
		NetworkManager.Instance.agentId = DataManager.Instance.ud.agentIds[currentSelectedAgent];
		MyManager.Instance.playingChips=float.Parse(DataManager.Instance.ud.myAgentList [currentSelectedAgent].redChips);
		GameManager.Instance.bootAmount = int.Parse (agentTableBootValues [index]);
		GameManager.Instance.isPublicMatch = false;
		GameManager.Instance.isPrivateMatch = true;
		GameManager.Instance.PrivateTableAgentID = DataManager.Instance.ud.agentIds [currentSelectedAgent];
		GameManager.Instance.agentIndex = currentSelectedAgent;
		GameManager.Instance.isTournament = false;
		NetworkManager.Instance.JoinRoom ();
	}




}
