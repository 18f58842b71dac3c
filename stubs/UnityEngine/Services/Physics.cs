// Stand-in for Unity's Physics queries against the colliders of the scene (enabled colliders of active objects,
// filtered by the layer mask): CheckSphere, and Raycast/RaycastAll for the host and tap handling.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider collider in Colliders(layerMask))
			{
				if (collider.OverlapsSphere(position, radius))
					return true;
			}
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask))
			{
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Colliders(layerMask))
			{
				RaycastHit hit;
				// Only collider classes that override the shape test can be hit here; Unity tests
				// every collider shape, such as boxes and meshes.
				if (collider.Raycast(ray, out hit, maxDistance))
					hits.Add(hit);
			}
			return hits.ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (collider.enabled && collider.gameObject.activeInHierarchy && (layerMask & (1 << collider.gameObject.layer)) != 0)
					yield return collider;
			}
		}
	}
}
