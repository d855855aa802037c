/*
 * Checks five of the game's scripts on the engine's frame loop. Each test registers a scene or
 * builds objects directly, presses keys or calls the script's methods, and steps frames. It then
 * reads names, positions, GUI alpha or material colour. The constructor resets the engine and
 * registers seven named prefabs, tagging those starting with C as Cursor, so Resources.Load can
 * hand them to the scripts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The five engine scripts on the engine stand-in's frame loop.
public class EngineScriptsTests
{
	public EngineScriptsTests()
	{
		Engine.Reset();
		foreach (string name in new[] { "C0", "C1", "M0", "M1", "P0", "P1", "P2" })
		{
			string prefab = name;
			Engine.RegisterPrefab(prefab, () =>
			{
				GameObject go = new GameObject(prefab);
				// Only the C prefabs are tagged, so FindGameObjectsWithTag("Cursor") counts the
				// cursors and ignores the managers.
				if (prefab[0] == 'C') go.tag = "Cursor";
				return go;
			});
		}
	}

	static GameObject Prefab(string name) => (GameObject)Resources.Load(name);

	static string[] Names() => Engine.GameObjects.Select(go => go.name).ToArray();

	[Fact]
	public void CursorSpawnerReplacesTheCursorOnSpaceAndCycles()
	{
		CursorSpawner spawner = null;
		Engine.RegisterScene("s", () =>
		{
			GameObject go = new GameObject("Spawner");
			go.transform.position = new Vector3(2f, 1f, 3f);
			spawner = go.AddComponent<CursorSpawner>();
			spawner.cursors = new[] { Prefab("C0"), Prefab("C1") };
			spawner.cursorManagers = new[] { Prefab("M0"), Prefab("M1") };
		});
		Engine.LoadScene("s");
		Engine.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cursor"));

		Engine.PressKey(KeyCode.Space);
		Engine.Frame();
		GameObject cursor = GameObject.FindGameObjectsWithTag("Cursor").Single();
		Assert.Equal("C0(Clone)", cursor.name);
		// The cursor keeps the spawner's x and z but sits at y 0.001, while the manager takes the
		// spawner's position unchanged.
		Assert.Equal(new Vector3(2f, 0.001f, 3f), cursor.transform.position);
		Assert.Equal(new Vector3(2f, 1f, 3f), Engine.GameObjects.Single(g => g.name == "M0(Clone)").transform.position);

		Engine.Frame();
		// A frame with no key press spawns nothing new.
		Assert.Single(GameObject.FindGameObjectsWithTag("Cursor"));

		Engine.PressKey(KeyCode.Space);
		Engine.Frame();
		Engine.PressKey(KeyCode.Space);
		Engine.Frame();
		Assert.Equal("C0(Clone)", GameObject.FindGameObjectsWithTag("Cursor").Single().name);
		// Each cursor replaces the last one, so after three presses only C0 is left, but the
		// managers pile up, one per press, cycling M0, M1, M0.
		Assert.Equal(new[] { "M0(Clone)", "M1(Clone)", "M0(Clone)" }, Names().Where(n => n.StartsWith("M")).ToArray());
	}

	[Fact]
	public void PresetSpawnerSpawnsAtOnceThenEveryDelayWrapping()
	{
		Engine.RegisterScene("s", () =>
		{
			PresetSpawner spawner = new GameObject("Spawner").AddComponent<PresetSpawner>();
			spawner.presets = new[] { Prefab("P0"), Prefab("P1"), Prefab("P2") };
			spawner.delay = 0.4f;
		});
		Engine.LoadScene("s");
		Engine.Frame();
		// The first preset spawns on the first frame, without waiting for the delay.
		Assert.Equal(new[] { "Spawner", "P0(Clone)" }, Names());
		Engine.Frames(9);
		Assert.Equal(2, Names().Length);
		// The 0.4 s delay runs out between frame 10 and frame 16. After 40 frames four presets
		// stand, the fourth wrapping back to P0.
		Engine.Frames(6);
		Assert.Equal("P1(Clone)", Names().Last());
		Engine.Frames(24);
		Assert.Equal(new[] { "P0(Clone)", "P1(Clone)", "P2(Clone)", "P0(Clone)" }, Names().Skip(1).ToArray());
	}

	[Fact]
	public void MoveAndDestroyMovesAlongXThenIsDestroyedPastFive()
	{
		GameObject mover = new GameObject("Mover");
		mover.transform.position = new Vector3(4.992f, 2f, 0f);
		mover.AddComponent<MoveAndDestroy>();
		Engine.Frame();
		// One frame moves x by 0.005, from 4.992 to 4.997. The next frame takes it to 5.002, past
		// five, and the object is gone one frame after that.
		Assert.Equal(4.997f, mover.transform.position.x, 4);
		Engine.Frame();
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True(mover != null);
		Engine.Frame();
		Assert.True(mover == null);
	}

	static FadeInOut fade;

	static void BuildFadeScene(bool firstDelay)
	{
		Engine.RegisterScene("fade", () =>
		{
			fade = new GameObject("Fade").AddComponent<FadeInOut>();
			fade.fadeOutTexture = new Texture2D(1, 1);
			fade.firstDelayMode = firstDelay;
		});
		Engine.RegisterScene("next", () => new GameObject("Next"));
		Engine.RegisterScene("back", () => new GameObject("Back"));
		Engine.LoadScene("fade");
	}

	[Fact]
	public void FadeInOutFadesInThenLoadsTheSceneAndBackSceneAtFullBlack()
	{
		BuildFadeScene(false);
		Engine.Frame();
		Assert.True(GUI.color.a < 1f);
		Engine.Frames(31);
		// Within 32 frames the fade-in has run down to a clear screen.
		Assert.Equal(0f, GUI.color.a);

		fade.SetChangeScene("next");
		fade.SetBackScene("back");
		Engine.Frames(40);
		// Setting the scenes loads nothing on its own.
		Assert.Equal(new[] { "Fade" }, Names());

		fade.fadeOut();
		Engine.Frames(29);
		Assert.Equal(new[] { "Fade" }, Names());
		Engine.Frames(3);
		// Both scenes load only when fadeOut reaches full black, between frames 30 and 32. Next
		// replaces the scene and Back is added on top of it.
		Assert.Equal(new[] { "Next", "Back" }, Names());
	}

	[Fact]
	public void FadeInOutHoldsDuringFirstDelayMode()
	{
		BuildFadeScene(true);
		Engine.Frames(29);
		// In first delay mode the screen stays fully black for at least 29 frames before the
		// fade-in starts.
		Assert.Equal(1f, GUI.color.a);
		Engine.Frames(3);
		Assert.True(GUI.color.a < 1f);
	}

	[Fact]
	public void TextColourSetterSetsTheMaterialColourEachGuiPass()
	{
		GameObject label = new GameObject("Label");
		label.AddComponent<Renderer>();
		TextColourSetter setter = label.AddComponent<TextColourSetter>();
		setter.textColour = new Color(1f, 0.5f, 0f, 1f);
		Engine.Frame();
		Assert.Equal(setter.textColour, label.renderer.material.color);
		setter.textColour = new Color(0f, 0f, 1f, 1f);
		Engine.Frame();
		// The colour is copied on each GUI pass, so a later change shows on the next frame.
		Assert.Equal(setter.textColour, label.renderer.material.color);
	}
}
