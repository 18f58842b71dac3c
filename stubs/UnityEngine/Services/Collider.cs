// Stand-in for Unity's Collider: the shape tests that taps and placement checks need (ray casts, world bounds,
// sphere overlap); there is no physics simulation, so no collision or trigger messages are sent.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Like PhysX, a ray that starts inside the shape does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!m_Enabled || !gameObject.activeInHierarchy)
				return false;
			Vector3 direction = ray.direction.normalized;
			float distance;
			if (!RaycastShape(ray.origin, direction, out distance) || distance > maxDistance)
				return false;
			hitInfo.point = ray.origin + direction * distance;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}

		internal virtual bool RaycastShape(Vector3 origin, Vector3 direction, out float distance)
		{
			distance = 0f;
			return false;
		}

		// Whether the shape and a sphere (world space) touch; a bare Collider has no shape.
		internal virtual bool OverlapsSphere(Vector3 position, float radius)
		{
			return false;
		}

		// Ray against a sphere; false when the ray starts inside or misses.
		internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
		{
			distance = 0f;
			Vector3 m = origin - center;
			float c = Vector3.Dot(m, m) - radius * radius;
			if (c <= 0f)
				return false;
			float b = Vector3.Dot(m, direction);
			float discriminant = b * b - c;
			if (b > 0f || discriminant < 0f)
				return false;
			distance = -b - Mathf.Sqrt(discriminant);
			return true;
		}

		internal static float MaxAbs(float a, float b)
		{
			return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
		}
	}
}
