/*
 * Connects to Photon, joins or creates a room that matches on match type, boot value and agent id,
 * and then serves as the network hub for an eight-seat card table. The public "...OnNetwork"
 * helpers wrap photonView.RPC calls. The [PunRPC] methods they name run on the targeted clients
 * and update the scene singletons GameManager, PlayersManager, SeatsManager, MyManager, UIManager
 * and SoundManager. Player actions such as taking a seat, making a move, packing, side-show and
 * show go to the master client as requests; the master checks some of them and rebroadcasts
 * through the server, so every client applies the same sequence. The master also decides when a
 * round starts, adds bots to public tables after a wait, and clears the seats of disconnected
 * players. Clients share seat state through the "seatIndex" player custom property and through
 * per-seat arrays indexed 0 to 7.
 */
using System.Collections;
using UnityEngine;
using Photon;
using ExitGames.Client.Photon;

/// <summary>
/// Extends PUN's PunBehaviour so that the connection and room callbacks below can be overridden,
/// and so that photonView, which every RPC helper here uses, is available.
/// </summary>
public class NetworkManager : PunBehaviour
{
    /// <summary>
    /// Assigned in Awake. Later Awake calls overwrite it, so the last enabled instance wins. RPC
    /// handlers such as AllPlayersUpdatePlayerChips and PackDisconnectedPlayer call back through
    /// it.
    /// </summary>
    public static NetworkManager Instance;

    /// <summary>
    /// These three strings are sent as the filter for JoinRandomRoom and stored as custom
    /// properties by GetRoomOptions. A random join therefore only lands in a room whose three
    /// values are all equal to the joiner's, so they must be set before JoinRoom runs.
    /// </summary>
    public string matchType;
    public string bootValue;
    public string agentId;

    /// <summary>
    /// Handle of the running WaitAndAddBots coroutine. StartRoundIfSufficientPlayers keeps it so it
    /// can stop that coroutine when a second human sits before any bots arrive.
    /// </summary>
    Coroutine AddBotTimer;
    bool isCreateNewPot;

    #region Private Fields

    /// <summary>
    /// Pool of 62 characters for random room names. Random.Range(0, Length) with int arguments
    /// excludes the upper bound, so every index from 0 to 61 can be drawn.
    /// </summary>
    string alphaNumericValues = "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    #endregion

    /// <summary>
    /// Stays empty until a random join fails. After that it holds the 20-character name passed to
    /// CreateRoom.
    /// </summary>
    public string roomName = string.Empty;

    /// <summary>
    /// FillBotSeatOnNetwork draws one entry at random for each bot it seats. Draws are independent,
    /// so two bots at the same table can get the same entry.
    /// </summary>
    public string[] botnames = new string[]{    "Abha",
                                                "Abhilasha",
                                                "Adhita",
                                                "Adita",
                                                "Aditi",
                                                "Aishwarya",
                                                "Akanksha",
                                                "Amala",
                                                "Amba",
                                                "Amita",
                                                "Amrita",
                                                "Ananda",
                                                "Anandi",
                                                "Anandita",
                                                "Santa",
                                                "Anantee",
                                                "Anantha",
                                                "Anila",
                                                "Anima",
                                                "Anjali",
                                                "Ankita",
                                                "Antrija",
                                                "Anuja",
                                                "Anupama",
                                                "Aparajita",
                                                "Appassamy",
                                                "Aradhana",
                                                "Archana",
                                                "Arundhati",
                                                "Arya",
                                                "Asha",
                                                "Avani",
                                                "Avanti",
                                                "Bagavathy",
                                                "Bakula",
                                                "Bala",
                                                "Bhavana",
                                                "Bhavani",
                                                "Brinda",
                                                "Candravali",
                                                "Carliaye",
                                                "Carma",
                                                "Chanda",
                                                "Chandana",
                                                "Chandi",
                                                "Chandra",
                                                "Chandrakanta",
                                                "Chatrapatty",
                                                "Chetana",
                                                "Chitra",
                                                "Dalini",
                                                "Damayandi",
                                                "Damayanti",
                                                "Darshana",
                                                "Daya",
                                                "Deepali",
                                                "Deepti",
                                                "Devaki",
                                                "Devi",
                                                "Devika",
                                                "Dipa",
                                                "Dipali",
                                                "Dipika",
                                                "Dipti",
                                                "Diti",
                                                "Divya",
                                                "Dourgavati",
                                                "Draupadi",
                                                "Drishti",
                                                "Durga",
                                                "Esha",
                                                "Gauri",
                                                "Gayatri",
                                                "Geeta",
                                                "Gita",
                                                "Gitika",
                                                "Godavari",
                                                "Gomati",
                                                "Gopi",
                                                "Gopika",
                                                "Gowri",
                                                "Hamsa",
                                                "Ila",
                                                "Ilanila",
                                                "Inderjit",
                                                "Indira",
                                                "Indrani",
                                                "Indu",
                                                "Jarita",
                                                "Jaswinder",
                                                "Jaya",
                                                "Jayani",
                                                "Jayanti",
                                                "Jayashri",
                                                "Jyoti",
                                                "Jyotsana",
                                                "Jyotsna",
                                                "Kajal",
                                                "Kala",
                                                "Kali",
                                                "Kalika",
                                                "Kalinda",
                                                "Kalpana",
                                                "KalyanaShraddhâ",
                                                "Kalyani",
                                                "Kamala",
                                                "Kamini",
                                                "Kanaman",
                                                "Kanchana",
                                                "Kanilja",
                                                "Kanta",
                                                "Kanti",
                                                "KanyaKoumari",
                                                "Karishma",
                                                "Kariyamna",
                                                "Karlaye",
                                                "Karliaye",
                                                "Karuna",
                                                "Kashi",
                                                "Kasi",
                                                "Kaur",
                                                "Kausalya",
                                                "Kaveri",
                                                "Kavita",
                                                "Keshava",
                                                "Kevala",
                                                "Kiran",
                                                "Kirti",
                                                "Kirtida",
                                                "Kishori",
                                                "Komathy",
                                                "Koumari",
                                                "Kshitija",
                                                "Kumari",
                                                "Kunti",
                                                "Ladha",
                                                "Laïli",
                                                "Lajili",
                                                "Lakshmi",
                                                "Lalita",
                                                "Lalitha",
                                                "Lallida",
                                                "Lata",
                                                "Lavanya",
                                                "Laxmi",
                                                "Leela",
                                                "Leka",
                                                "Lila",
                                                "Lilavady",
                                                "Lilavati",
                                                "Lochana",
                                                "Lutchmayah",
                                                "Madhavi",
                                                "Madhu",
                                                "Madhur",
                                                "Madhuri",
                                                "Madhurya",
                                                "Mala",
                                                "Malati",
                                                "Malini",
                                                "Mandeep",
                                                "Manisha",
                                                "Manjika",
                                                "Manju",
                                                "Manjula",
                                                "Manjusha",
                                                "Maya",
                                                "Meena",
                                                "Meera",
                                                "Minakshi",
                                                "Minali",
                                                "Minatchy",
                                                "Mira",
                                                "Mohana",
                                                "Mohini",
                                                "Mridula",
                                                "Mukta",
                                                "Nalini",
                                                "Nandini",
                                                "Nandita",
                                                "Naouman",
                                                "Neela",
                                                "Neelam",
                                                "Neha",
                                                "Nidrâ",
                                                "Nikhila",
                                                "Nila",
                                                "Nilam",
                                                "Nilima",
                                                "Nirmala",
                                                "Nirupama",
                                                "Nisha",
                                                "Nithya",
                                                "Nitia",
                                                "Nitika",
                                                "Nitya",
                                                "Abhay",
                                                "Adesh",
                                                "Adhik",
                                                "Aditya",
                                                "Agni",
                                                "Ajay",
                                                "Ajeet",
                                                "Ajit",
                                                "Ajith",
                                                "Akash",
                                                "Akhil",
                                                "Amar",
                                                "Amit",
                                                "Amrit",
                                                "Anand",
                                                "Ananden",
                                                "Anandha",
                                                "Anant",
                                                "AnantaSesa",
                                                "Ananth",
                                                "Anil",
                                                "Aniruddha",
                                                "Anish",
                                                "Ankur",
                                                "Anuj",
                                                "Anupam",
                                                "Aravind",
                                                "Aravinda",
                                                "Arjun",
                                                "Arjuna",
                                                "Arun",
                                                "Aruna",
                                                "Aseem",
                                                "Ashok",
                                                "Ashoka",
                                                "Avinash",
                                                "Baladeva",
                                                "Baldev",
                                                "Bharat",
                                                "Bharata",
                                                "Bhaskar",
                                                "Bhaskara",
                                                "Bishen",
                                                "Brahma",
                                                "Brijesh",
                                                "Brijesha",
                                                "Buddha",
                                                "Carpanin",
                                                "Chandan",
                                                "Chander",
                                                "Chandrakant",
                                                "Chandraradj",
                                                "Chanemouga",
                                                "Chanemougam",
                                                "Chetan",
                                                "Chiranjeevi",
                                                "Chiranjivi",
                                                "Cooldeepac",
                                                "Damodar",
                                                "Damodara",
                                                "Darmèsh",
                                                "Darshan",
                                                "Dayanand",
                                                "Dayaram",
                                                "Deepak",
                                                "De",
                                                "Deodan",
                                                "Dev",
                                                "Deva",
                                                "Devadas",
                                                "Devaraja",
                                                "Devayanne",
                                                "Devdan",
                                                "Devdas",
                                                "Devmani",
                                                "Devraj",
                                                "Dhananjay",
                                                "Dharma",
                                                "Dharmaradj",
                                                "Dhaval",
                                                "Dhruva",
                                                "Dilip",
                                                "Dilipa",
                                                "Dinesh",
                                                "Dipak",
                                                "Dipaka",
                                                "Divyesh",
                                                "Djagarajen",
                                                "Djayssen",
                                                "Djeyam",
                                                "Drupada",
                                                "Duleep",
                                                "Ganapati",
                                                "Ganesh",
                                                "Ganesha",
                                                "Gautam",
                                                "Gautama",
                                                "Geevarghese",
                                                "Girish",
                                                "Girisha",
                                                "Gobind",
                                                "Gopal",
                                                "Gopala",
                                                "Gopalkrishna",
                                                "Gopinath",
                                                "Gopinatha",
                                                "Gotam",
                                                "Gotama",
                                                "Govind",
                                                "Govinda",
                                                "Govinden",
                                                "Harendra",
                                                "Hari",
                                                "Harinder",
                                                "Harish",
                                                "Harisha",
                                                "Harishankar",
                                                "Harsha",
                                                "Harshad",
                                                "Harshal",
                                                "Hemachandra",
                                                "Ilango",
                                                "Inderpal",
                                                "Indra",
                                                "Indrajit",
                                                "Isha",
                                                "Ishvara",
                                                "Ishwari",
                                                "Itesh",
                                                "Jagannath",
                                                "Jagannatha",
                                                "Jagdish",
                                                "Jagjit",
                                                "Jai",
                                                "Jaidev",
                                                "Jayant",
                                                "Jayanta",
                                                "Jayendra",
                                                "Jaywant",
                                                "Jeetendra",
                                                "Jitender",
                                                "Jitendra",
                                                "Jitinder",
                                                "Jiva",
                                                "Jivan",
                                                "Kadivel",
                                                "Kadrivel",
                                                "Kailash",
                                                "Kalidas",
                                                "Kalidasa",
                                                "Kalyan",
                                                "Kalyana",
                                                "Kama",
                                                "Kamaradj",
                                                "KandaKoumarane",
                                                "Kapil",
                                                "Kapila",
                                                "Karan",
                                                "Karna",
                                                "Kartikeya",
                                                "Kavi",
                                                "Kesavane",
                                                "Kesaven",
                                                "Keshavan",
                                                "Kessavamohane",
                                                "Kessavaperoumal",
                                                "Keya",
                                                "Kichenin",
                                                "Kishan",
                                                "Kishen",
                                                "Kishor",
                                                "Kishore",
                                                "Kistna",
                                                "Komari",
                                                "Krishna",
                                                "Krishnaraja",
                                                "Krishnin",
                                                "Kshitij",
                                                "Kumar",
                                                "Kumara",
                                                "Kumaren",
                                                "Kunal",
                                                "Kunala",
                                                "Lakshman",
                                                "Lakshmana",
                                                "Lal",
                                                "Lalit",
                                                "Laxman",
                                                "Lekha",
                                                "Lochan",
                                                "Madhav",
                                                "Madhava",
                                                "Madhukar",
                                                "Mahavir",
                                                "Mahavira",
                                                "Mahendra",
                                                "Mahesh",
                                                "Mahesha",
                                                "Mahinder",
                                                "Mani",
                                                "Manickam",
                                                "Maninder",
                                                "Manish",
                                                "Manu",
                                                "Mardé",
                                                "Mardémoutou",
                                                "Mayur",
                                                "Mitul",
                                                "Mogaya",
                                                "Mohan",
                                                "Mohandas",
                                                "Mohinder",
                                                "Moryl",
                                                "Mounoussamy",
                                                "Mukesh",
                                                "Mukesha",
                                                "Mukul",
                                                "Murali",
                                                "Murugan",
                                                "Nagendra",
                                                "Nala",
                                                "Nanda",
                                                "Narayan",
                                                "Narayana",
                                                "Narayanin",
                                                "Narendra",
                                                "Narinder",
                                                "Nataraj",
                                                "Naveen",
                                                "Navin",
                                                "Nikhil",
                                                "Nil",
                                                "Ninad",
                                                "Niraj",
                                                "Nirav",
                                                "Nirmal",
                                                "Nishant",
                                                "Nitin",
                                                "Om"                                              };

