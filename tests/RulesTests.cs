// The rules under the table jobs: hand weights, side show, turn order, all-in side pots, payouts, the private
// table's pot record, and another player's disconnect or a master switch (job 20) reached through NetworkManager's own calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static GameManager GM => GameManager.Instance;
	static PlayersManager PM => PlayersManager.Instance;
	static NetworkManager NM => NetworkManager.Instance;

	// "As Th 2c": the cards of that weight (T = 10) and suit (s, h, d, c as card_type 0..3), given to the player.
	static void Deal(int player, string hand)
	{
		// Weight is the index in "23456789TJQKA" plus 2, so 2 is 2, T is 10 and A is 14. The suit
		// is the index in "shdc". First throws if no card matches.
		Card[] c = hand.Split(' ').Select(n => CardsManager.Instance.allCards.First(card => card.card_weight == "23456789TJQKA".IndexOf(n[0]) + 2 && card.card_type == "shdc".IndexOf(n[1]))).ToArray();
		PM.AssingnCardsToPlayer(player, c[0], c[1], c[2]);
	}

	/// <summary>
	/// Overwrites seat 0's cards each time it is called.
	/// </summary>
	static float W(string hand)
	{
		Deal(0, hand);
		PM.SetWeightInHand(0);
		return PM.allPlayers[0].weightInHand;
	}

	static void Descending(params string[] hands)
	{
		for (int i = 0; i + 1 < hands.Length; i++)
			Assert.True(W(hands[i]) > W(hands[i + 1]), hands[i] + " above " + hands[i + 1]);
	}

	static void SignedIn()
	{
		Game.Start();
		Game.Register("Asha", "asha@example.com", "secret1", "+911234");
	}

	[Fact]
	public void HandsRankByClassThenByCards()
	{
		SignedIn();
		// trio > pure sequence > sequence > colour > pair > high card, the lowest of each class above the highest of the next
		Descending("2s 2h 2d", "Qs Ks As", "2h 3h 4h", "Qh Kd Ac", "2d 3s 4c", "Ah Kh Jh", "2c 3c 5c", "As Ah Kd", "2s 2h 3d", "As Kh Jd");
		// A-2-3 ranks below A-K-Q but above K-Q-J, mixed and in one suit.
		Descending("Qs Kh Ad", "2s 3h Ad", "Js Qh Kd");
		Descending("Qc Kc Ac", "2c 3c Ac", "Jc Qc Kc");
		// pairs by the pair, then the kicker
		Descending("6s 6h 2d", "5s 5h Ad", "5d 5c Ks", "5s 5h 3d");
		// high cards one by one from the top
		Descending("As Th 2d", "As 9h 8d", "As 9d 3c", "Ks Qh 9d");
	}

	[Fact]
	public void JokersCompleteATrioASequenceAColourAndAPair()
	{
		SignedIn();
		// the twos are jokers: each hand weighs as the best hand it can stand for
		PM.jokerWeights = new[] { 2, 0, 0 };
		Assert.Equal(W("9s 9h 9d"), W("2s 9h 9d"));
		// Two jokers with a seven weigh as a trio of sevens.
		Assert.Equal(W("7s 7h 7d"), W("2s 2h 7d"));
		Assert.Equal(W("5h 6h 7h"), W("2s 5h 6h"));
		Assert.Equal(W("5s 6h 7d"), W("2c 5h 6d"));
		Assert.Equal(W("5h 9h Ah"), W("2s 5h 9h"));
		Assert.Equal(W("5s 9h 9d"), W("2s 5h 9d"));
		// a joker (the sevens) between the lowest card and an ace completes A-2-3, in mixed suits and in one suit
		PM.jokerWeights = new[] { 7, 0, 0 };
		Assert.Equal(W("2s 3h Ad"), W("2h 7s Ad"));
		Assert.Equal(W("2s 3h Ad"), W("3h 7s Ad"));
		Assert.Equal(W("2h 3h Ah"), W("3h 7h Ah"));
	}

	[Fact]
	public void SideShowIsLostByTheLowerHandOrATiedRequester()
	{
		TableTests.AtTable();
		foreach (int i in new[] { 0, 5 })
			PM.SetBlindStatusOfPlayer(i, false);
		Deal(2, "9s 9h 3d");
		Deal(5, "Ks Qh 8d");
		Deal(0, "Ks Qh 8d");
		// against the seen player before me (seat 1 is empty): the lower hand loses, a tie loses for the one who asks
		Assert.Equal(0, PM.GetSideShowLoserIndex(2));
		Deal(0, "Ts Th 4c");
		Assert.Equal(2, PM.GetSideShowLoserIndex(2));
		Deal(0, "9d 9c 3h");
		Assert.Equal(2, PM.GetSideShowLoserIndex(2));
		// a blind, packed or all-in player before me is passed over, round the table to seat 5
		PM.SetBlindStatusOfPlayer(0, true);
		Assert.Equal(5, PM.GetSideShowLoserIndex(2));
		PM.SetBlindStatusOfPlayer(0, false);
		PM.PackPlayer(0);
		Assert.Equal(5, PM.GetSideShowLoserIndex(2));
		PM.SetPackStatusOfPlayer(0, false);
		PM.SetAllInStatusOfPlayer(0, true);
		Assert.Equal(5, PM.GetSideShowLoserIndex(2));
		PM.SetAllInStatusOfPlayer(0, false);

		// asked from the button, once all have seen their cards for three rounds: the loser is packed
		Deal(0, "Ks Qh 8d");
		// The side show button needs three rounds in which every player has seen their cards.
		GM.roundsWithAllPlayerSeenCards = 3;
		Game.Do("GameView.SeeCards");
		Assert.True(UIManager.Instance.GameView.GameControlsView.Button_sideShow.interactable);
		float chips = MyManager.Instance.playingChips;
		Game.Do("GameControlsView.SideShow");
		Game.Frames(3f);
		Assert.True(PM.IsPlayerPacked(0));
		Assert.False(PM.IsPlayerPacked(2));
		// Asking for the side show costs the chaal of 200.
		Assert.Equal(chips - 200, MyManager.Instance.playingChips);
	}

	[Fact]
	public void TurnsSkipPackedAndAllInPlayersAndTheFirstTurnMovesOnEachRound()
	{
		TableTests.AtTable();
		// seats 0, 2 (me) and 5; the first round starts at the first seat after 0 that plays
		Assert.Equal(2, GM.startingTurnIndex);
		PM.PackPlayer(5);
		GM.ChangeTurn();
		Assert.Equal(0, GM.currentTurnIndex);
		PM.SetPackStatusOfPlayer(5, false);
		PM.SetAllInStatusOfPlayer(2, true);
		GM.ChangeTurn();
		Assert.Equal(5, GM.currentTurnIndex);
		PM.SetAllInStatusOfPlayer(2, false);

		// the bots pack and I win; each next round starts at the next seat that plays
		foreach (int next in new[] { 5, 0, 2 }) {
			NM.RequestMasterClientToPackOnNetwork(0);
			NM.RequestMasterClientToPackOnNetwork(5);
			// Waits for the round to end, then for the next round's first turn.
			TableTests.Until(() => !GM.isRoundStarted);
			TableTests.Until(() => GM.isTurnStarted);
			Assert.Equal(next, GM.startingTurnIndex);
			Assert.Equal(next, GM.currentTurnIndex);
		}
	}

	[Fact]
	public void AllInMovesOpenSidePots()
	{
		TableTests.AtTable();
		foreach (int i in new[] { 0, 5 })
			PM.SetBlindStatusOfPlayer(i, false);
		// chaal 200; short of it by more than it plays: all into the current pot, which goes to that player
		Move(0, 50);
		// Boots of 3 x 100 plus bot 0's 50 make 350.
		Assert.Equal(new[] { 350f, 0f }, Pots(2));
		Assert.Equal(1, GM.currentPotIndex);
		Assert.True(GM.MainPot.allPots[1].gameObject.activeSelf);
		Assert.True(PM.IsPlayerAllIn(0));
		Assert.Equal(0, PM.allPlayers[0].potIndexAtAllIn);
		PM.SetAllInStatusOfPlayer(0, false);
		// short by less than it plays: the shortfall goes on into the next pot
		Move(5, 150);
		// Bot 5 plays 150 against the chaal of 200: 100 into pot 1 and the 50 shortfall into pot
		// 2.
		Assert.Equal(new[] { 350f, 100f, 50f }, Pots(3));
		Assert.Equal(2, GM.currentPotIndex);
		Assert.Equal(1, PM.allPlayers[5].potIndexAtAllIn);
		PM.SetAllInStatusOfPlayer(5, false);
		// covering the chaal
		Move(2, 200);
		// My 200 goes into pot 2, 50 + 200 = 250, and pot 3 opens.
		Assert.Equal(new[] { 350f, 100f, 250f, 0f }, Pots(4));
		Assert.Equal(3, GM.currentPotIndex);
		Assert.True(GM.MainPot.allPots[3].gameObject.activeSelf);
		// 300000 less the 100 boot and the 200 chaal.
		Assert.Equal(299700f, MyManager.Instance.playingChips);
	}

	static void Move(int player, float chips)
	{
		NM.MakeMoveOnNetwork(player, chips, false, true, false);
		Game.Frames(0.2f);
	}

	static float[] Pots(int n) => GM.MainPot.allPots.Take(n).Select(p => p.totalAmount).ToArray();

	[Fact]
	public void EachPotGoesToTheBestHandWithAClaimOnIt()
	{
		TableTests.AtTable();
		Deal(0, "7s 7h 7d");
		Deal(2, "Qs Qh 4d");
		Deal(5, "Ks Jh 9d");
		foreach (int i in new[] { 0, 5 })
			PM.SetBlindStatusOfPlayer(i, false);
		// Bot 0 goes all in with 50, and bot 5 pays the chaal of 200 without going all in.
		NM.MakeMoveOnNetwork(0, 50, false, true, false);
		NM.MakeMoveOnNetwork(5, 200, false, false, false);
		Game.Frames(0.2f);
		// pot 0 (boots and bot 0's all-in) is claimed by all, pot 1 not by bot 0
		float bot0 = PM.allPlayers[0].botChips, bot5 = PM.allPlayers[5].botChips, mine = MyManager.Instance.playingChips;

		// two of us left who can still play: I see my cards and ask for the show, paying the chaal
		Game.Do("GameView.SeeCards");
		Assert.True(UIManager.Instance.GameView.GameControlsView.Button_show.gameObject.activeSelf);
		Game.Do("GameControlsView.Show");
		Assert.Equal(PM.allPlayers[0].info.GetPlayerName() + " Won", GM.textmest_dealerAnnouncement.text);
		Game.Frames(4f);
		// Bot 0's trio takes pot 0 (350).
		Assert.Equal(bot0 + 350, PM.allPlayers[0].botChips);
		// My pair of queens beats bot 5's king high for pot 1: its 200 plus my 200.
		Assert.Equal(mine - 200 + 400, MyManager.Instance.playingChips);
		Assert.Equal(bot5, PM.allPlayers[5].botChips);
		// The stored chips grow by the net 200.
		Assert.Equal((mine + 200).ToString(), TableTests.Db("users/<uid>/bluechips"));
	}

	[Fact]
	public void PrivateTableStartsAtThreeSeatsAndRecordsEachPotWithFivePercentKept()
	{
		SignedIn();
		TableTests.Set("users/<uid>/agents/ag1", new Dictionary<string, object> { { "agentname", "Raj" }, { "redchips", "1000" } });
		TableTests.Set("agents/ag1/tables", new List<object> { 100 });
		Game.Start(Game.Data);
		Game.Frames(2f);
		Game.Do("open PrivateTableScreen", "PrivateTableScreen.OnClickAgentButton 0", "PrivateTableScreen.OnClickPrivateTable 0", "SeatsManager.OnSeatClicked 2");
		Game.Frames(6f);
		Assert.Equal(1, SeatsManager.Instance.GetNumberOfSeatsTaken());
		NM.FillBotSeatOnNetwork(0);
		// Two seats taken are not enough. The third starts the round.
		Assert.False(GM.isRoundStarted);
		NM.FillBotSeatOnNetwork(5);
		Assert.True(GM.isRoundStarted);
		TableTests.Until(() => TableTests.MyTurn);
		// Joining the 100 boot table took 100 of the agent's 1000 red chips.
		Assert.Equal("900", TableTests.Db("users/<uid>/agents/ag1/redchips"));

		NM.RequestMasterClientToPackOnNetwork(0);
		NM.RequestMasterClientToPackOnNetwork(5);
		Game.Frames(4f);
		string room = PhotonNetwork.room.Name;
		// Pot 1 holds three boots of 100.
		Assert.Equal(300L, TableTests.Db("privatetables/ag1/" + room + "/1"));
		Assert.IsType<long>(TableTests.Db("privatetables/ag1/" + room + "/matchtimestamp"));
		// 900 + 300 - 5% of 300 (15) = 1185.
		Assert.Equal("1185", TableTests.Db("users/<uid>/agents/ag1/redchips"));
		Assert.Equal(2, GM.potCounter);
	}

	static void Disconnect(int seat)
	{
		PhotonPlayer other = new PhotonPlayer(2);
		// NetworkManager learns which seat left only from the seatIndex property.
		other.CustomProperties["seatIndex"] = seat;
		NM.OnPhotonPlayerDisconnected(other);
		Game.Frames(0.2f);
	}

	[Fact]
	public void ADisconnectedPlayerIsUnseatedAndPacked()
	{
		TableTests.AtTable();
		Disconnect(5);
		Assert.False(SeatsManager.Instance.IsSeatTaken(5));
		Assert.True(SeatsManager.Instance.allSeats[5].gameObject.activeSelf);
		Assert.False(PM.allPlayers[5].gameObject.activeSelf);
		Assert.True(PM.IsPlayerPacked(5));
		Assert.True(GM.isTurnStarted);

		// the other one leaves too: I am the last one left and take the pot
		float chips = MyManager.Instance.playingChips + TableTests.Pots;
		Disconnect(0);
		Game.Frames(4f);
		Assert.Equal(chips, MyManager.Instance.playingChips);
		Assert.Equal(PM.allPlayers[2].info.GetPlayerName() + " Won", GM.textmest_dealerAnnouncement.text);
	}

	[Fact]
	public void ADisconnectLeavingOnePlayerInMakesThatPlayerTheWinner()
	{
		TableTests.AtTable();
		// I pack; seat 5 has the turn when seat 0 leaves, and is the last one in
		Game.Do("GameControlsView.Pack");
		Assert.Equal(5, GM.currentTurnIndex);
		Disconnect(0);
		Assert.Equal(PM.allPlayers[5].info.GetPlayerName() + " Won", GM.textmest_dealerAnnouncement.text);
	}

	[Fact]
	public void ANewMasterClientStartsTheRoundOfTwoSeatedPlayers()
	{
		TableTests.AtPublicTable(0);
		// another player and I were seated under the old master client: this one started no bot timer
		SeatsManager.Instance.SetSeatTaken(3, 0);
		SeatsManager.Instance.SetSeatTaken(2, 0);
		MyManager.Instance.OccuptSeat(2);
		NM.OnMasterClientSwitched(PhotonNetwork.player);
		Assert.True(GM.isRoundStarted);
	}
}
