// Stand-in for SlimMath2d's BoundingBox: an axis-aligned box, tested by Ray2d through Collision2d.
using System;

namespace SlimMath2d
{
	[Serializable]
	public struct BoundingBox
	{
		public Vector2 Minimum;
		public Vector2 Maximum;
	}
}