	#region MonoBehaviour CallBacks

	void OnEnable() {

	}

	void OnDisable() {

	}

	/// <summary>
	/// Instance is set before Connect, so Photon callbacks that arrive later can reach this object
	/// through the static field. Connecting starts as soon as the object awakes, with no user
	/// action.
	/// </summary>
	void Awake() { 
		Instance = this;
		Connect();
	}

	public void Connect() {
		// ConnectUsingSettings reads the project's Photon server settings; the string argument is
		// the game version. PUN only matches players who connect with the same version string, so
		// changing it splits them from older builds. Success arrives in OnConnectedToMaster.
		PhotonNetwork.ConnectUsingSettings("v1.0");
	}

	/// <summary>
	/// Needs a master-server connection first. The hashtable is a filter on room properties; PUN
	/// only matches properties listed in CustomRoomPropertiesForLobby, which GetRoomOptions sets to
	/// these same three keys. If no room matches, PUN calls OnPhotonRandomJoinFailed, which creates
	/// one.
	/// </summary>
	public void JoinRoom() {
		ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { 
			{ "MatchType", matchType }, 
			{ "bootValue", bootValue },
			{ "agentId", agentId }
		};
		// A max-players argument of 0 means rooms of any size qualify. The room size is set by
		// GetRoomOptions when the room is created.
		PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, 0);
	}
    #endregion

    #region Override Methods

	/// <summary>
	/// Only records the stored avatar index and does not join a room; JoinRoom has to be called
	/// separately. int.Parse throws FormatException if the stored text is not a whole number.
	/// </summary>
	public override void OnConnectedToMaster()
	{
		Debug.Log("CONNECTED TO MASTER");
        MyManager.Instance.avatarIndex = int.Parse(DataManager.Instance.ud.avatarIndex);
	}

    /// <summary>
    /// PUN invokes this by name, as a message callback rather than an override, when JoinRandomRoom
    /// finds no match. This client then creates a room and becomes its master client.
    /// </summary>
    private void OnPhotonRandomJoinFailed()
    {
        Debug.Log("NO ROOMS FOUND...");
        Debug.Log("CREATING ROOM...");
        
        // Builds a 20-character name from alphaNumericValues, giving 62^20 possible names.
        char[] stringChars = new char[20];
        for (int i = 0; i < stringChars.Length; i++)
        {
            stringChars[i] = alphaNumericValues[UnityEngine.Random.Range(0, alphaNumericValues.Length)];
        }

        roomName = new string(stringChars);
        // The null typed lobby means the default lobby, where JoinRandomRoom searches. Joining the
        // created room triggers OnJoinedRoom, as it does for a random join.
        PhotonNetwork.CreateRoom(roomName, GetRoomOptions(), null);
    }

    /// <summary>
    /// Builds the options for a newly created room. The property keys and values must match the
    /// filter in JoinRoom, or later joiners will not find this room.
    /// </summary>
    private RoomOptions GetRoomOptions()
    {
        // MaxPlayers is 8, matching the eight seats that every per-seat RPC in this class sends.
        RoomOptions roomOptions = new RoomOptions()
        {
            IsVisible = true,
            IsOpen = true,
            MaxPlayers = 8
        };

        // Only keys listed here are visible to the lobby, so this line is what makes
        // JoinRandomRoom's property filter work for these rooms.
        roomOptions.CustomRoomPropertiesForLobby = new string[] { "MatchType", "bootValue", "agentId" };
        // Stores the values current at the time of the call. Changing matchType later does not
        // alter the properties of a room that already exists.
        roomOptions.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() {
            { "MatchType", matchType }, 
            { "bootValue", bootValue },
            { "agentId", agentId }
        };

        return roomOptions;
    }

	/// <summary>
	/// Runs for both joiners and creators. It switches the UI to the game view, resets this
	/// player's seat to none, publishes avatar and name, then asks the master client for the seat
	/// layout and the pot counter. A player does not take a seat here; seating happens later
	/// through RequestMasterClientToFillSeatOnNetwork.
	/// </summary>
	public override void OnJoinedRoom () {
		Debug.Log("JOINED ROOM");
        SoundManager.Instance.OnOffMusic (false);
        UIManager.Instance.LoadingScreen.SetActive(false);
		UIManager.Instance.MainMenuView.SetActive(false);
		UIManager.Instance.MainMenuCanvas.SetActive (false);
		UIManager.Instance.Show_GameView();
		// A seatIndex of -1 marks an unseated player. OnPhotonPlayerDisconnected and
		// IsPlayedBySender read this property and cast it to int, so it is set at join time.
		MyManager.Instance.SetSeatIndexInCustomProperties(-1);
        MyManager.Instance.AddAvatarIndexToCustomProperties(int.Parse(DataManager.Instance.ud.avatarIndex));

        MyManager.Instance.Name = DataManager.Instance.ud.playerName;
        // Publishing the nickname lets UpdateName on other clients show it via
        // PhotonPlayer.Find(id).NickName.
        PhotonNetwork.player.NickName = MyManager.Instance.Name;

        // A turnIndex of -1 means this client holds no seat. StartRoundIfSufficientPlayers uses
        // this to hand the master role on, and ActivateDisplayCards uses it to skip unseated
        // clients.
        MyManager.Instance.turnIndex = -1;
        // Local seats are cleared first. RespondSeatsStatusToPlayer then rebuilds them from the
        // master's answer to the request on the next line.
        SeatsManager.Instance.DeActivateAllSeats ();
        RequestMasterClientToCheckEmptySeatsOnNetwork (PhotonNetwork.player.ID);
        // The room creator is master right after CreateRoom and starts the pot counter at 1. Every
        // other client asks the master for its value, which arrives in RespondPotCounterPlayer.
        if (PhotonNetwork.isMasterClient) {
			GameManager.Instance.potCounter = 1;
		}
		else {
			RequestMasterClientToGetPotCounterOnNetwork (PhotonNetwork.player.ID);
		}

    }

    /// <summary>
    /// PUN calls this on every client, but StartRoundIfSufficientPlayers does nothing unless this
    /// client is master. Only the new master re-checks whether a round can begin; this is also how
    /// the seated player handed the role in StartRoundIfSufficientPlayers gets to start the round.
    /// </summary>
    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
        Debug.Log("MASTER CLIENT : " + PhotonNetwork.masterClient.NickName);
        StartRoundIfSufficientPlayers();
    }

    public override void OnPhotonPlayerDisconnected (PhotonPlayer disconnectedPlayer)
    {
        // Reads the seat the leaving player had published. Only the master acts, and only for a
        // real seat, since -1 means the player never sat down.
        int disonnectedSeatIndex = (int)disconnectedPlayer.CustomProperties["seatIndex"];
		if(disonnectedSeatIndex >= 0 && PhotonNetwork.isMasterClient) {
            // EmptySeat is buffered on the server, so players who join later also see the seat as
            // free.
            EmptySeatOnNetwork(disonnectedSeatIndex);
            // Packing is only sent when a turn has started. Between rounds, emptying the seat is
            // enough.
            if (GameManager.Instance.isTurnStarted)
            {
                PackDisconnectedPlayerOnNetwork(disonnectedSeatIndex);
            }
        }
    }

    /// <summary>
    /// Turns the menu music back on and frees this client's own seat locally. If the client never
    /// sat, turnIndex is still -1 and that value is passed to SetSeatEmpty.
    /// </summary>
    public override void OnLeftRoom()
    {
        SoundManager.Instance.OnOffMusic (true);
        SeatsManager.Instance.SetSeatEmpty (MyManager.Instance.turnIndex);
    }
    #endregion

    #region Private Methods

    #region New Game

    /// <summary>
    /// Runs only on the master before a round begins, and decides whether to start the round, hand
    /// over the master role, or wait for bots. Example in a public match: one human sits, so taken
    /// seats equal 1 and the bot timer starts. The first bot raises the count to 2, but bots are
    /// present and the count is not 3, so it waits. The second bot makes 3 and the round starts. If
    /// a second human sits before the timer fires, there are no bots yet, so the timer is stopped
    /// and the round starts with two players.
    /// </summary>
    void StartRoundIfSufficientPlayers()
    {
        // FillSeat, FillBotSeat and OnMasterClientSwitched all call this, so the master guard
        // keeps rounds from starting on other clients.
        if (!GameManager.Instance.isRoundStarted && PhotonNetwork.isMasterClient) {
            Debug.Log("bot add : " + -2);
            // if at least two seats are taken
            if (SeatsManager.Instance.GetNumberOfSeatsTaken() >= 2) {
                Debug.Log(1);
                // if master client has no seat
                if (MyManager.Instance.turnIndex == -1) {
                    Debug.Log(2);
                    // master = next(master)
                    PhotonNetwork.SetMasterClient(PhotonNetwork.masterClient.GetNext());
                }
                else {
                    // Reached when this master holds a seat itself. An unseated master instead
                    // passes the role to PhotonNetwork.masterClient.GetNext(), and that player's
                    // OnMasterClientSwitched runs this check again.
                    Debug.Log(3);
                    // if there are still bots to be replaced
                    if (PlayersManager.Instance.GetTotalNumberOfBots() > 0) {
                        // While bots are seated, the round starts only at exactly three taken
                        // seats, which is the count after one human and the two bots from
                        // WaitAndAddBots.
                        Debug.Log(4);
                        // if occupied seats are 3
                        if (SeatsManager.Instance.GetNumberOfSeatsTaken() == 3) {
                            // start round
                            Debug.Log(5);
                            MasterClient_StartRound();
                        }
                    }
                    else {
                        Debug.Log(6);
                        // With no bots and two or more seats taken, a pending bot timer is
                        // cancelled so that bots do not sit down into a round already in progress.
                        if (GameManager.Instance.isPublicMatch && AddBotTimer != null) {
                            StopCoroutine(AddBotTimer);
                        }
                        // start round
                        MasterClient_StartRound();
                    }
                }
            }
            else {
                Debug.Log("bot add : " + -1);
                // The bot timer only starts for a public match with exactly one seat taken. In a
                // private match a lone player waits for another human.
                if (SeatsManager.Instance.GetNumberOfSeatsTaken() == 1 && GameManager.Instance.isPublicMatch && PhotonNetwork.isMasterClient) {
                    Debug.Log("bot add : " + 1);
                    StartBotAddTimer();
                }
            }

        }
    }

    /// <summary>
    /// Stores the coroutine handle so StartRoundIfSufficientPlayers can stop it. A second call
    /// replaces the stored handle with the new coroutine.
    /// </summary>
    public void StartBotAddTimer() {
        Debug.Log("bot add : " + 2);
        AddBotTimer = StartCoroutine(WaitAndAddBots());
    }

    // waits for 5 seconds and fills two bot seats
    IEnumerator WaitAndAddBots() {
        // The five-second wait gives another human the chance to sit before bots are added.
        yield return new WaitForSeconds(5);

        Debug.Log("bot add : " + 3);
        for (int i = 0; i < (2); i++)
        {
            // FillBotSeat is sent with PhotonTargets.All, which PUN runs locally at once on the
            // master. The second GetRandomEmptySeat call therefore already sees the first bot's
            // seat as taken.
            FillBotSeatOnNetwork(SeatsManager.Instance.GetRandomEmptySeat());
        }
    }

    // resets status of individual players
    void ResetPlayerStatus()
    {
        // Active and pack states are computed on the master and pushed to the other clients as
        // eight flags each. Blind, all-in and all-in pot index are then reset by each client
        // itself. Active status comes first because the pack reset applies to the players active
        // for this round.
        ResetActivePlayersForCurrentRoundOnNetwork();
        ResetPackStatusOfActivePlayersForCurrentRoundOnNetwork();
        ResetBlindStatusOfAllPlayersOnNetwork();
        ResetAllInStatusOfAllPlayersOnNetwork();
        ResetPotIndexAtAllInOfAllPlayersOnNetwork();
    }

    // Masterclient only
    // Starts new round
    public void MasterClient_StartRound() {

        // Set before any RPC goes out, so FillSeat or FillBotSeat arriving during setup does not
        // start a second round.
        GameManager.Instance.isRoundStarted = true;

        // Masterclient resets player's status
        ResetPlayerStatus();

        //RPC to reset table
        InitializeRoundOnNetwork();
		// Sends the master's potCounter to everyone at the start of each round, so clients that
		// fetched an older value are brought into line.
		photonView.RPC ("SetPotCounter", PhotonTargets.All, GameManager.Instance.potCounter);
    }

	/// <summary>
	/// RPC target that overwrites the local pot counter with the value sent by the master in
	/// MasterClient_StartRound.
	/// </summary>
	[PunRPC]
	public void SetPotCounter(int potCounter) {
		GameManager.Instance.potCounter = potCounter;
	}

    #endregion

    #region RPCs

    /***********************/
    /*  HELPER FUNCTIONS  */
    void RequestMasterClientToCheckEmptySeatsOnNetwork (int photonPlayerId)
    {
        // PhotonTargets.MasterClient sends only to the master. If the master itself calls, PUN
        // runs the method locally. The reply goes back to this player id alone.
        photonView.RPC("RequestMasterClientToCheckEmptySeats", PhotonTargets.MasterClient, photonPlayerId);
    }

	void RequestMasterClientToGetPotCounterOnNetwork (int photonPlayerId)
	{
		// Asks the master for its pot counter; the answer arrives in RespondPotCounterPlayer on
		// this client only.
		photonView.RPC("RequestMasterClientToGetPotCounter", PhotonTargets.MasterClient, photonPlayerId);
	}

    public void RequestMasterClientToFillSeatOnNetwork(int seatIndex, int photonPlayerID, int avatarIndex)
    {
        // The seat request goes to the master alone, which decides in
        // RequestMasterClientToFillSeat whether the seat is free and replies to the requester.
        photonView.RPC("RequestMasterClientToFillSeat", PhotonTargets.MasterClient, seatIndex, photonPlayerID, avatarIndex);
    }

    public void FillSeatOnNetwork(int seatIndex, int avatarIndex)
    {
        // AllBufferedViaServer relays the call through the server to everyone, sender included,
        // and stores it in the room buffer. Players who join later replay the seat fills in order.
        photonView.RPC("FillSeat", PhotonTargets.AllBufferedViaServer, seatIndex, avatarIndex);
    }

    /// <summary>
    /// Runs on the master. Bot chips and name are set only on the master's PlayersManager, while
    /// the chip count is displayed everywhere through DisplayTotalChipsOnTableOnNetwork. Example: a
    /// bootAmount of 10 gives the bot 10000 chips.
    /// </summary>
    public void FillBotSeatOnNetwork(int seatIndex)
    {
        PlayersManager.Instance.allPlayers[seatIndex].SetBotChips(GameManager.Instance.bootAmount * 1000);
        DisplayTotalChipsOnTableOnNetwork(seatIndex, PlayersManager.Instance.GetPlayer(seatIndex).GetBotChips());
        PlayersManager.Instance.SetBotName(seatIndex, botnames[UnityEngine.Random.Range(0, botnames.Length)]);
        // FillBotSeat marks the seat as a bot on every client and, on the master, re-runs
        // StartRoundIfSufficientPlayers.
        photonView.RPC("FillBotSeat", PhotonTargets.All, seatIndex);
    }

    public void ClearBotsOnNetwork()
    {
        // Buffered like the seat fills, so a later joiner replays the clear after the bot seats it
        // also replays.
        photonView.RPC("ClearBots", PhotonTargets.AllBufferedViaServer);
    }

    public void EmptySeatOnNetwork(int seatIndex)
    {
        // Buffered via the server, so every client, including later joiners, frees the seat in the
        // same order relative to the FillSeat calls.
        photonView.RPC("EmptySeat", PhotonTargets.AllBufferedViaServer, seatIndex);
    }

    public void ResetActivePlayersForCurrentRoundOnNetwork()
    {
        // The master computes who plays this round and then sends the result as eight flags, seat
        // 0 first, to the other clients. PhotonTargets.Others leaves out the master, which already
        // holds the values.
        PlayersManager.Instance.SetActivePlayersForCurrentRound();
        photonView.RPC("SetActiveStatusOfAllPlayers", PhotonTargets.Others, PlayersManager.Instance.IsPlayerActive(0), PlayersManager.Instance.IsPlayerActive(1), PlayersManager.Instance.IsPlayerActive(2), PlayersManager.Instance.IsPlayerActive(3), PlayersManager.Instance.IsPlayerActive(4), PlayersManager.Instance.IsPlayerActive(5), PlayersManager.Instance.IsPlayerActive(6), PlayersManager.Instance.IsPlayerActive(7));
    }

    public void ResetPackStatusOfActivePlayersForCurrentRoundOnNetwork()
    {
        // Same pattern as the active flags: computed locally on the master, then sent to the
        // others as eight flags in seat order.
        PlayersManager.Instance.SetPackStatusOfActivePlayersForCurrentRound();
        photonView.RPC("SetPackStatusOfAllPlayers", PhotonTargets.Others, PlayersManager.Instance.IsPlayerPacked(0), PlayersManager.Instance.IsPlayerPacked(1), PlayersManager.Instance.IsPlayerPacked(2), PlayersManager.Instance.IsPlayerPacked(3), PlayersManager.Instance.IsPlayerPacked(4), PlayersManager.Instance.IsPlayerPacked(5), PlayersManager.Instance.IsPlayerPacked(6), PlayersManager.Instance.IsPlayerPacked(7));
    }

    public void ResetBlindStatusOfAllPlayersOnNetwork()
    {
        // No data is sent; each client runs its own blind reset for its active players.
        photonView.RPC("SetBlindStatusOfAllPlayers", PhotonTargets.All);
    }

    public void ResetAllInStatusOfAllPlayersOnNetwork()
    {
        photonView.RPC("SetAllInStatusOfAllPlayers", PhotonTargets.All);
    }

    public void ResetPotIndexAtAllInOfAllPlayersOnNetwork()
    {
        photonView.RPC("SetPotIndexAtAllInForAllPlayers", PhotonTargets.All);
    }

    /// <summary>
    /// AllViaServer makes the master's own call come back through the server, so every client runs
    /// InitializeRound in the same position relative to the preceding RPCs.
    /// </summary>
    public void InitializeRoundOnNetwork()
    {
        photonView.RPC("InitializeRound", PhotonTargets.AllViaServer);
    }

    public void SetStartingTurnIndexOnNetwork(int startingTurnIndex)
    {
        // Others excludes the caller, so the caller must already hold the starting turn index it
        // sends.
        photonView.RPC("SetStartingTurnIndex", PhotonTargets.Others, startingTurnIndex);
    }

    public void InitializeTableOnNetwork()
    {
        photonView.RPC("InitializeTable", PhotonTargets.AllViaServer);
    }

    public void CollectBootAmountOnNetwork()
    {
        photonView.RPC("CollectBootAmount", PhotonTargets.AllViaServer);
    }

    /// <summary>
    /// Relayed through the server to all clients. Each runs AddInCurrentPot, which deducts chips
    /// from its own player and animates the pot.
    /// </summary>
    public void AddInCurrentPotOnNetwork(int potIndex, float chipsToAdd)
    {
        photonView.RPC("AddInCurrentPot", PhotonTargets.AllViaServer, potIndex, chipsToAdd);
    }

    public void MoveChipsInPotOnNetwork(int playerIndex)
    {
        photonView.RPC("MoveChipsInPot", PhotonTargets.AllViaServer, playerIndex);
    }

    public void DrawCardsForPlayerOnNetwork(int playerIndex, int card0Index, int card1Index, int card2Index)
    {
        // PhotonTargets.All runs the draw at once on the caller and sends it to the others. The
        // three card indexes are chosen by the caller.
        photonView.RPC("DrawCardsForPlayer", PhotonTargets.All, playerIndex, card0Index, card1Index, card2Index);
    }

    public void StartDistributingCardsOnNetwork()
    {
        photonView.RPC("StartDistributingCards", PhotonTargets.AllViaServer);
    }

    public void StartTurnOnNetwork()
    {
        photonView.RPC("StartTurn", PhotonTargets.AllViaServer);
    }

    /// <summary>
    /// The answer arrives at the requesting player only, in
    /// RespondPhotonPlayerWithActiveStatusOfTable.
    /// </summary>
    public void RequestMasterClientToGetActiveStatusOfTableOnNetwork(int photonPlayerID)
    {
        photonView.RPC("RequestMasterClientToGetActiveStatusOfTable", PhotonTargets.MasterClient, photonPlayerID);
    }

    public void ActivateDisplayCardsOnNetwork()
    {
        photonView.RPC("ActivateDisplayCards", PhotonTargets.AllViaServer);
    }

    public void RequestMasterClientToSeeCardsOnNetwork(int playerIndex)
    {
        // The master checks in RequestMasterClientToSeeCards that the sender plays this seat
        // before it broadcasts SeeCards.
        photonView.RPC("RequestMasterClientToSeeCards", PhotonTargets.MasterClient, playerIndex);
    }

    public void SeeCardsOnNetwork(int playerIndex)
    {
        photonView.RPC("SeeCards", PhotonTargets.AllViaServer, playerIndex);
    }

    public void ChangeTurnOnNetwork()
    {
        photonView.RPC("ChangeTurn", PhotonTargets.AllViaServer);
    }

    public void DeclareResultOnNetwork()
    {
        photonView.RPC("DeclareResult", PhotonTargets.AllViaServer);
    }





    /// <summary>
    /// Goes to the master, which rebroadcasts through AddInCurrentPotOnNetwork without checking the
    /// sender.
    /// </summary>
    public void RequestMasterClientToAddInPotOnNetwork(int potIndex, float amountAdded)
    {
        photonView.RPC("RequestMasterClientToAddInPot", PhotonTargets.MasterClient, potIndex, amountAdded);
    }

    public void RequestMasterClientToMoveChipsInPotOnNetwork(int playerIndex)
    {
        photonView.RPC("RequestMasterClientToMoveChipsInPot", PhotonTargets.MasterClient, playerIndex);
    }

    /// <summary>
    /// This and the next three request helpers send a player action to the master. Pack, side-show
    /// and move requests pass the IsPlayedBySender check before anything is broadcast; the show
    /// request is rebroadcast as it is.
    /// </summary>
    public void RequestMasterClientToPackOnNetwork(int playerIndex) {
        photonView.RPC("RequestMasterClientToPack", PhotonTargets.MasterClient, playerIndex);
    }

    public void RequestMasterClientToSideShowOnNetwork(int playerIndex) {
        photonView.RPC("RequestMasterClientToSideShow", PhotonTargets.MasterClient, playerIndex);
    }

    public void RequestMasterClientToShowOnNetwork() {
        photonView.RPC("RequestMasterClientToShow", PhotonTargets.MasterClient);
    }

    /// <summary>
    /// The master's MakeMoveOnNetwork adds isTurnToBeChanged = true, so a normal move always moves
    /// the turn on unless MakeMove goes to a show.
    /// </summary>
    public void RequestMasterClientToMakeMoveOnNetwork(int playerIndex, float chipsPlayed, bool isBlind, bool isAllIn) {
        photonView.RPC("RequestMasterClientToMakeMove", PhotonTargets.MasterClient, playerIndex, chipsPlayed, isBlind, isAllIn);
    }

    public void PackOnNetwork(int playerIndex, bool isPackedFromSideShow) {
        // isPackedFromSideShow selects whether the packed player's cards are kept for the later
        // reveal or returned.
        photonView.RPC("Pack", PhotonTargets.AllViaServer, playerIndex, isPackedFromSideShow);
    }

    public void PackDisconnectedPlayerOnNetwork(int playerIndex)
    {
        // Used only by the master from OnPhotonPlayerDisconnected. Unlike Pack, the receiving
        // clients resolve the turn themselves when the departed player held it.
        photonView.RPC("PackDisconnectedPlayer", PhotonTargets.AllViaServer, playerIndex);
    }

    public void ShowOnNetwork(bool isMoneyToBeSubracted) {
        // Passing true makes the current-turn player pay a blind or chaal before cards open.
        // Automatic shows from Pack and MakeMove pass false.
        photonView.RPC("Show", PhotonTargets.AllViaServer, isMoneyToBeSubracted);
    }

    public void MakeMoveOnNetwork(int playerIndex, float chipsPlayed, bool isBlind, bool isAllIn, bool isTurnToBeChanged) {
        photonView.RPC("MakeMove", PhotonTargets.AllViaServer, playerIndex, chipsPlayed, isBlind, isAllIn, isTurnToBeChanged);
    }

    /// <summary>
    /// Shares the RPC name "DeclareResult" with the parameterless overload. PUN picks the method
    /// whose parameters match the sent arguments, so this one reaches DeclareResult(int).
    /// </summary>
    public void DeclareResultOnNetwork(int winningPlayerIndex) {
        photonView.RPC("DeclareResult", PhotonTargets.AllViaServer, winningPlayerIndex);
    }
   
    /*********************/
    /*  REMOTE FUNCTIONS */
    [PunRPC]
    void RequestMasterClientToCheckEmptySeats(int photonPlayerId)
    {
        // Sends eight free flags to the requester, where true means the seat is empty, the
        // negation of IsSeatTaken. The requester inverts them back in RespondSeatsStatusToPlayer.
        photonView.RPC("RespondSeatsStatusToPlayer", PhotonPlayer.Find(photonPlayerId), !SeatsManager.Instance.IsSeatTaken(0), !SeatsManager.Instance.IsSeatTaken(1), !SeatsManager.Instance.IsSeatTaken(2), !SeatsManager.Instance.IsSeatTaken(3), !SeatsManager.Instance.IsSeatTaken(4), !SeatsManager.Instance.IsSeatTaken(5), !SeatsManager.Instance.IsSeatTaken(6), !SeatsManager.Instance.IsSeatTaken(7));
    }

	/// <summary>
	/// Master-side handler that replies with its potCounter to the requesting player only.
	/// </summary>
	[PunRPC]
	void RequestMasterClientToGetPotCounter(int photonPlayerID) {
		photonView.RPC ("RespondPotCounterPlayer", PhotonPlayer.Find (photonPlayerID), GameManager.Instance.potCounter);
	}

	/// <summary>
	/// Stores the master's pot counter on a client that joined the room without creating it.
	/// </summary>
	[PunRPC]
	void RespondPotCounterPlayer(int potCounter) {
		GameManager.Instance.potCounter = potCounter;
	}

    /// <summary>
    /// Runs only on the requester. Each flag is true when the seat is free. Example: seat 3 taken
    /// gives seatStatus_3 = false, so seat 3 gets isTaken = true and player object 3 is shown.
    /// </summary>
    [PunRPC]
    void RespondSeatsStatusToPlayer(bool seatStatus_0, bool seatStatus_1, bool seatStatus_2, bool seatStatus_3, bool seatStatus_4, bool seatStatus_5, bool seatStatus_6, bool seatStatus_7)
    {
        // Passes the free flags to SeatsManager as they were received, before isTaken is set
        // directly below.
        SeatsManager.Instance.SetSeatStatus(0, seatStatus_0);
        SeatsManager.Instance.SetSeatStatus(1, seatStatus_1);
        SeatsManager.Instance.SetSeatStatus(2, seatStatus_2);
        SeatsManager.Instance.SetSeatStatus(3, seatStatus_3);
        SeatsManager.Instance.SetSeatStatus(4, seatStatus_4);
        SeatsManager.Instance.SetSeatStatus(5, seatStatus_5);
        SeatsManager.Instance.SetSeatStatus(6, seatStatus_6);
        SeatsManager.Instance.SetSeatStatus(7, seatStatus_7);

        // isTaken is also written directly with the inverted flag, so the seat arrays end up in
        // line with the master.
        SeatsManager.Instance.allSeats[0].isTaken = !seatStatus_0;
        SeatsManager.Instance.allSeats[1].isTaken = !seatStatus_1;
        SeatsManager.Instance.allSeats[2].isTaken = !seatStatus_2;
        SeatsManager.Instance.allSeats[3].isTaken = !seatStatus_3;
        SeatsManager.Instance.allSeats[4].isTaken = !seatStatus_4;
        SeatsManager.Instance.allSeats[5].isTaken = !seatStatus_5;
        SeatsManager.Instance.allSeats[6].isTaken = !seatStatus_6;
        SeatsManager.Instance.allSeats[7].isTaken = !seatStatus_7;

        // Player objects are enabled only for taken seats, so empty seats show no player.
        PlayersManager.Instance.allPlayers[0].gameObject.SetActive(!seatStatus_0);
        PlayersManager.Instance.allPlayers[1].gameObject.SetActive(!seatStatus_1);
        PlayersManager.Instance.allPlayers[2].gameObject.SetActive(!seatStatus_2);
        PlayersManager.Instance.allPlayers[3].gameObject.SetActive(!seatStatus_3);
        PlayersManager.Instance.allPlayers[4].gameObject.SetActive(!seatStatus_4);
        PlayersManager.Instance.allPlayers[5].gameObject.SetActive(!seatStatus_5);
        PlayersManager.Instance.allPlayers[6].gameObject.SetActive(!seatStatus_6);
        PlayersManager.Instance.allPlayers[7].gameObject.SetActive(!seatStatus_7);
    }

    /// <summary>
    /// The master arbitrates seat claims by checking its own seat state. On success, the requester
    /// gets its seat and the current turn index, and everyone gets the buffered FillSeat. On
    /// failure, only the requester is told.
    /// </summary>
    [PunRPC]
    void RequestMasterClientToFillSeat(int seatIndex, int photonPlayerID, int avatarIndex) {
        if (!SeatsManager.Instance.IsSeatTaken(seatIndex))
        {
            photonView.RPC("RespondToFillSeatRequest", PhotonPlayer.Find(photonPlayerID), seatIndex, GameManager.Instance.currentTurnIndex);
            // On the master, FillSeat arrives only when the server relays it back, because the
            // target is AllBufferedViaServer.
            FillSeatOnNetwork(seatIndex, avatarIndex);
        }
        else
        {
            photonView.RPC("RespondToFillSeatRequestDeclined", PhotonPlayer.Find(photonPlayerID));
        }
    }

    /// <summary>
    /// Runs on the client whose claim was accepted. It hides seat selection, takes the seat
    /// locally, shows the waiting panel until InitializeRound, and announces its name and chips to
    /// the table.
    /// </summary>
    [PunRPC]
    void RespondToFillSeatRequest(int seatIndex, int currentTurnIndex) {
        SeatsManager.Instance.parent_allSeats.SetActive(false);

        MyManager.Instance.OccuptSeat(seatIndex);
        UIManager.Instance.GameView.ShowWaitingPanel();
        // AllBuffered keeps the name update in the room buffer, so later joiners also see who sits
        // here. The id lets each receiver look up this player's nickname.
        photonView.RPC("UpdateName", PhotonTargets.AllBuffered, seatIndex, PhotonNetwork.player.ID);
        // Takes on the master's current turn index so that a player joining mid-round tracks the
        // running turn.
        GameManager.Instance.currentTurnIndex = currentTurnIndex;

        // updating table chips text for player
        UpdatePlayerChipsOnTableTextOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.playingChips);
    }

    /// <summary>
    /// Sent only to the declined requester. It shows the seat selection again so the player can
    /// pick another seat.
    /// </summary>
    [PunRPC]
    void RespondToFillSeatRequestDeclined()
    {
        SeatsManager.Instance.parent_allSeats.SetActive(true);
    }

    /// <summary>
    /// Runs on every client and on later joiners through the buffer. It marks the seat taken with
    /// the player's avatar, shows the player, and lets the master decide whether a round can start.
    /// </summary>
    [PunRPC]
    void FillSeat(int seatIndex, int avatarIndex) {
        SoundManager.Instance.PlaySound(7);
        Debug.Log("seat Filled : ");

        SeatsManager.Instance.SetSeatTaken(seatIndex, avatarIndex);

        PlayersManager.Instance.allPlayers[seatIndex].gameObject.SetActive(true);

        // StartRoundIfSufficientPlayers returns early unless this client is master, so on other
        // clients this call has no effect.
        if (!GameManager.Instance.isRoundStarted) {
            StartRoundIfSufficientPlayers();
        }
    }

    /// <summary>
    /// Runs on all clients. The avatar index is drawn on each receiver from 0 to avatarIcons.Length
    /// - 1, and the seat is flagged as a bot before the master re-checks round start.
    /// </summary>
    [PunRPC]
    void FillBotSeat(int seatIndex)
    {
        SeatsManager.Instance.SetSeatTaken(seatIndex, UnityEngine.Random.Range(0, StaticObjects.Instance.avatarIcons.Length));
        PlayersManager.Instance.allPlayers[seatIndex].isBot = true;
        PlayersManager.Instance.allPlayers[seatIndex].gameObject.SetActive(true);
        StartRoundIfSufficientPlayers();
    }

    /// <summary>
    /// Empties every bot seat and resets the bot player entries on each client, undoing
    /// FillBotSeat.
    /// </summary>
    [PunRPC]
    void ClearBots() {
        SeatsManager.Instance.SetAllBotSeatsEmpty();
        PlayersManager.Instance.ResetAllBotPlayers();
    }

    /// <summary>
    /// photonId comes from the sender's PhotonNetwork.player.ID; the nickname was published in
    /// OnJoinedRoom.
    /// </summary>
    [PunRPC]
    void UpdateName(int playerIndex, int photonId)
    {
        PlayersManager.Instance.GetPlayer(playerIndex).info.SetPlayerNameText(PhotonPlayer.Find(photonId).NickName);
    }

    // ALL
    [PunRPC]
    void EmptySeat(int seatIndex) {
        // A seatIndex of -1 means the player never sat, so nothing is freed.
        if (seatIndex >= 0) {
            SeatsManager.Instance.SetSeatEmpty(seatIndex);

            PlayersManager.Instance.GetPlayer(seatIndex).gameObject.SetActive(false);
            // Clears the seat's round flag as well, so a player who left is not counted as active
            // for the running round.
            PlayersManager.Instance.GetPlayer(seatIndex).isActiveForCurrentRound = false;
        }
    }

    /// <summary>
    /// Runs on non-master clients. The eight flags arrive in seat order 0 to 7, as computed by the
    /// master in ResetActivePlayersForCurrentRoundOnNetwork.
    /// </summary>
    [PunRPC]
    void SetActiveStatusOfAllPlayers(bool player_0_ActiveStatus, bool player_1_ActiveStatus, bool player_2_ActiveStatus, bool player_3_ActiveStatus, bool player_4_ActiveStatus, bool player_5_ActiveStatus, bool player_6_ActiveStatus, bool player_7_ActiveStatus) {
        PlayersManager.Instance.SetActiveStatusOfPlayer(0, player_0_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(1, player_1_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(2, player_2_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(3, player_3_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(4, player_4_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(5, player_5_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(6, player_6_ActiveStatus);
        PlayersManager.Instance.SetActiveStatusOfPlayer(7, player_7_ActiveStatus);
    }

    /// <summary>
    /// Same layout as SetActiveStatusOfAllPlayers, with pack flags in seat order 0 to 7.
    /// </summary>
    [PunRPC]
    void SetPackStatusOfAllPlayers(bool player_0_PackStatus, bool player_1_PackStatus, bool player_2_PackStatus, bool player_3_PackStatus, bool player_4_PackStatus, bool player_5_PackStatus, bool player_6_PackStatus, bool player_7_PackStatus)
	{
        PlayersManager.Instance.SetPackStatusOfPlayer(0, player_0_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(1, player_1_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(2, player_2_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(3, player_3_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(4, player_4_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(5, player_5_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(6, player_6_PackStatus);
        PlayersManager.Instance.SetPackStatusOfPlayer(7, player_7_PackStatus);
	}

    [PunRPC]
    void SetBlindStatusOfAllPlayers()
	{
		PlayersManager.Instance.SetBlindStatusOfActivePlayersForCurrentRound ();
	}

    [PunRPC]
    void SetAllInStatusOfAllPlayers()
    {
        PlayersManager.Instance.SetAllInStatusOfActivePlayersForCurrentRound();
    }

    [PunRPC]
    void SetPotIndexAtAllInForAllPlayers()
    {
        PlayersManager.Instance.SetPotIndexAtAllInForAllPlayers();
    }

    /// <summary>
    /// Only clients whose own player is active this round leave the waiting panel and set up the
    /// round. Seated players who sat after the round's active list was made stay on the panel.
    /// </summary>
    [PunRPC]
    void InitializeRound() {
        if (MyManager.Instance.IsMyPlayerActive()) {
            UIManager.Instance.GameView.HideWaitingPanel();

            GameManager.Instance.InitializeRound();
        }
    }

    /// <summary>
    /// Others-only target, so it sets both the starting and the current turn on every client except
    /// the caller.
    /// </summary>
    [PunRPC]
    void SetStartingTurnIndex(int startingTurnIndex) {
        GameManager.Instance.startingTurnIndex = startingTurnIndex;
        GameManager.Instance.currentTurnIndex = startingTurnIndex;
	}

    // all
    [PunRPC]
    void InitializeTable()
    {
		// Clients that are not taking part keep their table as it is.
		if (MyManager.Instance.IsMyPlayerActive ()) {
			GameManager.Instance.InitializeTable ();
		}
    }

    // all
    [PunRPC]
    void CollectBootAmount()
    {
        PlayersManager.Instance.CollectBootAmountFromAllPlayers();
    }

    // all
    [PunRPC]
    void AddInCurrentPot(int potIndex, float chipsToAdd)
    {

        // Each receiving client subtracts GameManager.bootAmount from its own playingChips;
        // chipsToAdd only drives the pot animation below.
        MyManager.Instance.SetPlayingChips(MyManager.Instance.playingChips - GameManager.Instance.bootAmount);
        // Every client that receives AddInCurrentPot sends this broadcast. With 3 clients, that
        // makes 3 broadcasts, and each makes every active client resend its chip text.
        photonView.RPC("AllPlayersUpdatePlayerChips", PhotonTargets.AllViaServer);
        UIManager.Instance.GameView.ChangePlayingChipsText(MyManager.Instance.playingChips);

        GameManager.Instance.MainPot.StartIncreasingChipsInPot(potIndex, chipsToAdd);
    }

    // all
    [PunRPC]
    void AllPlayersUpdatePlayerChips() {
        // Only a seated, active client publishes its own chips, as each client tracks only its own
        // playingChips.
        if (MyManager.Instance.IsMyPlayerActive()) {
            Instance.UpdatePlayerChipsOnTableTextOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.playingChips);
        }
    }

	// all
	[PunRPC]
	void DrawCardsForPlayer(int playerIndex, int card0Index, int card1Index, int card2Index)
	{
		CardsManager.Instance.DrawCardsInHandForPlayer (playerIndex, card0Index, card1Index, card2Index);
	}

    // all
    [PunRPC]
    void StartDistributingCards()
    {
        CardsManager.Instance.StartDistributingCards();
    }

	// GameView and Gameplay
	// all
	[PunRPC]
	void StartTurn() {
		// StartTurn runs only on active players, so spectators keep no turn state.
		if (MyManager.Instance.IsMyPlayerActive ()) {
			GameManager.Instance.StartTurn ();
		}
	}

	// all
	[PunRPC]
	void ActivateDisplayCards() {
		// The own-cards display needs both a seat, turnIndex 0 or more, and that seat being active
		// this round.
		if (MyManager.Instance.turnIndex >= 0 && PlayersManager.Instance.IsPlayerActive (MyManager.Instance.turnIndex)) {
			UIManager.Instance.GameView.go_myDisplayCards.SetActive (true);
		}
	}

    /****************************************************/
    /*                  CURRENT GAME                    */
    /***************************************************/
	[PunRPC]
	void RequestMasterClientToGetActiveStatusOfTable(int photonPlayerID) {
		// Maps each of the eight pot indexes to the seat that went all-in into it, with -1 for
		// none. This lets a late requester place the side pots next to their players.
		int[] sidePotPositionsWithPlayer = new int[8];
		for (int j = 0; j < sidePotPositionsWithPlayer.Length; j++) {
			sidePotPositionsWithPlayer [j] = -1;
		}

		for (int i = 0; i < PlayersManager.Instance.allPlayers.Length; i++) {
			// Only potIndexAtAllIn values below 7 are recorded, so slot 7 always stays -1. If two
			// players share a pot index, the higher seat index overwrites the lower.
			if (PlayersManager.Instance.allPlayers [i].potIndexAtAllIn < 7) {
				sidePotPositionsWithPlayer [PlayersManager.Instance.allPlayers [i].potIndexAtAllIn] = i;
			}
		}

		// The 19 arguments must stay in the exact order and types of
		// RespondPhotonPlayerWithActiveStatusOfTable's parameters: turn, pot index, time left, the
		// eight pot totals, then the eight seat entries.
		photonView.RPC ("RespondPhotonPlayerWithActiveStatusOfTable", PhotonPlayer.Find (photonPlayerID), GameManager.Instance.currentTurnIndex, GameManager.Instance.currentPotIndex, GameManager.Instance.timeRemainingForCurrentTurn, GameManager.Instance.MainPot.allPots [0].totalAmount, GameManager.Instance.MainPot.allPots [1].totalAmount, GameManager.Instance.MainPot.allPots [2].totalAmount, GameManager.Instance.MainPot.allPots [3].totalAmount, GameManager.Instance.MainPot.allPots [4].totalAmount, GameManager.Instance.MainPot.allPots [5].totalAmount, GameManager.Instance.MainPot.allPots [6].totalAmount, GameManager.Instance.MainPot.allPots [7].totalAmount, sidePotPositionsWithPlayer[0], sidePotPositionsWithPlayer[1], sidePotPositionsWithPlayer[2], sidePotPositionsWithPlayer[3], sidePotPositionsWithPlayer[4], sidePotPositionsWithPlayer[5], sidePotPositionsWithPlayer[6], sidePotPositionsWithPlayer[7]);
	}

	/// <summary>
	/// Rebuilds the pot and turn display on a player who asked mid-round. It clears all pots, sets
	/// the eight amounts, places each pot that has an all-in player at that player's side-pot
	/// position, then applies the turn, the timer and the current pot.
	/// </summary>
	[PunRPC]
	void RespondPhotonPlayerWithActiveStatusOfTable(int currentTurnIndex, int currentPotIndex, float timeRemainingForCurrentTurn, float totalAmountInPot_0, float totalAmountInPot_1, float totalAmountInPot_2, float totalAmountInPot_3, float totalAmountInPot_4, float totalAmountInPot_5, float totalAmountInPot_6, float totalAmountInPot_7, int sidePotPositionsWithPlayer_0, int sidePotPositionsWithPlayer_1, int sidePotPositionsWithPlayer_2, int sidePotPositionsWithPlayer_3, int sidePotPositionsWithPlayer_4, int sidePotPositionsWithPlayer_5, int sidePotPositionsWithPlayer_6, int sidePotPositionsWithPlayer_7) {
		// Clearing first means that only the pots reactivated below, plus the current pot, remain
		// visible.
		GameManager.Instance.MainPot.DeactivateAllPots ();

		GameManager.Instance.MainPot.SetChipsInPot (0, totalAmountInPot_0);
		GameManager.Instance.MainPot.SetChipsInPot (1, totalAmountInPot_1);
		GameManager.Instance.MainPot.SetChipsInPot (2, totalAmountInPot_2);
		GameManager.Instance.MainPot.SetChipsInPot (3, totalAmountInPot_3);
		GameManager.Instance.MainPot.SetChipsInPot (4, totalAmountInPot_4);
		GameManager.Instance.MainPot.SetChipsInPot (5, totalAmountInPot_5);
		GameManager.Instance.MainPot.SetChipsInPot (6, totalAmountInPot_6);
		GameManager.Instance.MainPot.SetChipsInPot (7, totalAmountInPot_7);
		if (sidePotPositionsWithPlayer_0 > -1) {
			GameManager.Instance.MainPot.ActivatePot (0);
			GameManager.Instance.MainPot.allPots [0].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_0);
		}
		if (sidePotPositionsWithPlayer_1 > -1) {
			GameManager.Instance.MainPot.ActivatePot (1);
			GameManager.Instance.MainPot.allPots [1].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_1);
		}
		if (sidePotPositionsWithPlayer_2 > -1) {
			GameManager.Instance.MainPot.ActivatePot (2);
			GameManager.Instance.MainPot.allPots [2].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_2);
		}
		if (sidePotPositionsWithPlayer_3 > -1) {
			GameManager.Instance.MainPot.ActivatePot (3);
			GameManager.Instance.MainPot.allPots [3].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_3);
		}
		if (sidePotPositionsWithPlayer_4 > -1) {
			GameManager.Instance.MainPot.ActivatePot (4);
			GameManager.Instance.MainPot.allPots [4].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_4);
		}
		if (sidePotPositionsWithPlayer_5 > -1) {
			GameManager.Instance.MainPot.ActivatePot (5);
			GameManager.Instance.MainPot.allPots [5].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_5);
		}
		if (sidePotPositionsWithPlayer_6 > -1) {
			GameManager.Instance.MainPot.ActivatePot (6);
			GameManager.Instance.MainPot.allPots [6].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_6);
		}
		if (sidePotPositionsWithPlayer_7 > -1) {
			GameManager.Instance.MainPot.ActivatePot (7);
			GameManager.Instance.MainPot.allPots [7].transform.position = PlayersManager.Instance.GetSidePotPositionOfPlayer (sidePotPositionsWithPlayer_7);
		}

		// currentTurnIndex is assigned before SetTurnTimerCountdownImageToPosition runs, so that
		// call sees the received turn.
		GameManager.Instance.currentTurnIndex = currentTurnIndex;
		GameManager.Instance.SetTurnTimerCountdownImageToPosition ();
		GameManager.Instance.timeRemainingForCurrentTurn = timeRemainingForCurrentTurn;
		// The current pot is activated even when it has no all-in player, since it is the one
		// receiving chips now.
		GameManager.Instance.MainPot.ActivatePot (currentPotIndex);
        GameManager.Instance.MainPot.SetTextMeshForAllPots();
	}

    /******************************************/
    /*              GAME VIEW                 */

    [PunRPC]
    void RequestMasterClientToSeeCards(int playerIndex, PhotonMessageInfo info) {
        // PUN fills the PhotonMessageInfo parameter itself, so
        // RequestMasterClientToSeeCardsOnNetwork sends only playerIndex. A request for another
        // seat from a non-master is dropped.
        if (!IsPlayedBySender(playerIndex, info)) return;
        SeeCardsOnNetwork(playerIndex);
    }

    // all
    [PunRPC]
    void SeeCards(int playerIndex) {
        // Runs on all clients but only changes state on those taking part. It marks the seat as
        // seen, updates labels and controls, and tracks who saw first and when everyone had seen.
        if (MyManager.Instance.IsMyPlayerActive()) {
            PlayersManager.Instance.SetBlindStatusOfPlayer(playerIndex, false);
            PlayersManager.Instance.allPlayers[playerIndex].info.SetBlindStatusText("Seen");
            UIManager.Instance.GameView.GameControlsView.SetShowOptions();

            // The play-type controls are refreshed only on the client whose own seat just saw its
            // cards.
            if (playerIndex == MyManager.Instance.turnIndex)
            {
                UIManager.Instance.GameView.GameControlsView.SetTypeOfPlay();
            }

            // A count of exactly 1 means this is the first seat to see. Example: with four
            // players, the second seer makes the count 2, so firstPlayerSeenCardsIndex keeps the
            // first seer.
            if (PlayersManager.Instance.TotalPlayerSeenCards() == 1) {
                GameManager.Instance.hasAtleast1PlayerSeenCards = true;
                GameManager.Instance.firstPlayerSeenCardsIndex = playerIndex;
            }

            // Records the seat whose look made every unpacked player seen. Pack moves this marker
            // on when that seat packs.
            if (PlayersManager.Instance.HasAllUnpackedPlayersSeenCards()) {
                GameManager.Instance.turnIndexAtAllPlayersSeenCards = playerIndex;
                GameManager.Instance.hasAllPlayerSeenCards = true;
            }
        }
    }

    // all
    [PunRPC]
    void ChangeTurn() {
        // Turn advancement is local to each active client; only the master sends ChangeTurn.
        if(MyManager.Instance.IsMyPlayerActive()) {
            GameManager.Instance.ChangeTurn();
        }
    }

    // all
    [PunRPC]
    void DeclareResult() {
        // The parameterless overload runs on every client, active or not, and picks the winner
        // locally as the last player not packed.
        GameManager.Instance.DeclareResult(PlayersManager.Instance.GetLastPlayerNotPackedIndex());
    }

    [PunRPC]
    void RequestMasterClientToAddInPot(int potIndex, float amountToBeAdded) {
        // The master relays the pot addition to all clients without a sender check.
        AddInCurrentPotOnNetwork(potIndex, amountToBeAdded);
    }

    [PunRPC]
    void RequestMasterClientToMoveChipsInPot(int playerIndex) {
        // The master relays only while its own player is active this round.
        if (MyManager.Instance.IsMyPlayerActive()) {
            MoveChipsInPotOnNetwork(playerIndex);
        }
    }

    [PunRPC]
    void MoveChipsInPot(int playerIndex) {
        PlayersManager.Instance.MoveChipsInPot(playerIndex);
    }

    // the master client plays for the bots and on a turn's timeout; any other player only for its own seat
    bool IsPlayedBySender(int playerIndex, PhotonMessageInfo info) {
        // A sender without a seat publishes -1, which never equals a valid playerIndex, so only
        // the master can act for such a seat.
        return info.sender.IsMasterClient || (int)info.sender.CustomProperties["seatIndex"] == playerIndex;
    }

    /// <summary>
    /// Checks the sender, then broadcasts a normal pack with isPackedFromSideShow = false, so the
    /// cards are returned.
    /// </summary>
    [PunRPC]
    void RequestMasterClientToPack(int playerIndex, PhotonMessageInfo info) {
        if (!IsPlayedBySender(playerIndex, info)) return;
        PackOnNetwork(playerIndex, false);
    }

    /// <summary>
    /// Charges the requester a chaal without changing the turn, then lets SideShowSequence announce
    /// the loser and pack that player. The false last argument keeps MakeMove from moving the turn
    /// before the side-show resolves.
    /// </summary>
    [PunRPC]
    void RequestMasterClientToSideShow(int playerIndex, PhotonMessageInfo info) {
        if (!IsPlayedBySender(playerIndex, info)) return;
        ShowDealerMessageOnSideShowOnNetwork(PlayersManager.Instance.GetPlayer(playerIndex).info.GetPlayerName());
        MakeMoveOnNetwork(playerIndex, GameManager.Instance.chaalValue, false, false, false);
        StartCoroutine(SideShowSequence(playerIndex));
    }

    IEnumerator SideShowSequence(int playerIndex) {
        // Wait of 1.5 seconds so that the side-show announcement can be read before the loser is
        // named.
        yield return new WaitForSeconds(1.5f);

        // The loser is decided only on the master; the other clients learn it from the loser
        // announcement and the Pack broadcast.
        int losingPlayerIndex = PlayersManager.Instance.GetSideShowLoserIndex(playerIndex);
        ShowDealerMessageForSideShowLoserOnNetwork(PlayersManager.Instance.GetPlayer(losingPlayerIndex).info.GetPlayerName());

        yield return new WaitForSeconds(1f);
        // Packs the loser with isPackedFromSideShow = true. Pack keeps those cards in
        // list_playerPckedFromSideShow for the final reveal instead of returning them.
        PackOnNetwork(losingPlayerIndex, true);
    }

    [PunRPC]
    void RequestMasterClientToShow() {
        // Any show request charges the current-turn player. No sender check runs here.
        ShowOnNetwork(true);
    }

    [PunRPC]
    void RequestMasterClientToMakeMove(int playerIndex, float chipsPlayed, bool isBlind, bool isAllIn, PhotonMessageInfo info) {
        // The move reaches the table only if the sender plays that seat or is the master. The
        // master then adds isTurnToBeChanged = true.
        if (!IsPlayedBySender(playerIndex, info)) return;
        MakeMoveOnNetwork(playerIndex, chipsPlayed, isBlind, isAllIn, true);
    }

    /// <summary>
    /// Runs on all clients, with changes only on active ones. It moves the seen markers, marks the
    /// seat packed, keeps or returns the cards, re-evaluates the round, and on the master chooses
    /// the next step.
    /// </summary>
    [PunRPC]
    void Pack(int playerIndex, bool isPackedFromSideShow) {
        if (MyManager.Instance.IsMyPlayerActive()) {
            // Moves both seen markers to the next unpacked seat, so they never point at a packed
            // player.
            if (GameManager.Instance.firstPlayerSeenCardsIndex == playerIndex) {
                GameManager.Instance.firstPlayerSeenCardsIndex = PlayersManager.Instance.GetNextUnpackedPlayer(playerIndex);
            }

            if (GameManager.Instance.turnIndexAtAllPlayersSeenCards == playerIndex) {
                GameManager.Instance.turnIndexAtAllPlayersSeenCards = PlayersManager.Instance.GetNextUnpackedPlayer(playerIndex);
            }

            PlayersManager.Instance.GetPlayer(playerIndex).SetAllCardsColorToGrey();
            PlayersManager.Instance.allPlayers[playerIndex].info.SetBlindStatusText("Packed");

            PlayersManager.Instance.PackPlayer(playerIndex);
            // Side-show losers keep their cards for the reveal in Show and DeclareResult; a normal
            // pack returns them.
            if (isPackedFromSideShow) {
                PlayersManager.Instance.list_playerPckedFromSideShow.Add(PlayersManager.Instance.GetPlayer(playerIndex));
            }
            else {
                PlayersManager.Instance.ReturnCardsOfPlayer(playerIndex);
            }

            PlayersManager.Instance.DecideResultOfRound();

            if (PhotonNetwork.isMasterClient) {
                // The master picks the next step. With one player left unpacked, that player wins.
                // With two or more unpacked but only one not all-in, cards are shown without
                // charge. Otherwise the turn moves. Example: A, B and C unpacked with C all-in; A
                // packs, leaving two unpacked with one not all-in, so ShowOnNetwork(false).
                if (PlayersManager.Instance.TotalPlayersNotPacked() == 1) {
                    DeclareResultOnNetwork(PlayersManager.Instance.GetLastPlayerNotPackedIndex());
                }
                else if (PlayersManager.Instance.TotalPlayersNotPacked() > 1 && PlayersManager.Instance.TotalPlayersNotPackedAndNotAllIn() == 1) {
                    ShowOnNetwork(false);
                }
                else {
                    ChangeTurnOnNetwork();
                }
            }
        }
    }

    /// <summary>
    /// Runs on active clients after the master learns that a seated player left during a turn. It
    /// packs that seat without greying its cards, then settles the turn. When the departed player
    /// held the turn, the show case is settled on each client directly, with no further RPC.
    /// </summary>
    [PunRPC]
    void PackDisconnectedPlayer(int playerIndex)
    {
        if (MyManager.Instance.IsMyPlayerActive())
        {
            if (GameManager.Instance.firstPlayerSeenCardsIndex == playerIndex)
            {
                GameManager.Instance.firstPlayerSeenCardsIndex = PlayersManager.Instance.GetNextUnpackedPlayer(playerIndex);
            }

            if (GameManager.Instance.turnIndexAtAllPlayersSeenCards == playerIndex)
            {
                GameManager.Instance.turnIndexAtAllPlayersSeenCards = PlayersManager.Instance.GetNextUnpackedPlayer(playerIndex);
            }
            PlayersManager.Instance.PackPlayer(playerIndex);
            PlayersManager.Instance.ReturnCardsOfPlayer(playerIndex);
            // If the departed seat held the turn, the game must either end in a show or move on.
            // ChangeTurn is sent only by the master.
            if (GameManager.Instance.currentTurnIndex == playerIndex)
            {
                if (PlayersManager.Instance.TotalPlayersNotPacked() > 1 && PlayersManager.Instance.TotalPlayersNotPackedAndNotAllIn() == 1)
                {
                    // The show here is resolved locally on every active client, as in Show,
                    // instead of through ShowOnNetwork.
                    PlayersManager.Instance.OpenCardsForAllUnPackedPlayers();
                    PlayersManager.Instance.OpenCardsForPackedPlayersFromSideShow();
                    PlayersManager.Instance.DecideResultOfRound();
                    GameManager.Instance.DeclareResult(PlayersManager.Instance.list_allUnPackedPlayers[0].index);
                }
                else if (PhotonNetwork.isMasterClient)
                {
                    ChangeTurnOnNetwork();
                }
            }
            else
            {
                // With one unpacked player left, the list is rebuilt to hold exactly that player,
                // so list_allUnPackedPlayers[0] is the winner.
                if(PlayersManager.Instance.TotalUnpackedPlayers() == 1)
                {
                    PlayersManager.Instance.list_allUnPackedPlayers.Clear();
                    PlayersManager.Instance.list_allUnPackedPlayers.Add(PlayersManager.Instance.GetPlayer(PlayersManager.Instance.GetLastPlayerNotPackedIndex()));
                    // Only the master broadcasts DeclareResult; the other clients have prepared
                    // the same list.
                    if (PhotonNetwork.isMasterClient)
                        Instance.DeclareResultOnNetwork(PlayersManager.Instance.list_allUnPackedPlayers[0].index);
                }
            }
        }
    }

    /// <summary>
    /// Runs on all clients, with changes only on active ones. If charged, the current-turn player
    /// pays; then all unpacked cards and side-show cards open, and the first entry of
    /// list_allUnPackedPlayers after DecideResultOfRound is declared the winner.
    /// </summary>
    [PunRPC]
    void Show(bool isMoneyToBeSubracted) {
        Debug.Log("showed");
        if (MyManager.Instance.IsMyPlayerActive()) {
            PlayersManager.Instance.GetPlayer(GameManager.Instance.currentTurnIndex).info.SetBlindStatusText("Show");

            if (isMoneyToBeSubracted) {
                // Only the client owning the current-turn seat deducts from its own chips: the
                // blind value while blind, otherwise the chaal value.
                if (GameManager.Instance.currentTurnIndex == MyManager.Instance.turnIndex) {
                    if (PlayersManager.Instance.IsPlayerBlind(GameManager.Instance.currentTurnIndex)) {
                        MyManager.Instance.SetPlayingChips(MyManager.Instance.playingChips - GameManager.Instance.blindValue);
                    }
                    else {
                        MyManager.Instance.SetPlayingChips(MyManager.Instance.playingChips - GameManager.Instance.chaalValue);
                    }

                    // update player chips on table

                    DisplayTotalChipsOnTableOnNetwork(GameManager.Instance.currentTurnIndex, MyManager.Instance.playingChips);
                    // The owner also updates its own chip counter and the chip text every other
                    // client shows for its seat.
                    UIManager.Instance.GameView.ChangePlayingChipsText(MyManager.Instance.playingChips);
                    UpdatePlayerChipsOnTableTextOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.playingChips);
                }

                // Every active client animates the same amount into the current pot, so pot totals
                // stay equal across clients.
                if (PlayersManager.Instance.IsPlayerBlind(GameManager.Instance.currentTurnIndex)) {
                    GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, GameManager.Instance.blindValue);
                }
                else {
                    GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, GameManager.Instance.chaalValue);
                }
            }

            PlayersManager.Instance.OpenCardsForAllUnPackedPlayers();
            PlayersManager.Instance.OpenCardsForPackedPlayersFromSideShow();
            PlayersManager.Instance.DecideResultOfRound();
            GameManager.Instance.DeclareResult(PlayersManager.Instance.list_allUnPackedPlayers[0].index);
        }
    }

    /// <summary>
    /// Runs on all clients, with changes only on active ones. It updates labels, puts the chips
    /// into one or more pots, raises the stake if needed, deducts the owner's chips, and on the
    /// master either forces a show or moves the turn.
    /// </summary>
    [PunRPC]
    void MakeMove(int playerIndex, float chipsPlayed, bool isBlind, bool isAllIn, bool isTurnToBeChanged) {
        SoundManager.Instance.PlaySound(1);
        if (MyManager.Instance.IsMyPlayerActive()) {
            // The Blind or Chaal label is chosen from the blind status of the seat at
            // currentTurnIndex.
            if (PlayersManager.Instance.IsPlayerBlind(GameManager.Instance.currentTurnIndex)) {
                PlayersManager.Instance.GetPlayer(GameManager.Instance.currentTurnIndex).info.SetBlindStatusText("Blind");
            }
            else {
                PlayersManager.Instance.GetPlayer(GameManager.Instance.currentTurnIndex).info.SetBlindStatusText("Chaal");
            }

            // An all-in closes the current pot: the player's chips go in, the pot is sent toward
            // the player as that player's side pot, and play continues in the next pot index.
            if (isAllIn) {
                PlayersManager.Instance.allPlayers[playerIndex].info.SetPreviosMoveText("All In");
                PlayersManager.Instance.SetAllInStatusOfPlayer(playerIndex, true);
                PlayersManager.Instance.SetPotIndexAtAllInOfPlayer(playerIndex, GameManager.Instance.currentPotIndex);

				// tempCost is the required stake minus what the all-in player put in. A positive
				// value means the player paid short.
				float tempCost = 0f;
				if (isBlind) {
					tempCost = GameManager.Instance.blindValue - chipsPlayed;
				}
				else {
					tempCost = GameManager.Instance.chaalValue - chipsPlayed;
				}

				// Example of a smaller shortfall: chaal 100 with an all-in of 60 gives tempCost
				// 40. The current pot receives 60 - 40 = 20, then the next pot opens and receives
				// 40.
				if (tempCost > 0) {
					// Short by more than the amount paid. Example: chaal 100 with an all-in of 30
					// gives tempCost 70 > 30; all 30 go into the current pot, then the next pot
					// opens.
					if (tempCost > chipsPlayed) {
						// other amount in pot starts receding and later is transferred to current pot
						GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, chipsPlayed);

						// current side pot starts chase player
						GameManager.Instance.MainPot.StartSendingSidePotTowardsPlayer(GameManager.Instance.currentPotIndex, playerIndex);

						// current pot index += 1
						GameManager.Instance.currentPotIndex++;

						// activate side pot w.r.t the current pot index
						GameManager.Instance.MainPot.ActivatePot(GameManager.Instance.currentPotIndex);
					}
					else {					
						// other amount in pot starts receding and later is transferred to current pot
						GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, (chipsPlayed - tempCost));

						// current side pot starts chase player
						GameManager.Instance.MainPot.StartSendingSidePotTowardsPlayer(GameManager.Instance.currentPotIndex, playerIndex);

						// current pot index += 1
						GameManager.Instance.currentPotIndex++;

						// activate side pot w.r.t the current pot index
						GameManager.Instance.MainPot.ActivatePot(GameManager.Instance.currentPotIndex);

						// all resid amount by other players is sent to to next pot
						GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, tempCost);
					}
				}
				else {
					// The player paid at least the stake, so tempCost is 0 or less; the full
					// amount goes into the current pot before it closes and the next pot opens.
					GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, chipsPlayed);

					// current side pot starts chase player
					GameManager.Instance.MainPot.StartSendingSidePotTowardsPlayer(GameManager.Instance.currentPotIndex, playerIndex);

					// current pot index += 1
					GameManager.Instance.currentPotIndex++;

					// activate side pot w.r.t the current pot index
					GameManager.Instance.MainPot.ActivatePot(GameManager.Instance.currentPotIndex);
				}
            }
			else {
                // A normal move shows the amount played and adds it to the current pot, which
                // stays open.
                PlayersManager.Instance.allPlayers[playerIndex].info.SetPreviosMoveText(chipsPlayed.ToString());
				GameManager.Instance.MainPot.StartIncreasingChipsInPot(GameManager.Instance.currentPotIndex, chipsPlayed);
            }

            // Raises the stakes so that chaal stays double the blind. Example: blind 10 and chaal
            // 20; a blind play of 20 gives blind 20 and chaal 40. A seen play of 45 against chaal
            // 20 gives chaal 45 and blind 45 / 2 = 22 by integer division. Fractions are cut off
            // by the (int) casts.
            if (isBlind && chipsPlayed > GameManager.Instance.blindValue) {
                GameManager.Instance.blindValue = (int)chipsPlayed;
                GameManager.Instance.chaalValue = ((int)chipsPlayed) * 2;
            }
            else if(chipsPlayed > GameManager.Instance.chaalValue) {
                GameManager.Instance.blindValue = ((int)chipsPlayed) / 2;
                GameManager.Instance.chaalValue = (int)chipsPlayed;
            }

            // Only the seat's owner deducts chips, because each client holds only its own
            // playingChips; the other clients learn the new total from
            // UpdatePlayerChipsOnTableTextOnNetwork.
            if (playerIndex == MyManager.Instance.turnIndex) {
				MyManager.Instance.SetPlayingChips(MyManager.Instance.playingChips - chipsPlayed);
				UIManager.Instance.GameView.ChangePlayingChipsText(MyManager.Instance.playingChips);

                UpdatePlayerChipsOnTableTextOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.playingChips);
            }

            PlayersManager.Instance.MoveChipsInPot(playerIndex);

            if (PhotonNetwork.isMasterClient) {
                // When only one player is neither packed nor all-in, no one else can act, so the
                // master starts an uncharged show instead of a turn change. isTurnToBeChanged is
                // false only for the side-show charge, where SideShowSequence continues the round.
                if (PlayersManager.Instance.TotalPlayersNotPackedAndNotAllIn() == 1) {
                    ShowOnNetwork(false);
                }
                else if (isTurnToBeChanged) {
                    ChangeTurnOnNetwork();
                }
            }
        }
    }

    public void UpdatePlayerChipsOnTableTextOnNetwork(int seatIndex, float totalChips) {
        // PhotonTargets.All updates the caller's display at once and sends the update to the
        // others.
        photonView.RPC("UpdatePlayerChipsOnTableText", PhotonTargets.All, seatIndex, totalChips);
    }

    [PunRPC]
    void UpdatePlayerChipsOnTableText(int seatIndex, float totalChips) {
        PlayersManager.Instance.GetPlayer(seatIndex).info.SetPlayerChipsText(totalChips);
    }

    /// <summary>
    /// Receives the master's winner index. Side-show losers' cards open before the result, as in
    /// Show.
    /// </summary>
    [PunRPC]
    void DeclareResult(int winningPlayerIndex) {
		if (MyManager.Instance.IsMyPlayerActive ()) {
			PlayersManager.Instance.OpenCardsForPackedPlayersFromSideShow ();
			GameManager.Instance.DeclareResult (winningPlayerIndex);
		}
    }

    public void DisplayTotalChipsOnTableOnNetwork(int playerIndex, float totalChips)
    {
        // Goes through the server to everyone, sender included. Unlike
        // UpdatePlayerChipsOnTableTextOnNetwork, the seat is looked up in allPlayers directly
        // instead of through GetPlayer.
        photonView.RPC("DisplayTotalChipsOnTable", PhotonTargets.AllViaServer, playerIndex, totalChips);
    }

    [PunRPC]
    void DisplayTotalChipsOnTable(int playerIndex, float totalChips)
    {
        Debug.Log(totalChips);
        PlayersManager.Instance.allPlayers[playerIndex].info.SetPlayerChipsText(totalChips);
    }

    public void ShowDealerMessageOnMakeMoveOnNetwork(string playerName, bool isBlind) {
        photonView.RPC("ShowDealerMessageOnMakeMove", PhotonTargets.AllViaServer, playerName, isBlind);
    }

    /// <summary>
    /// Shown only on clients taking part. The pack, show and side-show announcements below have no
    /// such check.
    /// </summary>
    [PunRPC]
    public void ShowDealerMessageOnMakeMove(string playerName, bool isBlind) {
        if(MyManager.Instance.IsMyPlayerActive()) {
            string tempString;
            if (isBlind) {
                tempString = "Blind";
            }
            else {
                tempString = "Chaal";
            }

            // The message is built from the player's name, which the caller sends, and the word
            // Blind or Chaal.
            GameManager.Instance.SetDealerAnnouncement(playerName + " played " + tempString);
            GameManager.Instance.ShowDealerAnnouncementFor1Sec();
        }
    }

    public void ShowDealerMessageOnPackOnNetwork(string playerName) {
        photonView.RPC("ShowDealerMessageOnPack", PhotonTargets.AllViaServer, playerName);
    }

    /// <summary>
    /// Sets the pack announcement and shows it for the duration given by
    /// ShowDealerAnnouncementFor1Sec.
    /// </summary>
    [PunRPC]
    public void ShowDealerMessageOnPack(string playerName) {
        GameManager.Instance.SetDealerAnnouncement(playerName + " packed");
        GameManager.Instance.ShowDealerAnnouncementFor1Sec();
    }

    public void ShowDealerMessageOnShowOnNetwork(string playerName) {
        photonView.RPC("ShowDealerMessageOnShow", PhotonTargets.AllViaServer, playerName);
    }

    [PunRPC]
    public void ShowDealerMessageOnShow(string playerName)
    {
        GameManager.Instance.SetDealerAnnouncement(playerName + " wants to show");
        GameManager.Instance.ShowDealerAnnouncementFor1Sec();
    }

    public void ShowDealerMessageOnSideShowOnNetwork(string playerName)
    {
        photonView.RPC("ShowDealerMessageOnSideShow", PhotonTargets.AllViaServer, playerName);
    }

    [PunRPC]
    public void ShowDealerMessageOnSideShow(string playerName) {
        GameManager.Instance.SetDealerAnnouncement(playerName + " wants to Side-Show");
        GameManager.Instance.ShowDealerAnnouncementFor1Sec();
    }

    public void ShowDealerMessageForSideShowLoserOnNetwork(string playerName)
    {
        photonView.RPC("ShowDealerMessageForSideShowLoser", PhotonTargets.AllViaServer, playerName);
    }

    /// <summary>
    /// Announces the loser picked in SideShowSequence, one second before that player is packed.
    /// </summary>
    [PunRPC]
    public void ShowDealerMessageForSideShowLoser(string playerName) {
        GameManager.Instance.SetDealerAnnouncement(playerName + " lost the Side-Show");
        GameManager.Instance.ShowDealerAnnouncementFor1Sec();
    }

	/// <summary>
	/// Adds one to the local pot counter on the receiving client only; no other client's value
	/// changes.
	/// </summary>
	[PunRPC]
	public void IncrementPotCounter() {
		GameManager.Instance.potCounter += 1;
	}


    #endregion

    #endregion
}
