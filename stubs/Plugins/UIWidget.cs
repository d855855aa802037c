// Stand-in for NGUI's UIWidget: base of the widgets, holds their alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}
