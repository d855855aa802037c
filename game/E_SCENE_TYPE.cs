/// <summary>
/// Scene kinds: title, lobby and one battle scene, valued 0 to 2.
/// </summary>
public enum E_SCENE_TYPE
{
	TITLE,
	LOBBY,
	BATTLE_I,
}
