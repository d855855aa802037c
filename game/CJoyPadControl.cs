/*
 * A scene singleton set in Awake that wires the skill and roll buttons in Start. Each unpaused
 * frame during PLAY, the hero attacks while the attack pad is touched. A skill button runs the
 * first hero skill whose slot index matches its own, 0 or 1, and does nothing if none does.
 */
using UnityEngine;

public class CJoyPadControl : MonoBehaviour
{
	private static CJoyPadControl	s_instance;

	public CJoyPad					m_JoypadMove;
	public CJoyPad					m_JoypadAtk;
	public CButton					m_btnSkill1;
	public CButton					m_btnSkill2;
	public CButton					m_btnRoll;

	public static CJoyPadControl GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void Start()
	{
		m_btnSkill1.m_btnFun = new DeleFuncBtn( OnBtnSkill1 );
		m_btnSkill2.m_btnFun = new DeleFuncBtn( OnBtnSkill2 );
		// RunRoll is bound to the hero found at Start, so a HeroController must exist by then.
		m_btnRoll.m_btnFun = new DeleFuncBtn( HeroController.GetClass().RunRoll );
	}

	void OnBtnSkill1()
	{
		RunSkillOfSlot( 0 );
	}

	void OnBtnSkill2()
	{
		RunSkillOfSlot( 1 );
	}

	// A skill button uses the hero's skill that sits in its slot (HeroSkillInfo.m_nIngameUseBtnSlotIndex).
	void RunSkillOfSlot( int nSlot )
	{
		foreach ( HeroSkillInfo skillInfo in HeroController.GetClass().m_heroStatus.m_skillInfos )
		{
			if ( skillInfo.m_nIngameUseBtnSlotIndex == nSlot )
			{
				HeroController.GetClass().RunUseSkill( skillInfo.m_skillType );
				return;
			}
		}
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
