// The host: does Unity's part for the game's scripts. It registers the scenes, loads "Splash", runs frames in
// real time (about 30 a second) and reads one typed command a line from standard input (see README.md).
// End of input or Application.Quit ends it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene("Splash");

		// Console.ReadLine blocks, so a background thread feeds lines into a queue that the frame
		// loop polls without waiting. At end of input, CompleteAdding lets IsCompleted turn true
		// once the queue is drained.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		});
		// A background thread does not keep the process alive, so leaving the loop ends the
		// program even while ReadLine still blocks.
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double lastFrame = 0, waitUntil = 0;
		while (!EngineLoop.quit)
		{
			double now = clock.Elapsed.TotalSeconds;
			// Each frame gets the real time since the previous one, so the first frame's deltaTime
			// is near zero.
			EngineLoop.Step((float)(now - lastFrame));
			lastFrame = now;
			// At most one command is taken per frame, and none before waitUntil: "wait 2" read at
			// 5 s sets it to 7 s, while frames keep running.
			if (now >= waitUntil)
			{
				if (lines.TryTake(out string line))
					waitUntil = now + Host.Execute(line);
				else if (lines.IsCompleted)
					break;
			}
			// Sleeps for what is left of a 1/30 s frame: a step that took 10 ms leaves about 23
			// ms, and an overrun frame's negative time is clamped to 0.
			Thread.Sleep(Math.Max(0, (int)((lastFrame + 1.0 / 30 - clock.Elapsed.TotalSeconds) * 1000)));
		}
	}
}

// The typed commands: what a user does on the screen.
public static class Host
{
	// Runs one command line; returns the seconds to wait before the next one.
	public static double Execute(string line)
	{
		// Runs of spaces count as one, so a blank line does nothing. "name = value" needs spaces
		// around "=" and keeps the value's inner spaces, since the value is cut from the raw line.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return 0;
		if (words[0] == "show")
			Console.Write(Show());
		else if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
			return seconds;
		else if (words[0] == "focus" && words.Length == 2 && bool.TryParse(words[1], out bool focus))
			EngineLoop.Run(() => EngineLoop.Broadcast("OnApplicationFocus", focus));
		else if ((words[0] == "open" || words[0] == "close") && words.Length == 2)
			SetActive(words[1], words[0] == "open");
		else if (words.Length >= 2 && words[1] == "=")
			Type(words[0], line.Substring(line.IndexOf('=') + 1).Trim());
		else if (words[0].Contains('.'))
			Click(words[0], words.Skip(1).ToArray());
		else
			Console.WriteLine("? " + line);
		return 0;
	}

	static IEnumerable<GameObject> All(bool activeOnly)
	{
		// Depth-first with parents before children: roots are pushed reversed and children last to
		// first, so pops follow hierarchy order. With activeOnly, an inactive object hides its
		// whole subtree.
		Stack<GameObject> stack = new Stack<GameObject>(EngineLoop.Roots.Reverse());
		while (stack.Count > 0)
		{
			GameObject go = stack.Pop();
			if (activeOnly && !go.activeInHierarchy)
				continue;
			yield return go;
			for (int i = go.transform.childCount - 1; i >= 0; i--)
				stack.Push(go.transform.GetChild(i).gameObject);
		}
	}

	static void SetActive(string name, bool active)
	{
		// Searches inactive objects too, since open must find hidden ones; with duplicate names
		// the first in hierarchy order wins.
		GameObject go = All(false).FirstOrDefault(g => g.name == name);
		if (go == null)
			Console.WriteLine("no object " + name);
		else
			EngineLoop.Run(() => go.SetActive(active));
	}

	static void Type(string name, string value)
	{
		// Only active inputs match, and an object with both an InputField and a Slider is typed as
		// the InputField. A slider value that does not parse makes the task fault, which the
		// scheduler logs.
		GameObject go = All(true).FirstOrDefault(g => g.name == name && (g.GetComponent<InputField>() != null || g.GetComponent<Slider>() != null));
		if (go == null)
			Console.WriteLine("no input " + name);
		else if (go.GetComponent<InputField>() != null)
			EngineLoop.Run(() => go.GetComponent<InputField>().text = value);
		else
			EngineLoop.Run(() => go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture));
	}

	// runs the call only through a shown, interactable button wired to it, as a user's click would
	static void Click(string target, string[] args)
	{
		// The call is rebuilt with single spaces, so "Table.Bet   10" matches a button whose
		// Scenes.clicks entry is "Table.Bet 10".
		string call = string.Join(" ", args.Prepend(target));
		Button[] buttons = All(false).Select(g => g.GetComponent<Button>()).Where(b => b != null && Scenes.clicks.GetValueOrDefault(b) == call).ToArray();
		// Hidden or disabled buttons are kept only to tell them apart from a call that no button
		// makes.
		if (!buttons.Any(b => b.gameObject.activeInHierarchy && b.interactable))
		{
			Console.WriteLine(buttons.Length == 0 ? "no button makes " + call : "[" + buttons[0].gameObject.name + "] can't be clicked");
			return;
		}
		string typeName = target.Substring(0, target.IndexOf('.'));
		string methodName = target.Substring(target.IndexOf('.') + 1);
		// Takes the first active behaviour whose class name, without namespace, matches, then its
		// first public method of that name with as many parameters as arguments. Arguments convert
		// with invariant culture, so "1.5" gives 1.5.
		MonoBehaviour behaviour = All(true).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().Name == typeName);
		MethodInfo method = behaviour?.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		if (method == null)
		{
			Console.WriteLine(behaviour == null ? "no active " + typeName : "no method " + target);
			return;
		}
		object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// Running inside the engine's scheduler means an exception from the method is logged
		// rather than ending the host.
		EngineLoop.Run(() => method.Invoke(behaviour, values));
	}

	// The screen: active texts and inputs as "Name: text", images and sprites as "Name: sprite name",
	// buttons as "[Name]".
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		// Each matching component gives its own line, so an object with both a Text and a Button
		// shows twice.
		foreach (GameObject go in All(true))
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text text)
					screen.AppendLine(go.name + ": " + text.text);
				else if (c is TextMesh mesh)
					screen.AppendLine(go.name + ": " + mesh.text);
				else if (c is InputField input)
					screen.AppendLine(go.name + ": " + input.text);
				else if (c is Image image && image.sprite != null)
					screen.AppendLine(go.name + ": " + image.sprite.name);
				else if (c is SpriteRenderer sprite && sprite.sprite != null)
					screen.AppendLine(go.name + ": " + sprite.sprite.name);
				else if (c is Button button)
					screen.AppendLine("[" + go.name + "]" + (button.interactable ? "" : " (disabled)"));
			}
		}
		return screen.ToString();
	}
}
