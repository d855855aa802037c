using UnityEngine;

public class CJoyPadControl : MonoBehaviour
{
	private static CJoyPadControl	s_instance;

	public CJoyPad					m_JoypadMove;
	public CJoyPad					m_JoypadAtk;

	public static CJoyPadControl GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		if ( InGameManager.GetClass().m_nowGameState != E_INGAME_STATE.PLAY )
		{
			return;
		}

		if ( m_JoypadAtk.IsTouched() )
		{
			HeroController.GetClass().RunAtk();
		}
	}
}
