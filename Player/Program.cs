// The game's start: does the host's part of the Unity engine for the game's scripts. It registers
// the scene and prefab builders, loads the title scene, then runs frames and reads typed commands,
// one a line, from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	public const string Help = "commands: frames N | tap PATH | key KEY | touch F X Y | release F | show | offline on|off | quit";

	public static void Main()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
		Application.systemLanguage = Language(CultureInfo.CurrentUICulture);
		Start();
		Console.WriteLine(Help);
		Run(Console.In, Console.Out);
	}

	// The device's language, as the phone's engine reads it: the machine's user-interface culture.
	static SystemLanguage Language(CultureInfo culture)
	{
		switch (culture.TwoLetterISOLanguageName)
		{
		case "ko": return SystemLanguage.Korean;
		case "ja": return SystemLanguage.Japanese;
		case "zh": return SystemLanguage.Chinese;
		case "ru": return SystemLanguage.Russian;
		default: return SystemLanguage.English;
		}
	}

	// Runs typed commands until quit, the end of input or the game's own quit. Ending the Player
	// is closing the app: every active script gets OnApplicationPause(true), as on a phone.
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!Command(line, output))
				break;
		}
		Engine.PauseApplication(true);
	}

	// Registers the builders, loads the title scene and runs its first frame.
	public static void Start()
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Builders.Register();
		Engine.LoadScene("title");
		Engine.Frame();
	}

	// Runs one typed command; false once the program should end.
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;

		try
		{
			switch (words[0])
			{
			case "frames":
				Engine.Frames(int.Parse(words[1]));
				break;
			case "tap":
				// One frame first: an object opened by the last command starts (and wires its
				// buttons) before it can be seen and tapped.
				Engine.Frame();
				if (!Tap(words[1]))
					output.WriteLine("nothing to tap at " + words[1]);
				Engine.Frame();
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Engine.Frame();
				break;
			case "touch":
				Engine.SetTouch(int.Parse(words[1]), new Vector2(float.Parse(words[2]), float.Parse(words[3])));
				Engine.Frame();
				break;
			case "release":
				Engine.ReleaseTouch(int.Parse(words[1]));
				Engine.Frame();
				break;
			case "show":
				Show(output);
				break;
			case "offline":
				Application.internetReachability = words[1] == "on" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command; " + Help);
				break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			output.WriteLine("bad command: " + line + "; " + Help);
		}
		return !Engine.QuitRequested;
	}

	// Clicks the newest active object whose path is PATH or ends with it, as NGUI does: OnClick
	// goes to an object with an enabled collider.
	public static bool Tap(string path)
	{
		GameObject target = null;
		foreach (GameObject go in Engine.GameObjects)
		{
			string strPath = PathOf(go);
			if (go.activeInHierarchy && (strPath == path || strPath.EndsWith("/" + path)))
				target = go;
		}

		Collider col = target != null ? target.GetComponent<Collider>() : null;
		if (col == null || !col.enabled)
			return false;
		target.SendMessage("OnClick");
		return true;
	}

	// Prints the screen: each active label's path and text, the active sprites and the sliders.
	// Screen widgets (under an anchor or the UI camera) moved sideways off the screen (x outside 0
	// to Screen.width, as the lobby parks its hidden panels and scrolls its stage pages) are not on it.
	public static void Show(TextWriter output)
	{
		foreach (GameObject go in Engine.GameObjects)
		{
			float x = go.transform.position.x;
			if (!go.activeInHierarchy || (OnScreenUI(go) && (x < 0f || x > Screen.width)))
				continue;
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled)
					output.WriteLine(PathOf(go) + ": " + label.text);
			}
			foreach (UISprite sprite in go.GetComponents<UISprite>())
			{
				// A transparent sprite (alpha 0) is not on the screen.
				if (sprite.enabled && sprite.alpha > 0f)
					output.WriteLine(PathOf(go) + " [sprite " + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.00") : "") + "]");
			}
			foreach (UISlider slider in go.GetComponents<UISlider>())
				output.WriteLine(PathOf(go) + " [slider " + slider.sliderValue.ToString("0.00") + "]");
		}
	}

	static bool OnScreenUI(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Camera camera = t.GetComponent<Camera>();
			if (t.GetComponent<UIAnchor>() != null || (camera != null && t.gameObject.tag != "MainCamera"))
				return true;
		}
		return false;
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}
}
