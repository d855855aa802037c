/// <summary>
/// Battle phases: InGameManager enters PLAY at Start, and RESULT opens the result popup.
/// </summary>
public enum E_INGAME_STATE
{
	READY,
	PLAY,
	RESULT,
}
