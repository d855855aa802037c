/*
 * Start runs as an endless coroutine that spawns one preset at the spawner's pose and then waits
 * delay seconds; presets are taken in order, wrapping after the last.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PresetSpawner : MonoBehaviour
{
	public GameObject[] presets;
	public float delay;
	private GameObject selectedPreset;
	private int presetIndex;
	
	public virtual IEnumerator Start()
	{
		while (true)
		{
			GeneratePreset();
			yield return new WaitForSeconds(delay);
		}
	}
	
	public virtual void GeneratePreset()
	{
		selectedPreset = presets[presetIndex];
		UnityEngine.Object.Instantiate(selectedPreset, transform.position, transform.rotation);
		
		if (presetIndex < presets.Length - 1)
		{
			presetIndex++;
		}
		else
		{
			presetIndex = 0;
		}
	}
}
