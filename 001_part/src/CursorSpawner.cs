using System;
using UnityEngine;

[Serializable]
public class CursorSpawner : MonoBehaviour
{
	public GameObject[] cursors;
	public GameObject[] cursorManagers;
	private int y;	
	
	public virtual void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			// Every object tagged Cursor is removed before the next pair is spawned.
			GameObject[] array = GameObject.FindGameObjectsWithTag("Cursor");
			
			for (int i = 0; i < array.Length; i++)
			{
				UnityEngine.Object.Destroy(array[i]);
			}
			
			GameObject cursor = (GameObject)UnityEngine.Object.Instantiate(cursors[y], new Vector3(transform.position.x, 0.001f, transform.position.z), transform.rotation);
			GameObject cursorManager = (GameObject)UnityEngine.Object.Instantiate(cursorManagers[y], transform.position, transform.rotation);
			
			// Cycles and wraps to 0; cursorManagers needs at least as many entries as cursors.
			if (y < cursors.Length - 1)
			{
				y++;
				Debug.Log(y);
			}
			else
			{
				y = 0;
			}
		}
	}
}
