// Stand-in for Unity's BoxCollider: a box (center, size in local space) placed by its transform.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 half = size * 0.5f;
				Bounds result = new Bounds(transform.TransformPoint(center - half), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
					result.Encapsulate(transform.TransformPoint(center + corner));
				}
				return result;
			}
		}

		// Slab test in the box's local space; the ray parameter is the same there, so it is the world distance.
		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			Vector3 localOrigin = transform.InverseTransformPoint(origin);
			Vector3 localDirection = transform.InverseTransformPoint(origin + direction) - localOrigin;
			Vector3 min = center - size * 0.5f;
			Vector3 max = center + size * 0.5f;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Axis(localOrigin, axis);
				float d = Axis(localDirection, axis);
				float lo = Axis(min, axis);
				float hi = Axis(max, axis);
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				enter = Mathf.Max(enter, t1);
				exit = Mathf.Min(exit, t2);
				if (enter > exit)
					return false;
			}
			if (float.IsNegativeInfinity(enter) || enter < 0f)
				return false;
			distance = enter;
			return true;
		}

		// The box point closest to the sphere's center, found by clamping in local space (the box stays a box there).
		internal override bool OverlapsSphere(Vector3 position, float radius)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			Vector3 min = center - size * 0.5f;
			Vector3 max = center + size * 0.5f;
			local = new Vector3(Mathf.Clamp(local.x, min.x, max.x), Mathf.Clamp(local.y, min.y, max.y), Mathf.Clamp(local.z, min.z, max.z));
			return (transform.TransformPoint(local) - position).sqrMagnitude <= radius * radius;
		}

		static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
	}
}
