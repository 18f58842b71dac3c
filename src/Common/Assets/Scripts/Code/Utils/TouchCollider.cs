/*
 * Lazily found scene singleton that projects a screen point onto this object's collider.
 */
using UnityEngine;

public class TouchCollider : MonoBehaviour
{
    private static TouchCollider staticInstance;

    public static TouchCollider Instance
    {
		get
		{
			if (null == staticInstance)
			{
				staticInstance = FindObjectOfType(typeof(TouchCollider)) as TouchCollider;
			}
			
			return staticInstance;
		}
    }

    public Vector3 GetTouchColliderPoint(Vector3 screenPoint)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit hitInfo;
        // The Raycast result is ignored; the returned point comes from hitInfo, with a 1000-unit
        // ray length.
        collider.Raycast(ray, out hitInfo, 1000);
        return hitInfo.point;
    }
}
