// Stand-in for Firebase Realtime Database (Unity SDK): a replacement that keeps the tree in database.json in the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

		public DatabaseReference RootReference => new DatabaseReference("");

		public DatabaseReference GetReference(string path) => RootReference.Child(path);
	}

	public static class ServerValue
	{
		// Written as a value (also inside a dictionary or list), it becomes the milliseconds since 1970 at the write.
		public static readonly object Timestamp = new object();
	}

	public class DataSnapshot
	{
		internal string Path;

		// Dictionary<string, object>, List<object> (keys exactly 0..n-1), string, long, double, bool; null where nothing is stored.
		public object Value { get; internal set; }

		public override string ToString() => "DataSnapshot /" + Path + " = " + JsonSerializer.Serialize(Value);
	}

	public class DatabaseReference
	{
		static long lastPushTime;
		static int pushCount;
		readonly string path; // "users/abc/tournaments"; "" for the root

		internal DatabaseReference(string path) => this.path = path;

		string[] Keys => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

		public DatabaseReference Child(string pathString)
		{
			if (pathString == null)
				throw new ArgumentNullException(nameof(pathString));
			return new DatabaseReference(string.Join("/", (path + "/" + pathString).Split('/', StringSplitOptions.RemoveEmptyEntries)));
		}

		// Key: "-", the time in ms (11 hex digits), a counter within that ms (6 hex digits), 4 random hex digits.
		public DatabaseReference Push()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			pushCount = now > lastPushTime ? 0 : pushCount + 1;
			lastPushTime = Math.Max(now, lastPushTime);
			return Child("-" + lastPushTime.ToString("x11") + pushCount.ToString("x6") + Random.Shared.Next(0x10000).ToString("x4"));
		}

		public Task SetValueAsync(object value)
		{
			try
			{
				object node = ToNode(value, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
				Save(Put(Load(), Keys, 0, node));
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}

		public Task<DataSnapshot> GetValueAsync()
		{
			try
			{
				object node = Load();
				foreach (string key in Keys)
					node = (node as Dictionary<string, object>)?.GetValueOrDefault(key);
				return Task.FromResult(new DataSnapshot { Path = path, Value = ToValue(node) });
			}
			catch (Exception e)
			{
				return Task.FromException<DataSnapshot>(e);
			}
		}

		public override string ToString() => (FirebaseApp.DefaultInstance.DatabaseUrl ?? "").TrimEnd('/') + "/" + path;

		// The stored tree: Dictionary<string, object> nodes (never empty) with string, long, double, bool leaves; null = nothing.
		static object Load()
		{
			string file = Stubs.DataFolder.PathOf("database.json");
			string text = File.Exists(file) ? File.ReadAllText(file) : "";
			if (string.IsNullOrWhiteSpace(text))
				return null;
			using (JsonDocument doc = JsonDocument.Parse(text))
				return FromJson(doc.RootElement);
		}

		static void Save(object tree) => File.WriteAllText(Stubs.DataFolder.PathOf("database.json"), JsonSerializer.Serialize(tree ?? new Dictionary<string, object>(), new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));

		static object FromJson(JsonElement e) => e.ValueKind switch
		{
			JsonValueKind.Object => Node(e.EnumerateObject().Select(p => new KeyValuePair<string, object>(p.Name, FromJson(p.Value)))),
			JsonValueKind.Array => Node(e.EnumerateArray().Select((item, i) => new KeyValuePair<string, object>(i.ToString(), FromJson(item)))),
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Number => e.TryGetInt64(out long l) ? (object)l : e.GetDouble(),
			JsonValueKind.True => true,
			JsonValueKind.False => false,
			_ => null
		};

		// A node from its children, leaving out the empty ones; null if none is left.
		static object Node(IEnumerable<KeyValuePair<string, object>> children)
		{
			Dictionary<string, object> node = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> child in children)
				if (child.Value != null)
					node[child.Key] = child.Value;
			return node.Count == 0 ? null : node;
		}

		static object ToNode(object value, long now) => value switch
		{
			null => null,
			_ when value == ServerValue.Timestamp => now,
			string or bool => value,
			int or long or short or byte or sbyte or uint or ushort => Convert.ToInt64(value),
			float or double or decimal => Convert.ToDouble(value),
			IDictionary d => Node(d.Keys.Cast<object>().Select(k => new KeyValuePair<string, object>(k.ToString(), ToNode(d[k], now)))),
			IList list => Node(list.Cast<object>().Select((item, i) => new KeyValuePair<string, object>(i.ToString(), ToNode(item, now)))),
			_ => throw new FirebaseException("Cannot store a value of type " + value.GetType())
		};

		// The tree with node put at keys[i..] below it (null removes; parents left empty disappear).
		static object Put(object tree, string[] keys, int i, object node)
		{
			if (i == keys.Length)
				return node;
			Dictionary<string, object> children = tree as Dictionary<string, object>;
			if (children == null && node == null)
				return tree;
			children = children ?? new Dictionary<string, object>();
			object child = Put(children.GetValueOrDefault(keys[i]), keys, i + 1, node);
			if (child == null)
				children.Remove(keys[i]);
			else
				children[keys[i]] = child;
			return children.Count == 0 ? null : children;
		}

		static int Index(string key) => int.TryParse(key, out int i) && i >= 0 && i.ToString() == key ? i : -1;

		// A stored node as Firebase gives it: a list where the keys are 0..n-1, else a dictionary (integer keys first).
		static object ToValue(object node)
		{
			Dictionary<string, object> children = node as Dictionary<string, object>;
			if (children == null)
				return node;
			if (children.Keys.All(k => Index(k) >= 0 && Index(k) < children.Count))
				return children.OrderBy(c => Index(c.Key)).Select(c => ToValue(c.Value)).ToList();
			Dictionary<string, object> value = new Dictionary<string, object>();
			foreach (string key in children.Keys.OrderBy(k => Index(k) < 0).ThenBy(Index).ThenBy(k => k, StringComparer.Ordinal))
				value[key] = ToValue(children[key]);
			return value;
		}
	}
}
