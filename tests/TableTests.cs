// Jobs 13-19 at a public table, through MainScene and the engine's frames; bots and cards are random, so each test
// asserts what every round must show. Also the table helpers of RulesTests.
using System;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database;
using UnityEngine;
using Xunit;

public class TableTests
{
	static GameManager GM => GameManager.Instance;
	static PlayersManager PM => PlayersManager.Instance;
	static MyManager Me => MyManager.Instance;

	public static string Uid => UserLogin.Instance.userId;

	/// <summary>
	/// "&lt;uid&gt;" in a path stands for the signed-in user's id. The write is not awaited, so
	/// callers advance frames before the value is read back.
	/// </summary>
	public static void Set(string path, object value) => FirebaseDatabase.DefaultInstance.GetReference(path.Replace("<uid>", Uid)).SetValueAsync(value);

	public static object Db(string path) => AccountTests.Db(path.Replace("<uid>", Uid));

	// A new user (with the blue chips the database then holds), the public tables opened and the room of that boot index joined.
	public static void AtPublicTable(int room, string chips = null)
	{
		Game.Start();
		Game.Register("Asha", "asha@example.com", "secret1", "+911234");
		if (chips != null) {
			Set("users/<uid>/bluechips", chips);
			// Boot again, so the new session loads the chips written above rather than the
			// registration default.
			Game.Start(Game.Data);
			Game.Frames(2f);
		}
		Game.Do("open PublicTablesScreen", "PublicTablesScreen.OnClickPublicRoomButton " + room);
	}

	// Boot 100 (or the room given), me at seat 2 and bots seated at 0 and 5 through NetworkManager's own call (the 5 s bot
	// timer stopped), up to the first turn of the round, which is mine, so no bot has packed yet.
	public static void AtTable(int room = 3, string chips = null)
	{
		AtPublicTable(room, chips);
		Game.Do("SeatsManager.OnSeatClicked 2");
		// Stopping the coroutines halts the 5 s bot timer, so the only bots are the two seated
		// below, at 0 and 5.
		NetworkManager.Instance.StopAllCoroutines();
		NetworkManager.Instance.FillBotSeatOnNetwork(0);
		NetworkManager.Instance.FillBotSeatOnNetwork(5);
		Until(() => MyTurn);
	}

	public static void Until(Func<bool> condition, float seconds = 120f)
	{
		// The condition is checked before each 0.1 s step, so one that already holds costs no
		// frames. The budget is game time, not wall time.
		for (float t = 0; !condition(); t += 0.1f) {
			Assert.True(t < seconds, "timed out");
			Game.Frames(0.1f);
		}
	}

	/// <summary>
	/// The turn index alone is not enough; the controls must also be on screen before a move can be
	/// made.
	/// </summary>
	public static bool MyTurn => GM.isTurnStarted && GM.currentTurnIndex == Me.turnIndex && UIManager.Instance.GameView.GameControlsView.gameObject.activeInHierarchy;

	/// <summary>
	/// This sums every pot, side pots included.
	/// </summary>
	public static float Pots => GM.MainPot.allPots.Sum(p => p.totalAmount);

	static Player[] Seated => PM.allPlayers.Where(p => p.isActiveForCurrentRound).ToArray();

	static string Text(string name) => Game.Find<UnityEngine.UI.Text>(name).text;

	[Fact]
	public void PublicRoomIsJoinedWithEightFreeSeats()
	{
		AtPublicTable(7);

		Assert.Equal("10000", PhotonNetwork.room.CustomProperties["bootValue"]);
		Assert.Equal("public", PhotonNetwork.room.CustomProperties["MatchType"]);
		Assert.Equal(10000, GM.bootAmount);
		Assert.True(UIManager.Instance.GameView.gameObject.activeInHierarchy);
		Assert.False(UIManager.Instance.MainMenuCanvas.activeSelf);
		Assert.False(UIManager.Instance.LoadingScreen.activeSelf);
		Assert.Equal(0, SeatsManager.Instance.GetNumberOfSeatsTaken());
		for (int i = 0; i < 8; i++)
			Assert.Contains("[Seat " + i + "]", Game.Screen);
		Assert.Equal(300000f, Me.playingChips);
	}

