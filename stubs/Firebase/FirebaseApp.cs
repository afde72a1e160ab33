// Stand-in for the Firebase core (Unity SDK): the default app, which only records the database URL it is given (no network), and the exception the stand-ins fault with.
using System;

namespace Firebase
{
	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

		// Recorded by SetEditorDatabaseUrl; only used to print references.
		public string DatabaseUrl { get; internal set; }
	}

	public class FirebaseException : Exception
	{
		public FirebaseException(string message) : base(message)
		{
		}
	}
}

namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(FirebaseApp app, string url) => app.DatabaseUrl = url;
	}
}
