/*
 * Serializable data for one motion: animation name, speed and wrap mode, attack hit windows,
 * movement, effects, cancel timing and sound indexes. Small holder classes for attack, camera and
 * movement settings sit alongside it.
 */
using UnityEngine;

[System.Serializable]
public class MotionData : MonoBehaviour
{
    public string motionName = string.Empty;
    public string ani_Name = string.Empty;
    public float AniSpeed = 1.0f;
    public WrapMode Wrap;
    public AnimationState aniState;

    public AttackInfo Attack_Data;
    public MoveInfo Move_Data;

    public EffectData[] effectData = null;

	public bool ActiveCancel;
	public float CancelTime;

    public float choreographyLifeTime;

    public GameObject objOwner;
    public bool ignoreNavMash = false;

    public bool ShowShadow = true;

    public int[] fxSoundIndexForStarts;
    public bool fxSoundRandomPlayForStarts = false;

    public int fxSoundIndexForStay;

    public GameObject stayEffect = null;
}

[System.Serializable]
public class AttackInfo
{
	public float[] StartTimes;

	public float[] EndTimes;

	public float HitForce;

	public bool DownAttack = false;

    public E_ATTACK_TYPE AttackType;

    public int AttackCrashCount = 1;

    /// <summary>
    /// Makes StartTimes and EndTimes start as empty arrays rather than null, so readers can take
    /// their Length without a null check.
    /// </summary>
    public AttackInfo()
    {
        if (this.StartTimes == null)
            this.StartTimes = new float[0];
        if (this.EndTimes == null)
            this.EndTimes = new float[0];
    }
}

[System.Serializable]
public class CamInfo
{
    public float m_fShakeCamTime;
    public float m_fTimeScale = 0.7f;
    public float m_fNextDistance = 6.0f;
    public float m_fOffsetZ = 2.5f;

    public float m_fMoveSpeed = 5.0f;
}

[System.Serializable]
public class MoveInfo
{
    public float StartTime;
    public float EndTime;
    public float moveLength;
}
