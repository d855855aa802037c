/*
 * On each space press, destroys every object tagged Cursor, then spawns the next cursor and its
 * matching manager from two parallel arrays, cycling through them in order.
 */
using System;
using UnityEngine;

[Serializable]
public class CursorSpawner : MonoBehaviour
{
	public GameObject[] cursors;
	public GameObject[] cursorManagers;
	private int cursorIndex;	
	
	public virtual void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			GameObject[] oldCursors = GameObject.FindGameObjectsWithTag("Cursor");
			
			for (int i = 0; i < oldCursors.Length; i++)
			{
				UnityEngine.Object.Destroy(oldCursors[i]);
			}
			
			// The cursor sits just above height zero at the spawner's x and z; cursorManagers
			// needs at least as many entries as cursors because both share the index.
			UnityEngine.Object.Instantiate(cursors[cursorIndex], new Vector3(transform.position.x, 0.001f, transform.position.z), transform.rotation);
			UnityEngine.Object.Instantiate(cursorManagers[cursorIndex], transform.position, transform.rotation);
			
			// With three cursors the index runs 0, 1, 2, 0.
			if (cursorIndex < cursors.Length - 1)
			{
				cursorIndex++;
				Debug.Log(cursorIndex);
			}
			else
			{
				cursorIndex = 0;
			}
		}
	}
}
