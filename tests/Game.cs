// Test helpers: a fresh data folder, MainScene loaded through the host's scene code, frames stepped with a
// simulated deltaTime, and the host's typed commands.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test parallelization is turned off for the assembly because Data, the console writer and the
/// engine loop are static and shared by every test.
/// </summary>
public static class Game
{
	/// <summary>
	/// Replaced on every Start, so Output only holds what was printed since the latest start.
	/// </summary>
	static StringWriter output = new StringWriter();

	public static string Data;

	// A new data folder, or the same one for a second start.
	public static void Start(string dataFolder = null)
	{
		// The host finds its folder through TEENPATTI_DATA. Passing the previous Data keeps
		// everything stored in it for a second start.
		Data = dataFolder ?? Directory.CreateTempSubdirectory("teenpatti").FullName;
		Environment.SetEnvironmentVariable("TEENPATTI_DATA", Data);
		output = new StringWriter();
		Console.SetOut(output);
		// The loop is reset before the scenes are registered. LoadScene only takes effect on the
		// next frame, so half a second of frames is stepped to load the splash scene.
		EngineLoop.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		Frames(0.5f);
	}

	public static void Frames(float seconds, float deltaTime = 0.1f)
	{
		// The 1e-4 margin absorbs float rounding. For 0.5 seconds at 0.1, t after five steps may
		// land just under 0.5, and without the margin a sixth frame would run.
		for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
			EngineLoop.Step(deltaTime);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Execute(command);
			// After each command, 0.2 seconds (two frames at the default step) let the host react
			// before the next command runs.
			Frames(0.2f);
		}
	}

	public static string Output => output.ToString();

	public static string Screen => Host.Show();

	/// <summary>
	/// Last() picks the latest code, so a code sent again wins. It throws if no SMS has been
	/// printed for that phone.
	/// </summary>
	public static string SmsCode(string phone) => Regex.Matches(Output, "SMS to " + Regex.Escape(phone) + ": (\\d{6})").Last().Groups[1].Value;

	public static void Register(string name, string email, string password, string phone)
	{
		Do("open RegisterPanel", "inf_playerName = " + name, "inf_email = " + email, "inf_password = " + password, "inf_phoneNumber = " + phone, "UserLogin.OnClick_SendOTP");
		Do("inf_otp = " + SmsCode(phone), "UserLogin.OnClick_VerifyOTP");
		Frames(2f);
	}

	public static void SignIn(string email, string password)
	{
		Do("inf_loginEmail = " + email, "inf_loginPassword = " + password, "UserLogin.OnClick_SignIn");
		Frames(2f);
	}

	public static T Find<T>(string name) where T : Component
	{
		// Searches every root depth-first, parents before children. First throws when no object
		// has that name, and with duplicate names it returns the first one found.
		return Objects().First(g => g.name == name).GetComponent<T>();
	}

	public static GameObject Object(string name) => Objects().First(g => g.name == name);

	static System.Collections.Generic.IEnumerable<GameObject> Objects()
	{
		foreach (GameObject root in EngineLoop.Roots)
			foreach (GameObject go in Tree(root))
				yield return go;
	}

	static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
	{
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject child in Tree(go.transform.GetChild(i).gameObject))
				yield return child;
	}
}
