/*
 * Holds the signed-in player's data in one shared UserData object and fills it from the nested
 * dictionaries of a database read. FirebaseManager passes the user record to SetDataFirstTime.
 * That method copies each known field, builds the agent list and works out the remaining spin
 * cooldown. It then asks FirebaseManager for the active and registered tournaments, whose results
 * come back through SetActiveTournaments and SetMyTournaments. Update counts the cooldown down
 * each frame, and the _UpdateinDB methods send current values in ud back through FirebaseManager.
 */
using Firebase.Database;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke up last. Other scripts reach ud through it, so it is
    /// null until this component has woken up.
    /// </summary>
    public static DataManager Instance;

    // Full user Data
    public UserData ud;

    /// <summary>
    /// Seconds left until the next spin is allowed, where 0 means a spin is available.
    /// CalculateSpinTime sets it and Update counts it down.
    /// </summary>
    public double spinTimeLeft;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Subtracting frame time makes the value follow real seconds. Once it reaches or passes
        // zero it is set to exactly 0, so a small negative overshoot never stays.
        if(spinTimeLeft > 0)
        {
            spinTimeLeft -= Time.deltaTime;
        }
        else
        {
            spinTimeLeft = 0;
        }
        
    }

    /// <summary>
    /// Expects the user record as key to value pairs and ignores unknown keys. Each scalar is
    /// stored through ToString, so numbers end up in ud as strings. The loop must fill
    /// lastLoginTime and lastSpinTime, because CalculateSpinTime parses them afterwards.
    /// </summary>
    public void SetDataFirstTime(Dictionary<string,object> data)
    {
        foreach (KeyValuePair<string, object> singleData in data)
        {
            if (singleData.Key == UserDataKeys.agentKey)
            {
                // An agent entry holding an empty string means no agents. Any other value is read
                // as a map from agent id to that agent's fields.
                if (singleData.Value.ToString() != string.Empty)
                {
                    Dictionary<string, object> allAgentData = singleData.Value as Dictionary<string, object>;
                    // these are multiple agents data
                    foreach (KeyValuePair<string, object> singleAgent in allAgentData)
                    {
                        Agents NewAgent = new Agents();
                        string agentId = singleAgent.Key.ToString();
                        Debug.Log(singleAgent.Key);

                        Dictionary<string, object> agentData = singleAgent.Value as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> a_d in agentData)
                        {
                            // these are single agents data
                            string _key = a_d.Key.ToString();
                            string _value = a_d.Value.ToString();

                            // Every field other than the name key is written to redChips, so if
                            // several such fields exist, the last one iterated wins.
                            if (_key == UserDataKeys.agentNameKey)
                            {
                                NewAgent.agentName = _value;
                                Debug.Log(_value);
                            }
                            else
                            {
                                NewAgent.redChips = _value;
                                Debug.Log(_value);
                            }
                        }
                        
                        Debug.Log(" adding agent ..... ");
                        Debug.Log("agent name : " + NewAgent.agentName);
                        Debug.Log("agent red chips : " + NewAgent.redChips);

                        // The agent and its id are appended together, which keeps myAgentList and
                        // agentIds index-aligned.
                        ud.myAgentList.Add(NewAgent);
                        ud.agentIds.Add(agentId);

                        for (int i = 0; i < ud.myAgentList.Count; i++)
                        {
                            Debug.Log("this >>> :     :    " + ud.myAgentList[i].agentName);
                        }
                    }
                }
                else
                {
                    Debug.Log("No Agents Found");
                }
            }
            else if(singleData.Key == UserDataKeys.playerNameKey)
            {
                ud.playerName = singleData.Value.ToString();
            }
            else if(singleData.Key == UserDataKeys.levelKey)
            {
                ud.level = singleData.Value.ToString();
            }
            else if(singleData.Key == UserDataKeys.blueChipsKey)
            {
                ud.blueChips = singleData.Value.ToString();
            }
            else if(singleData.Key == UserDataKeys.gamesPlayedKey)
            {
                ud.gamesPlayed = singleData.Value.ToString();
            }
            else if(singleData.Key == UserDataKeys.gamesWonKey)
            {
                ud.gamesWon = singleData.Value.ToString();
            }
            else if (singleData.Key == UserDataKeys.lastSpinTimeKey)
            {
                ud.lastSpinTime = singleData.Value.ToString();
            }
            else if (singleData.Key == UserDataKeys.lastLoginTimeKey)
            {
                ud.lastLoginTime = singleData.Value.ToString();
            }
            else if (singleData.Key == UserDataKeys.avatarIndexKey)
            {
                ud.avatarIndex = singleData.Value.ToString();
            }
        }

        // Runs after the loop because it parses the two timestamps filled above.
        CalculateSpinTime();

        // Both fetches complete later on the main thread and call back into SetActiveTournaments
        // and SetMyTournaments.
        FirebaseManager.Instance.GetActiveTournaments();
        FirebaseManager.Instance.GetMyTournaments();
    }

    /// <summary>
    /// The timestamps are in milliseconds, so the difference is divided by 1000 and compared with
    /// 86400 seconds (one day). Example: lastLoginTime 100000000 and lastSpinTime 40000000 give
    /// 60000 seconds, leaving 26400. A new account has lastSpinTime "0", so the gap is over a day
    /// and the result is 0. double.Parse throws if either string is null or not numeric.
    /// </summary>
    public void CalculateSpinTime()
    {
        double temp = double.Parse(ud.lastLoginTime) - double.Parse(ud.lastSpinTime);
        temp /= 1000;
        Debug.Log("spin time temp : " + temp);
        if (temp > 86400)
        {
            spinTimeLeft = 0;
            Debug.Log("spin time temp 1: " + temp);
        }
        else
        {
            spinTimeLeft = 86400 - temp;
            Debug.Log("spin time temp 2: " + temp);
        }
    }

    /// <summary>
    /// Adds at most three tournaments whose isActive field reads "true" or "True", in dictionary
    /// order. Once counter reaches 3, each inner loop breaks at once, so later tournaments add
    /// nothing.
    /// </summary>
    public void SetActiveTournaments(Dictionary<string, object> data)
    {
        // for every active tournament
        Debug.Log("here");
        int counter = 0;
        foreach (KeyValuePair<string, object> t_singleData in data)
        {
            string tournamentID = t_singleData.Key;
            Dictionary<string, object> tournamentData = t_singleData.Value as Dictionary<string, object>;
            // These are Single Tournament Data
            foreach (KeyValuePair<string, object> singleTournamentdata in tournamentData)
            {
                if (counter >= 3)
                {
                    break;
                }

                if (singleTournamentdata.Key.ToString() == "isActive")
                {
                    Debug.Log(" :: " + singleTournamentdata.Value.ToString());
                    // A stored bool gives "True" through ToString, and a stored string may give
                    // "true", so both spellings are accepted.
                    if (singleTournamentdata.Value.ToString() == "true" || singleTournamentdata.Value.ToString() == "True")
                    {
                        AddActiveTournament(tournamentID, tournamentData, counter);
                        counter++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends every child of the user's tournaments node, including the faketour entry written at
    /// sign-up, to myTournamentIds and a matching MyTournaments to myTournaments. This keeps both
    /// lists index-aligned. Keys other than the three listed are ignored, and a null data throws in
    /// foreach.
    /// </summary>
    public void SetMyTournaments(Dictionary<string, object> data)
    {
        foreach (KeyValuePair<string, object> t_singleData in data)
        {
            // add every tournament id
            string tournamentID = t_singleData.Key;
            ud.myTournamentIds.Add(tournamentID);

            Dictionary<string, object> tournamentData = t_singleData.Value as Dictionary<string, object>;
            MyTournaments MT = new MyTournaments();
            // These are Single Tournament Data
            foreach (KeyValuePair<string, object> singleTournamentdata in tournamentData)
            {
                string key = singleTournamentdata.Key.ToString();
                string value = singleTournamentdata.Value.ToString();
                if (key == "tournamentnumber")
                {
                    MT.tournamentNumber = value;
                }
                else if (key == "currentround")
                {
                    MT.currentRound = value;
                }
                else if (key == "tablenumber")
                {
                    MT.tableNumber = value;
                }
            }
            ud.myTournaments.Add(MT);
        }
    }

    /// <summary>
    /// Builds one ActiveTournaments from the tournament's fields and appends its id and object to
    /// two index-aligned lists. isMeRegistered always starts as false here.
    /// </summary>
    public void AddActiveTournament(string tournamentID , Dictionary<string, object> tournamentData , int counter)
    {
        Debug.Log("adding tournament");
        ud.activeTournamentIds.Add(tournamentID);
        ActiveTournaments AT = new ActiveTournaments();
        // get tournament data 
        foreach(KeyValuePair<string, object> _at in tournamentData)
        {
            string key = _at.Key.ToString();
            string value = _at.Value.ToString();

            if(key == "name")
            {
                AT.tournamentName = value;
            }
            else if (key == "starttimestamp")
            {
                AT.startTime = value;
            }
            else if (key == "status")
            {
                AT.status = value;
            }
            else if (key == "winamount")
            {
                AT.winAmount = value;
            }
            else if (key == "bootamount")
            {
                AT.bootAmount = value;
            }
            else if (key == "registered")
            {
                // Each registration is a separate pushed child, so Count is the number of
                // registrations, and a repeated registration counts again.
                Dictionary<string, object> players = _at.Value as Dictionary<string, object>;
                AT.numberOfRegisteredPlayers = players.Count.ToString();
            }
        }

        AT.isMeRegistered = false;
        ud.activeTournaments.Add(AT);
        Debug.Log("tournament added  : " + ud.activeTournaments.Count);
    }

    /// <summary>
    /// Writes the current ud.blueChips string, so callers change ud first and then call this.
    /// </summary>
    public void BlueChips_UpdateinDB()
    {
        FirebaseManager.Instance.SaveUserData(UserDataKeys.blueChipsKey, ud.blueChips);
    }

    public void RedChips_UpdateinDB(string agentId, string redChipValue)
    {
        FirebaseManager.Instance.SaveRedChipsUnderAgent(agentId, redChipValue);
    }

    public void Avatar_UpdateinDB()
    {
        FirebaseManager.Instance.SaveUserData(UserDataKeys.avatarIndexKey, ud.avatarIndex);
    }

}
