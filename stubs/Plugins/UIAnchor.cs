// Stand-in for NGUI's UIAnchor: a marker object that popups are parented to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
