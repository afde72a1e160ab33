// Jobs 6-12 (profile, avatar, settings, daily spin, shop, tournaments, private tables) and the rules they rest on.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests
{
	// A registered user whose database entries the agents' console then edits; the next start signs in.
	static void SignedIn(Dictionary<string, object> data = null)
	{
		Game.Start();
		Game.Register("Vikram", "vikram@example.com", "secret1", "+919000");
		foreach (KeyValuePair<string, object> entry in data ?? new Dictionary<string, object>())
			TableTests.Set(entry.Key, entry.Value);
		Restart();
	}

	static void Restart()
	{
		Game.Start(Game.Data);
		// Two seconds of frames cover the automatic sign-in that a start on a folder with saved
		// credentials performs.
		Game.Frames(2f);
	}

	/// <summary>
	/// Reads the arguments as key, value pairs: Node("a", 1, "b", 2) gives {a: 1, b: 2}. A key that
	/// is not a string fails the cast, an odd count throws on the missing value, and a repeated key
	/// keeps its last value.
	/// </summary>
	static Dictionary<string, object> Node(params object[] keysAndValues)
	{
		Dictionary<string, object> node = new Dictionary<string, object>();
		for (int i = 0; i < keysAndValues.Length; i += 2)
			node[(string)keysAndValues[i]] = keysAndValues[i + 1];
		return node;
	}

	/// <summary>
	/// Agent A's tables are stored as a list, and agent B has no tables entry at all, which the
	/// private-table test relies on.
	/// </summary>
	static Dictionary<string, object> TwoAgents => Node(
		"users/<uid>/agents", Node("agentA", Node("agentname", "Raj", "redchips", "400"), "agentB", Node("agentname", "Sunil", "redchips", "9000")),
		"agents/agentA/tables", new List<object> { 100, 500 });

	/// <summary>
	/// t1 and t2 are active and t3 is not. t1 already has two registrations, and the user's own
	/// entry for t2 marks them as registered there.
	/// </summary>
	static Dictionary<string, object> Tournaments => Node("tournaments", Node(
		"t1", Node("name", "Diwali Cup", "starttimestamp", "1767225600000", "status", "open", "winamount", "50000", "bootamount", "100", "isActive", true, "registered", Node("-a", "someone", "-b", "other")),
		"t2", Node("name", "Weekend Cup", "starttimestamp", "1767312000000", "status", "open", "winamount", "20000", "bootamount", "50", "isActive", true),
		"t3", Node("name", "Old Cup", "starttimestamp", "1700000000000", "status", "closed", "winamount", "1000", "bootamount", "10", "isActive", false)),
		"users/<uid>/tournaments/t2", Node("tournamentnumber", "1", "currentround", "1", "tablenumber", "1"));

	[Fact]
	public void ProfileShowsChipsNameAvatarAndAgentsAndQuitEnds()
	{
		Dictionary<string, object> data = TwoAgents;
		// A crore is 10000000, so 25000000 should show as 2.50 Cr.
		data["users/<uid>/bluechips"] = "25000000";
		data["users/<uid>/avatarindex"] = "3";
		data["users/<uid>/level"] = "2500";
		SignedIn(data);

		Assert.Equal("2.50 Cr", MainMenu.Instance.txt_blueChips.text);
		Assert.Equal("Vikram", MainMenu.Instance.txt_playerName.text);
		Assert.Equal("2500", MainMenu.Instance.txt_level.text);
		Assert.Equal("avatar 3", MainMenu.Instance.img_AvatarIcon.sprite.name);
		Game.Do("open PrivateTableScreen");
		// Carriage returns are stripped so the expected newline-only text matches whatever line
		// ending the screen dump uses.
		Assert.Contains("txt_agentName: Raj\ntxt_redChipsLabel: Red Chips :\ntxt_agentRedChips: 400\n[Agent_1]\nagentIcon: agent icon\ntxt_agentName: Sunil", Game.Screen.Replace("\r", ""));
		// There are only two agents, so the third agent slot stays hidden.
		Assert.False(MainMenu.Instance.agentObjects[2].activeSelf);

		Game.Do("MainMenu.OnClick_QuitButton");
		Assert.True(EngineLoop.quit);
	}

	[Fact]
	public void ChipsAbbreviateFromALakhAndACrore()
	{
		SignedIn();
		// 9999999 / 100000 = 99.99999, which rounds to 100.00 and stays in lakhs because it is
		// below a crore.
		string[,] cases = { { "100000", "1.00 L" }, { "150000", "1.50 L" }, { "9999999", "100.00 L" }, { "25000000", "2.50 Cr" } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			DataManager.Instance.ud.blueChips = cases[i, 0];
			// Closing and reopening the menu makes it redraw the chip text from the changed user
			// data.
			Game.Do("close MainMenuCanvas", "open MainMenuCanvas");
			Assert.Equal(cases[i, 1], MainMenu.Instance.txt_blueChips.text);
		}
	}

	[Fact]
	public void AvatarSavedAndShownAfterRestart()
	{
		SignedIn();
		Game.Do("open AvatarSelectionScreen", "AvatarSelectionScreen.OnClickAvatarButton 5", "AvatarSelectionScreen.OnClickSave");
		Assert.Equal("5", TableTests.Db("users/<uid>/avatarindex"));
		Assert.Equal("avatar 5", MainMenu.Instance.img_AvatarIcon.sprite.name);
		Assert.False(Game.Object("AvatarSelectionScreen").activeSelf);

		// After the restart the icon comes from the avatarindex read at sign-in, not from the
		// value the screen set earlier.
		Restart();
		Assert.Equal("avatar 5", MainMenu.Instance.img_AvatarIcon.sprite.name);
		Assert.Equal(5, MyManager.Instance.avatarIndex);
	}

	[Fact]
	public void SettingsSlidersSetVolumesAndAreRestored()
	{
		SignedIn();
		// Setting a slider's value calls onValueChanged, so the host reacts just as it would to a
		// drag.
		Game.Do("open SettingsScreen", "soundSlider = 0", "musicSlider = 0");
		Assert.Equal(0f, SoundManager.Instance.sounds[8].volume);
		Assert.Equal(0f, SoundManager.Instance.bgMusic.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		// The vibration slider was not touched, so its saved setting stays on.
		Assert.Equal(1, PlayerPrefs.GetInt("vibration"));

		Restart();
		Assert.Equal(0f, Game.Find<UnityEngine.UI.Slider>("soundSlider").value);
		Assert.Equal(0f, SoundManager.Instance.sounds[0].volume);
		Assert.Equal(0f, SoundManager.Instance.bgMusic.volume);
		Assert.Equal(1f, Game.Find<UnityEngine.UI.Slider>("vibrationSlider").value);
	}

	[Fact]
	public void DailySpinAddsPrizeAndStartsCountdown()
	{
		// tens of millions: each chip kept
		SignedIn(Node("users/<uid>/bluechips", "25000001"));
		Game.Do("open SpinWheel", "SpinWheelManager.OnClickSpinButton");
		// Sixteen seconds of frames let the wheel stop and the prize be written to the database.
		Game.Frames(16f);

		// The prize is the difference between the stored chips and the starting 25000001, and it
		// must be one of the wheel's prizes.
		int prize = int.Parse((string)TableTests.Db("users/<uid>/bluechips")) - 25000001;
		Assert.Contains(prize, SpinWheelManager.Instance.prize);
		Assert.Contains("Prize: " + prize, Game.Output);
		Assert.IsType<long>(TableTests.Db("users/<uid>/lastspintime"));
		Assert.False(SpinWheelManager.Instance.spinButton.interactable);
		Assert.StartsWith("Next Spin Available In : 23 : 59", SpinWheelManager.Instance.SpintimeleftText.text);
		// A click while the countdown runs must not pay again, so the chips stay at the first
		// prize.
		Game.Do("SpinWheelManager.OnClickSpinButton");
		Game.Frames(16f);
		Assert.Equal((25000001 + prize).ToString(), TableTests.Db("users/<uid>/bluechips"));

		Restart();
		Game.Do("open SpinWheel");
		// A day is 86400 seconds, and the lower bound leaves room for the time that passed after
		// the spin.
		Assert.InRange(DataManager.Instance.spinTimeLeft, 86000, 86400);
		Assert.False(SpinWheelManager.Instance.spinButton.interactable);
	}

	[Fact]
	public void SpinTimeLeftCountsADayFromTheLastSpin()
	{
		SignedIn();
		UserData ud = DataManager.Instance.ud;
		// With the login at 1000000000 ms and the spin 90000 s earlier, more than a day has
		// passed, so 0 is left. A spin 3600 s earlier leaves 86400 − 3600 = 82800.
		ud.lastLoginTime = "1000000000";
		ud.lastSpinTime = (1000000000 - 90000 * 1000L).ToString();
		DataManager.Instance.CalculateSpinTime();
		Assert.Equal(0, DataManager.Instance.spinTimeLeft);
		ud.lastSpinTime = (1000000000 - 3600 * 1000L).ToString();
		DataManager.Instance.CalculateSpinTime();
		Assert.Equal(82800, DataManager.Instance.spinTimeLeft);
	}

	[Fact]
	public void ShopPurchaseIsAnsweredUnpaid()
	{
		SignedIn();
		// Payments are not accepted here, so the purchase is declined and neither the database nor
		// the loaded chips change.
		Game.Do("open Shop", "IAPManager.BuyConsumable 0");
		Assert.Contains("PurchaseFailureReason: PaymentDeclined", Game.Output);
		Assert.Equal("300000", TableTests.Db("users/<uid>/bluechips"));
		Assert.Equal("300000", DataManager.Instance.ud.blueChips);
	}

	[Fact]
	public void PaidPurchasesCreditChipsAndRegisterInTournament()
	{
		SignedIn(Tournaments);
		// The setting is static, so the finally block turns it off again even when an assertion
		// fails and keeps it from reaching later tests.
		UnityPurchasing.AcceptPaymentsInTest(true);
		try
		{
			Game.Do("open Shop", "IAPManager.BuyConsumable 0", "IAPManager.BuyConsumable 1");
			// Starting from 300000, the two purchases together add 17500000.
			Assert.Equal("17800000", TableTests.Db("users/<uid>/bluechips"));

			// Button 0 is t1, the first active tournament, where this user is not yet registered.
			Game.Do("close Shop", "open TournamentScreen", "TournamentScreen.OnClickTournamentButton 0", "TournamentScreen.OnClick_RegisterInTournament");
		}
		finally
		{
			UnityPurchasing.AcceptPaymentsInTest(false);
		}
		Assert.Contains(TableTests.Uid, ((Dictionary<string, object>)TableTests.Db("tournaments/t1/registered")).Values);
		Assert.Equal("1", TableTests.Db("users/<uid>/tournaments/t1/currentround"));
		Assert.False(TournamentScreen.Instance.RegisterButton.activeSelf);
		Game.Do("close RegisterTournamentScreen", "TournamentScreen.OnClickTournamentButton 0");
		Assert.True(TournamentScreen.Instance.txt_alreadyRegistered.gameObject.activeSelf);
	}

	[Fact]
	public void TournamentsListActiveOnesWithDetails()
	{
		SignedIn(Tournaments);
		Game.Do("open TournamentScreen");
		// t3 is inactive, so only two buttons are filled and the third is hidden.
		Assert.Equal(new[] { "Diwali Cup", "Weekend Cup" }, new[] { TournamentScreen.Instance.tournamentNames[0].text, TournamentScreen.Instance.tournamentNames[1].text });
		Assert.False(TournamentScreen.Instance.tournamentsButtons[2].activeSelf);
		Assert.False(TournamentScreen.Instance.noTournamentsText.activeSelf);

		Game.Do("TournamentScreen.OnClickTournamentButton 0");
		// The count comes from the two entries under t1's registered node.
		Assert.Equal("2", TournamentScreen.Instance.txt_numOfRegisteredPlayersInTournament.text);
		Assert.Equal("50000", TournamentScreen.Instance.txt_tournamentWinPrize.text);
		// The start time is shown as the stored millisecond string.
		Assert.Equal("1767225600000", TournamentScreen.Instance.txt_startTime.text);
		Assert.True(TournamentScreen.Instance.RegisterButton.activeSelf);

		// With payments refused, registration is declined and t1 keeps its two entries.
		Game.Do("TournamentScreen.OnClick_RegisterInTournament");
		Assert.Contains("PaymentDeclined", Game.Output);
		Assert.Equal(2, ((Dictionary<string, object>)TableTests.Db("tournaments/t1/registered")).Count);

		// Button 1 is t2, which the user's own tournaments entry already lists.
		Game.Do("close RegisterTournamentScreen", "TournamentScreen.OnClickTournamentButton 1");
		Assert.False(TournamentScreen.Instance.RegisterButton.activeSelf);
		Assert.True(TournamentScreen.Instance.txt_alreadyRegistered.gameObject.activeSelf);
	}

	[Fact]
	public void SetDataFirstTimeReadsAgentsWhenPresent()
	{
		SignedIn();
		UserData ud = DataManager.Instance.ud;
		// An empty string in place of an agents node gives no agents and no exception.
		DataManager.Instance.SetDataFirstTime(Node("playername", "Vikram", "lastlogintime", 5L, "lastspintime", "0", "agents", ""));
		Assert.Empty(ud.agentIds);

		DataManager.Instance.SetDataFirstTime(Node("playername", "Vikram", "lastlogintime", 5L, "lastspintime", "0", "agents", Node("agentA", Node("agentname", "Raj", "redchips", "400"))));
		Assert.Equal(new[] { "agentA" }, ud.agentIds);
		Assert.Equal("Raj", ud.myAgentList[0].agentName);
		Assert.Equal("400", ud.myAgentList[0].redChips);
	}

	[Fact]
	public void PrivateTableJoinsBelowTheAgentsRedChips()
	{
		SignedIn(TwoAgents);
		// an agent with no tables shows none; tables kept as a map (the first one deleted) show those left
		Game.Do("open PrivateTableScreen", "PrivateTableScreen.OnClickAgentButton 1");
		Assert.DoesNotContain("NullReferenceException", Game.Output);
		Assert.Empty(PrivateTableScreen.Instance.agentTableBootValues);
		// The values are listed in key order, so the boot value in the second slot is 700.
		TableTests.Set("agents/agentB/tables", Node("1", 200, "2", 700));
		Game.Do("close PrivateTableScreen", "open PrivateTableScreen", "PrivateTableScreen.OnClickAgentButton 1");
		Assert.Equal(new List<string> { "200", "700" }, PrivateTableScreen.Instance.agentTableBootValues);
		Assert.Equal("Boot Value : 700", PrivateTableScreen.Instance.txt_agentTablesBootValue[1].text);
		Game.Do("close PrivateTableScreen");

		Game.Do("open PrivateTableScreen", "PrivateTableScreen.OnClickAgentButton 0");
		Assert.Equal(new List<string> { "100", "500" }, PrivateTableScreen.Instance.agentTableBootValues);
		Assert.Equal("Boot Value : 500", PrivateTableScreen.Instance.txt_agentTablesBootValue[1].text);

		// Table 1's boot of 500 is above Raj's 400 red chips, so nothing is joined and no room
		// exists.
		Game.Do("PrivateTableScreen.OnClickPrivateTable 1");
		Assert.False(UIManager.Instance.GameView.gameObject.activeSelf);
		Assert.Null(PhotonNetwork.room);

		// The boot of 100 is within the 400 red chips, so a private room is made and the playing
		// chips are set to the agent's 400.
		Game.Do("PrivateTableScreen.OnClickPrivateTable 0");
		Game.Frames(1f);
		Assert.True(UIManager.Instance.GameView.gameObject.activeInHierarchy);
		Assert.Equal("private", PhotonNetwork.room.CustomProperties["MatchType"]);
		Assert.Equal("agentA", PhotonNetwork.room.CustomProperties["agentId"]);
		Assert.Equal(400f, MyManager.Instance.playingChips);
		Assert.Equal("400", UIManager.Instance.GameView.text_playingChips.text);
	}
}
