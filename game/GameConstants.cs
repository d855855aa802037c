/// <summary>
/// Holds the sound-effect enum, whose members carry explicit, non-consecutive values, so each keeps
/// its number regardless of declaration order.
/// </summary>
public class GameConstants
{
	public enum E_FX_SOUND
	{
		HR_1_PROJ_FIRE		= 2,
		HR_2_ATT			= 3,
		HR_1_PAIN_01		= 7,
		HR_1_HIT			= 8,
		COM_DODGE			= 9,
		HR_1_HIT_SPEC		= 13,
		HR_2_SKILL_B		= 14,
		HR_1_SKILL_B		= 15,
		HR_SKILL_B_START	= 17,
		HR_1_PAIN_02		= 19,
		HR_2_PAIN_01		= 22,
		HR_2_PAIN_02		= 23,
		HR_2_HIT			= 24,
	}
}
