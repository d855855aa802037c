using UnityEngine;

public class AreaWall : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void RunStart()
	{
		// 스케일링하여 최대 크기로 만듦
		iTween.ScaleTo(gameObject, iTween.Hash("x", 8.0f, "y", 8.0f, "z", 8.0f,
		                                       "time", 0.2f, "easetype", iTween.EaseType.easeInSine));
	}

	public void EndStart()
	{
		// 스케일링하여 작게 만든 뒤 사라지게 하기
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0.01f,
		                                       "time", 0.2f, "easetype", iTween.EaseType.easeOutSine));
		// Deactivates 2s after the 0.2s shrink. Until then the wall stays active at 0.01 scale.
		TimerEx.GetClass().AddTimerExInfo(2.0f, 1, End);
	}

	public void End()
	{
		gameObject.SetActive(false);
	}
}
