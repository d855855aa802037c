using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PresetSpawner : MonoBehaviour
{
	public GameObject[] presets;
	public float delay;
	private GameObject selectedPreset;
	private int x;
	
	/// <summary>
	/// Spawns at once, then again every delay seconds while the coroutine runs.
	/// </summary>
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
		selectedPreset = presets[x];
		GameObject dockPreset = (GameObject)UnityEngine.Object.Instantiate(selectedPreset, transform.position, transform.rotation);
		
		// Presets spawn in array order, wrapping back to the first.
		if (x < presets.Length - 1)
		{
			x++;
		}
		else
		{
			x = 0;
		}
	}
}
