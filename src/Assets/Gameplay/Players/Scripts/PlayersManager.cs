/*
 * Keeps per-seat player state for a three-card table game and works out the value of each hand.
 * One instance, reached through Instance, offers indexed getters and setters over allPlayers,
 * counters that scan every seat, round-start resets driven by SeatsManager, and seat walks that
 * wrap at eight. Hand evaluation runs through SetWeightInHand. It flags jokers, then tries trio,
 * straight flush, straight, flush and pair in that order, and the first check that matches writes
 * three effective card weights into shared fields that CalculateHandWeight folds into one number.
 * DecideResultOfRound and GetSideShowLoserIndex rank players by those numbers, and cards must
 * already be sorted ascending, which AssingnCardsToPlayer does.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PlayersManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, and other classes as well as several methods here reach the manager
    /// through it, so it is usable only after Awake has run.
    /// </summary>
    public static PlayersManager Instance;

    /// <summary>
    /// Indexed by seat number: seat i in SeatsManager maps to allPlayers[i], and the seat walks
    /// below wrap between 7 and 0, so they treat seats as indices 0 to 7.
    /// </summary>
    public Player[] allPlayers;
    /// <summary>
    /// Rebuilt and sorted by DecideResultOfRound; after that call, element 0 is the unpacked, shown
    /// player with the highest hand weight.
    /// </summary>
    public List<Player> list_allUnPackedPlayers;
    /// <summary>
    /// Only read in this class, by OpenCardsForPackedPlayersFromSideShow; no method here adds to
    /// it.
    /// </summary>
    public List<Player> list_playerPckedFromSideShow;

    /// <summary>
    /// Scratch values shared by the hand checks: whichever check matches writes the three effective
    /// weights here, low slot first, and SetWeightInHand passes them straight to
    /// CalculateHandWeight. They are overwritten on every evaluation, so only the most recent
    /// hand's values are meaningful.
    /// </summary>
    int card0_weight, card1_weight, card2_weight;

    /// <summary>
    /// Card weights that count as jokers; IsCardJoker compares against the first three entries, so
    /// the array needs at least three entries whenever a non-null card is tested.
    /// </summary>
    public int[] jokerWeights;
    /// <summary>
    /// Per-slot joker flags for the hand being weighed, set at the top of SetWeightInHand and read
    /// by every WithJoker check that follows.
    /// </summary>
    bool isCard0Joker, isCard1Joker, isCard2Joker;

    void Awake()
    {
        // If two managers exist in a scene, the one whose Awake runs last is the one kept here.
        Instance = this;
    }

    #region ACTIVATING PLAYER

    public void ActivatePlayer(int playerIndex, int photonId)
    {
        // Only shows the seat's GameObject; the active, packed and blind flags are set separately
        // by the round-start methods.
        allPlayers[playerIndex].gameObject.SetActive(true);
    }

    #endregion ACTIVATING PLAYER

    #region RESETTING PLAYER

    /// <summary>
    /// Returns the seat to an empty state. Setting isPacked to true keeps the seat out of every
    /// not-packed count and out of the walk in GetNextUnpackedPlayer.
    /// </summary>
    public void ResetPlayer(int playerIndex)
    {
        allPlayers[playerIndex].isBot = false;
        allPlayers[playerIndex].isActiveForCurrentRound = false;
        allPlayers[playerIndex].gameObject.SetActive(false);
        allPlayers[playerIndex].isPacked = true;
    }

    public void ResetAllBotPlayers()
    {
        for (int i = 0; i < allPlayers.Length; i++)
        {
            // IsPlayerBot is read before ResetPlayer clears isBot, so each bot seat is reset once
            // and human seats are left alone.
            if (IsPlayerBot(i)) ResetPlayer(i);
        }
    }

    #endregion RESETTING PLAYER

    #region SETTING NEW BOT PLAYER NAME

    public void SetBotName(int playerIndex, string name)
    {
        // Changes only the displayed name through the player's info component; no other player
        // state is touched.
        Instance.allPlayers[playerIndex].info.SetPlayerNameText(name);
    }

    #endregion SETTING NEW BOT PLAYER NAME

    #region GETTING FUNCTIONS

    public Player GetPlayer(int playerIndex)
    {
        return allPlayers[playerIndex];
    }

    public Vector3 GetPlayerPosition(int playerIndex)
    {
        return allPlayers[playerIndex].transform.position;
    }

    #endregion GETTING FUNCTIONS

    #region CHECKING FUNCTIONS

    public bool IsPlayerActive(int playerIndex)
    {
        // Indices below -1 return false without reading the array; any other index is used
        // directly, so it must lie inside allPlayers.
        if (playerIndex < -1) return false;

        return allPlayers[playerIndex].isActiveForCurrentRound;
    }

    public bool IsPlayerBlind(int playerIndex)
    {
        // Low indices count as blind, so they are treated as not having seen cards.
        if (playerIndex < -1) return true;

        return allPlayers[playerIndex].isBlind;
    }

    public bool IsPlayerAllIn(int playerIndex)
    {
        if (playerIndex < -1) return false;

        return allPlayers[playerIndex].isAllIn;
    }

    /// <summary>
    /// Low indices count as packed, which keeps them out of the not-packed counters.
    /// </summary>
    public bool IsPlayerPacked(int playerIndex)
    {
        if (playerIndex < -1)
            return true;

        return allPlayers[playerIndex].isPacked;
    }

    public bool IsPlayerBot(int playerIndex)
    {
        return allPlayers[playerIndex].isBot;
    }

    #endregion CHECKING FUNCTIONS

    #region SETTING FUNCTIONS

    /// <summary>
    /// The setters below each write one flag on one seat, with no range check and no label update.
    /// </summary>
    public void SetActiveStatusOfPlayer(int playerIndex, bool activeStatus)
    {
        allPlayers[playerIndex].isActiveForCurrentRound = activeStatus;
    }

    public void SetPackStatusOfPlayer(int playerIndex, bool packStatus)
    {
        allPlayers[playerIndex].isPacked = packStatus;
    }

    public void SetBlindStatusOfPlayer(int playerIndex, bool blindStatus)
    {
        allPlayers[playerIndex].isBlind = blindStatus;
    }

    public void SetAllInStatusOfPlayer(int playerIndex, bool allInStatus)
    {
        allPlayers[playerIndex].isAllIn = allInStatus;
    }

    public void SetPotIndexAtAllInOfPlayer(int playerIndex, int potIndex)
    {
        allPlayers[playerIndex].potIndexAtAllIn = potIndex;
    }

    #endregion SETTING FUNCTIONS

    #region TOTAL PLAYERS FUNCTIONS

    /// <summary>
    /// Counts seats flagged active for this round, a flag that SetActivePlayersForCurrentRound
    /// derives from taken seats.
    /// </summary>
    public int NumberOfActivePlayers()
    {
        int numOfActivePlayers = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (IsPlayerActive(i))
                numOfActivePlayers += 1;
        }

        return numOfActivePlayers;
    }

    /// <summary>
    /// A seat counts only if it is both active and not packed; for example, four active seats with
    /// one packed gives 3.
    /// </summary>
    public int TotalUnpackedPlayers()
    {
        int numberOfUnpacks = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (IsPlayerActive(i) && !IsPlayerPacked(i))
                numberOfUnpacks += 1;
        }

        return numberOfUnpacks;
    }

    /// <summary>
    /// Counts bot flags over all seats, whether or not the seat is active this round.
    /// </summary>
    public int GetTotalNumberOfBots()
    {
        int totalBots = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (IsPlayerBot(i))
                totalBots += 1;
        }
        return totalBots;
    }

    /// <summary>
    /// Counts by GameObject visibility rather than by round flags, so a shown seat still counts
    /// after it packs.
    /// </summary>
    public int GetTotalPlayersPresent()
    {
        int totalPlayers = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (allPlayers[i].gameObject.activeInHierarchy)
                totalPlayers += 1;
        }
        return totalPlayers;
    }

    public int GetTotalNumberOfHumans()
    {
        int totalHumans = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            // Combines SeatsManager occupancy with the bot flag, which relies on seat i and player
            // i sharing an index.
            if (SeatsManager.Instance.IsSeatTaken(i) && !Instance.IsPlayerBot(i))
            {
                totalHumans += 1;
            }
        }

        return totalHumans;
    }

    /// <summary>
    /// Counts every seat whose blind flag is false, packed seats included; since round start makes
    /// all seats blind, this counts who has looked at their cards since then.
    /// </summary>
    public int TotalPlayerSeenCards()
    {
        int totalSeen = 0;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (!IsPlayerBlind(i))
            {
                totalSeen += 1;
            }
        }

        return totalSeen;
    }

    /// <summary>
    /// Returns false at the first unpacked seat that is still blind. Empty seats are packed at
    /// round start, so they never block a true result, and with no unpacked seats the answer is
    /// true.
    /// </summary>
    public bool HasAllUnpackedPlayersSeenCards()
    {
        bool hasAllPlayersSeen = true;
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (!IsPlayerPacked(i) && IsPlayerBlind(i))
            {
                hasAllPlayersSeen = false;
                break;
            }
        }

        return hasAllPlayersSeen;
    }

    #endregion TOTAL PLAYERS FUNCTIONS

    #region ROUND STATUS FUNCTIONS

    public void SetActivePlayersForCurrentRound()
    {
        // Loops over SeatsManager's seats rather than allPlayers, so both arrays must share
        // indices; taken seats become active and empty ones inactive.
        for (int i = 0; i < SeatsManager.Instance.allSeats.Length; i++)
        {
            if (SeatsManager.Instance.IsSeatTaken(i))
            {
                SetActiveStatusOfPlayer(i, true);
            }
            else
            {
                SetActiveStatusOfPlayer(i, false);
            }
        }
    }

    /// <summary>
    /// Marking empty seats as packed is what keeps them out of the unpacked counts and the seat
    /// walks during the round.
    /// </summary>
    public void SetPackStatusOfActivePlayersForCurrentRound()
    {
        for (int i = 0; i < SeatsManager.Instance.allSeats.Length; i++)
        {
            if (SeatsManager.Instance.IsSeatTaken(i))
            {
                SetPackStatusOfPlayer(i, false);
            }
            else
            {
                SetPackStatusOfPlayer(i, true);
            }
        }
    }

    public void SetBlindStatusOfActivePlayersForCurrentRound()
    {
        // Every seat, taken or not, starts the round blind, and its labels are reset to show that
        // state with no previous move.
        for (int i = 0; i < SeatsManager.Instance.allSeats.Length; i++)
        {
            SetBlindStatusOfPlayer(i, true);

            allPlayers[i].info.SetBlindStatusText("Blind");
            allPlayers[i].info.SetPreviosMoveText("-");
        }
    }

    /// <summary>
    /// Clears the all-in flag on every seat at round start.
    /// </summary>
    public void SetAllInStatusOfActivePlayersForCurrentRound()
    {
        for (int i = 0; i < SeatsManager.Instance.allSeats.Length; i++)
        {
            SetAllInStatusOfPlayer(i, false);
        }
    }

    public void SetPotIndexAtAllInForAllPlayers()
    {
        for (int i = 0; i < SeatsManager.Instance.allSeats.Length; i++)
        {
            SetPotIndexAtAllInOfPlayer(i, 7);
        }
    }

    #endregion ROUND STATUS FUNCTIONS

    #region CHIPS FUNCTIONS

    /// <summary>
    /// Starts the chip move for each seat that is active this round; packed status is not checked
    /// here.
    /// </summary>
    public void CollectBootAmountFromAllPlayers()
    {
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (IsPlayerActive(i))
            {
                MoveChipsInPot(i);
            }
        }
    }

    public void MoveChipsInPot(int playerIndex)
    {
        // The seat's tableChips component carries out the move; this call only starts it.
        allPlayers[playerIndex].tableChips.StartMovingAllChipsTowardsPot();
    }

    #endregion CHIPS FUNCTIONS

    #region CARDS FUNCTIONS

    /// <summary>
    /// Stores the three dealt cards and sorts them at once. Every hand check below depends on
    /// ascending order; for example, an A-2-3 hand is recognised only as weights 2, 3, 14 in slots
    /// 0, 1, 2.
    /// </summary>
    public void AssingnCardsToPlayer(int playerIndex, Card card_0, Card card_1, Card card_2)
    {
        allPlayers[playerIndex].cardsInHand[0] = card_0;
        allPlayers[playerIndex].cardsInHand[1] = card_1;
        allPlayers[playerIndex].cardsInHand[2] = card_2;

        ArrangePlayerCardsInHandInAscendingOrder(playerIndex);
    }

    public void ArrangePlayerCardsInHandInAscendingOrder(int playerIndex)
    {
        allPlayers[playerIndex].ArrangeCardsInHandInAscendingOrder();
    }

    public void PutPlayerCardsInTableToRespectivePositions(int playerIndex)
    {
        allPlayers[playerIndex].PutCardsInTableToRespectivePositions();
    }

    public Vector3 CurrentTurnPlayerPosition()
    {
        // Reads the turn index from GameManager, so the result follows whichever seat holds the
        // turn at the time of the call.
        return allPlayers[GameManager.Instance.currentTurnIndex].transform.position;
    }

    #endregion CARDS FUNCTIONS

    #region PACKING FUNCTIONS

    public bool HasPlayerRecievedCards(int playerIndex)
    {
        // Only slot 0 is tested; cards are assigned as a set of three, so a filled slot 0 stands
        // for the whole hand.
        if (allPlayers[playerIndex].cardsInHand[0] != null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void PackPlayer(int playerIndex)
    {
        // Only sets the flag; sending the cards back is a separate call to ReturnCardsOfPlayer.
        allPlayers[playerIndex].isPacked = true;
    }

    public void ReturnCardsOfPlayer(int playerIndex)
    {
        // The guard keeps CardsManager from being asked to return cards for a seat that was never
        // dealt any.
        if (HasPlayerRecievedCards(playerIndex))
            CardsManager.Instance.StartReturningCardsOfPackedPlayer(playerIndex);
    }

    /// <summary>
    /// Unlike TotalUnpackedPlayers, this ignores the active flag and relies on empty seats having
    /// been marked packed.
    /// </summary>
    public int TotalPlayersNotPacked()
    {
        int numberOfPlayersNotPacked = 0;
        for (int i = 0; i < Instance.allPlayers.Length; i++)
        {
            if (!Instance.IsPlayerPacked(i))
                numberOfPlayersNotPacked += 1;
        }

        return numberOfPlayersNotPacked;
    }

    /// <summary>
    /// Scans upward and stops at the first unpacked seat, so it returns the lowest such index. When
    /// exactly one seat is unpacked that is the seat left, and when every seat is packed the result
    /// is 0.
    /// </summary>
    public int GetLastPlayerNotPackedIndex()
    {
        int lastPlayerIndex = 0;
        for (int i = 0; i < Instance.allPlayers.Length; i++)
        {
            if (!Instance.IsPlayerPacked(i))
            {
                lastPlayerIndex = i;
                break;
            }
        }

        return lastPlayerIndex;
    }

    /// <summary>
    /// Counts seats that can still act, meaning neither packed nor all-in.
    /// </summary>
    public int TotalPlayersNotPackedAndNotAllIn()
    {
        int numberOfPlayersNotPacked = 0;
        for (int i = 0; i < Instance.allPlayers.Length; i++)
        {
            if (!Instance.IsPlayerPacked(i) && !Instance.IsPlayerAllIn(i))
                numberOfPlayersNotPacked += 1;
        }

        return numberOfPlayersNotPacked;
    }

    /// <summary>
    /// Counts every seat whose all-in flag is false, including packed and empty seats.
    /// </summary>
    public int totalPlayersNotAllIn()
    {
        int totalPlayers = 0;
        for (int i = 0; i < Instance.allPlayers.Length; i++)
        {
            if (!Instance.IsPlayerAllIn(i))
                totalPlayers += 1;
        }

        return totalPlayers;
    }

    #endregion PACKING FUNCTIONS

    #region NEW FUNCTIONS

    public void AddAllUnPackedPlayersInList()
    {
        // The list is rebuilt from scratch each time; a seat is added only if it is unpacked and
        // its GameObject is shown, in ascending seat order.
        list_allUnPackedPlayers.Clear();
        Debug.Log("LIST COUNT : " + list_allUnPackedPlayers.Count);

        for (int i = 0; i < Instance.allPlayers.Length; i++)
        {
            if (!Instance.IsPlayerPacked(i) && allPlayers[i].gameObject.activeInHierarchy)
            {
                list_allUnPackedPlayers.Add(Instance.allPlayers[i]);
            }
        }
    }

    public void SetWeightInHandOfAllPlayersInList()
    {
        for (int j = 0; j < list_allUnPackedPlayers.Count; j++)
        {
            // Evaluates through each Player's own index field, so that field must match the
            // player's position in allPlayers.
            SetWeightInHand(list_allUnPackedPlayers[j].index);
        }
    }

    public void ArrangeFinalListInDescendingOrderOfWeightInHand()
    {
        // OrderBy sorts ascending and keeps equal weights in seat order; Reverse then makes the
        // list descending and puts tied seats in reverse seat order, so equal hands at seats 2 and
        // 5 end up as seat 5 and then seat 2.
        list_allUnPackedPlayers = list_allUnPackedPlayers.OrderBy(player => player.weightInHand).ToList();
        list_allUnPackedPlayers.Reverse();
    }

    public void DecideResultOfRound()
    {
        // The order matters: the list must exist before weights are set, and weights must be set
        // before sorting.
        AddAllUnPackedPlayersInList();
        SetWeightInHandOfAllPlayersInList();
        ArrangeFinalListInDescendingOrderOfWeightInHand();
    }

    public float GetWeightInHand(int playerIndex)
    {
        // Returns the value stored by the last SetWeightInHand call for that seat without
        // recomputing it.
        return allPlayers[playerIndex].weightInHand;
    }

    #endregion NEW FUNCTIONS

    #region SIDE SHOW FUNCTIONS

    public int GetSideShowLoserIndex(int player1Index)
    {
        // Compares player1Index with the nearest earlier seat that is active, has seen cards, is
        // unpacked and is not all-in, wrapping from below 0 to 7. For example, starting from seat
        // 0 the walk checks seat 7, then 6, and so on.
        int loserIndex = player1Index;

        int player2Index = player1Index - 1;

        while (true)
        {
            if (player2Index < 0)
                player2Index = 7;
            else if (!IsPlayerActive(player2Index) || IsPlayerBlind(player2Index) || IsPlayerPacked(player2Index) || IsPlayerAllIn(player2Index))
                player2Index--;
            else
                break;
        }

        // Both hands are weighed here rather than read from earlier results, so the comparison
        // uses their current cards.
        SetWeightInHand(player1Index);
        SetWeightInHand(player2Index);
        // Equal weights fall through to the else branch, so player1Index is the loser on a tie.
        if (GetWeightInHand(player1Index) > GetWeightInHand(player2Index))
        {
            loserIndex = player2Index;
        }
        else
        {
            loserIndex = player1Index;
        }

        return loserIndex;
    }

    public void OpenCardsOfPlayer(int playerIndex)
    {
        Debug.Log("PLAYER : " + playerIndex);

        // Turns face-up the first cardsToBeGiven cards; the count comes from GameManager, not from
        // the length of cardsInHand.
        for (int i = 0; i < GameManager.Instance.cardsToBeGiven; i++)
        {
            GetPlayer(playerIndex).SetFrontSideSpriteOfCard(i);
        }
    }

    public void OpenCardsForAllUnPackedPlayers()
    {
        // Packed seats, which include empty ones, stay face-down.
        for (int i = 0; i < allPlayers.Length; i++)
        {
            if (!IsPlayerPacked(i))
                OpenCardsOfPlayer(i);
        }
    }

    public void OpenCardsForPackedPlayersFromSideShow()
    {
        // Each listed Player is reached through its own index field.
        for (int i = 0; i < list_playerPckedFromSideShow.Count; i++)
        {
            OpenCardsOfPlayer(list_playerPckedFromSideShow[i].index);
        }
    }

    #endregion SIDE SHOW FUNCTIONS

    public Vector3 GetSidePotPositionOfPlayer(int playerIndex)
    {
        return allPlayers[playerIndex].transform_sidePot.position;
    }

    public void SeeCardsForAllBotPlayers()
    {
        for (int i = 0; i < allPlayers.Length; i++)
        {
            // Only bots that are still blind are sent, and the request goes through NetworkManager
            // to the master client; the blind flag is not changed here.
            if (IsPlayerBot(i) && Instance.IsPlayerBlind(i))
            {
                NetworkManager.Instance.RequestMasterClientToSeeCardsOnNetwork(i);
            }
        }
    }

    public int GetNextUnpackedPlayer(int currentIndex)
    {
        // Walks forward from the seat after currentIndex, wrapping at 8 back to 0, and returns the
        // first unpacked seat. For example, from seat 6 with seat 7 packed, nextIndex goes 7, then
        // 8, then wraps to 0. The wrap is tested before the packed check, so index 8 is never
        // read.
        int nextIndex = currentIndex + 1;

        while (true)
        {
            if (nextIndex == 8)
                nextIndex = 0;

            if (IsPlayerPacked(nextIndex))
                nextIndex++;
            else
                break;
        }

        return nextIndex;
    }


    #region JOKER CARD FUNCTIONS

    bool IsCardJoker(Card card)
    {
        // Compares the card's weight against jokerWeights[0] to [2], and a null card is never a
        // joker. Suit plays no part, so every card of a joker weight counts.
        for (int i = 0; i < 3; i++)
        {
            if (card != null)
                if (card.card_weight == jokerWeights[i])
                {
                    return true;
                }
        }

        return false;
    }

    #endregion JOKER CARD FUNCTIONS

    #region CALCULATING WEIGHT OF PLAYER'S HAND

    public void SetWeightInHand(int playerIndex)
    {
        // Joker flags must be computed first because every WithJoker check reads them. Categories
        // are tried from strongest to weakest and the first match returns, so a hand that is both
        // a straight and a flush is weighed only as a straight flush.
        isCard0Joker = IsCardJoker(allPlayers[playerIndex].cardsInHand[0]);
        isCard1Joker = IsCardJoker(allPlayers[playerIndex].cardsInHand[1]);
        isCard2Joker = IsCardJoker(allPlayers[playerIndex].cardsInHand[2]);

        #region CHECK TRIO

        if (IsTrio(playerIndex))
        {
            // Trio uses the largest factor, which is 14 times the straight flush factor; each
            // category factor below is again 14 times the next one, ending at 196 for a high card.
            allPlayers[playerIndex].weightInHand = CalculateHandWeight(card0_weight, card1_weight, card2_weight, 105413504);

            return;
        }

        #endregion CHECK TRIO

        #region CHECK STRAIGHT FLUSH

        if (IsStraightFlush(playerIndex))
        {
            allPlayers[playerIndex].weightInHand = CalculateHandWeight(card0_weight, card1_weight, card2_weight, 7529536);

            return;
        }

        #endregion CHECK STRAIGHT FLUSH

        #region CHECK STRAIGHT

        if (IsStraight(playerIndex))
        {
            allPlayers[playerIndex].weightInHand = CalculateHandWeight(card0_weight, card1_weight, card2_weight, 537824);

            return;
        }

        #endregion CHECK STRAIGHT

        #region CHECK FLUSH TYPE HAND

        if (IsFlush(playerIndex))
        {
            allPlayers[playerIndex].weightInHand = CalculateHandWeight(card0_weight, card1_weight, card2_weight, 38416);

            return;
        }

        #endregion CHECK FLUSH TYPE HAND

        #region CHECKING IF PLAYER HAS PAIR CARD OR NOT

        if (IsPair(playerIndex))
        {
            allPlayers[playerIndex].weightInHand = CalculateHandWeight(card0_weight, card1_weight, card2_weight, 2744);

            return;
        }

        #endregion CHECKING IF PLAYER HAS PAIR CARD OR NOT

        #region CHECKING SINGLE HIGH CARD

        // No pattern matched, so the sorted weights are used as they are. For example, 4, 9, 13
        // gives 13*196 + 9*14 + 4 = 2678.
        card0_weight = Instance.allPlayers[playerIndex].cardsInHand[0].card_weight;
        card1_weight = Instance.allPlayers[playerIndex].cardsInHand[1].card_weight;
        card2_weight = Instance.allPlayers[playerIndex].cardsInHand[2].card_weight;

        allPlayers[playerIndex].weightInHand =
                CalculateHandWeight(card0_weight, card1_weight, card2_weight, 196);

        #endregion CHECKING SINGLE HIGH CARD
    }

    bool IsTrio(int playerIndex)
    {
        // The joker case is tried first; both helpers write the effective weights only when they
        // return true, so a failed attempt leaves the shared fields untouched.
        if (IsTrioWithJoker(playerIndex) || IsTrioWithoutJoker(playerIndex))
        {
            return true;
        }
        return false;
    }

    bool IsTrioWithJoker(int playerIndex)
    {
        #region 3 JOKERS

        // Three jokers become three 14s, and the branches below make any two jokers a trio of the
        // third card.
        if (isCard0Joker && isCard1Joker && isCard2Joker)
        {
            card0_weight = 14;
            card1_weight = 14;
            card2_weight = 14;

            return true;
        }

        #endregion 3 JOKERS

        #region 2 JOKERS

        if (isCard0Joker)
        {
            if (isCard1Joker)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                return true;
            }

            if (isCard2Joker)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

                return true;
            }

            // A single joker in slot 0 makes a trio only when the other two cards match.
            if (allPlayers[playerIndex].cardsInHand[1].card_weight == allPlayers[playerIndex].cardsInHand[2].card_weight)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

                return true;
            }
        }
        else if (isCard1Joker)
        {
            // With slot 1 as a joker, only a second joker in slot 2 forms a trio here.
            if (isCard2Joker)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;

                return true;
            }
        }
        else if (isCard2Joker)
        {
            // A single joker in slot 2 makes a trio only when slots 0 and 1 match.
            if (allPlayers[playerIndex].cardsInHand[0].card_weight == allPlayers[playerIndex].cardsInHand[1].card_weight)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

                return true;
            }
        }

        #endregion 2 JOKERS

        return false;
    }

    bool IsTrioWithoutJoker(int playerIndex)
    {
        #region NO JOKERS

        // All three weights must be equal; suits are not compared.
        if (allPlayers[playerIndex].cardsInHand[0].card_weight == allPlayers[playerIndex].cardsInHand[1].card_weight &&
            allPlayers[playerIndex].cardsInHand[0].card_weight == allPlayers[playerIndex].cardsInHand[2].card_weight)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }

        #endregion NO JOKERS

        return false;
    }

    bool IsStraightFlush(int playerIndex)
    {
        if (IsStraightFlushWithJoker(playerIndex) || IsStraightFlushWithoutJoker(playerIndex))
        {
            return true;
        }
        return false;
    }

    bool IsStraightFlushWithoutJoker(int playerIndex)
    {
        #region NO JOKER

        // The same suit is required. Consecutive ascending weights qualify, and so does 2, 3, 14,
        // which keeps its raw weights: 14*7529536 + 3*14 + 2 beats any straight flush topped by 13
        // but stays below 12, 13, 14.
        if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[1].card_type &&
            allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
        {
            if (allPlayers[playerIndex].cardsInHand[1].card_weight == (allPlayers[playerIndex].cardsInHand[0].card_weight + 1)
                && allPlayers[playerIndex].cardsInHand[2].card_weight == (allPlayers[playerIndex].cardsInHand[0].card_weight + 2))
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[0].card_weight == 2
                && allPlayers[playerIndex].cardsInHand[1].card_weight == 3
                && allPlayers[playerIndex].cardsInHand[2].card_weight == 14)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                return true;
            }
        }

        #endregion NO JOKER

        return false;
    }

    bool IsStraightFlushWithJoker(int playerIndex)
    {
        #region CARD 0 JOKER

        // Only the first joker slot found is examined, slot 0 before 1 before 2, and the two
        // non-joker cards must share a suit; the joker's own suit is ignored.
        if (isCard0Joker)
        {
            if (allPlayers[playerIndex].cardsInHand[1].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
            {
                // Real cards that fit A-2-3 (a 2 or 3 with an ace, or a 2 with a 3) are completed
                // to 2, 3, 14.
                if (
                    ((allPlayers[playerIndex].cardsInHand[1].card_weight) == 2 || (allPlayers[playerIndex].cardsInHand[1].card_weight == 3))
                    && allPlayers[playerIndex].cardsInHand[2].card_weight == 14

                    ||

                    allPlayers[playerIndex].cardsInHand[1].card_weight == 2
                    && allPlayers[playerIndex].cardsInHand[2].card_weight == 3
                    )
                {
                    card0_weight = 2;
                    card1_weight = 3;
                    card2_weight = 14;

                    return true;
                }

                // Real cards that fit Q-K-A are completed to 12, 13, 14, which is checked before
                // the general cases below.
                if (
                    ((allPlayers[playerIndex].cardsInHand[1].card_weight) == 12 || (allPlayers[playerIndex].cardsInHand[1].card_weight == 13))
                    && allPlayers[playerIndex].cardsInHand[2].card_weight == 14

                    ||

                    allPlayers[playerIndex].cardsInHand[1].card_weight == 12
                    && allPlayers[playerIndex].cardsInHand[2].card_weight == 13
                    )
                {
                    card0_weight = 12;
                    card1_weight = 13;
                    card2_weight = 14;

                    return true;
                }

                // With adjacent cards the joker extends the run upward, so 7 and 8 become 7, 8, 9.
                if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[1].card_weight == 1)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                    card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight + 1;

                    return true;
                }

                // With a gap of two the joker fills the middle, so 7 and 9 become 7, 8, 9.
                if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[1].card_weight == 2)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight + 1;
                    card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                    return true;
                }

            }
        }

        #endregion CARD 0 JOKER

        #region CARD 1 JOKER

        else if (isCard1Joker)
        {
            if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
            {
                // With the joker in the middle slot, a 2 or 3 in slot 0 together with an ace
                // completes A-2-3.
                if ((allPlayers[playerIndex].cardsInHand[0].card_weight == (2)
                || allPlayers[playerIndex].cardsInHand[0].card_weight == (3))
                && (allPlayers[playerIndex].cardsInHand[2].card_weight == 14))
                {
                    card0_weight = 2;
                    card1_weight = 3;
                    card2_weight = 14;

                    return true;
                }

                // A queen and an ace complete Q-K-A, with the joker taking 13.
                if (
                   allPlayers[playerIndex].cardsInHand[0].card_weight == (12)
                   && allPlayers[playerIndex].cardsInHand[2].card_weight == (14)
                   )
                {
                    card0_weight = 12;
                    card1_weight = 13;
                    card2_weight = 14;

                    return true;
                }

                // Apart from the two ace patterns, only a gap of two between the outer cards is
                // filled in this branch.
                if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 2)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight + 1;
                    card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                    return true;
                }
            }
        }

        #endregion CARD 1 JOKER

        #region CARD 2 JOKER

        else if (isCard2Joker)
        {

            if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[1].card_type)
            {
                // A 2 and a 3 followed by a joker complete A-2-3.
                if (allPlayers[playerIndex].cardsInHand[0].card_weight == 2
                    && allPlayers[playerIndex].cardsInHand[1].card_weight == 3)
                {
                    card0_weight = 2;
                    card1_weight = 3;
                    card2_weight = 14;

                    return true;
                }

                // With an adjacent pair the joker becomes the next weight up, so 9 and 10 give 9,
                // 10, 11.
                if (allPlayers[playerIndex].cardsInHand[1].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 1)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                    card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight + 1;

                    return true;
                }

                // With a gap of two the joker fills the middle weight.
                if (allPlayers[playerIndex].cardsInHand[1].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 2)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight + 1;
                    card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

                    return true;
                }
            }
        }

        #endregion CARD 2 JOKER

        return false;
    }

    bool IsStraight(int playerIndex)
    {
        // Reached only after no straight flush matched, so suits are no longer compared from here
        // on.
        if (IsStraightWithJoker(playerIndex) || IsStraightWithoutJoker(playerIndex))
        {
            return true;
        }
        return false;
    }

    bool IsStraightWithoutJoker(int playerIndex)
    {
        #region NO JOKER

        // 2, 3, 14 is accepted as A-2-3 with raw weights, which rank above any run topped by 13
        // and below 12, 13, 14.
        if (allPlayers[playerIndex].cardsInHand[0].card_weight == 2 &&
            allPlayers[playerIndex].cardsInHand[1].card_weight == 3 &&
            allPlayers[playerIndex].cardsInHand[2].card_weight == 14)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }

        // Otherwise each step between the sorted weights must be exactly 1.
        if (allPlayers[playerIndex].cardsInHand[1].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 1
            && allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[1].card_weight == 1)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }

        #endregion NO JOKER

        return false;
    }

    bool IsStraightWithJoker(int playerIndex)
    {
        #region CARD 0 JOKER

        // Mirrors the straight flush joker logic without the suit tests; the patterns and the
        // completed weights are the same.
        if (isCard0Joker)
        {
            if (
                ((allPlayers[playerIndex].cardsInHand[1].card_weight) == 2 || (allPlayers[playerIndex].cardsInHand[1].card_weight == 3))
                && allPlayers[playerIndex].cardsInHand[2].card_weight == 14

                ||

                allPlayers[playerIndex].cardsInHand[1].card_weight == 2
                && allPlayers[playerIndex].cardsInHand[2].card_weight == 3
                )
            {
                card0_weight = 2;
                card1_weight = 3;
                card2_weight = 14;

                return true;
            }

            if (
                ((allPlayers[playerIndex].cardsInHand[1].card_weight) == 12 || (allPlayers[playerIndex].cardsInHand[1].card_weight == 13))
                && allPlayers[playerIndex].cardsInHand[2].card_weight == 14

                ||

                allPlayers[playerIndex].cardsInHand[1].card_weight == 12
                && allPlayers[playerIndex].cardsInHand[2].card_weight == 13
                )
            {
                card0_weight = 12;
                card1_weight = 13;
                card2_weight = 14;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[1].card_weight == 1)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight + 1;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[1].card_weight == 2)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight + 1;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                return true;
            }
        }

        #endregion CARD 0 JOKER

        #region CARD 1 JOKER

        else if (isCard1Joker)
        {
            if ((allPlayers[playerIndex].cardsInHand[0].card_weight == (2)
            || (allPlayers[playerIndex].cardsInHand[0].card_weight == 3))
            && (allPlayers[playerIndex].cardsInHand[2].card_weight == 14))
            {
                card0_weight = 2;
                card1_weight = 3;
                card2_weight = 14;

                return true;
            }

            if (
                allPlayers[playerIndex].cardsInHand[0].card_weight == (12)
                && allPlayers[playerIndex].cardsInHand[2].card_weight == (14)
                )
            {
                card0_weight = 12;
                card1_weight = 13;
                card2_weight = 14;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[2].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 2)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight + 1;
                card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

                return true;
            }
        }

        #endregion CARD 1 JOKER

        #region CARD 2 JOKER

        else if (isCard2Joker)
        {
            if (allPlayers[playerIndex].cardsInHand[0].card_weight == 2
                    && allPlayers[playerIndex].cardsInHand[1].card_weight == 3)
            {
                card0_weight = 2;
                card1_weight = 3;
                card2_weight = 14;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[1].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 1)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight + 1;

                return true;
            }

            if (allPlayers[playerIndex].cardsInHand[1].card_weight - allPlayers[playerIndex].cardsInHand[0].card_weight == 2)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight + 1;
                card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

                return true;
            }
        }

        #endregion CARD 2 JOKER

        return false;
    }

    bool IsFlush(int playerIndex)
    {
        if (IsFlushWithJoker(playerIndex) || IsFlushWithoutJoker(playerIndex))
        {
            return true;
        }
        return false;
    }

    bool IsFlushWithoutJoker(int playerIndex)
    {
        // All three suits must be equal, and the raw weights are kept for ranking within flushes.
        if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[1].card_type &&
            allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }

        return false;
    }

    bool IsFlushWithJoker(int playerIndex)
    {
        // One joker completes a flush when the other two cards share a suit, and it takes the
        // highest free weight: 14, or 13 when the top real card is already an ace. For example, a
        // joker with a 5 and 9 of one suit gives 5, 9, 14, which is 14*38416 + 9*14 + 5 = 537955.
        if (isCard0Joker)
        {
            if (allPlayers[playerIndex].cardsInHand[1].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
            {
                if (allPlayers[playerIndex].cardsInHand[2].card_weight == 14)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                    card1_weight = 13;
                    card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                }
                else
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                    card2_weight = 14;
                }

                return true;
            }
        }
        else if (isCard1Joker)
        {
            if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[2].card_type)
            {
                if (allPlayers[playerIndex].cardsInHand[2].card_weight == 14)
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                    card1_weight = 13;
                    card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                }
                else
                {
                    card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                    card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
                    card2_weight = 14;
                }

                return true;
            }
        }
        else if (isCard2Joker)
        {
            // With the joker in slot 2 it is always given 14, whatever weight slot 1 holds.
            if (allPlayers[playerIndex].cardsInHand[0].card_type == allPlayers[playerIndex].cardsInHand[1].card_type)
            {
                card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
                card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
                card2_weight = 14;

                return true;
            }
        }

        return false;
    }

    bool IsPair(int playerIndex)
    {
        // Pair is the last category tried. Any single joker forms one, since every two-joker hand
        // has already matched as a trio.
        if (IsPairWithJoker(playerIndex) || IsPairWithoutJoker(playerIndex))
        {
            return true;
        }

        return false;
    }

    bool IsPairWithoutJoker(int playerIndex)
    {
        // The kicker goes in the low slot and the pair fills the two high slots. For example, 5,
        // 5, 9 gives 5*2744 + 5*14 + 9 = 13799.
        if (allPlayers[playerIndex].cardsInHand[0].card_weight == allPlayers[playerIndex].cardsInHand[1].card_weight)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;

            return true;
        }

        // When the pair sits in slots 1 and 2, slot 0 is the kicker.
        if (allPlayers[playerIndex].cardsInHand[1].card_weight == allPlayers[playerIndex].cardsInHand[2].card_weight)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }

        return false;
    }

    bool IsPairWithJoker(int playerIndex)
    {
        // The joker pairs with the higher real card in ascending order, and the lower real card
        // becomes the kicker.
        if (isCard0Joker)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }
        if (isCard1Joker)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[2].card_weight;

            return true;
        }
        if (isCard2Joker)
        {
            card0_weight = allPlayers[playerIndex].cardsInHand[0].card_weight;
            card1_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;
            card2_weight = allPlayers[playerIndex].cardsInHand[1].card_weight;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Folds three weights into one positional number: the top slot times the category factor, plus
    /// the middle slot times 14, plus the low slot. The parameters share names with the fields, so
    /// only the passed values are used.
    /// </summary>
    float CalculateHandWeight(int card0_weight, int card1_weight, int card2_weight, float multipicationFactor)
    {
        float weightInHand = card2_weight * multipicationFactor
                          + card1_weight * 14
                          + card0_weight;

        return weightInHand;
    }

    #endregion CALCULATING WEIGHT OF PLAYER'S HAND
}
