/*
 * Shows a marker over the object, raised by a constant six units.
 */
using UnityEngine;

public class FXDropMarker : FXMarker
{
    [SerializeField] GameObject dropMarker;
	
	public override void Play(GameObject playerGO)
	{
	    base.Play(playerGO);       
	    offsetScaler.ConstantOffset = Vector3.up * 6f;
	}
}
