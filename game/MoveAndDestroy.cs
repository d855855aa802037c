/*
 * Moves its object along x by 0.005 units each frame, regardless of frame time, and destroys it
 * once x exceeds 5.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveAndDestroy : MonoBehaviour
{
	private float positionIncrement;
	
	public MoveAndDestroy()
	{
		positionIncrement = 0.005f;
	}
	
	public virtual void Update()
	{
		if (!(gameObject.transform.position.x > 5f))
		{
			Vector3 position = gameObject.transform.position;
			position.x = gameObject.transform.position.x + positionIncrement;
			gameObject.transform.position = position;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
