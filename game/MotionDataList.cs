/*
 * Holds an inspector-assigned array of MotionData components and has no behavior of its own.
 */
using UnityEngine;

public class MotionDataList : MonoBehaviour 
{
    public MotionData[] m_motionDatas;

    void Start()
    {
    }

    void Update()
    {

    }
}
