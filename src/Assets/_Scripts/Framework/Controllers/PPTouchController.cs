/*
 * Base for touch controllers that pick game objects under a screen point by raycasting each
 * object's collider from the main camera. Hits are sorted nearest first. When ObjectToTouch is
 * set, the result holds only that object, and only if it was hit; otherwise it holds every hit
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PPTouchController : TouchController {

	private GameObject objectToTouch = null;

	public GameObject ObjectToTouch {
		get { return objectToTouch; }

		set { objectToTouch = value; }
	}

	public float TimeSinceLastTouch {
		get { return touchManager.TimeSinceLastTouch; }
	}



	public List<T> ObjectsBelowPointer <T>(Vector2 screenPosition) 
		where T : MonoBehaviour
	{
		T[] objects = GameObject.FindObjectsOfType(typeof(T)) as T[];
		return ObjectsBelowPointer<T>(objects, screenPosition);
	}

	public List<T> ObjectsBelowPointer<T> (T[] objects, Vector2 screenPosition) where T : MonoBehaviour
	{
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(
			screenPosition);
		List<KeyValuePair<float, int>> distances = new List<KeyValuePair<float, int>>();
		
		for (int i = 0, l = objects.Length; i < l; i ++) {
			bool raycast = objects[i].collider.Raycast(ray, out hit, float.MaxValue);
			
			if (raycast)
			{
				distances.Add(new KeyValuePair<float, int>(hit.distance, i));
			}
		}
		
		distances.Sort((x, y) => x.Key.CompareTo(y.Key));
		
		List<T> result = new List<T>();
		for (int i = 0, l = distances.Count; i < l; ++i)
		{
			// With ObjectToTouch set, nearer hits are skipped and the loop stops at that object,
			// so the list has zero or one entries.
			if (null != ObjectToTouch) {
				if (objects[distances[i].Value].gameObject == ObjectToTouch)
				{
					result.Add(objects[distances[i].Value]);
					break;
				}
			}
			else
			{
				result.Add(objects[distances[i].Value]);
			}
		}
		
		return result;
	}

}
