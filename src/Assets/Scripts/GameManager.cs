/*
 * Runs the local table's round flow: state for the round and the turn, a bot's moves, the turn
 * timer, and the payout of pots. A round starts in InitializeRound and moves through four timed
 * steps, each 2 seconds apart: set up the table, collect the boot, deal the cards, then start the
 * first turn. The master client makes the shared decisions and sends them through NetworkManager;
 * every client runs the timers and the on-screen effects. Once a result is declared, the pots are
 * paid out one at a time and the next round is queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    [Header("Game Properties")]
    public bool isPublicMatch;
    public bool isPrivateMatch;
    public bool isTournament;
    /// <summary>
    /// In a private match, this agent ID is passed to DataManager when the red-chip balance is
    /// saved.
    /// </summary>
    public string PrivateTableAgentID;
    public int agentIndex;
    public float turnTime;
    /// <summary>
    /// The other members reset these seen-cards counters each round: ChangeTurn advances them, and
    /// BotMove checks roundsWithAllPlayerSeenCards.
    /// </summary>
    public int cardsToBeGiven;
    public int bootAmount;
    public int blindValue;
    public int chaalValue;
    public int firstPlayerSeenCardsIndex;
    public bool hasAtleast1PlayerSeenCards;
    public int roundsWithAtleast1PlayerSeenCards;
    public int turnIndexAtAllPlayersSeenCards;
    public bool hasAllPlayerSeenCards;
    public int roundsWithAllPlayerSeenCards;
    public int potCounter;

    [Header("Game State")]
    public bool isRoundStarted;
    public bool isTurnStarted;
    public int currentPotIndex;
    public int startingTurnIndex;
    public int currentTurnIndex;
    public float timeRemainingForCurrentTurn;

    [Header("Game Components on table")]
    public MainPot MainPot;
    public Transform Deck;
    public Image image_turnTimer;
    public TextMesh textmest_dealerAnnouncement;
    public ParticleSystem ps_winningEffect;
    /// <summary>
    /// Starts false, so the first time the app gains focus it also counts as a return from the
    /// background.
    /// </summary>
    bool previousFocusState;

    private Coroutine coroutine_TurnTimer;
    private Coroutine coroutine_showDealerAnnouncement;
    void Awake()
    {
        Instance = this;
    }
    void OnApplicationFocus(bool hasFocus)
    {
        // Acts only when focus changes. If focus comes back during a round, it asks the master
        // client for the table's current status, so this client can catch up on anything it missed
        // while in the background.
        if (hasFocus)
        {
            if (!previousFocusState)
            {
                if (isRoundStarted)
                {
                    NetworkManager.Instance.RequestMasterClientToGetActiveStatusOfTableOnNetwork(PhotonNetwork.player.ID);
                }
                previousFocusState = hasFocus;
            }
        }
        else
        {
            if (previousFocusState)
            {
                previousFocusState = hasFocus;
            }
        }
    }
    void Update()
    {
        // The timer runs only while isTurnStarted is true. Every exit path clears that flag, so a
        // bot move or a timeout fires only once per turn.
        if (isTurnStarted)
        {
            timeRemainingForCurrentTurn -= Time.deltaTime;
            SetTurnTimerCountdownImageValue();
            if (PlayersManager.Instance.IsPlayerBot(currentTurnIndex))
            {
                // A bot acts once about 2 seconds of its turn have passed. For example, with
                // turnTime 15 the bot moves when the remaining time falls below 13.
                if (timeRemainingForCurrentTurn < turnTime - 2)
                {
                    BotMove();
                    isTurnStarted = false;
                }
            }
            if (IsTurnTimerOver())
            {
                isTurnStarted = false;
                // Only the master client packs a player whose time ran out, so the pack request is
                // sent just once.
                if (PhotonNetwork.isMasterClient)
                {
                    NetworkManager.Instance.RequestMasterClientToPackOnNetwork(currentTurnIndex);
                }
            }
        }
    }
    public void BotMove()
    {
        // ratio is a number from 0 to 99 that picks the bot's action. The bet is the blind value
        // if the bot is still blind, otherwise the chaal value.
        int ratio = Random.Range(0, 100);
        float betValue = 0;
        if (PlayersManager.Instance.IsPlayerBlind(currentTurnIndex))
        {
            betValue = blindValue;
        }
        else
        {
            betValue = chaalValue;
        }
        // Head to head: a ratio of 0–4 packs. A ratio of 5–49 calls a show, but only after three
        // rounds with all players seen. Any other ratio bets. The show and bet paths take betValue
        // from the bot's chips first and move the chips to the pot.
        if (PlayersManager.Instance.TotalUnpackedPlayers() == 2)
        {
            if (ratio < 5)
            {
                NetworkManager.Instance.ShowDealerMessageOnPackOnNetwork(PlayersManager.Instance.GetPlayer(currentTurnIndex).info.GetPlayerName());
                PlayersManager.Instance.GetPlayer(currentTurnIndex).info.SetBlindStatusText("Packed");
                NetworkManager.Instance.RequestMasterClientToPackOnNetwork(currentTurnIndex);
            }
            else if (ratio < 50 && roundsWithAllPlayerSeenCards >= 3)
            {
                PlayersManager.Instance.allPlayers[currentTurnIndex].SetBotChips(PlayersManager.Instance.allPlayers[currentTurnIndex].GetBotChips() - betValue);
                NetworkManager.Instance.DisplayTotalChipsOnTableOnNetwork(currentTurnIndex, PlayersManager.Instance.GetPlayer(currentTurnIndex).GetBotChips());
                NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(currentTurnIndex);
                NetworkManager.Instance.ShowDealerMessageOnShowOnNetwork(PlayersManager.Instance.GetPlayer(currentTurnIndex).info.GetPlayerName());
                PlayersManager.Instance.GetPlayer(currentTurnIndex).info.SetBlindStatusText("Show");
                NetworkManager.Instance.ShowOnNetwork(true);
            }
            else
            {
                PlayersManager.Instance.allPlayers[currentTurnIndex].SetBotChips(PlayersManager.Instance.allPlayers[currentTurnIndex].GetBotChips() - betValue);
                NetworkManager.Instance.DisplayTotalChipsOnTableOnNetwork(currentTurnIndex, PlayersManager.Instance.GetPlayer(currentTurnIndex).GetBotChips());
                NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(currentTurnIndex);
                NetworkManager.Instance.ShowDealerMessageOnMakeMoveOnNetwork(PlayersManager.Instance.GetPlayer(currentTurnIndex).info.GetPlayerName(), PlayersManager.Instance.IsPlayerBlind(currentTurnIndex));
                if (PlayersManager.Instance.IsPlayerBlind(currentTurnIndex))
                {
                    PlayersManager.Instance.GetPlayer(currentTurnIndex).info.SetBlindStatusText("Blind");
                }
                else
                {
                    PlayersManager.Instance.GetPlayer(currentTurnIndex).info.SetBlindStatusText("Chaal");
                }
                NetworkManager.Instance.RequestMasterClientToMakeMoveOnNetwork(currentTurnIndex, betValue, PlayersManager.Instance.IsPlayerBlind(currentTurnIndex), false);
            }
        }
        else
        {
            // With more than two players: a ratio of 0–14 packs. A ratio of 15–39 asks for a side
            // show, but only after three rounds with all players seen. Any other ratio bets.
            if (ratio < 15)
            {
                NetworkManager.Instance.ShowDealerMessageOnPackOnNetwork(PlayersManager.Instance.GetPlayer(currentTurnIndex).info.GetPlayerName());
                NetworkManager.Instance.RequestMasterClientToPackOnNetwork(currentTurnIndex);
            }
            else if (ratio < 40 && roundsWithAllPlayerSeenCards >= 3)
            {
                PlayersManager.Instance.allPlayers[currentTurnIndex].SetBotChips(PlayersManager.Instance.allPlayers[currentTurnIndex].GetBotChips() - betValue);
                NetworkManager.Instance.DisplayTotalChipsOnTableOnNetwork(currentTurnIndex, PlayersManager.Instance.GetPlayer(currentTurnIndex).GetBotChips());
                NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(currentTurnIndex);
                NetworkManager.Instance.RequestMasterClientToSideShowOnNetwork(currentTurnIndex);
            }
            else
            {
                PlayersManager.Instance.allPlayers[currentTurnIndex].SetBotChips(PlayersManager.Instance.allPlayers[currentTurnIndex].GetBotChips() - betValue);
                NetworkManager.Instance.DisplayTotalChipsOnTableOnNetwork(currentTurnIndex, PlayersManager.Instance.GetPlayer(currentTurnIndex).GetBotChips());
                NetworkManager.Instance.RequestMasterClientToMoveChipsInPotOnNetwork(currentTurnIndex);
                NetworkManager.Instance.ShowDealerMessageOnMakeMoveOnNetwork(PlayersManager.Instance.GetPlayer(currentTurnIndex).info.GetPlayerName(), PlayersManager.Instance.IsPlayerBlind(currentTurnIndex));
                NetworkManager.Instance.RequestMasterClientToMakeMoveOnNetwork(currentTurnIndex, betValue, PlayersManager.Instance.IsPlayerBlind(currentTurnIndex), false);
            }
        }
    }
    public void SetDealerAnnouncement(string message)
    {
        textmest_dealerAnnouncement.text = message;
    }
    public void ShowDealerAnnouncement()
    {
        // Shows or hides the announcement by turning the text's parent object on or off, not the
        // text itself.
        textmest_dealerAnnouncement.transform.parent.gameObject.SetActive(true);
    }
    public void HideDealerAnnouncement()
    {
        textmest_dealerAnnouncement.transform.parent.gameObject.SetActive(false);
    }
    public void InitializeRound()
    {
        ShowDealerAnnouncement();
        isRoundStarted = true;
        // Bets are based on the boot amount. For example, a boot of 10 gives a blind bet of 10 and
        // a chaal of 20.
        blindValue = bootAmount;
        chaalValue = bootAmount * 2;
        // Only the master client picks the starting seat and sends it to the others, so every
        // table starts from the same seat.
        if (PhotonNetwork.isMasterClient)
        {
            SetStartingTurnIndex();
            NetworkManager.Instance.SetStartingTurnIndexOnNetwork(startingTurnIndex);
        }
        MainPot.ResetAllPots();
        currentPotIndex = 0;
        MainPot.ActivatePot(currentPotIndex);
        // Starts the 2-second chain InitializeTable → CollectBootAmount → DistributeCards →
        // WaitAndStartRound.
        StartCoroutine(WaitAndInitializeTable());
        firstPlayerSeenCardsIndex = 0;
        turnIndexAtAllPlayersSeenCards = 0;
        roundsWithAtleast1PlayerSeenCards = 0;
        roundsWithAllPlayerSeenCards = 0;
        hasAtleast1PlayerSeenCards = false;
        hasAllPlayerSeenCards = false;
        PlayersManager.Instance.list_playerPckedFromSideShow.Clear();
        SetDealerAnnouncement("Initializing Round");
    }
    public void InitializeTable()
    {
        CardsManager.Instance.ResetCards();
        StartCoroutine(WaitAndCollectBootAmount());
        SetDealerAnnouncement("Collecting Boot Amount");
    }
    public void CollectBootAmount()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The master client alone puts the whole boot into pot 0, for example 10 × 4 active
            // players = 40. Every client then takes the boot from its players locally.
            int collectedBootAmount = bootAmount * PlayersManager.Instance.NumberOfActivePlayers();
            NetworkManager.Instance.AddInCurrentPotOnNetwork(0, collectedBootAmount);
        }
        PlayersManager.Instance.CollectBootAmountFromAllPlayers();
        UIManager.Instance.GameView.ChangePlayingChipsText(MyManager.Instance.playingChips);
        StartCoroutine(WaitAndDistributeCards());
        SetDealerAnnouncement("Distributing Cards");
    }
    public void DistributeCards()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The master client draws the cards and announces the deal. The others only wait for
            // the turn to start.
            CardsManager.Instance.DrawCardsForAllActivePlayers();
            NetworkManager.Instance.StartDistributingCardsOnNetwork();
        }
        StartCoroutine(WaitAndStartRound());
        SetDealerAnnouncement("Starting Round");
    }
    public void StartTurn()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The master client packs a seat whose player object is no longer active in the scene,
            // since that player has left.
            if (!PlayersManager.Instance.allPlayers[currentTurnIndex].gameObject.activeInHierarchy)
            {
                Debug.Log("2---------------");
                NetworkManager.Instance.RequestMasterClientToPackOnNetwork(currentTurnIndex);
            }
        }
        // If only one player is left, the local seat is set as the only unpacked player and
        // declared the winner, so no timer starts.
        if (PlayersManager.Instance.GetTotalPlayersPresent() == 1)
        {
            PlayersManager.Instance.list_allUnPackedPlayers.Clear();
            PlayersManager.Instance.list_allUnPackedPlayers.Add(PlayersManager.Instance.GetPlayer(MyManager.Instance.turnIndex));
            NetworkManager.Instance.DeclareResultOnNetwork(MyManager.Instance.turnIndex);
        }
        else
        {
            HideDealerAnnouncement();
            StartTurnTimer();
        }
    }
    public void ChangeTurn()
    {
        // Only a client whose own seat is active moves the turn on.
        if (MyManager.Instance.IsMyPlayerActive())
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (!PlayersManager.Instance.allPlayers[currentTurnIndex].gameObject.activeInHierarchy)
                {
                    Debug.Log("1---------------");
                    NetworkManager.Instance.RequestMasterClientToPackOnNetwork(currentTurnIndex);
                }
            }
            if (PlayersManager.Instance.GetTotalPlayersPresent() == 1)
            {
                PlayersManager.Instance.list_allUnPackedPlayers.Clear();
                PlayersManager.Instance.list_allUnPackedPlayers.Add(PlayersManager.Instance.GetPlayer(MyManager.Instance.turnIndex));
                NetworkManager.Instance.DeclareResultOnNetwork(MyManager.Instance.turnIndex);
            }
            else
            {
                // The next seat gets its timer first. The counters below then use the new
                // currentTurnIndex.
                SetNextTurnIndex();
                StartTurnTimer();
                // A full lap is counted each time the turn comes back to the first seat that
                // looked at its cards. On the third lap the local player, if still blind, is made
                // to see their cards, and so are all bots.
                if (hasAtleast1PlayerSeenCards && currentTurnIndex == firstPlayerSeenCardsIndex)
                {
                    roundsWithAtleast1PlayerSeenCards++;
                    if (roundsWithAtleast1PlayerSeenCards == 3)
                    {
                        SetDealerAnnouncement("All Players seen cards!");
                        ShowDealerAnnouncementFor1Sec();
                        if (PlayersManager.Instance.IsPlayerBlind(MyManager.Instance.turnIndex))
                        {
                            UIManager.Instance.GameView.SeeCards();
                            PlayersManager.Instance.SeeCardsForAllBotPlayers();
                        }
                    }
                }
                // Laps are also counted from the seat where every player had seen their cards.
                // Side shows are allowed once three of these laps are done.
                if (hasAllPlayerSeenCards && turnIndexAtAllPlayersSeenCards == currentTurnIndex)
                {
                    roundsWithAllPlayerSeenCards++;
                    if (roundsWithAllPlayerSeenCards == 3)
                    {
                        SetDealerAnnouncement("Side Show is now available!");
                        ShowDealerAnnouncementFor1Sec();
                    }
                }
                else if (PlayersManager.Instance.IsPlayerBot(currentTurnIndex) && PlayersManager.Instance.IsPlayerBlind(currentTurnIndex))
                {
                    // When a blind bot gets the turn, it asks to see its cards if ratio is 41–99,
                    // about a 59% chance.
                    int ratio = Random.Range(0, 100);
                    if (ratio > 40) //see cards
                    {
                        NetworkManager.Instance.RequestMasterClientToSeeCardsOnNetwork(currentTurnIndex);
                    }
                }
            }
        }
    }
    public void DeclareResult(int winningPlayerIndex)
    {
        SoundManager.Instance.PlaySound(2);
        SetDealerAnnouncement(PlayersManager.Instance.GetPlayer(winningPlayerIndex).info.GetPlayerName() + " Won");
        ShowDealerAnnouncement();
        // Stops the timer so Update can no longer pack or move a bot while the pots are being paid
        // out.
        isTurnStarted = false;
        UIManager.Instance.GameView.Reset();
        PlayWinningEffectOnWinner(winningPlayerIndex);
        HideTurnTimerCountdown();
        StartCoroutine(DistributePotsOverTime());
    }
    public void PlayWinningEffectOnWinner(int winningPlayerIndex)
    {
        ps_winningEffect.transform.position = PlayersManager.Instance.GetPlayer(winningPlayerIndex).avatarPos.position;
        ps_winningEffect.Play();
    }
    public void StopWinningEffect()
    {
        ps_winningEffect.Stop();
    }
    /// <summary>
    /// Moves the starting seat one place on, wrapping around 8 seats, and skips any inactive seat.
    /// For example, from 7 it goes to 0; if seat 0 is inactive, it goes to 1. The first turn is set
    /// to this seat.
    /// </summary>
    private void SetStartingTurnIndex()// Use this method just after isRoundStarted = true only - So that it is set once per round
    {
        startingTurnIndex = (startingTurnIndex + 1) % 8;
        if (startingTurnIndex >= 0)
        {
            if (!PlayersManager.Instance.IsPlayerActive(startingTurnIndex))
            {
                SetStartingTurnIndex();
            }
        }
        else
        {
            SetStartingTurnIndex();
        }
        currentTurnIndex = startingTurnIndex;
    }
    /// <summary>
    /// Skips any seat that is inactive, packed or all-in. For example, from seat 6 with seat 7
    /// packed, the turn goes to seat 0.
    /// </summary>
    private void SetNextTurnIndex()
    {
        currentTurnIndex = (currentTurnIndex + 1) % 8;
        if (!PlayersManager.Instance.IsPlayerActive(currentTurnIndex) || PlayersManager.Instance.IsPlayerPacked(currentTurnIndex) || PlayersManager.Instance.IsPlayerAllIn(currentTurnIndex))
        {
            SetNextTurnIndex();
        }
    }
    void StartTurnTimer()
    {
        ShowControlsIfMyTurn();
        timeRemainingForCurrentTurn = turnTime;
        // Places the timer ring on the current player's avatar and restarts the countdown at full
        // time.
        SetTurnTimerCountdownImageToPosition();
        isTurnStarted = true;
    }
    void ShowControlsIfMyTurn()
    {
        if (MyManager.Instance.turnIndex == currentTurnIndex)// My Turn
        {
            // A different sound plays when the turn is yours than when it belongs to someone else.
            SoundManager.Instance.PlaySound(3);
            UIManager.Instance.GameView.Show_GameControlsView();
        }
        else
        {
            SoundManager.Instance.PlaySound(4);
            UIManager.Instance.GameView.Hide_GameControlsView();
        }
    }
    public void SetTurnTimerCountdownImageToPosition()
    {
        image_turnTimer.transform.position = PlayersManager.Instance.allPlayers[currentTurnIndex].avatarPos.position;
        image_turnTimer.gameObject.SetActive(true);
    }
    private void SetTurnTimerCountdownImageValue()
    {
        // The fill goes from 1 down to 0 as the turn passes. For example, 7.5 seconds left out of
        // 15 gives a fill of 0.5.
        image_turnTimer.fillAmount = timeRemainingForCurrentTurn / turnTime;
    }
    public void HideTurnTimerCountdown()
    {
        // Empties the ring rather than hiding it. SetTurnTimerCountdownImageToPosition shows it
        // again.
        image_turnTimer.fillAmount = 0;
    }
    bool IsTurnTimerOver()
    {
        if (timeRemainingForCurrentTurn <= 0)
        {
            return true;
        }
        return false;
    }
    IEnumerator WaitAndInitializeTable()
    {
        yield return new WaitForSeconds(2f);
        InitializeTable();
    }
    IEnumerator WaitAndCollectBootAmount()
    {
        yield return new WaitForSeconds(2f);
        CollectBootAmount();
    }
    IEnumerator WaitAndDistributeCards()
    {
        yield return new WaitForSeconds(2f);
        DistributeCards();
    }
    IEnumerator WaitAndStartRound()
    {
        yield return new WaitForSeconds(2f);
        // After the final wait, only the master client reveals the dealt cards and starts the
        // first turn on the network.
        if (PhotonNetwork.isMasterClient)
        {
            NetworkManager.Instance.ActivateDisplayCardsOnNetwork();
            NetworkManager.Instance.StartTurnOnNetwork();
        }
    }
    IEnumerator DistributePotsOverTime()
    {
        yield return new WaitForSeconds(1f);

        // Each unpacked player, in list order, takes every pot from 0 up to the pot where they
        // went all-in that still holds chips. A pot is emptied after its turn, so only the first
        // player eligible for it collects it. For example, if A's limit is pot 0 and B's is pot 1,
        // A gets pot 0 and B gets only pot 1.
        for (int i = 0; i < PlayersManager.Instance.list_allUnPackedPlayers.Count; i++)
        {
            for (int j = 0; j <= PlayersManager.Instance.list_allUnPackedPlayers[i].potIndexAtAllIn; j++)
            {
                if (Instance.MainPot.allPots[j].totalAmount > 0)
                {
                    Instance.MainPot.StartGivingSidePotToPlayer(j, PlayersManager.Instance.list_allUnPackedPlayers[i].index);
                    // A human's chips are credited only on their own client. A bot's chips are
                    // updated here and the new total is broadcast.
                    if (PlayersManager.Instance.list_allUnPackedPlayers[i].index == MyManager.Instance.turnIndex)
                    {
                        if(isPrivateMatch)
                        {
                            // In a private match, the full pot is saved before it is cut to 95%.
                            // So a pot of 1000 is recorded as 1000, and the winner is credited
                            // 950.
                            FirebaseManager.Instance.SavePotAfterEveryRound(NetworkManager.Instance.agentId,PhotonNetwork.room.Name,potCounter,(int)MainPot.allPots[j].totalAmount);
                            NetworkManager.Instance.photonView.RPC("IncrementPotCounter", PhotonTargets.All);
                            MainPot.allPots[j].totalAmount*=0.95f;
                            Debug.Log("Main Pot : "+MainPot.allPots[j].totalAmount);
                        }
                        MyManager.Instance.SetPlayingChips(MyManager.Instance.playingChips + Instance.MainPot.allPots[j].totalAmount);
                        UIManager.Instance.GameView.ChangePlayingChipsText(MyManager.Instance.playingChips);
                        NetworkManager.Instance.UpdatePlayerChipsOnTableTextOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.playingChips);
                    }
                    else if (PlayersManager.Instance.IsPlayerBot(PlayersManager.Instance.list_allUnPackedPlayers[i].index))
                    {
                        PlayersManager.Instance.GetPlayer(PlayersManager.Instance.list_allUnPackedPlayers[i].index).SetBotChips(PlayersManager.Instance.GetPlayer(PlayersManager.Instance.list_allUnPackedPlayers[i].index).GetBotChips() + Instance.MainPot.allPots[j].totalAmount);
                        NetworkManager.Instance.UpdatePlayerChipsOnTableTextOnNetwork(PlayersManager.Instance.list_allUnPackedPlayers[i].index, PlayersManager.Instance.GetPlayer(PlayersManager.Instance.list_allUnPackedPlayers[i].index).GetBotChips());
                    }
                    // Waits 1 second after each paid pot so the chips can be seen moving one pot
                    // at a time.
                    yield return new WaitForSeconds(1f);
                }
                Instance.MainPot.allPots[j].totalAmount = 0;
            }
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(WaitAndCommenceNewRound());
    }
    IEnumerator WaitAndCommenceNewRound()
    {
        // The round counts as over right away, so focus changes during the 3-second pause no
        // longer ask for the table's status.
        isRoundStarted = false;
        if (MyManager.Instance.playingChips == 0)
        {
            UIManager.Instance.GameView.LeaveRoom();
        }
        yield return new WaitForSeconds(3f);
        CardsManager.Instance.ReturnCardsOfAllPlayers();
        StopWinningEffect();
        HideDealerAnnouncement();
        // If this player is alone at the table, they re-seat themselves on their own client and on
        // the network instead of starting a round.
        if (SeatsManager.Instance.GetNumberOfSeatsTaken() == 1)
        { //Table doesnt have any bot - so, no bots will be cleared
            NetworkManager.Instance.photonView.RPC("RespondToFillSeatRequest", PhotonPlayer.Find(PhotonNetwork.player.ID), MyManager.Instance.turnIndex, Instance.currentTurnIndex);
            NetworkManager.Instance.FillSeatOnNetwork(MyManager.Instance.turnIndex, MyManager.Instance.avatarIndex);
        }
        else if (PlayersManager.Instance.GetTotalNumberOfBots() > 0)
        {
            // When bots are present and more than one human is seated, the master client removes
            // the bots before starting the next round.
            if (PlayersManager.Instance.GetTotalNumberOfHumans() > 1)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    NetworkManager.Instance.ClearBotsOnNetwork();
                    NetworkManager.Instance.MasterClient_StartRound();
                }
            }
            else
            {
                if (PhotonNetwork.isMasterClient)
                {
                    NetworkManager.Instance.MasterClient_StartRound();
                }
            }
        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                NetworkManager.Instance.MasterClient_StartRound();
            }
        }
    }

    public void ShowDealerAnnouncementFor1Sec()
    {
        // Stops any announcement timer still running, so a new message is not hidden early by an
        // old one. The message stays visible for 1.5 seconds.
        if (coroutine_showDealerAnnouncement != null)
        {
            StopCoroutine(coroutine_showDealerAnnouncement);
        }
        coroutine_showDealerAnnouncement = StartCoroutine(C_ShowDealerAnnouncementFor1Sec());
    }
    IEnumerator C_ShowDealerAnnouncementFor1Sec()
    {
        ShowDealerAnnouncement();
        yield return new WaitForSeconds(1.5f);
        HideDealerAnnouncement();
        coroutine_showDealerAnnouncement = null;
    }
}
