// Stand-in support: the folder where the stand-ins keep PlayerPrefs, the Realtime Database and the Auth accounts.
// Named by the environment variable TEENPATTI_DATA (default data/ in the working directory).
using System;
using System.IO;

namespace Stubs
{
	static class DataFolder
	{
		public static string PathOf(string file)
		{
			string folder = Environment.GetEnvironmentVariable("TEENPATTI_DATA");
			if (string.IsNullOrEmpty(folder))
				folder = "data";
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, file);
		}
	}
}
