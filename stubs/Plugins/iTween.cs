// Stand-in for the iTween tweening library: scales or moves a transform to a target over time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine
	}

	private bool m_bMove;
	private Vector3 m_vFrom;
	private Vector3 m_vTo;
	private float m_fTime;
	private float m_fNowTime;
	private EaseType m_easeType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		// Only the x, y, z, time and easetype keys are read here, and a missing easetype throws.
		// iTween also accepts a scale vector and falls back to a default time and ease.
		Vector3 vTo = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"]));
		Run(target, false, vTo, Convert.ToSingle(args["time"]), (EaseType)args["easetype"]);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Run(target, false, scale, time, EaseType.linear);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Run(target, true, position, time, EaseType.linear);
	}

	private static void Run(GameObject target, bool bMove, Vector3 vTo, float fTime, EaseType easeType)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.m_bMove == bMove)
			{
				old.enabled = false;
				Destroy(old);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_bMove = bMove;
		tween.m_vFrom = bMove ? target.transform.position : target.transform.localScale;
		tween.m_vTo = vTo;
		tween.m_fTime = fTime;
		tween.m_easeType = easeType;
	}

	void Update()
	{
		m_fNowTime += Time.deltaTime;

		Vector3 vNow = m_vTo;
		if (m_fNowTime < m_fTime)
			vNow = Vector3.Lerp(m_vFrom, m_vTo, Ease(m_fNowTime / m_fTime));

		if (m_bMove)
			transform.position = vNow;
		else
			transform.localScale = vNow;

		if (m_fNowTime >= m_fTime)
			Destroy(this);
	}

	private float Ease(float t)
	{
		switch (m_easeType)
		{
			case EaseType.easeInSine:
				return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI / 2f);
			default:
				return t;
		}
	}
}
