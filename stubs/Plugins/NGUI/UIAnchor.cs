// Stand-in for NGUI's UIAnchor: sticks its object to a side of the screen as seen by uiCamera; the placement is only drawn, so it does nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
