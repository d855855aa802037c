// Stand-in for NGUI 2's UISlider: holds the slider value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
