// Jobs 1-5: start, register, sign in, auto sign-in, forgot password.
using System.Collections.Generic;
using System.IO;
using Firebase.Database;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test calls Game.Start with no folder, so it begins with a new data folder. State carries
/// over only within a test, when Game.Start is given Game.Data again.
/// </summary>
public class AccountTests
{
	/// <summary>
	/// Blocks on the read task's Result and returns the stored value. Chips and indices come back
	/// as strings, login times as longs, and nodes as dictionaries keyed by field name.
	/// </summary>
	public static object Db(string path) => FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result.Value;

	[Fact]
	public void StartShowsLoginAndRestoresSettings()
	{
		// The first start only creates the data folder. The settings written next are read by the
		// second start on that same folder, and the asserts check that they are restored.
		Game.Start();
		PlayerPrefs.SetInt("sound", 0);
		PlayerPrefs.SetInt("music", 1);
		PlayerPrefs.SetInt("vibration", 0);
		Game.Start(Game.Data);

		Assert.NotNull(UserLogin.Instance);
		Assert.True(UserLogin.Instance.gameObject.activeInHierarchy);
		Assert.Contains("inf_loginEmail", Game.Screen);
		Assert.Equal(0f, SoundManager.Instance.sounds[0].volume);
		Assert.Equal(1f, SoundManager.Instance.bgMusic.volume);
		Assert.False(UIManager.Instance.MainMenuCanvas.activeSelf);

		// a mistyped line is answered, and the host goes on
		Game.Do("wait soon", "focus maybe");
		// An unknown command is echoed back with "? " in front of it, and the following commands
		// still run.
		Assert.Contains("? wait soon", Game.Output);
		Assert.Contains("? focus maybe", Game.Output);
	}

	[Fact]
	public void RegisterCreatesUserAndShowsMainMenu()
	{
		Game.Start();
		Game.Register("Asha", "asha@example.com", "secret1", "+911234567890");

		// The user entry is read back as a whole node. Chip counts and the avatar index are kept
		// as strings, and only lastlogintime is a number.
		Dictionary<string, object> user = (Dictionary<string, object>)Db("users/" + UserLogin.Instance.userId);
		Assert.Equal("Asha", user["playername"]);
		Assert.Equal("300000", user["bluechips"]);
		Assert.Equal("0", user["avatarindex"]);
		Assert.IsType<long>(user["lastlogintime"]);
		Assert.True(MainMenu.Instance.gameObject.activeInHierarchy);
		Assert.Equal("Asha", MainMenu.Instance.txt_playerName.text);
		// A lakh is 100000, so 300000 shows as 300000 / 100000 = 3 with two decimals.
		Assert.Equal("3.00 L", MainMenu.Instance.txt_blueChips.text);
	}

	[Fact]
	public void RegisterMistakes()
	{
		Game.Start();
		// The code contains a letter, so it can never equal the six-digit code sent by SMS, and
		// verification fails before any account exists.
		Game.Do("open RegisterPanel", "inf_phoneNumber = +915550001", "UserLogin.OnClick_SendOTP", "inf_otp = 000000x", "UserLogin.OnClick_VerifyOTP");
		Assert.Equal("Invalid OTP, please try again.", UserLogin.Instance.txt_otpScreen.text);

		Game.Register("Asha", "asha@example.com", "secret1", "+915550002");
		// Clearing the saved password keeps the next start on the login screen, where a second
		// registration reuses the same phone number.
		PlayerPrefs.SetString("password", "");
		Game.Start(Game.Data);
		Game.Register("Other", "other@example.com", "secret2", "+915550002");
		Assert.Equal("User already exists, Create new account.", UserLogin.Instance.txt_LoginfailReason.text);
		Assert.True(UserLogin.Instance.LoginFailed.activeInHierarchy);
		Assert.False(UIManager.Instance.MainMenuCanvas.activeSelf);
	}

