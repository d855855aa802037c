/*
 * Tracks one timed health effect. Each updateEx call adds the frame time, sets m_fStep to the 0..1
 * progress and sets m_bDestory once the lifetime ends. The knockback and drag fields are stored
 * here but not read.
 */
using UnityEngine;

[System.Serializable]
public class HealthState {

    public E_HEALTH_STATE   m_healthState;          // 효과 상태
    public float            m_fDSP;                 // 발생 시킨 DSP
    public float            m_fApplyRate;           // 적용될 Rate
    public float            m_fLifeTime;            // 유지 시간
    public float            m_fNowTime;             // 현재 유지 시간
    public float            m_fStep;                // 경과 시간 (0 ~ 1의 단계)
    public float            m_fActiveRate;          // 발생 확률
    
    public float m_fKnockBackSpeed;
    public float m_fKnockBackLenght;
    public float m_fKnockBackEndStunStayTime;
    public bool m_bKnockBackEndCheck;

    public Vector3 m_KnockBackDirection = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 m_posKnockBackBefore = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 m_posKnockBackStart = new Vector3(0.0f, 0.0f, 0.0f);

    public Vector3 m_posStartDragged = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3 m_posEndDragged = new Vector3(0.0f, 0.0f, 0.0f);

    public bool m_bDestory;

    public void updateEx()
    {
        // Once the effect has expired, later calls change nothing.
        if (m_bDestory)
            return;

        // A lifetime of -1 never expires, so the elapsed time and step stay where they are.
        if (m_fLifeTime == -1.0f)
            return;

        m_fNowTime += Time.deltaTime;

        // Example: with a lifetime of 2, one second gives a step of 0.5. A lifetime of 0 gives a
        // non-finite step, which the check below clamps to 1.
        m_fStep = m_fNowTime / m_fLifeTime;

        if(m_fNowTime >= m_fLifeTime)
        {
            m_fStep = 1.0f;
            m_bDestory = true;
        }
    }
}
