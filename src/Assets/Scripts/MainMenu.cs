/*
 * Builds the main menu each time it is enabled. It fills the header with the player's chips, name,
 * level and avatar from DataManager's user data, starts the background music if it is stopped, and
 * activates the game logic object. Start fills the agent rows once, and Update spins three
 * transforms every frame. Awake sets Instance so other scripts can reach this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public static MainMenu Instance;
	public Transform tournament_rotate,public_rotate,private_rotate;
	public GameObject topPanel;
	public Text txt_blueChips, txt_playerName,txt_level;
	public Image img_AvatarIcon;
	public Transform agentContentParent;
	public GameObject[] agentObjects;


	void Awake () {
		Instance = this;
	}

	void OnEnable()
	{
		topPanel.SetActive (true);
		txt_blueChips.text = "" + DataManager.Instance.ud.blueChips;
		// The chip string must parse as a float or this throws. Amounts of 10,000,000 or more show
		// in Cr with two decimals, and amounts of 100,000 or more show in L: 25,000,000 becomes
		// "2.50 Cr" and 250,000 becomes "2.50 L".
		float tempBlueChipsDB = float.Parse (DataManager.Instance.ud.blueChips);
		if(tempBlueChipsDB>=10000000.00f)
			txt_blueChips.text=(tempBlueChipsDB / 10000000.00f).ToString("F2") + " Cr";
		else if(tempBlueChipsDB>=100000.00f && tempBlueChipsDB< 10000000.00f)
			txt_blueChips.text=(tempBlueChipsDB / 100000.00f).ToString("F2") + " L";
		else
			txt_blueChips.text = tempBlueChipsDB.ToString();
		txt_playerName.text =  DataManager.Instance.ud.playerName;
		txt_level.text = DataManager.Instance.ud.level;
		int avatarIndex = int.Parse (DataManager.Instance.ud.avatarIndex);
		// Only indices 0 to 19 are used, and any other value falls back to the first avatar icon.
		if (avatarIndex >= 0 && avatarIndex <= 19)
			img_AvatarIcon.sprite = StaticObjects.Instance.avatarIcons [avatarIndex];
		else {
			avatarIndex = 0;
			img_AvatarIcon.sprite = StaticObjects.Instance.avatarIcons [avatarIndex];
		}
		if (!SoundManager.Instance.bgMusic.isPlaying) {
			SoundManager.Instance.bgMusic.Play ();
		}
		UserLogin.Instance.gameLogic.SetActive (true);

	}
		
	void Start () {
		SettingAgentData ();
	}
	
	
	void Update () {
		// Rates are in degrees per second around z, and scaling by frame time keeps the speed
		// independent of frame rate.
		tournament_rotate.Rotate (0f, 0f, Time.deltaTime * 50f);
		public_rotate.Rotate (0f, 0f, Time.deltaTime * 60f);
		private_rotate.Rotate (0f, 0f, Time.deltaTime * 70f);
	}

	public void SettingAgentData()
	{
		// Rows are matched by position, so myAgentList and agentObjects each need at least as many
		// entries as agentIds. In each row, child 1 holds the name text at its child 0 and the red
		// chips text at its child 2.
		if (DataManager.Instance.ud.agentIds.Count > 0) {
			for (int i = 0; i < DataManager.Instance.ud.agentIds.Count; i++) {
				agentObjects [i].SetActive (true);
				GameObject dataFields = agentObjects [i].transform.GetChild (1).gameObject;
				Text txt_agentName = dataFields.transform.GetChild (0).GetComponent<Text> ();
				Text txt_agentRedChips = dataFields.transform.GetChild (2).GetComponent<Text> ();
				Debug.Log ("i : " + i + "    :    " + DataManager.Instance.ud.myAgentList [i].agentName);
				txt_agentName.text = "" + DataManager.Instance.ud.myAgentList [i].agentName;
				txt_agentRedChips.text = "" + DataManager.Instance.ud.myAgentList [i].redChips;
			}
		}

	}
		
	public void OnClick_QuitButton(){
		SoundManager.Instance.PlaySound (3);
		Application.Quit ();
	}
	public void OnClick_SettingsButton(){

	}

	public void OnClick_RulesButton(){

	}

	public void OnClick_ShopButton(){
			
	}

	public void OnClick_SpinButton(){
			
	}

}
