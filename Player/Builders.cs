// The start's builders of the scenes and prefabs the game loads: only the objects and fields that
// the scripts look up, with blank placeholders for art. Each part of the game registers its own
// scenes and prefabs in a file of its own.
using UnityEngine;

public static partial class Builders
{
	public static void Register()
	{
		RegisterTitleAndLobby();
		RegisterBattle();
		RegisterMonsters();
		RegisterEndless();
	}

	static partial void RegisterTitleAndLobby();
	static partial void RegisterBattle();
	static partial void RegisterMonsters();
	static partial void RegisterEndless();

	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Obj<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent)
	{
		return Obj<UILabel>(name, parent);
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Obj<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A button as NGUI makes one: a collider that takes the click, and the CButton it calls.
	public static CButton Button(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<CButton>();
	}
}
