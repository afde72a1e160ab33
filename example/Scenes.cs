// Builds in code what the Unity scenes "Splash" and "MainScene" held (there are no .unity files):
// the objects, their components and the references between them, with blank placeholder sprites
// named after what they stand for ("K of spades", "card back", "avatar 5").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds scenes by hand. Each builder creates its objects with new GameObject calls and assigns
/// the components' public fields directly. For buttons it records a method name in clicks instead
/// of wiring onClick; only the settings sliders get real listeners.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Ordered from lowest to highest, so a rank's position plus 2 is a card's weight: "2" at
	/// position 0 weighs 2 and "A" at position 12 weighs 14, as the deck loop below computes.
	/// </summary>
	static readonly string[] ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
	/// <summary>
	/// A suit's position is a card's card_type: 0 spades, 1 hearts, 2 diamonds, 3 clubs.
	/// </summary>
	static readonly string[] suits = { "spades", "hearts", "diamonds", "clubs" };
	/// <summary>
	/// One AudioSource is made per name, in this order, so SoundManager.sounds[i] is the source
	/// named "sound_" plus soundNames[i]. For example, sounds[0] is "sound_click" and sounds[8] is
	/// "sound_cardDeal".
	/// </summary>
	static readonly string[] soundNames = { "click", "chips", "win", "myTurn", "otherTurn", "notification", "message", "seatTaken", "cardDeal" };

	// the call that clicking each button makes, as its On Click list in the scene named it
	public static readonly Dictionary<Button, string> clicks = new Dictionary<Button, string>();

	/// <summary>
	/// Only registers the two builders; nothing is built here.
	/// </summary>
	public static void Register()
	{
		EngineLoop.RegisterScene("Splash", BuildSplash);
		EngineLoop.RegisterScene("MainScene", BuildMainScene);
	}

	/// <summary>
	/// With no parent the object stays at the scene root. When active is false the object is turned
	/// off before Add&lt;T&gt; adds its component, so under Unity's rules that component gets no
	/// Awake until the object is active in the hierarchy.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		if (!active)
			go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Gives each component its own new object, with name as the object's name; active is passed on
	/// to Make, so the component lands on an object that is already hidden.
	/// </summary>
	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

	/// <summary>
	/// Runs set on the component and hands the same component back, which lets the one-line
	/// builders below configure and return in a single expression.
	/// </summary>
	static T With<T>(T component, Action<T> set)
	{
		set(component);
		return component;
	}

	/// <summary>
	/// Each call makes a separate Sprite, so equal names do not give a shared object. Where one
	/// sprite must be shared, as with the loading circle or the card back, it is made once and
	/// reused.
	/// </summary>
	static Sprite S(string name) => new Sprite { name = name };
	/// <summary>
	/// A null click leaves the button out of clicks, as for the close buttons that Panel adds and
	/// several main menu buttons.
	/// </summary>
	static Button Btn(string name, GameObject parent, string click = null, bool active = true) => With(Add<Button>(name, parent, active), b => { if (click != null) clicks[b] = click; });
	static InputField Field(string name, GameObject parent) => Add<InputField>(name, parent);
	/// <summary>
	/// Text starts as given, empty by default; active false hides the label's own object.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "", bool active = true) => With(Add<Text>(name, parent, active), t => t.text = text);
	static Image Img(string name, GameObject parent, Sprite sprite, bool active = true) => With(Add<Image>(name, parent, active), i => i.sprite = sprite);
	static TextMesh Mesh(string name, GameObject parent, string text = "") => With(Add<TextMesh>(name, parent), t => t.text = text);
	static SpriteRenderer Renderer(string name, GameObject parent, Sprite sprite) => With(Add<SpriteRenderer>(name, parent), r => r.sprite = sprite);

	// a panel that starts closed, with a button that closes it ("close Name")
	static GameObject Panel(string name, GameObject parent)
	{
		// Only the panel object is made inactive. Its close button and anything added below it
		// later are left active, but stay unseen while the panel is off.
		GameObject panel = Make(name, parent, false);
		Btn("Close_" + name, panel);
		return panel;
	}

	/// <summary>
	/// Spreads indices 0..7 evenly over a circle, 45 degrees apart, counterclockwise from the
	/// bottom. With radius 4, i = 0 gives (0, -4, 0), i = 1 about (2.83, -2.83, 0), i = 2 gives (4,
	/// 0, 0) and i = 4 gives (0, 4, 0); i = 8 lands back on i = 0.
	/// </summary>
	static Vector3 AroundTable(int i, float radius)
	{
		double angle = Math.PI * 2 * i / 8;
		return new Vector3((float)(Math.Sin(angle) * radius), (float)(-Math.Cos(angle) * radius), 0f);
	}

	/// <summary>
	/// The controller's video and audio references point at components on its own object.
	/// </summary>
	static void BuildSplash()
	{
		GameObject splash = Make("SplashScreen");
		SplashScreenVideoController controller = splash.AddComponent<SplashScreenVideoController>();
		controller.video = splash.AddComponent<VideoPlayer>();
		controller.audioS = splash.AddComponent<AudioSource>();
	}

	static void BuildMainScene()
	{
		// clicks is static and keyed by Button objects, so without this a second build of
		// MainScene would keep the entries for the first build's buttons.
		clicks.Clear();

		// ---------- sprites ----------
		Sprite[] avatarSprites = Enumerable.Range(0, 20).Select(i => S("avatar " + i)).ToArray();
		// Sprite i is rank i % 13 of suit i / 13: i = 11 gives "K of spades" and i = 50 gives "K
		// of clubs". The deck loop below uses the same split, so a card's frontSideSpriteIndex
		// picks its own face.
		Sprite[] cardSprites = Enumerable.Range(0, 52).Select(i => S(ranks[i % 13] + " of " + suits[i / 13])).ToArray();
		Sprite cardBack = S("card back");

		// ---------- managers (created first: their Awake/Start run before the login screen's) ----------
		Make("FirebaseManager").AddComponent<FirebaseManager>();
		GameObject dataManagerGo = Make("DataManager");
		// UserData sits on the DataManager object and is handed to DataManager.ud.
		dataManagerGo.AddComponent<DataManager>().ud = dataManagerGo.AddComponent<UserData>();
		Make("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Make("IAPManager").AddComponent<IAPManager>();

		SoundManager soundManager = Make("SoundManager").AddComponent<SoundManager>();
		// bgMusic, splashAudio and each sound are child objects of the SoundManager, each with its
		// own AudioSource.
		soundManager.bgMusic = Add<AudioSource>("bgMusic", soundManager.gameObject);
		soundManager.splashAudio = Add<AudioSource>("splashAudio", soundManager.gameObject);
		soundManager.sounds = new AudioSource[soundNames.Length];
		for (int i = 0; i < soundNames.Length; i++)
			soundManager.sounds[i] = Add<AudioSource>("sound_" + soundNames[i], soundManager.gameObject);

		StaticObjects staticObjects = Make("StaticObjects").AddComponent<StaticObjects>();
		staticObjects.avatarIcons = avatarSprites;
		// Chat icons are an empty array, not null.
		staticObjects.chatIcons = new Sprite[0];

		SpritesManager spritesManager = Make("SpritesManager").AddComponent<SpritesManager>();
		spritesManager.allCardsFrontSides = cardSprites;
		spritesManager.cardBackSide = cardBack;
		spritesManager.sprite_blindButton = S("blind button");
		spritesManager.sprite_chaalButton = S("chaal button");
		spritesManager.avatars = avatarSprites;

		UIManager uiManager = Make("UIManager").AddComponent<UIManager>();
		// HomeView and chatView start hidden.
		uiManager.HomeView = Add<HomeView>("HomeView", uiManager.gameObject, false);
		uiManager.chatView = Make("chatView", uiManager.gameObject, false);

		// ---------- loading screen ----------
		GameObject loadingGo = uiManager.LoadingScreen = Make("LoadingScreen", null, false);
		LoadingScreen loading = loadingGo.AddComponent<LoadingScreen>();
		Sprite loadingCircle = S("loading circle");
		// The three circles all use the one loadingCircle sprite.
		loading.circle1 = Img("circle1", loadingGo, loadingCircle).gameObject;
		loading.circle2 = Img("circle2", loadingGo, loadingCircle).gameObject;
		loading.circle3 = Img("circle3", loadingGo, loadingCircle).gameObject;

		// ---------- login screen ----------
		GameObject loginGo = Make("LoginScreen");
		UserLogin login = loginGo.AddComponent<UserLogin>();
		login.loadingScreen = loadingGo;

		GameObject signIn = Make("SignInPanel", loginGo);
		login.inf_loginEmail = Field("inf_loginEmail", signIn);
		login.inf_loginPassword = Field("inf_loginPassword", signIn);
		Btn("SignInButton", signIn, "UserLogin.OnClick_SignIn");
		Btn("CreateAccountButton", signIn);
		Btn("ForgotPasswordButton", signIn);

		// The register panel itself is not stored on UserLogin; only its fields are.
		GameObject register = Panel("RegisterPanel", loginGo);
		login.inf_playerName = Field("inf_playerName", register);
		login.inf_email = Field("inf_email", register);
		login.inf_password = Field("inf_password", register);
		login.inf_phoneNumber = Field("inf_phoneNumber", register);
		Btn("SendOTPButton", register, "UserLogin.OnClick_SendOTP");
		login.inf_otp = Field("inf_otp", register);
		Btn("VerifyOTPButton", register, "UserLogin.OnClick_VerifyOTP");
		login.txt_otpScreen = Label("txt_otpScreen", register);

		// ForgotPasswordOTPPanel and LoginFailed come from Panel, so both start hidden and have a
		// close button.
		GameObject forgot = login.ForgotPasswordOTPPanel = Panel("ForgotPasswordOTPPanel", loginGo);
		login.inf_forgotPhoneNumber = Field("inf_forgotPhoneNumber", forgot);
		Btn("ForgotSendOTPButton", forgot, "UserLogin.OnClick_ForgotPasswordSendOTP");
		login.inf_forgotOtp = Field("inf_forgotOtp", forgot);
		Btn("ForgotVerifyOTPButton", forgot, "UserLogin.OnClick_ForgotPasswordVerifyOTP");
		// Starts hidden; UserLogin.InvalidOTP_ForgetPassword turns it on and fills it.
		login.invalid_forgetpassword_otp = Label("invalid_forgetpassword_otp", forgot, "", false);

		// Made with Make rather than Panel, so it starts hidden but has no close button;
		// UserLogin.OnLoginComplete hides it again.
		GameObject newPassword = login.NewPasswordPanel = Make("NewPasswordPanel", loginGo, false);
		login.inf_newPassword = Field("inf_newPassword", newPassword);
		// Kept on UserLogin so that OnClick_UpdatePassword can turn it off.
		login.btn_updateNewPassword = Btn("btn_updateNewPassword", newPassword, "UserLogin.OnClick_UpdatePassword");

		GameObject loginFailed = login.LoginFailed = Panel("LoginFailed", loginGo);
		login.txt_LoginfailReason = Label("txt_LoginfailReason", loginFailed);

		// ---------- main menu ----------
		GameObject canvas = Make("MainMenuCanvas", null, false);
		MainMenu mainMenu = canvas.AddComponent<MainMenu>();
		uiManager.MainMenuCanvas = canvas;

		GameObject topPanel = mainMenu.topPanel = Make("topPanel", canvas);
		mainMenu.img_AvatarIcon = Img("img_AvatarIcon", topPanel, avatarSprites[0]);
		mainMenu.txt_playerName = Label("txt_playerName", topPanel);
		mainMenu.txt_blueChips = Label("txt_blueChips", topPanel, "0");
		mainMenu.txt_level = Label("txt_level", topPanel);

		GameObject menuView = uiManager.MainMenuView = Make("MainMenuView", canvas);
		// Each rotate transform is an empty child object of its menu button, not the button
		// itself.
		mainMenu.public_rotate = Make("public_rotate", Btn("PublicTablesButton", menuView).gameObject).transform;
		mainMenu.private_rotate = Make("private_rotate", Btn("PrivateTablesButton", menuView).gameObject).transform;
		mainMenu.tournament_rotate = Make("tournament_rotate", Btn("TournamentsButton", menuView).gameObject).transform;
		foreach (string name in new[] { "DailySpinButton", "ShopButton", "AvatarButton", "SettingsButton" })
			Btn(name, menuView);
		Btn("QuitButton", menuView, "MainMenu.OnClick_QuitButton");

		// shop
		GameObject shop = Panel("Shop", canvas);
		// Click names take the form "Class.Method". For indexed buttons they are followed by a
		// space and the integer argument, here the product index 0 or 1.
		Btn("BuyChips_0", shop, "IAPManager.BuyConsumable 0");
		Btn("BuyChips_1", shop, "IAPManager.BuyConsumable 1");

		// public tables
		GameObject publicGo = Panel("PublicTablesScreen", canvas);
		PublicTablesScreen publicTables = publicGo.AddComponent<PublicTablesScreen>();
		uiManager.publicTableScreen = publicTables;
		publicTables.publicCoin_rotate = Make("publicCoin_rotate", publicGo).transform;
		GameObject sliderContent = Make("sliderContent", publicGo);
		publicTables.sliderContent = (RectTransform)sliderContent.transform;
		// The number of room buttons follows roomBootValues as the new PublicTablesScreen holds
		// it, so that array must already be set when AddComponent returns. With boot values 100
		// and 500, room 0 is labelled "Boot 100" with click argument 0, and room 1 "Boot 500" with
		// argument 1.
		publicTables.sliderElements = new GameObject[publicTables.roomBootValues.Length];
		for (int i = 0; i < publicTables.roomBootValues.Length; i++) {
			GameObject room = Btn("PublicRoom_" + i, sliderContent, "PublicTablesScreen.OnClickPublicRoomButton " + i).gameObject;
			Label("bootValue", room, "Boot " + publicTables.roomBootValues[i]);
			publicTables.sliderElements[i] = room;
		}
		// shopView is the Shop panel built above.
		publicTables.shopView = shop;

		// private tables
		GameObject privateGo = Panel("PrivateTableScreen", canvas);
		PrivateTableScreen privateTables = privateGo.AddComponent<PrivateTableScreen>();
		privateTables.Coin_rotate = Make("Coin_rotate", privateGo).transform;
		privateTables.agentsContainer = Make("agentsContainer", privateGo);
		GameObject agentContent = Make("agentContentParent", privateTables.agentsContainer);
		// The agent list lives under the private table screen but is referenced from MainMenu,
		// through agentContentParent and the five agentObjects.
		mainMenu.agentContentParent = agentContent.transform;
		mainMenu.agentObjects = new GameObject[5];
		Sprite agentIcon = S("agent icon");
		for (int i = 0; i < 5; i++) {
			// Agent buttons start hidden; each one's click passes its index 0..4.
			GameObject agent = Btn("Agent_" + i, agentContent, "PrivateTableScreen.OnClickAgentButton " + i, false).gameObject;
			Img("agentIcon", agent, agentIcon);
			GameObject dataFields = Make("dataFields", agent);
			Label("txt_agentName", dataFields);
			Label("txt_redChipsLabel", dataFields, "Red Chips :");
			Label("txt_agentRedChips", dataFields);
			mainMenu.agentObjects[i] = agent;
		}
		// The container of six agent tables starts hidden, and so does each table button;
		// txt_agentTablesBootValue[i] is the label inside agentsTables[i].
		privateTables.Tables_agentsContainer = Make("Tables_agentsContainer", privateGo, false);
		privateTables.agentsTables = new GameObject[6];
		privateTables.txt_agentTablesBootValue = new Text[6];
		for (int i = 0; i < 6; i++) {
			privateTables.agentsTables[i] = Btn("AgentTable_" + i, privateTables.Tables_agentsContainer, "PrivateTableScreen.OnClickPrivateTable " + i, false).gameObject;
			privateTables.txt_agentTablesBootValue[i] = Label("txt_agentTablesBootValue", privateTables.agentsTables[i]);
		}

		// tournaments
		GameObject tournamentGo = Panel("TournamentScreen", canvas);
		TournamentScreen tournaments = tournamentGo.AddComponent<TournamentScreen>();
		// The no-tournaments text starts shown while the three tournament buttons start hidden;
		// tournamentNames[i] is the label inside tournamentsButtons[i].
		tournaments.noTournamentsText = Label("noTournamentsText", tournamentGo, "No tournaments right now").gameObject;
		tournaments.tournamentsButtons = new GameObject[3];
		tournaments.tournamentNames = new Text[3];
		for (int i = 0; i < 3; i++) {
			GameObject button = Btn("Tournament_" + i, tournamentGo, "TournamentScreen.OnClickTournamentButton " + i, false).gameObject;
			tournaments.tournamentNames[i] = Label("tournamentName_" + i, button);
			tournaments.tournamentsButtons[i] = button;
		}
		GameObject registerTournament = tournaments.RegisterTournamentScreen = Panel("RegisterTournamentScreen", tournamentGo);
		tournaments.txt_tournamentName = Label("txt_tournamentName", registerTournament);
		tournaments.txt_numOfRegisteredPlayersInTournament = Label("txt_numOfRegisteredPlayersInTournament", registerTournament);
		tournaments.txt_tournamentWinPrize = Label("txt_tournamentWinPrize", registerTournament);
		tournaments.txt_startTime = Label("txt_startTime", registerTournament);
		tournaments.RegisterButton = Btn("RegisterButton", registerTournament, "TournamentScreen.OnClick_RegisterInTournament").gameObject;
		// Starts hidden, beside a RegisterButton that starts active.
		tournaments.txt_alreadyRegistered = Label("txt_alreadyRegistered", registerTournament, "Already registered", false);

		// settings
		GameObject settingsGo = Panel("SettingsScreen", canvas);
		SettingsScreen settings = settingsGo.AddComponent<SettingsScreen>();
		uiManager.settingsScreen = settings;
		settings.soundOn = S("sound on");
		settings.soundOff = S("sound off");
		settings.musicOn = S("music on");
		settings.musicOff = S("music off");
		settings.vibrationOn = S("vibration on");
		settings.vibrationOff = S("vibration off");
		settings.sound = Img("sound", settingsGo, settings.soundOn);
		settings.soundSlider = Add<Slider>("soundSlider", settingsGo);
		settings.music = Img("music", settingsGo, settings.musicOn);
		settings.musicSlider = Add<Slider>("musicSlider", settingsGo);
		settings.vibration = Img("vibration", settingsGo, settings.vibrationOn);
		settings.vibrationSlider = Add<Slider>("vibrationSlider", settingsGo);
		// The slider's new value v is ignored; each change just calls the matching toggle on
		// SettingsScreen.
		settings.soundSlider.onValueChanged.AddListener(v => settings.OnOffSound());
		settings.musicSlider.onValueChanged.AddListener(v => settings.OnOffMusic());
		settings.vibrationSlider.onValueChanged.AddListener(v => settings.OnOffVibration());

		// avatar selection
		GameObject avatarGo = Panel("AvatarSelectionScreen", canvas);
		AvatarSelectionScreen avatarSelection = avatarGo.AddComponent<AvatarSelectionScreen>();
		avatarSelection.avatarBg = new Image[avatarSprites.Length];
		// One image per avatar sprite, twenty in all. A Button is added to the same object and its
		// click passes the avatar index, so button i shows avatarSprites[i].
		for (int i = 0; i < avatarSprites.Length; i++) {
			avatarSelection.avatarBg[i] = Img("Avatar_" + i, avatarGo, avatarSprites[i]);
			clicks[avatarSelection.avatarBg[i].gameObject.AddComponent<Button>()] = "AvatarSelectionScreen.OnClickAvatarButton " + i;
		}
		Btn("SaveAvatarButton", avatarGo, "AvatarSelectionScreen.OnClickSave");
		// The selection screen holds the same Image object as the main menu's avatar icon.
		avatarSelection.mainMenuAvatar = mainMenu.img_AvatarIcon;

		// daily spin
		GameObject spinGo = Panel("SpinWheel", canvas);
		SpinWheelManager spin = spinGo.AddComponent<SpinWheelManager>();
		// A single linear curve from (0, 0) to (1, 1).
		spin.animationCurves.Add(new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
		// Twelve prize entries; 4000, 8000 and 50000 each appear twice.
		spin.prize.AddRange(new[] { 1000, 2000, 3000, 4000, 8000, 20000, 50000, 75000, 10000, 4000, 8000, 50000 });
		spin.spinner = Img("spinner", spinGo, S("spin wheel")).transform;
		spin.SpintimeleftText = Label("SpintimeleftText", spinGo);
		spin.spinButton = Btn("spinButton", spinGo, "SpinWheelManager.OnClickSpinButton");
		spin.WinPanel = Make("WinPanel", spinGo, false);
		spin.WinItemText = Label("WinItemText", spin.WinPanel);
		// The spin screen shares the main menu's chip label.
		spin.mainMenuChips = mainMenu.txt_blueChips;

		// ---------- the table ----------
		GameObject gameLogic = login.gameLogic = Make("gameLogic", null, false);

		GameObject networkGo = Make("NetworkManager", gameLogic);
		networkGo.AddComponent<NetworkManager>();
		// PhotonView sits on the same object as NetworkManager.
		networkGo.AddComponent<PhotonView>();

		GameManager gameManager = Add<GameManager>("GameManager", gameLogic);
		gameManager.turnTime = 20;
		// Three cards per hand, matching the three cardsInHand slots and three table card
		// positions made for each player below.
		gameManager.cardsToBeGiven = 3;
		PlayersManager playersManager = Add<PlayersManager>("PlayersManager", gameLogic);
		CardsManager cardsManager = Add<CardsManager>("CardsManager", gameLogic);
		SeatsManager seatsManager = Add<SeatsManager>("SeatsManager", gameLogic);
		Add<MyManager>("MyManager", gameLogic);

		// GameView holds the table's visible objects too, so they are seen only while at a table
		GameObject gameViewGo = Make("GameView", gameLogic, false);
		GameView gameView = gameViewGo.AddComponent<GameView>();
		uiManager.GameView = gameView;
		GameObject table = Make("Table", gameViewGo);

		GameObject deck = Make("Deck", table);
		gameManager.Deck = deck.transform;
		// Fifty-two cards, all children of Deck and all showing the shared card back at first.
		cardsManager.allCards = new Card[52];
		for (int i = 0; i < 52; i++) {
			GameObject cardGo = Make("Card", deck); // one name for all: `show` must not tell face-down cards apart
			cardGo.AddComponent<SpriteRenderer>().sprite = cardBack;
			Card card = cardGo.AddComponent<Card>();
			// Card i has weight i % 13 + 2 and type i / 13. For example, i = 11 has weight 13,
			// type 0 and front sprite "K of spades", while i = 25 has weight 14, type 1 and "A of
			// hearts".
			card.card_weight = i % 13 + 2;
			card.card_type = i / 13;
			card.frontSideSpriteIndex = i;
			cardsManager.allCards[i] = card;
		}

		MainPot mainPot = Add<MainPot>("MainPot", table);
		gameManager.MainPot = mainPot;
		mainPot.allPots = new SinglePot[8];
		// Eight pots, as many as there are seats, each hidden and with a TextMesh showing "0".
		for (int i = 0; i < 8; i++) {
			GameObject pot = Make("Pot_" + i, mainPot.gameObject, false);
			mainPot.allPots[i] = pot.AddComponent<SinglePot>();
			mainPot.allPots[i].textMesh_totalAmount = With(pot.AddComponent<TextMesh>(), t => t.text = "0");
		}

		GameObject dealerPanel = Make("DealerAnnouncement", table, false);
		// The dealer announcement text sits in a hidden panel; the turn timer image also starts
		// hidden, while the particle system starts active.
		gameManager.textmest_dealerAnnouncement = Mesh("textmest_dealerAnnouncement", dealerPanel);
		gameManager.image_turnTimer = Img("image_turnTimer", table, S("turn timer"), false);
		gameManager.ps_winningEffect = Add<ParticleSystem>("ps_winningEffect", table);

		GameObject seats = seatsManager.parent_allSeats = Make("Seats", table);
		seatsManager.allSeats = new Seat[8];
		seatsManager.avatars = new GameObject[8];
		playersManager.allPlayers = new Player[8];
		playersManager.jokerWeights = new int[] { 0, 0, 0 };
		Sprite chip = S("chip");
		// Seat i and Player i get the same local AroundTable position at radius 4. The seat sits
		// under Seats and the player directly under Table, and only the player starts hidden.
		for (int i = 0; i < 8; i++) {
			GameObject seatGo = Make("Seat " + i, seats);
			seatGo.transform.localPosition = AroundTable(i, 4f);
			// The seat's click passes its index 0..7.
			clicks[seatGo.AddComponent<Button>()] = "SeatsManager.OnSeatClicked " + i;
			seatsManager.allSeats[i] = seatGo.AddComponent<Seat>();
			seatsManager.allSeats[i].seatIndex = i;

			GameObject playerGo = Make("Player " + i, table, false);
			playerGo.transform.localPosition = AroundTable(i, 4f);
			Player player = playerGo.AddComponent<Player>();
			player.index = i;
			player.cardsInHand = new Card[3];

			Info info = player.info = Add<Info>("info", playerGo);
			info.textMesh_playerName = Mesh("textMesh_playerName", info.gameObject);
			info.textMesh_playerChips = Mesh("textMesh_playerChips", info.gameObject);
			info.textMesh_blindStatus = Mesh("textMesh_blindStatus", info.gameObject);
			info.textMesh_previousMove = Mesh("textMesh_previousMove", info.gameObject, "-");
			info.sprite_Avatar = Renderer("sprite_Avatar", info.gameObject, avatarSprites[0]);
			// SeatsManager.avatars[i] is Player i's avatar sprite object, and the player's
			// avatarPos is that object's transform.
			seatsManager.avatars[i] = info.sprite_Avatar.gameObject;
			player.avatarPos = info.sprite_Avatar.transform;

			player.transform_cardPositionsOnTable = new Transform[3];
			for (int k = 0; k < 3; k++) {
				player.transform_cardPositionsOnTable[k] = Make("cardPosition_" + k, playerGo).transform;
				// Card slots sit at x = -0.4, 0 and 0.4, one unit above the player.
				player.transform_cardPositionsOnTable[k].localPosition = new Vector3(k * 0.4f - 0.4f, 1f, 0f);
			}

			// Two chip renderers per player, both using the shared chip sprite.
			player.tableChips = Add<TableChips>("tableChips", playerGo);
			player.tableChips.spriteRenderer_allTableChips = new SpriteRenderer[2];
			for (int k = 0; k < 2; k++)
				player.tableChips.spriteRenderer_allTableChips[k] = Renderer("chip_" + k, player.tableChips.gameObject, chip);

			player.transform_sidePot = Make("transform_sidePot", playerGo).transform;
			// The side pot point sits above the card slots, at y = 1.6.
			player.transform_sidePot.localPosition = new Vector3(0f, 1.6f, 0f);
			playersManager.allPlayers[i] = player;
		}

		// controls
		GameObject controlsGo = Make("GameControlsView", gameViewGo, false);
		GameControlsView controls = controlsGo.AddComponent<GameControlsView>();
		gameView.GameControlsView = controls;
		controls.Button_pack = Btn("Button_pack", controlsGo, "GameControlsView.Pack");
		controls.Button_sideShow = Btn("Button_sideShow", controlsGo, "GameControlsView.SideShow");
		controls.Button_show = Btn("Button_show", controlsGo, "GameControlsView.Show");
		controls.Text_typeOfPlay = Label("Text_typeOfPlay", controlsGo, "Blind");
		controls.Button_minusPlayAmount = Btn("Button_minusPlayAmount", controlsGo, "GameControlsView.MinusMoveAmount");
		controls.Text_playAmount = Label("Text_playAmount", controlsGo, "0");
		controls.Button_plusPlayAmount = Btn("Button_plusPlayAmount", controlsGo, "GameControlsView.PlusMoveAmount");
		controls.Button_makePlay = Btn("Button_makePlay", controlsGo, "GameControlsView.MakeMove");
		// The make-play button also gets an Image with the blind button sprite, matching the
		// "Blind" label above.
		controls.Button_makePlay.gameObject.AddComponent<Image>().sprite = spritesManager.sprite_blindButton;

		gameView.text_playingChips = Label("text_playingChips", gameViewGo, "0");

		GameObject myCards = gameView.go_myDisplayCards = Make("go_myDisplayCards", gameViewGo, false);
		gameView.myDisplayCards = new Image[3];
		gameView.displayCardPositions = new RectTransform[3];
		for (int k = 0; k < 3; k++) {
			gameView.displayCardPositions[k] = (RectTransform)Make("displayCardPosition_" + k, myCards).transform;
			// Slots sit at x = -120, 0 and 120. Each card image is a sibling of its slot and
			// copies the slot's position only once, here, so moving a slot later does not move the
			// image.
			gameView.displayCardPositions[k].localPosition = new Vector3(k * 120f - 120f, 0f, 0f);
			gameView.myDisplayCards[k] = Img("myDisplayCard_" + k, myCards, cardBack);
			gameView.myDisplayCards[k].transform.localPosition = gameView.displayCardPositions[k].localPosition;
		}
		// The see-cards button sits inside go_myDisplayCards, so it is hidden along with the
		// cards.
		gameView.button_SeeCards = Btn("button_SeeCards", myCards, "GameView.SeeCards");

		gameView.go_waitingPanel = Make("go_waitingPanel", gameViewGo, false);
		gameView.text_waitingPaneltext = Label("text_waitingPaneltext", gameView.go_waitingPanel, "Waiting for players...");

		// The menu button is not stored, only its click is recorded; menuPanel starts hidden and
		// holds the leave button.
		Btn("MenuButton", gameViewGo, "GameView.OnClick_MenuButton");
		gameView.menuPanel = Make("menuPanel", gameViewGo, false);
		Btn("LeaveButton", gameView.menuPanel, "GameView.LeaveRoom");
	}
}
