/*
 * Sets the renderer material's colour to textColour on every GUI event.
 */
using System;
using UnityEngine;

[Serializable]
public class TextColourSetter : MonoBehaviour
{
	public Color textColour;
	
	public virtual void OnGUI()
	{
		gameObject.renderer.material.color = textColour;
	}
}
