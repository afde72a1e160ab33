/*
 * Holds the logged-in player's profile as strings, plus agent and tournament lists, with the
 * storage key names in UserDataKeys. Other scripts parse these strings, so blueChips and each
 * agent's redChips must hold numbers and avatarIndex must hold an integer.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserData : MonoBehaviour
{
    public string playerName;
    public string avatarIndex;
    public string level;
    public string gamesPlayed;
    public string gamesWon;
    public string blueChips;
    public string lastSpinTime;
    public string lastLoginTime;
    /// <summary>
    /// Other scripts read this list by index in step with agentIds, so entry i belongs to the agent
    /// whose id is agentIds[i].
    /// </summary>
    public List<Agents> myAgentList;

    public List<string> agentIds;

    /// <summary>
    /// This list is read by index alongside activeTournamentIds, and the tournament screen sets
    /// isMeRegistered.
    /// </summary>
    public List<ActiveTournaments> activeTournaments;


    public List<string> activeTournamentIds;


    public List<MyTournaments> myTournaments;


    public List<string> myTournamentIds;

}

public class Agents : MonoBehaviour
{
    public string agentName;
    public string redChips;
}

public class ActiveTournaments : MonoBehaviour
{
    public string tournamentName;
    public string numberOfRegisteredPlayers;
    public bool isMeRegistered;
    public string startTime;
    public string status;
    public string bootAmount;
    public string winAmount;
}


public class MyTournaments : MonoBehaviour
{
    public string tournamentNumber;
    public string currentRound;
    public string tableNumber;
}




/// <summary>
/// The phone number, password, email and access keys have no matching field in UserData.
/// </summary>
public class UserDataKeys
{

    /// <summary>
    /// Key names are lower case, except gamesWonKey, which keeps a capital W.
    /// </summary>
    public static string playerNameKey = "playername";
    public static string phoneNumberKey = "phonenumber";
    public static string passwordKey = "password";
    public static string levelKey = "level";
    public static string avatarIndexKey = "avatarindex";
    public static string gamesPlayedKey = "gamesplayed";
    public static string gamesWonKey = "gamesWon";
    public static string blueChipsKey = "bluechips";
    public static string lastSpinTimeKey = "lastspintime";
    public static string lastLoginTimeKey = "lastlogintime";
    public static string emailKey = "email";

    public static string agentKey = "agents";
    public static string agentNameKey = "agentname";
    public static string agentRedChipsKey = "redchips";
    public static string hasAccessKey = "hasaccess";
}
