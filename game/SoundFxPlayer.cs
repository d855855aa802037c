using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one effect after m_fDelayTime seconds from Start; set both fields before the object
/// starts.
/// </summary>
public class SoundFxPlayer : MonoBehaviour {
	public float m_fDelayTime = 0;
	public int m_nFxSoundIndex = -1;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(PlayFxSound());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator PlayFxSound()
	{
		yield return new WaitForSeconds(m_fDelayTime);

		SoundFXManager.GetClass().PlayFx(m_nFxSoundIndex);
	}
}
