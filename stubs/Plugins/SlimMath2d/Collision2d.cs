// Stand-in for SlimMath2d's Collision2d: the ray and segment tests behind Ray2d and Segment2d.Intersects.
// A ray runs from Position along its (normalized) Direction without end; a segment runs from Position
// to Position + Direction. Points touching an end or an edge count as hits.
using System;

namespace SlimMath2d
{
	public static class Collision2d
	{
		private const float EPSILON = 1e-5f;

		public static bool RayIntersectsPoint(ref Ray2d ray, ref Vector2 point)
		{
			return LineContainsPoint(ray.Position, ray.Direction, float.PositiveInfinity, point);
		}

		public static bool RayIntersectsRay(ref Ray2d ray1, ref Ray2d ray2, out Vector2 point)
		{
			return LinesIntersect(ray1.Position, ray1.Direction, float.PositiveInfinity, ray2.Position, ray2.Direction, float.PositiveInfinity, out point);
		}

		public static bool RayIntersectsSegment(ref Ray2d ray, ref Segment2d segment, out Vector2 point)
		{
			return LinesIntersect(ray.Position, ray.Direction, float.PositiveInfinity, segment.Position, segment.Direction, 1f, out point);
		}

		// distance: from the ray's origin to the box; 0 when the origin is inside.
		public static bool RayIntersectsBox(ref Ray2d ray, ref BoundingBox box, out float distance)
		{
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			distance = 0f;
			if (!ClipSlab(ray.Position.X, ray.Direction.X, box.Minimum.X, box.Maximum.X, ref tMin, ref tMax) ||
				!ClipSlab(ray.Position.Y, ray.Direction.Y, box.Minimum.Y, box.Maximum.Y, ref tMin, ref tMax))
			{
				return false;
			}
			distance = tMin * ray.Direction.Length;
			return true;
		}

		public static bool RayIntersectsBox(ref Ray2d ray, ref BoundingBox box, out Vector2 point)
		{
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			point = Vector2.Zero;
			if (!ClipSlab(ray.Position.X, ray.Direction.X, box.Minimum.X, box.Maximum.X, ref tMin, ref tMax) ||
				!ClipSlab(ray.Position.Y, ray.Direction.Y, box.Minimum.Y, box.Maximum.Y, ref tMin, ref tMax))
			{
				return false;
			}
			point = ray.Position + ray.Direction * tMin;
			return true;
		}

		// distance: from the ray's origin to the circle; 0 when the origin is inside.
		public static bool RayIntersectsSphere(ref Ray2d ray, ref BoundingCircle sphere, out float distance)
		{
			float t;
			distance = 0f;
			if (!LineEntersCircle(ray.Position, ray.Direction, float.PositiveInfinity, sphere, out t))
			{
				return false;
			}
			distance = t * ray.Direction.Length;
			return true;
		}

		public static bool RayIntersectsSphere(ref Ray2d ray, ref BoundingCircle sphere, out Vector2 point)
		{
			float t;
			point = Vector2.Zero;
			if (!LineEntersCircle(ray.Position, ray.Direction, float.PositiveInfinity, sphere, out t))
			{
				return false;
			}
			point = ray.Position + ray.Direction * t;
			return true;
		}

		public static bool SegmentIntersectsPoint(ref Segment2d segment, ref Vector2 point)
		{
			return LineContainsPoint(segment.Position, segment.Direction, 1f, point);
		}

		public static bool SegmentIntersectsRay(ref Segment2d segment, ref Ray2d ray, out Vector2 point)
		{
			return LinesIntersect(segment.Position, segment.Direction, 1f, ray.Position, ray.Direction, float.PositiveInfinity, out point);
		}

		// point: the common point nearest to the first segment's start.
		public static bool SegmentIntersectsSegment(ref Segment2d segment1, ref Segment2d segment2, out Vector2 point)
		{
			return LinesIntersect(segment1.Position, segment1.Direction, 1f, segment2.Position, segment2.Direction, 1f, out point);
		}

		// distance: from the segment's start to the circle; 0 when the start is inside.
		public static bool SegmentIntersectsSphere(ref Segment2d segment, ref BoundingCircle sphere, out float distance)
		{
			float t;
			distance = 0f;
			if (!LineEntersCircle(segment.Position, segment.Direction, 1f, sphere, out t))
			{
				return false;
			}
			distance = t * segment.Direction.Length;
			return true;
		}