	[Fact]
	public void TakingASeatWaitsFiveSecondsForTwoBotsThenDealsTheRound()
	{
		AtPublicTable(0);
		Game.Do("SeatsManager.OnSeatClicked 2");
		Assert.True(UIManager.Instance.GameView.go_waitingPanel.activeInHierarchy);
		Assert.False(SeatsManager.Instance.parent_allSeats.activeSelf);
		// Up to 4.6 s only my seat is taken; by 5.1 s the timer has seated both bots.
		Game.Frames(4.6f);
		Assert.Equal(1, SeatsManager.Instance.GetNumberOfSeatsTaken());
		Game.Frames(0.5f);
		Assert.Equal(3, SeatsManager.Instance.GetNumberOfSeatsTaken());
		Assert.Equal(2, PM.GetTotalNumberOfBots());
		Assert.True(GM.isRoundStarted);

		Until(() => GM.isTurnStarted);
		Assert.False(UIManager.Instance.GameView.go_waitingPanel.activeInHierarchy);
		Assert.Equal(3, Seated.Length);
		// Three boots of 10 at room 0 make 30.
		Assert.Equal(30f, GM.MainPot.allPots[0].totalAmount);
		// Nine distinct cards across three hands means no card was dealt twice.
		Assert.Equal(9, Seated.SelectMany(p => p.cardsInHand).Where(c => c != null).Distinct().Count());
		Assert.Equal(299990f, Me.playingChips);
		Assert.Equal("299990", Db("users/<uid>/bluechips"));
		Assert.True(GM.image_turnTimer.gameObject.activeSelf);
		float left = GM.timeRemainingForCurrentTurn;
		Game.Frames(1f);
		// The timer runs on frame time, within ±0.05 s per second.
		Assert.InRange(GM.timeRemainingForCurrentTurn, left - 1.05f, left - 0.95f);
		Assert.InRange(GM.image_turnTimer.fillAmount, 0.8f, 1f);

		// a bot's seat is a free one of the table's seats; with every seat taken there is none (-1)
		SeatsManager seats = SeatsManager.Instance;
		// On six seats with five taken, seat 5 is the only answer. Twenty draws make a random pick
		// that misses it very likely to show.
		seats.allSeats = seats.allSeats.Take(6).ToArray();
		for (int i = 0; i < 6; i++)
			seats.allSeats[i].isTaken = i < 5;
		for (int k = 0; k < 20; k++)
			Assert.Equal(5, seats.GetRandomEmptySeat());
		seats.allSeats[5].isTaken = true;
		// This runs on a task, so a search that never returns fails after 5 s instead of hanging
		// the test.
		Task<int> none = Task.Run(seats.GetRandomEmptySeat);
		Assert.True(none.Wait(5000), "the search for a free seat never ends");
		Assert.Equal(-1, none.Result);
	}

	[Fact]
	public void OnMyTurnISeeMyCardsSetTheAmountAndMakeMyMove()
	{
		// 45 chips less the boot of 10 leaves 35, which the all-in and chaal amounts below depend
		// on.
		AtTable(0, "45");
		Assert.Equal("Blind", Text("Text_typeOfPlay"));
		Assert.Equal("10", Text("Text_playAmount"));
		Game.Do("GameControlsView.PlusMoveAmount");
		Assert.Equal("20", Text("Text_playAmount"));
		Game.Do("GameControlsView.MinusMoveAmount");
		Assert.Equal("10", Text("Text_playAmount"));

		Game.Do("GameView.SeeCards");
		Game.Frames(1f);
		Card[] mine = PM.allPlayers[2].cardsInHand;
		for (int k = 0; k < 3; k++)
			Assert.Equal(SpritesManager.Instance.allCardsFrontSides[mine[k].frontSideSpriteIndex], UIManager.Instance.GameView.myDisplayCards[k].sprite);
		Assert.Equal("Chaal", Text("Text_typeOfPlay"));
		Assert.Equal("20", Text("Text_playAmount"));
		// three of us in: no show button, so no show
		Game.Do("GameControlsView.Show");
		Assert.True(MyTurn);

		// the chaal doubled is more than my 35 chips: all in
		Game.Do("GameControlsView.PlusMoveAmount");
		Assert.Equal("All-In", Text("Text_typeOfPlay"));
		// Doubling the chaal of 20 gives 40, which is more than 35, so the amount is capped at all
		// 35 chips.
		Assert.Equal("35", Text("Text_playAmount"));
		Assert.False(UIManager.Instance.GameView.GameControlsView.Button_show.interactable);
		Game.Do("GameControlsView.MinusMoveAmount");
		Assert.Equal("20", Text("Text_playAmount"));
		Assert.True(UIManager.Instance.GameView.GameControlsView.Button_show.interactable);

		float pots = Pots;
		Game.Do("GameControlsView.MakeMove");
		Assert.Equal(pots + 20, Pots);
		Assert.Equal(15f, Me.playingChips);
		Assert.Equal("15", Db("users/<uid>/bluechips"));
		Game.Frames(1f);
		Assert.Equal("15", Text("text_playingChips"));
		Assert.NotEqual(2, GM.currentTurnIndex);
	}

