/*
 * Each frame, resizes this object's box collider in x and z from its starting size, following a
 * curve of the camera zoom.
 */
using UnityEngine;

public class ColliderScaler : MonoBehaviour
{
	public AnimationCurve DependencyOnCameraZoom;
	
	private BoxCollider boxCollider;
	private Vector3 originalSize;

	void Awake ()
	{
		boxCollider = collider as BoxCollider;
		originalSize = boxCollider.size;
	}
	
	void Update ()
	{	
		// If the curve gives 0.5, a starting size of 2 becomes 3, and y is then restored.
		Vector3 newSize = originalSize * (DependencyOnCameraZoom.Evaluate(DraggableCamera.Instance.Zoom) + 1);
		newSize.y = originalSize.y;
		boxCollider.size = newSize;
	}
}
