/*
 * Shows up to three active tournaments, a detail panel for the chosen one, and registration
 * through an in-app purchase. OnEnable flags tournaments the player has already joined by
 * comparing activeTournamentIds with myTournamentIds. It reads activeTournaments at the same
 * index. OnSuccessRegistraion records the registration in Firebase and in local user data for the
 * tournament opened last.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentScreen : MonoBehaviour {

	public static TournamentScreen Instance;
	public int tournamentSelectedNum;
	public GameObject[] tournamentsButtons;
	public GameObject noTournamentsText;
	public Text[] tournamentNames;
	public GameObject RegisterTournamentScreen, RegisterButton;
	public Text txt_numOfRegisteredPlayersInTournament, txt_tournamentWinPrize, txt_startTime,txt_tournamentName, txt_alreadyRegistered;

	void Awake () {
		Instance = this;
	}

	void OnEnable()
	{
		noTournamentsText.gameObject.SetActive (true);
		for (int i = 0; i < 3; i++)
			tournamentsButtons [i].SetActive (false);
		// Ids beyond the first three are skipped, and the "no tournaments" text is hidden as soon
		// as any button shows.
		for (int i = 0; i < DataManager.Instance.ud.activeTournamentIds.Count; i++) {
			if (i < 3) {
				for (int j = 0; j < DataManager.Instance.ud.myTournamentIds.Count; j++) {
					if (DataManager.Instance.ud.activeTournamentIds [i] == DataManager.Instance.ud.myTournamentIds [j]) {
						Debug.Log ("already registerd in this tournament : " + DataManager.Instance.ud.activeTournamentIds [i]);
						DataManager.Instance.ud.activeTournaments [i].isMeRegistered = true;
					}
				}
				tournamentsButtons [i].SetActive (true);
				noTournamentsText.SetActive (false);
				tournamentNames [i].text = DataManager.Instance.ud.activeTournaments [i].tournamentName;
			}
		}
	}

	public void OnClickTournamentButton(int index)
	{
		tournamentSelectedNum = index;
		RegisterTournamentScreen.SetActive (true);
		txt_tournamentName.text = DataManager.Instance.ud.activeTournaments [index].tournamentName;
		txt_numOfRegisteredPlayersInTournament.text = DataManager.Instance.ud.activeTournaments [index].numberOfRegisteredPlayers;
		txt_startTime.text = DataManager.Instance.ud.activeTournaments [index].startTime;
		txt_tournamentWinPrize.text = DataManager.Instance.ud.activeTournaments [index].winAmount;

		// Players who are already registered see the already-registered text in place of the
		// register button.
		if (!DataManager.Instance.ud.activeTournaments [index].isMeRegistered) {
			RegisterButton.SetActive (true);
			txt_alreadyRegistered.gameObject.SetActive (false);
		} else {
			RegisterButton.SetActive (false);
			txt_alreadyRegistered.gameObject.SetActive (true);
		}
	}

	public void OnClick_RegisterInTournament()
	{
		// Registering starts a purchase of consumable 2. OnSuccessRegistraion then uses
		// tournamentSelectedNum, so it still needs to point at the tournament opened last.
		IAPManager.Instance.BuyConsumable (2);
	}

	public void OnSuccessRegistraion()
	{
		RegisterButton.SetActive (false);
		string tempTournamentId = DataManager.Instance.ud.activeTournamentIds [tournamentSelectedNum];
		FirebaseManager.Instance.AddUserInRegisteredListOfTournament (tempTournamentId);
		DataManager.Instance.ud.activeTournaments [tournamentSelectedNum].isMeRegistered = true;
		DataManager.Instance.ud.myTournamentIds.Add (DataManager.Instance.ud.activeTournamentIds [tournamentSelectedNum]);
		// A new entry starts at round 1, tournament 1 and table 1.
		MyTournaments tempTournament = new MyTournaments ();
		tempTournament.currentRound = "1";
		tempTournament.tournamentNumber = "1";
		tempTournament.tableNumber = "1";
		DataManager.Instance.ud.myTournaments.Add (tempTournament);
	}


}