	[Fact]
	public void SignInLoadsUserAndSavesCredentials()
	{
		Game.Start();
		Game.Register("Ravi", "ravi@example.com", "pass123", "+915550003");
		string uid = UserLogin.Instance.userId;
		// The chips and lastlogintime are written straight into the database, so the later sign-in
		// must load these stored values and overwrite the login time of 1.
		FirebaseDatabase.DefaultInstance.GetReference("users/" + uid + "/bluechips").SetValueAsync("150000");
		FirebaseDatabase.DefaultInstance.GetReference("users/" + uid + "/lastlogintime").SetValueAsync(1);
		PlayerPrefs.SetString("password", "");

		Game.Start(Game.Data);
		Game.SignIn("ravi@example.com", "wrong");
		Assert.Equal("Invalid Login, please try again.", UserLogin.Instance.txt_LoginfailReason.text);
		Assert.False(UIManager.Instance.MainMenuCanvas.activeSelf);

		// the user's data can't be read: the failure is shown and the loading screen closes
		string db = Path.Combine(Game.Data, "database.json"), saved = File.ReadAllText(db);
		// A lone "{" makes database.json unparsable, so the user read fails. The saved text is
		// written back afterwards so the last sign-in can succeed.
		File.WriteAllText(db, "{");
		Game.SignIn("ravi@example.com", "pass123");
		Assert.Equal("Login Failed, please try again later !", UserLogin.Instance.txt_LoginfailReason.text);
		Assert.False(UserLogin.Instance.loadingScreen.activeSelf);
		File.WriteAllText(db, saved);

		Game.SignIn("ravi@example.com", "pass123");
		Assert.True((long)Db("users/" + uid + "/lastlogintime") > 1);
		Assert.Equal("150000", DataManager.Instance.ud.blueChips);
		Assert.Equal("1.50 L", MainMenu.Instance.txt_blueChips.text);
		// A successful sign-in stores the email and password in PlayerPrefs, and that is what lets
		// a later start sign in by itself.
		Assert.Equal("ravi@example.com", PlayerPrefs.GetString("email"));
		Assert.Equal("pass123", PlayerPrefs.GetString("password"));
	}

	[Fact]
	public void NextStartSignsInBySavedCredentials()
	{
		Game.Start();
		Game.Register("Meera", "meera@example.com", "pw4567", "+915550004");
		Game.Start(Game.Data);
		// Two seconds of frames give the automatic sign-in from the saved credentials time to
		// finish before the main menu is checked.
		Game.Frames(2f);
		Assert.True(MainMenu.Instance.gameObject.activeInHierarchy);
		Assert.Equal("Meera", MainMenu.Instance.txt_playerName.text);
	}

	[Fact]
	public void ForgotPasswordChangesPasswordAndSignsIn()
	{
		Game.Start();
		Game.Register("Kiran", "kiran@example.com", "oldpass", "+915550005");
		string uid = UserLogin.Instance.userId;
		PlayerPrefs.SetString("password", "");
		Game.Start(Game.Data);

		Game.Do("open ForgotPasswordOTPPanel", "inf_forgotPhoneNumber = +915550005", "UserLogin.OnClick_ForgotPasswordSendOTP");
		// SmsCode takes the most recent code printed for this number, which is the one just sent
		// for the password reset.
		Game.Do("inf_forgotOtp = " + Game.SmsCode("+915550005"), "UserLogin.OnClick_ForgotPasswordVerifyOTP");
		Assert.True(UserLogin.Instance.NewPasswordPanel.activeInHierarchy);
		Game.Do("inf_newPassword = newpass", "UserLogin.OnClick_UpdatePassword");
		Game.Frames(2f);

		// The reset writes the new password into the user's database entry and also signs the user
		// in.
		Assert.Equal("newpass", Db("users/" + uid + "/password"));
		Assert.True(MainMenu.Instance.gameObject.activeInHierarchy);
		Game.Start(Game.Data);
		PlayerPrefs.SetString("password", "");
		// Signing in by hand with the new password shows the login now accepts the changed value.
		Game.SignIn("kiran@example.com", "newpass");
		Assert.True(MainMenu.Instance.gameObject.activeInHierarchy);
	}
}
