/*
 * Drives the login screen for registering by phone code, signing in by e-mail and resetting a
 * password. The OnClick methods copy input field text into public fields and hand each step to
 * FirebaseManager.Instance. The methods under the callbacks heading then show the outcome by
 * hiding the loading screen, filling error labels or opening the main menu. On start, credentials
 * saved in PlayerPrefsManager lead to an automatic sign-in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserLogin : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last UserLogin that awakened.
    /// </summary>
    public static UserLogin Instance;

    public string userId;
    public string email;
    public string password;
    public string playerName;
    public string phoneNumber;
    public string InputEmail;

    public GameObject loadingScreen;
    public GameObject gameLogic;
    public GameObject LoginFailed;
    public Text txt_LoginfailReason;
    public Text txt_otpScreen;

    // Register
    public InputField inf_playerName;
    public InputField inf_email;
    public InputField inf_password;
    public InputField inf_phoneNumber;
    public InputField inf_otp;

    // Sign in
    public InputField inf_loginEmail;
    public InputField inf_loginPassword;

    // Forgot password
    public GameObject ForgotPasswordOTPPanel;
    public InputField inf_forgotPhoneNumber;
    public InputField inf_forgotOtp;
    public Text invalid_forgetpassword_otp;
    public GameObject NewPasswordPanel;
    public InputField inf_newPassword;
    public Button btn_updateNewPassword;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Both saved values must be non-empty for AutoLogin, so a missing or cleared password
        // alone skips it.
        email = PlayerPrefsManager.Instance.GetStringData(UserDataKeys.emailKey);
        password = PlayerPrefsManager.Instance.GetStringData(UserDataKeys.passwordKey);
        if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(password))
        {
            AutoLogin();
        }
    }

    // <<<< *** Register *** >>>>
    public void OnClick_SendOTP()
    {
        playerName = inf_playerName.text;
        email = inf_email.text;
        // InputEmail keeps the registration e-mail apart from email, which a later sign-in or
        // saved-credential load overwrites.
        InputEmail = inf_email.text;
        password = inf_password.text;
        phoneNumber = inf_phoneNumber.text;
        FirebaseManager.Instance.PhoneOTPAuthentication(phoneNumber);
    }

    public void OnClick_VerifyOTP()
    {
        FirebaseManager.Instance.VerifyOTP_Register(inf_otp.text);
    }

    // <<<< *** Sign in *** >>>>
    public void OnClick_SignIn()
    {
        // email and password are set before EmailSignIn, which takes no arguments.
        email = inf_loginEmail.text;
        password = inf_loginPassword.text;
        FirebaseManager.Instance.EmailSignIn();
    }

    // <<<< *** Forgot password *** >>>>
    public void OnClick_ForgotPasswordSendOTP()
    {
        FirebaseManager.Instance.ForgotPasswordOTPAuthentication(inf_forgotPhoneNumber.text);
    }

    public void OnClick_ForgotPasswordVerifyOTP()
    {
        FirebaseManager.Instance.VerifyOTP_PasswordChange(inf_forgotOtp.text);
    }

    public void OnClick_UpdatePassword()
    {
        // Turned off before the update so repeated clicks cannot start another one; nothing in
        // this class turns it back on.
        btn_updateNewPassword.interactable = false;
        FirebaseManager.Instance.UpdateNewFBPassword();
    }

    // <<<< *** Callbacks from FirebaseManager *** >>>>
    public void AutoLogin()
    {
        FirebaseManager.Instance.EmailSignIn();
    }

    public void SaveDataToPlayerPrefs()
    {
        PlayerPrefsManager.Instance.SaveStringData(UserDataKeys.emailKey, email);
        PlayerPrefsManager.Instance.SaveStringData(UserDataKeys.passwordKey, password);
    }

    public void OnLoginFailed(string reason, bool isUserError)
    {
        // Only the password is cleared on a user error; the saved e-mail stays, but Start then
        // skips auto sign-in.
        loadingScreen.SetActive(false);
        txt_LoginfailReason.text = reason;
        LoginFailed.SetActive(true);
        if (isUserError)
        {
            // saved credentials that failed are not tried again at the next start
            PlayerPrefsManager.Instance.SaveStringData(UserDataKeys.passwordKey, string.Empty);
        }
    }

    public void InvalidOTP()
    {
        loadingScreen.SetActive(false);
        txt_otpScreen.text = "Invalid OTP, please try again.";
        txt_otpScreen.color = Color.red;
    }

    public void InvalidOTP_ForgetPassword()
    {
        loadingScreen.SetActive(false);
        invalid_forgetpassword_otp.gameObject.SetActive(true);
        invalid_forgetpassword_otp.text = "Invalid OTP, please try again.";
        invalid_forgetpassword_otp.color = Color.red;
    }

    public void OnLoginComplete(bool success)
    {
        // A false result changes nothing here.
        if (success)
        {
            loadingScreen.SetActive(false);
            NewPasswordPanel.SetActive(false);
            // Hides the login screen's own object, and every panel under it with it.
            gameObject.SetActive(false);
            UIManager.Instance.MainMenuCanvas.SetActive(true);
        }
    }
}
