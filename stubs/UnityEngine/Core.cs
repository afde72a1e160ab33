// Stand-in for UnityEngine's value types, static services and plain components: they hold their values;
// Debug.Log writes to standard output; PlayerPrefs are kept in playerprefs.json in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		/// <summary>
		/// Each part is printed in full with the current culture, unlike Unity, which rounds it to
		/// a few decimals.
		/// </summary>
		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	// Rotations are kept as Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public Quaternion(Vector3 eulerAngles)
		{
			this.eulerAngles = eulerAngles;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);

		internal static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// max is exclusive, as Unity's int Range
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		/// <summary>
		/// Goes to standard output like Log, while Unity records it as an error.
		/// </summary>
		public static void LogError(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static void Quit() => EngineLoop.quit = true;
	}

	// The console host has no mouse.
	public static class Input
	{
		public static bool GetMouseButtonUp(int button) => false;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> Load()
		{
			string file = Stubs.DataFolder.PathOf("playerprefs.json");
			return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		static void Save(string key, string value)
		{
			Dictionary<string, string> prefs = Load();
			prefs[key] = value;
			// Each set reloads and rewrites the whole file, so the value is on disk at once,
			// unlike Unity, which writes on Save or quit.
			File.WriteAllText(Stubs.DataFolder.PathOf("playerprefs.json"), JsonSerializer.Serialize(prefs));
		}

		static string Get(string key) => Load().TryGetValue(key, out string value) ? value : null;

		public static bool HasKey(string key) => Get(key) != null;

		public static void SetInt(string key, int value) => Save(key, value.ToString(CultureInfo.InvariantCulture));

		public static int GetInt(string key) => int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;

		public static void SetFloat(string key, float value) => Save(key, value.ToString(CultureInfo.InvariantCulture));

		public static float GetFloat(string key) => float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;

		public static void SetString(string key, string value) => Save(key, value);

		public static string GetString(string key) => Get(key) ?? "";
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header is dropped; Unity shows it above the field in the Inspector.
		/// </summary>
		public HeaderAttribute(string header)
		{
		}
	}

	// A blank placeholder image, known by its name.
	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;

		/// <summary>
		/// isPlaying never turns false again here; in Unity it does once the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// nothing is drawn: the effect has no state that the game reads
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	// Keys joined by straight lines (Unity's curves are smooth; the ends are the same).
	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].value;
		}
	}
}
