using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

// Test helper: an empty world on the engine stand-in, reading the game's Resources folder and
// keeping PlayerPrefs in a fresh temporary file.
public static class GameWorld
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt");

	public static void Reset(bool keepPrefs = false)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string dir = System.AppDomain.CurrentDomain.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "game", "Resources")))
			dir = Path.GetDirectoryName(dir);
		Engine.ResourcesPath = Path.Combine(dir, "game", "Resources");
		if (!keepPrefs && File.Exists(PrefsFile))
			File.Delete(PrefsFile);
		Engine.PrefsPath = PrefsFile;
		Application.systemLanguage = SystemLanguage.English;
		Engine.Reset();
	}
}
