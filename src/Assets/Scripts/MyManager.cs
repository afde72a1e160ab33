/*
 * Holds the local player's seat, name, avatar and chip balance. Updates to the seat, avatar and
 * chips go into one shared Photon properties table, so each send carries every key set so far. The
 * chip balance is saved to the player's data according to the match type in GameManager.
 */
using ExitGames.Client.Photon;
using System.Collections;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MyManager : MonoBehaviour
{
    public static MyManager Instance;
    public string Name;
    public int turnIndex;
    public float playingChips;
    public int avatarIndex;
    Hashtable myCustomProperties = new Hashtable();
    void Awake()
    {
        Instance = this;
    }
    public void OccuptSeat(int seatIndex)
    {
        turnIndex = seatIndex;
        SetSeatIndexInCustomProperties(seatIndex);
    }
    public void SetSeatIndexInCustomProperties(int seatIndex)
    {
        myCustomProperties["seatIndex"] = seatIndex;
        PhotonNetwork.player.SetCustomProperties(myCustomProperties);
    }
    public void SetPlayerChipsInCustomProperties()
    {
        myCustomProperties["totalChips"] = playingChips;
        PhotonNetwork.player.SetCustomProperties(myCustomProperties);
    }
    public bool IsMyPlayerActive()
    {
        // A negative turnIndex means the player has no seat, so the seat is not looked up.
        if (turnIndex < 0)
        {
            return false;
        }
        return PlayersManager.Instance.IsPlayerActive(turnIndex);
    }
    public bool IsMyPlayerBlind()
    {
        return PlayersManager.Instance.IsPlayerBlind(turnIndex);
    }
    public Player GetActivePlayerBeforeMyPlayer()
    {
        // Walks back from the seat before ours, wrapping from -1 to 7, and skips any seat that is
        // inactive or packed. For example, from turnIndex 0 it checks 7, then 6, and so on.
        int i = turnIndex - 1;
        while (true)
        {
            if (i < 0)
            {
                i = 7;
            }
            else if (!PlayersManager.Instance.IsPlayerActive(i) || PlayersManager.Instance.IsPlayerPacked(i))
            {
                i--;
                continue;
            }
            else
            {
                break;
            }
        }
        return PlayersManager.Instance.GetPlayer(i);
    }
    public void SetPlayingChips(float chips)
    {
        playingChips = chips;
        // The balance is stored as text: as blue chips in a public match, or as the agent's red
        // chips in a private match. In any other mode, only the in-memory value changes.
        if (GameManager.Instance.isPublicMatch)
        {
            DataManager.Instance.ud.blueChips = playingChips.ToString();
            DataManager.Instance.BlueChips_UpdateinDB();
        }
        else if (GameManager.Instance.isPrivateMatch)
        {
            DataManager.Instance.ud.myAgentList[GameManager.Instance.agentIndex].redChips = playingChips.ToString();
            DataManager.Instance.RedChips_UpdateinDB(GameManager.Instance.PrivateTableAgentID, playingChips.ToString());
        }
    }
    public void AddAvatarIndexToCustomProperties(int avatarIndex)
    {
        myCustomProperties["AvatarIndex"] = avatarIndex;
        PhotonNetwork.player.SetCustomProperties(myCustomProperties);
    }
}
