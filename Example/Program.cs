/*
 * Drives a fixed script over the demo scene. Scenes and prefabs are registered before the first
 * LoadScene, then frames and Space presses run in turn. After each batch of frames, Step compares
 * the live objects with the snapshot held in seen and prints what was added and removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The host's part for the five engine scripts: builds a scene holding each of them on the engine
// stand-in, runs frames, presses Space and prints what each script did.
public static class Program
{
	/// <summary>
	/// Snapshot of the last Step's objects. The names are kept because a destroyed key compares
	/// equal to null, and the removal line still needs its name.
	/// </summary>
	static Dictionary<GameObject, string> seen = new Dictionary<GameObject, string>();

	public static void Main()
	{
		Engine.Reset();
		RegisterPrefabs();
		// The names next and overlay are the ones BuildDemo hands to FadeInOut as its change and
		// back scenes.
		Engine.RegisterScene("demo", BuildDemo);
		Engine.RegisterScene("next", () => new GameObject("NextSceneRoot"));
		Engine.RegisterScene("overlay", () => new GameObject("OverlayRoot"));

		Engine.LoadScene("demo");
		Step("frame 1 (PresetSpawner spawns at once)", 1);
		for (int i = 1; i <= 3; i++)
		{
			Engine.PressKey(KeyCode.Space);
			Step("Space " + i + " (CursorSpawner)", 1);
		}
		Console.WriteLine("MoveAndDestroy: " + Describe(Find("Mover")));
		Color colour = Find("Label").renderer.material.color;
		Console.WriteLine("TextColourSetter: material colour " + colour.r + ", " + colour.g + ", " + colour.b + ", " + colour.a);
		Step("26 more frames (PresetSpawner every 0.5 s, MoveAndDestroy past x 5)", 26);
		Console.WriteLine("FadeInOut: alpha after 1 s of fade in = " + GUI.color.a.ToString("0.00"));

		Find("Fade").GetComponent<FadeInOut>().fadeOut();
		Console.WriteLine("FadeInOut: fadeOut()");
		// The 1 + 3 + 26 frames before the 1 s reading put the rate at 30 frames a second, so
		// these 15 frames are 0.5 s of fade out.
		Engine.Frames(15);
		Console.WriteLine("FadeInOut: alpha after 0.5 s of fade out = " + GUI.color.a.ToString("0.00"));
		Step("16 more frames (full black: scene and back scene load)", 16);
	}

	static void RegisterPrefabs()
	{
		foreach (string name in new[] { "CursorA", "CursorB", "ManagerA", "ManagerB", "PresetA", "PresetB", "PresetC" })
		{
			// Each prefab lambda captures its own copy of the name.
			string prefabName = name;
			Engine.RegisterPrefab(prefabName, () =>
			{
				GameObject go = new GameObject(prefabName);
				// The tag lets Step mark spawned cursors with [Cursor].
				if (prefabName.StartsWith("Cursor")) go.tag = "Cursor";
				return go;
			});
		}
	}

	/// <summary>
	/// Works only for names registered by RegisterPrefabs, which Main runs before the demo scene is
	/// built.
	/// </summary>
	static GameObject Prefab(string name) => (GameObject)Resources.Load(name);

	static void BuildDemo()
	{
		GameObject spawner = new GameObject("CursorSpawner");
		spawner.transform.position = new Vector3(2f, 1f, 3f);
		CursorSpawner cursorSpawner = spawner.AddComponent<CursorSpawner>();
		cursorSpawner.cursors = new[] { Prefab("CursorA"), Prefab("CursorB") };
		cursorSpawner.cursorManagers = new[] { Prefab("ManagerA"), Prefab("ManagerB") };

		GameObject presets = new GameObject("PresetSpawner");
		presets.transform.position = new Vector3(-1f, 0f, 0f);
		PresetSpawner presetSpawner = presets.AddComponent<PresetSpawner>();
		presetSpawner.presets = new[] { Prefab("PresetA"), Prefab("PresetB"), Prefab("PresetC") };
		presetSpawner.delay = 0.5f;

		GameObject mover = new GameObject("Mover");
		// Starts 0.1 short of the x 5 named in the later step's title.
		mover.transform.position = new Vector3(4.9f, 0f, 0f);
		mover.AddComponent<MoveAndDestroy>();

		GameObject fade = new GameObject("Fade");
		FadeInOut fadeInOut = fade.AddComponent<FadeInOut>();
		fadeInOut.fadeOutTexture = new Texture2D(1, 1);
		fadeInOut.SetChangeScene("next");
		fadeInOut.SetBackScene("overlay");

		GameObject label = new GameObject("Label");
		label.AddComponent<Renderer>();
		label.AddComponent<TextColourSetter>().textColour = new Color(1f, 0.5f, 0f, 1f);
	}

	/// <summary>
	/// Null when no object has the name, which Describe prints as destroyed.
	/// </summary>
	static GameObject Find(string name) => Engine.GameObjects.FirstOrDefault(go => go.name == name);

	static string Describe(GameObject go) => go == null ? "destroyed" : go.name + " at " + go.transform.position;

	// Runs frames, then prints the objects that appeared and went away.
	static void Step(string title, int frames)
	{
		Engine.Frames(frames);
		List<GameObject> now = Engine.GameObjects.ToList();
		Console.WriteLine(title + ":");
		foreach (GameObject go in now.Where(g => !seen.ContainsKey(g)))
			Console.WriteLine("  + " + Describe(go) + (go.tag == "Cursor" ? " [Cursor]" : ""));
		foreach (KeyValuePair<GameObject, string> old in seen.Where(pair => pair.Key == null))
			Console.WriteLine("  - " + old.Value);
		// A fresh snapshot, so each Step reports only changes since the previous call; the first
		// call lists every object as new.
		seen = now.ToDictionary(go => go, go => go.name);
	}
}
