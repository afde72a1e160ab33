/*
 * Runs authentication and database access for the game through Firebase. To register,
 * PhoneOTPAuthentication sends a code whose id codeSent stores, and VerifyOTP_Register signs in by
 * phone. FirebaseLinkAuthentication then links email and password, CreateUserInDB writes the
 * record, and EmailSignIn logs in. Every login ends in GetUserFromDB, which hands the record to
 * DataManager and then, through it, fetches tournaments. The fields credentials,
 * phoneVerificationId and USER_ID carry state between these steps, and the write methods need
 * USER_ID from an earlier sign-in.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirebaseManager : MonoBehaviour
{
    FirebaseAuth auth;
    FirebaseUser user;
    PhoneAuthProvider phoneAuthProvider;
    /// <summary>
    /// Shared by every flow. It holds the latest credential from phone verification, OTP entry or
    /// email, and the next sign-in or link uses it.
    /// </summary>
    Credential credentials;

    public static FirebaseManager Instance;

    private DatabaseReference rootDBReference;
    /// <summary>
    /// Set only by a codeSent callback, and both OTP verify methods need it to build the phone
    /// credential.
    /// </summary>
    public string phoneVerificationId;
    public string otpCode;
    /// <summary>
    /// Set after a successful sign-in. The save, registration and tournament-read methods build
    /// their paths from it.
    /// </summary>
    private string USER_ID;

    private void Awake()
    {
        // Keeps the first instance. A later copy removes only this component, not its GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this);
        }

        // Sets the database URL for the Editor before the root reference below is taken.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance,
           "https://game-database.example/");

        rootDBReference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    void Start()
    {
        // auth and phoneAuthProvider are only set here, so the OTP and sign-in methods work only
        // after Start has run.
        auth = FirebaseAuth.DefaultInstance;
        phoneAuthProvider = PhoneAuthProvider.GetInstance(auth);
    }

    public void CheckGameVersion()
    {

    }

    /// <summary>
    /// Sends an OTP to phoneNumber, with a default timeout of 60000 ms. Only codeSent stores the
    /// verification id that VerifyOTP_Register needs. Automatic verification just stores the
    /// credential without signing in, and a failure shows the error on the login screen.
    /// </summary>
    public void PhoneOTPAuthentication(string phoneNumber, uint phoneAuthTimeoutMs = 60 * 1000)
    {
        phoneAuthProvider.VerifyPhoneNumber(
           phoneNumber,
           phoneAuthTimeoutMs,
           null,
           verificationCompleted: (credential) =>
           {
               // Auto-sms-retrieval or instant validation has succeeded (Android only).
               // There is no need to input the verification code.
               // `credential` can be used instead of calling GetCredential().
               // If code is auto detected, this callback will be called.
               // No need to call VerifyPhoneNumber.
               credentials = credential;
               return;
           },
           verificationFailed: (error) =>
           {
               UserLogin.Instance.txt_LoginfailReason.text = " Unable to send OTP" + error;
               UserLogin.Instance.LoginFailed.gameObject.SetActive(true);
               return;
           },
           codeSent: (id, token) =>
           {
               phoneVerificationId = id;
               UserLogin.Instance.txt_otpScreen.text = "OTP sent Successfully";
               UserLogin.Instance.txt_otpScreen.color = Color.green;
               return;
               // Code has been sent to the phone.
               // Save id for later use.
           });
    }

    // <<<< *** Register OTP verification *** >>>>
    public void VerifyOTP_Register(string verificationOTPcode)
    {
        // Turn on Loading screen
        Debug.Log("register otp ....");
        UserLogin.Instance.loadingScreen.SetActive(true);

        // Combines the stored verification id with the typed code. If it runs before codeSent has
        // fired, the id is still null.
        credentials = phoneAuthProvider.GetCredential(phoneVerificationId, verificationOTPcode);

        auth.SignInWithCredentialAsync(credentials).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                UserLogin.Instance.InvalidOTP();
                return;
            }

            UserLogin.Instance.txt_otpScreen.text = "OTP Verrified";
            UserLogin.Instance.txt_otpScreen.color = Color.green;

            FirebaseUser newUser = task.Result;
            USER_ID = newUser.UserId;
            UserLogin.Instance.userId = newUser.UserId;

            // Linking email and password to the phone-authenticated account gives one user id both
            // sign-in methods.
            FirebaseLinkAuthentication();
        });
    }

    // <<<< *** Email Linking to Phone Authenticated Account *** >>>>
    private void FirebaseLinkAuthentication()
    {
        credentials = EmailAuthProvider.GetCredential(UserLogin.Instance.email, UserLogin.Instance.password);

        // A cancelled link counts as a general failure and a faulted one as an existing user. Only
        // success goes on to create the database record.
        auth.CurrentUser.LinkWithCredentialAsync(credentials).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                UserLogin.Instance.OnLoginFailed("Login Failed, please try again later !" , false);
                return;
            }

            if (task.IsFaulted)
            {
                UserLogin.Instance.OnLoginFailed("User already exists, Create new account.", true);
                return;
            }

            CreateUserInDB();
        });
    }

    // <<<<  ***  Email Sign In Function  ***  >>>>
    public void EmailSignIn()
    {
        // Used for normal login and as the last step of registration and CheckUserInDB. On success
        // it writes the server login time, saves player prefs at once, and loads the record one
        // second later.
        UserLogin.Instance.loadingScreen.SetActive(true);
        credentials = EmailAuthProvider.GetCredential(UserLogin.Instance.email, UserLogin.Instance.password);

        auth.SignInWithCredentialAsync(credentials).ContinueWithOnMainThread(task =>
        {
            if (task.IsCanceled)
            {
                UserLogin.Instance.OnLoginFailed("Login Failed, please try again later !", false);
                return;
            }

            if (task.IsFaulted)
            {
                UserLogin.Instance.OnLoginFailed("Invalid Login, please try again.", true);
                return;
            }
            // If login is successfull
            FirebaseUser newUser = task.Result;
            USER_ID = newUser.UserId;
            UserLogin.Instance.userId = newUser.UserId;

            // ServerValue.Timestamp makes the server write its own time in milliseconds, which
            // CalculateSpinTime later compares with lastSpinTime.
            rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child(UserDataKeys.lastLoginTimeKey).SetValueAsync(ServerValue.Timestamp);

            // Invoke finds the method by name, so renaming GetUserFromDB silently stops the load.
            // The read starts after the login-time write above has been issued.
            Invoke("GetUserFromDB", 1f);
            UserLogin.Instance.SaveDataToPlayerPrefs();
        });
    }

    // <<<<  ***  Create User till level key *** >>>>
    private void CreateUserInDB()
    {
        // Every starting value is a string, including level 1000, 300000 blue chips and
        // lastSpinTime 0. A lastSpinTime of 0 makes the first spin available at once.
        Dictionary<string, string> userkeys = new Dictionary<string, string>()
        {
            { UserDataKeys.playerNameKey ,UserLogin.Instance.playerName},
            { UserDataKeys.phoneNumberKey , UserLogin.Instance.phoneNumber},
            { UserDataKeys.passwordKey , UserLogin.Instance.password},
            { UserDataKeys.emailKey , UserLogin.Instance.InputEmail},
            { UserDataKeys.levelKey , "1000"},
            { UserDataKeys.avatarIndexKey , "0"},
            { UserDataKeys.gamesPlayedKey , "0"},
            { UserDataKeys.gamesWonKey , "0"},
            { UserDataKeys.blueChipsKey , "300000"},
            { UserDataKeys.lastSpinTimeKey , "0" }
        };

        // One write per key. The writes are not awaited, so the EmailSignIn below starts before
        // they are confirmed.
        foreach (KeyValuePair<string, string> singleKey in userkeys)
        {
            rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child(singleKey.Key).SetValueAsync(singleKey.Value);
        }

        // save lastLoginTime and charecters timestamp's
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child(UserDataKeys.lastLoginTimeKey).SetValueAsync(ServerValue.Timestamp);
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child("createTime").SetValueAsync(ServerValue.Timestamp);

        // Creates a faketour entry with all three fields "0", which SetMyTournaments later reads
        // like any other tournament.
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child("tournaments").Child("faketour").Child("currentround").SetValueAsync("0");
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child("tournaments").Child("faketour").Child("tournamentnumber").SetValueAsync("0");
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child("tournaments").Child("faketour").Child("tablenumber").SetValueAsync("0");
        // Get User Data
        EmailSignIn();
    }

    /// <summary>
    /// Loads the whole user record, passes it to DataManager.SetDataFirstTime, then tells the login
    /// screen that login succeeded. A missing record arrives as a null dictionary.
    /// </summary>
    public void GetUserFromDB()
    {
        DatabaseReference userRef = FirebaseDatabase.DefaultInstance.GetReference("users/" + UserLogin.Instance.userId);
        userRef.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                UserLogin.Instance.OnLoginFailed("Login Failed, please try again later !", false);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Dictionary<string, object> UserData = snapshot.Value as Dictionary<string, object>;
                // Setup Data In Data Manager
                DataManager.Instance.SetDataFirstTime(UserData);
                // send callback to load home screen
                UserLogin.Instance.OnLoginComplete(success: true);
            }
        });
    }

    /// <summary>
    /// Reads the password kept in the user record and logs in with it through EmailSignIn. It needs
    /// USER_ID from an earlier sign-in in this session. A null USER_ID, an empty record or a
    /// missing password field are each reported as no account found.
    /// </summary>
    public void CheckUserInDB()
    {
        DatabaseReference userRef = FirebaseDatabase.DefaultInstance.GetReference("users/" + USER_ID);
        Debug.Log(userRef);
        if (USER_ID == null)
        {
            UserLogin.Instance.OnLoginFailed(" No account found, create account first.", true);
        }
        else
        {
            userRef.GetValueAsync().ContinueWithOnMainThread(task =>
            {
                if (task.IsFaulted)
                {
                    UserLogin.Instance.OnLoginFailed("Login Failed, please try again later !", false);
                }
                else if (task.IsCompleted)
                {
                    UserLogin.Instance.loadingScreen.SetActive(true);
                    DataSnapshot snapshot = task.Result;
                    Dictionary<string, object> UserData = snapshot.Value as Dictionary<string, object>;
                    if (UserData == null)
                    {
                        UserLogin.Instance.OnLoginFailed(" No account found, create account first.", true);
                        return;
                    }
                    // Cleared first, so the check below can tell whether the record held a
                    // password field.
                    UserLogin.Instance.password = string.Empty;

                    // Get Password
                    foreach (KeyValuePair<string, object> singleData in UserData)
                    {
                        if (singleData.Key == UserDataKeys.passwordKey)
                        {
                            UserLogin.Instance.password = singleData.Value.ToString();
                            break;
                        }
                    }

                    if (UserLogin.Instance.password != string.Empty)
                    {
                        EmailSignIn();
                    }
                    else
                    {
                        UserLogin.Instance.OnLoginFailed(" No account found, create account first.", true);
                    }
                }
            });
        }
    }

    // get Current agent default tables
    public void GetAgentTables(string agentId)
    {
        // Reads the agent's tables and appends each value's string to the private table screen's
        // boot values, then refreshes that screen. Values are appended rather than replaced, so a
        // second call adds them again.
        string path = "agents/" + agentId + "/tables";
        DatabaseReference agentTables = FirebaseDatabase.DefaultInstance.GetReference(path);
        Debug.Log(agentTables);
        agentTables.GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {

            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Debug.Log(task.Result);
                // A node with sequential integer keys arrives as a List, and any other node as a
                // Dictionary, whose values are added instead. A null value leaves the list empty.
                List<object> agentData = snapshot.Value as List<object> ?? new List<object>();
                if (snapshot.Value is Dictionary<string, object> tables)
                    agentData.AddRange(tables.Values);
                foreach(var v in agentData)
                {
                    PrivateTableScreen.Instance.agentTableBootValues.Add(v.ToString());
                }
                PrivateTableScreen.Instance.SetPrivateAgentsTable();
            }
        });
    }

    // Get All Active Tournaments
    public void GetActiveTournaments()
    {
        // Reads every tournament and passes them to DataManager.SetActiveTournaments, which keeps
        // at most three active ones. An empty node or a failed read changes nothing.
        rootDBReference.Child("tournaments").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {

            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Debug.Log(task.Result);
                Dictionary<string, object> Tournaments = snapshot.Value as Dictionary<string, object>;

                if (Tournaments != null)
                {
                    DataManager.Instance.SetActiveTournaments(Tournaments);
                }
            }
        });
    }

    // Get registered tournaments of user
    public void GetMyTournaments()
    {
        // Reads the user's tournaments node into DataManager.SetMyTournaments. Unlike
        // GetActiveTournaments, a missing node is passed on as null.
        rootDBReference.Child("users/" + USER_ID + "/tournaments").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {

            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                Dictionary<string, object> tournaments = snapshot.Value as Dictionary<string, object>;
                DataManager.Instance.SetMyTournaments(tournaments);
            }
        });
    }

    // Following functions well be used while connecting to agent console
    // call to save pot to private tables
    public void SavePotAfterEveryRound(string agentId, string matchId,int roundNumber, int potValue)
    {
        // Stores the pot under privatetables/agent/match/round. On round 1 it also writes the
        // server time as the match timestamp, so the stamp marks the first round.
        rootDBReference.Child("privatetables").Child(agentId).Child(matchId).Child(roundNumber.ToString()).SetValueAsync(potValue);
        if (roundNumber == 1)
        {
            rootDBReference.Child("privatetables").Child(agentId).Child(matchId).Child("matchtimestamp").SetValueAsync(ServerValue.Timestamp);
        }
    }

    // call to save particular data of user
    public void SaveUserData(string key, string value)
    {
        // Writes one string field of the current user, at the same path that SetDataFirstTime
        // later reads it from.
        rootDBReference.Child("users").Child(USER_ID).Child(key).SetValueAsync(value);
    }

    // call to save red chips of perticular agent
    public void SaveRedChipsUnderAgent(string agentId , string value)
    {
        // Uses the same users/id/agent/agentId shape from which SetDataFirstTime builds the agent
        // list.
        rootDBReference.Child("users").Child(USER_ID).Child(UserDataKeys.agentKey).Child(agentId).Child(UserDataKeys.agentRedChipsKey).SetValueAsync(value);
    }

    // save last spin time
    public void SaveLastSpinTime()
    {
        //  Save Time stamp for last spin.
        rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child(UserDataKeys.lastSpinTimeKey).SetValueAsync(ServerValue.Timestamp);
    }

    // Tournament Registration methods
    public void SaveTournamentInUser(string tournamentID)
    {
        // set Tournament 
        rootDBReference.Child("users/" + USER_ID + "/tournaments/" + tournamentID ).Child("tournamentnumber").SetValueAsync("1");
        // Together with the write above, this stores the three fields SetMyTournaments reads, each
        // set to "1".
        rootDBReference.Child("users/" + USER_ID + "/tournaments/" + tournamentID ).Child("currentround").SetValueAsync("1");
        rootDBReference.Child("users/" + USER_ID + "/tournaments/" + tournamentID ).Child("tablenumber").SetValueAsync("1");
    }

    public void AddUserInRegisteredListOfTournament(string tournamentID)
    {
        // Push adds a new, uniquely keyed entry holding the user id, and AddActiveTournament
        // counts these entries. Calling this twice registers the user twice.
        rootDBReference.Child("tournaments/" + tournamentID + "/registered").Push().SetValueAsync(USER_ID);
        SaveTournamentInUser(tournamentID);
    }


    // >>>>> forgott Password Callbacks
    public void ForgotPasswordOTPAuthentication(string phoneNumber, uint phoneAuthTimeoutMs = 10 * 1000)
    {
        // Same flow as PhoneOTPAuthentication, but with a 10000 ms default timeout and the success
        // message shown on the forgot-password screen.
        phoneAuthProvider.VerifyPhoneNumber(
            phoneNumber,
            phoneAuthTimeoutMs,
            null,
            verificationCompleted: (credential) =>
            {
                credentials = credential;
                return;
            },
            verificationFailed: (error) =>
            {
                UserLogin.Instance.txt_LoginfailReason.text = " Unable to send OTP" + error;
                UserLogin.Instance.LoginFailed.gameObject.SetActive(true);
                return;
            },
            codeSent: (id, token) =>
            {
                phoneVerificationId = id;
                UserLogin.Instance.invalid_forgetpassword_otp.gameObject.SetActive(true);
                UserLogin.Instance.invalid_forgetpassword_otp.text = "OTP Sent Successfully";
                UserLogin.Instance.invalid_forgetpassword_otp.color = Color.green;
                return;
            });
    }

    public void VerifyOTP_PasswordChange(string verificationOTPcode)
    {
        UserLogin.Instance.loadingScreen.SetActive(true);

        // Signs in by phone to reach the account whose password is being reset. On success it
        // swaps the OTP panel for the new-password panel and stores the user id that
        // UpdateNewFBPassword writes with.
        credentials = phoneAuthProvider.GetCredential(phoneVerificationId, verificationOTPcode);

        auth.SignInWithCredentialAsync(credentials).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                UserLogin.Instance.InvalidOTP_ForgetPassword();
                return;
            }

            FirebaseUser newUser = task.Result;
            UserLogin.Instance.loadingScreen.SetActive(false);
            UserLogin.Instance.NewPasswordPanel.SetActive(true);
            UserLogin.Instance.ForgotPasswordOTPPanel.SetActive(false);

            USER_ID = newUser.UserId;
            UserLogin.Instance.userId = newUser.UserId;
        });
    }

    public void UpdateNewFBPassword()
    {
        // Needs the user signed in by VerifyOTP_PasswordChange and does nothing if there is none.
        // On failure the update button is enabled again. On success the new password is also
        // written to the user record and used for an automatic email login.
        user = auth.CurrentUser;
        string newPassword = UserLogin.Instance.inf_newPassword.text;

        if (user != null)
        {
            user.UpdatePasswordAsync(newPassword).ContinueWithOnMainThread(task =>
            {
                if (task.IsCanceled)
                {
                    Debug.LogError("UpdatePasswordAsync was canceled.");
                    UserLogin.Instance.btn_updateNewPassword.interactable = true;
                    return;
                }
                if (task.IsFaulted)
                {
                    Debug.LogError("UpdatePasswordAsync encountered an error: " + task.Exception);
                    UserLogin.Instance.btn_updateNewPassword.interactable = true;
                    return;
                }

                Debug.Log("Password updated successfully.");

                rootDBReference.Child("users").Child(UserLogin.Instance.userId).Child(UserDataKeys.passwordKey).SetValueAsync(newPassword);
                UserLogin.Instance.email = user.Email;
                UserLogin.Instance.password = newPassword;
                UserLogin.Instance.loadingScreen.SetActive(true);
                UserLogin.Instance.AutoLogin();
            });
        }
    }
}