		public static bool SegmentIntersectsSphere(ref Segment2d segment, ref BoundingCircle sphere, out Vector2 point)
		{
			float t;
			point = Vector2.Zero;
			if (!LineEntersCircle(segment.Position, segment.Direction, 1f, sphere, out t))
			{
				return false;
			}
			point = segment.Position + segment.Direction * t;
			return true;
		}

		private static float Cross(Vector2 left, Vector2 right)
		{
			return left.X * right.Y - left.Y * right.X;
		}

		// Is the point on origin + direction * t, 0 <= t <= maxT?
		private static bool LineContainsPoint(Vector2 origin, Vector2 direction, float maxT, Vector2 point)
		{
			float lengthSquared = direction.LengthSquared;
			if (lengthSquared == 0f)
			{
				return Vector2.DistanceSquared(origin, point) <= EPSILON * EPSILON;
			}
			float t = Math.Max(0f, Math.Min(maxT, Vector2.Dot(point - origin, direction) / lengthSquared));
			return Vector2.DistanceSquared(origin + direction * t, point) <= EPSILON * EPSILON;
		}

		// The point of origin1 + direction1 * t (0 <= t <= maxT1) nearest to origin1 that also lies on
		// origin2 + direction2 * u (0 <= u <= maxT2).
		private static bool LinesIntersect(Vector2 origin1, Vector2 direction1, float maxT1,
			Vector2 origin2, Vector2 direction2, float maxT2, out Vector2 point)
		{
			point = Vector2.Zero;
			float lengthSquared1 = direction1.LengthSquared;
			float lengthSquared2 = direction2.LengthSquared;
			if (lengthSquared1 == 0f)
			{
				point = origin1;
				return LineContainsPoint(origin2, direction2, maxT2, origin1);
			}
			if (lengthSquared2 == 0f)
			{
				point = origin2;
				return LineContainsPoint(origin1, direction1, maxT1, origin2);
			}

			Vector2 offset = origin2 - origin1;
			float denominator = Cross(direction1, direction2);
			if (Math.Abs(denominator) <= EPSILON * (float)Math.Sqrt(lengthSquared1 * lengthSquared2))
			{
				// parallel: they meet only on a common line, along the overlap of their ranges
				if (Math.Abs(Cross(offset, direction1)) > EPSILON * (float)Math.Sqrt(lengthSquared1))
				{
					return false;
				}
				float start = Vector2.Dot(offset, direction1) / lengthSquared1;
				float end = start + Vector2.Dot(direction2, direction1) / lengthSquared1 * maxT2;
				float low = Math.Min(start, end);
				float high = Math.Max(start, end);
				if (high < 0f || low > maxT1)
				{
					return false;
				}
				point = origin1 + direction1 * Math.Max(low, 0f);
				return true;
			}

			float t = Cross(offset, direction2) / denominator;
			float u = Cross(offset, direction1) / denominator;
			if (t < -EPSILON || t > maxT1 + EPSILON || u < -EPSILON || u > maxT2 + EPSILON)
			{
				return false;
			}
			point = origin1 + direction1 * Math.Max(0f, Math.Min(maxT1, t));
			return true;
		}

		// Narrows [tMin, tMax] to the part of origin + direction * t inside min..max on one axis.
		private static bool ClipSlab(float origin, float direction, float min, float max, ref float tMin, ref float tMax)
		{
			if (direction == 0f)
			{
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / direction;
			float t2 = (max - origin) / direction;
			tMin = Math.Max(tMin, Math.Min(t1, t2));
			tMax = Math.Min(tMax, Math.Max(t1, t2));
			return tMin <= tMax;
		}

		// The first t (0 <= t <= maxT) where origin + direction * t is in the circle.
		private static bool LineEntersCircle(Vector2 origin, Vector2 direction, float maxT, BoundingCircle circle, out float t)
		{
			t = 0f;
			Vector2 offset = origin - circle.Center;
			float c = offset.LengthSquared - circle.Radius * circle.Radius;
			if (c <= 0f)
			{
				return true;
			}
			float a = direction.LengthSquared;
			float b = Vector2.Dot(offset, direction);
			if (a == 0f || b >= 0f)
			{
				return false;
			}
			float discriminant = b * b - a * c;
			if (discriminant < 0f)
			{
				return false;
			}
			t = (-b - (float)Math.Sqrt(discriminant)) / a;
			return t <= maxT;
		}
	}
}
