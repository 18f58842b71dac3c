// Stand-in for Unity's CapsuleCollider: a capsule (center, radius, height, direction 0/1/2 = local x/y/z axis)
// placed by its transform; the radius grows with the larger scale of the two other axes, as in Unity.
namespace UnityEngine
{
	public sealed class CapsuleCollider : Collider
	{
		public CapsuleCollider()
		{
			radius = 0.5f;
			height = 2f;
			direction = 1;
		}

		public Vector3 center { get; set; }
		public float radius { get; set; }
		public float height { get; set; }
		public int direction { get; set; }

		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * (direction == 0 ? MaxAbs(s.y, s.z) : direction == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
			}
		}

		// The two end points of the capsule's inner segment, in world space.
		void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			float axisScale = Mathf.Abs(direction == 0 ? s.x : direction == 1 ? s.y : s.z);
			r = WorldRadius;
			float half = Mathf.Max(height * 0.5f * axisScale - r, 0f);
			Vector3 axis = transform.TransformDirection(direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward).normalized;
			Vector3 c = transform.TransformPoint(center);
			a = c - axis * half;
			b = c + axis * half;
		}

		/// <summary>
		/// Built from the current transform whether or not the collider is enabled and its object
		/// active, unlike Unity, which gives an empty box for a disabled collider or an inactive
		/// object.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 a, b;
				float r;
				Segment(out a, out b, out r);
				Bounds result = new Bounds(a, Vector3.one * (2f * r));
				result.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
				return result;
			}
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance)
		{
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			distance = 0f;
			if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= r * r)
				return false;

			float best = float.PositiveInfinity;
			float t;
			if (RaySphere(origin, direction, a, r, out t))
				best = t;
			if (RaySphere(origin, direction, b, r, out t) && t < best)
				best = t;

			// The side: the infinite cylinder around the segment, kept only between the two ends.
			Vector3 axis = b - a;
			float length = axis.magnitude;
			if (length > 0f)
			{
				axis = axis / length;
				Vector3 m = origin - a;
				Vector3 dPerp = direction - axis * Vector3.Dot(direction, axis);
				Vector3 mPerp = m - axis * Vector3.Dot(m, axis);
				float qa = Vector3.Dot(dPerp, dPerp);
				float qb = Vector3.Dot(mPerp, dPerp);
				float qc = Vector3.Dot(mPerp, mPerp) - r * r;
				float discriminant = qb * qb - qa * qc;
				if (qa > 1e-12f && discriminant >= 0f)
				{
					t = (-qb - Mathf.Sqrt(discriminant)) / qa;
					float along = Vector3.Dot(m + direction * t, axis);
					if (t >= 0f && along >= 0f && along <= length && t < best)
						best = t;
				}
			}
			if (float.IsPositiveInfinity(best))
				return false;
			distance = best;
			return true;
		}

		internal override bool OverlapsSphere(Vector3 position, float radius)
		{
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			float reach = r + radius;
			return (position - ClosestOnSegment(a, b, position)).sqrMagnitude <= reach * reach;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 point)
		{
			Vector3 ab = b - a;
			float lengthSquared = Vector3.Dot(ab, ab);
			if (lengthSquared <= 0f)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(point - a, ab) / lengthSquared);
		}
	}
}
