// Stand-in for SlimMath2d's BoundingCircle: a circle, tested by Ray2d and Segment2d through Collision2d.
using System;

namespace SlimMath2d
{
	[Serializable]
	public struct BoundingCircle
	{
		public Vector2 Center;
		public float Radius;
	}
}