	[Fact]
	public void BotsPlayTheirTurnsAndMyTimedOutTurnPacksMe()
	{
		AtPublicTable(0);
		Game.Do("SeatsManager.OnSeatClicked 2");
		Until(() => MyTurn);
		// My timed-out turn must pack me between 19.5 and 20.5 s after it starts.
		Game.Frames(19.5f);
		Assert.False(PM.IsPlayerPacked(2));
		Game.Frames(1f);
		Assert.True(PM.IsPlayerPacked(2));
		Assert.Equal("Packed", PM.allPlayers[2].info.textMesh_blindStatus.text);

		// every bot turn ends within 6 s (a side show takes 2.5 s), and what the bots pay goes into the pots (and back to a bot at the end)
		float total = Seated.Where(p => p.isBot).Sum(p => p.botChips) + Pots;
		int turn = -1;
		float since = 0;
		// The counter resets whenever the turn index changes, so no single bot turn may last 6 s.
		while (!GM.textmest_dealerAnnouncement.text.EndsWith(" Won")) {
			Game.Frames(0.1f);
			since = GM.currentTurnIndex == turn ? since + 0.1f : 0;
			turn = GM.currentTurnIndex;
			Assert.True(since < 6f, "bot turn not played");
		}
		Game.Frames(4f);
		Assert.Equal(total, Seated.Where(p => p.isBot).Sum(p => p.botChips) + Pots);
		Assert.Equal(0f, Pots);
	}

	[Fact]
	public void TheBestHandWinsThePotsAndThenPlaysOnOrLeavesWithoutChips()
	{
		// 20 chips less the boot of 10 leaves exactly the blind, so my first move is all in.
		AtPublicTable(0, "20");
		Game.Do("SeatsManager.OnSeatClicked 2");
		Until(() => MyTurn);
		Assert.Equal("All-In", Text("Text_typeOfPlay"));
		Game.Do("GameControlsView.MakeMove");
		Until(() => GM.textmest_dealerAnnouncement.text.EndsWith(" Won"));

		Player[] seated = Seated;
		Player[] unpacked = seated.Where(p => !p.isPacked).ToArray();
		foreach (Player p in unpacked)
			PM.SetWeightInHand(p.index);
		// OrderBy is stable, so among equal weights the last seat in order counts as best.
		Player best = unpacked.OrderBy(p => p.weightInHand).Last();
		Assert.Equal(best.info.GetPlayerName() + " Won", GM.textmest_dealerAnnouncement.text);
		float[] chips = seated.Select(p => p.botChips).ToArray();
		float[] pots = GM.MainPot.allPots.Select(p => p.totalAmount).ToArray();
		Game.Frames(5f);
		float paid = seated.Select((p, i) => p.botChips - chips[i]).Sum() + Me.playingChips;
		Assert.Equal(pots.Sum(), paid);
		if (best.index == 2) {
			Assert.Equal(pots[0], Me.playingChips);
			Assert.Equal(Me.playingChips.ToString(), Db("users/<uid>/bluechips"));
			Until(() => GM.isTurnStarted);
			Assert.Equal(30f, GM.MainPot.allPots[0].totalAmount);
		}
		else {
			Assert.Equal("0", Db("users/<uid>/bluechips"));
			Assert.True(UIManager.Instance.MainMenuCanvas.activeSelf);
			Assert.False(UIManager.Instance.GameView.gameObject.activeSelf);
			Assert.Null(PhotonNetwork.room);
		}
	}

	[Fact]
	public void LeavingFromTheMenuFreesTheSeatAndShowsTheMainMenu()
	{
		AtPublicTable(0);
		Game.Do("SeatsManager.OnSeatClicked 2");
		Until(() => GM.isTurnStarted);
		Game.Do("GameView.OnClick_MenuButton");
		Assert.Contains("[LeaveButton]", Game.Screen);
		Game.Do("GameView.LeaveRoom");

		Assert.Null(PhotonNetwork.room);
		Assert.False(SeatsManager.Instance.IsSeatTaken(2));
		Assert.Equal(-1, Me.turnIndex);
		Assert.False(UIManager.Instance.GameView.gameObject.activeSelf);
		Assert.True(UIManager.Instance.MainMenuCanvas.activeSelf);
		// 299990 in lakhs is 2.9999, shown to two decimals as 3.00.
		Assert.Equal("3.00 L", MainMenu.Instance.txt_blueChips.text);
		Assert.Equal("299990", Db("users/<uid>/bluechips"));
	}

	[Fact]
	public void FocusBackDuringARoundGetsTheTableStateFromTheMasterClient()
	{
		AtPublicTable(0);
		Game.Do("SeatsManager.OnSeatClicked 2");
		Until(() => GM.isTurnStarted);
		Game.Do("focus false");
		// Spoil the local pot text, pots and timer so that only the state from the master client
		// can restore them.
		GM.MainPot.allPots[0].textMesh_totalAmount.text = "stale";
		GM.MainPot.ActivatePot(5);
		GM.image_turnTimer.gameObject.SetActive(false);
		Game.Do("focus true");

		Assert.Equal(Mathf.Floor(GM.MainPot.allPots[0].totalAmount).ToString(), GM.MainPot.allPots[0].textMesh_totalAmount.text);
		Assert.False(GM.MainPot.allPots[5].gameObject.activeSelf);
		Assert.True(GM.MainPot.allPots[0].gameObject.activeSelf);
		Assert.True(GM.image_turnTimer.gameObject.activeSelf);
		Assert.Equal(PM.allPlayers[GM.currentTurnIndex].avatarPos.position, GM.image_turnTimer.transform.position);
	}
}
