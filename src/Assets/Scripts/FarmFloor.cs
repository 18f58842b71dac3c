/*
 * Gives each floor an increasing material depth offset, then removes itself.
 */
using UnityEngine;

public class FarmFloor : MonoBehaviour
{
	public static int Counter = 0;
	
	private void Start()
	{
		renderer.material.SetInt("_DepthOffset", Counter * 5);
		Counter++;
		Destroy(this);
	}
}
