// Stand-in for Unity's SphereCollider: a sphere (center, radius in local space) placed by its transform; the
// radius grows with the largest axis of the object's scale, as in Unity.
namespace UnityEngine
{
	public sealed class SphereCollider : Collider
	{
		public SphereCollider()
		{
			radius = 0.5f;
		}

		public Vector3 center { get; set; }
		public float radius { get; set; }

		Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * MaxAbs(scale.x, MaxAbs(scale.y, scale.z));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }
		}

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance)
		{
			return RaySphere(origin, direction, WorldCenter, WorldRadius, out distance);
		}

		internal override bool OverlapsSphere(Vector3 position, float radius)
		{
			float reach = WorldRadius + radius;
			return (position - WorldCenter).sqrMagnitude <= reach * reach;
		}
	}
}
