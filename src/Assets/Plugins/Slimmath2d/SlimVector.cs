/*
 * Defines 2D ray and segment value types that hand every intersection test to Collision2d, plus a
 * network serializer for Vector2. Each Intersects overload is a thin wrapper: those without an out
 * parameter declare a local to receive the result and then discard it, so both forms share one
 * code path. Rays keep a normalized direction, while segments keep the raw offset from start to
 * end, which ToString uses to print the end point. The serializer writes and reads X then Y
 * through a shared FloatSerializer instance, so the two methods must keep the same order.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using PNet;
using Lidgren.Network;
using UnityEngine;

namespace SlimMath2d 
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, Position then Direction, with
    /// packing of at most 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    [Serializable]
    public struct Ray2d : IEquatable<Ray2d>, IFormattable
    {
        public Vector2 Position;
        public Vector2 Direction;
        public Ray2d(Vector2 position, Vector2 direction)
        {
            this.Position = position;
            // Only the heading is kept: a direction of (3, 4) is stored as (0.6, 0.8), so rays
            // built from the same point with (3, 4) and (6, 8) compare equal. Assigning the public
            // Direction field later skips this step.
            this.Direction = Vector2.Normalize(direction);
        }
        /// <summary>
        /// The struct passes itself by ref to the ray-first Collision2d functions, so the collision
        /// code sees this instance rather than a copy.
        /// </summary>
        public bool Intersects(ref Vector2 point)
        {
            return Collision2d.RayIntersectsPoint(ref this, ref point);
        }
        public bool Intersects(ref Ray2d ray)
        {
            Vector2 point;
            return Collision2d.RayIntersectsRay(ref this, ref ray, out point);
        }
        public bool Intersects(ref Ray2d ray, out Vector2 point)
        {
            return Collision2d.RayIntersectsRay(ref this, ref ray, out point);
        }
        public bool Intersects(ref Segment2d segment)
        {
            Vector2 point;
            return Collision2d.RayIntersectsSegment(ref this, ref segment, out point);
        }
        public bool Intersects(ref Segment2d segment, out Vector2 point)
        {
            return Collision2d.RayIntersectsSegment(ref this, ref segment, out point);
        }
        /// <summary>
        /// Box tests come in two out forms, the float distance along the ray or the hit point
        /// itself; Segment2d has no box overload.
        /// </summary>
        public bool Intersects(ref BoundingBox box)
        {
            float distance;
            return Collision2d.RayIntersectsBox(ref this, ref box, out distance);
        }
        public bool Intersects(ref BoundingBox box, out float distance)
        {
            return Collision2d.RayIntersectsBox(ref this, ref box, out distance);
        }
        public bool Intersects(ref BoundingBox box, out Vector2 point)
        {
            return Collision2d.RayIntersectsBox(ref this, ref box, out point);
        }
        public bool Intersects(ref BoundingCircle sphere)
        {
            float distance;
            return Collision2d.RayIntersectsSphere(ref this, ref sphere, out distance);
        }
        public bool Intersects(ref BoundingCircle sphere, out float distance)
        {
            return Collision2d.RayIntersectsSphere(ref this, ref sphere, out distance);
        }
        public bool Intersects(ref BoundingCircle sphere, out Vector2 point)
        {
            return Collision2d.RayIntersectsSphere(ref this, ref sphere, out point);
        }
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Position:{0} Direction:{1}",
                new object[] { this.Position.ToString(), this.Direction.ToString() });
        }
        public string ToString(string format)
        {
            return String.Format(
                CultureInfo.CurrentCulture,
                "Position:{0} Direction:{1}",
                new object[] { 
                    this.Position.ToString(format, CultureInfo.CurrentCulture),
                    this.Direction.ToString(format, CultureInfo.CurrentCulture)
                });
        }
        /// <summary>
        /// The provider shapes only the outer format string here; Position and Direction are
        /// rendered with their parameterless ToString, unlike the two-argument overload below.
        /// </summary>
        public string ToString(IFormatProvider formatProvider)
        {
            return String.Format(formatProvider, "Position:{0} Direction:{1}",
                new object[] { this.Position.ToString(), this.Direction.ToString() });
        }
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return String.Format(formatProvider, "Position:{0} Direction:{1}",
                new object[] { 
                    this.Position.ToString(format, formatProvider),
                    this.Direction.ToString(format, formatProvider)
                });
        }
        /// <summary>
        /// Adds the two component hashes, so swapping Position and Direction yields the same hash;
        /// Equals still tells such values apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.Position.GetHashCode() + this.Direction.GetHashCode());
        }
        public bool Equals(Ray2d value)
        {
            // Compares field by field with Vector2's == operator; the normalization in the
            // constructor is what makes differently scaled directions equal.
            return (this.Position == value.Position && this.Direction == value.Direction);
        }

        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            // Comparing runtime types turns away any boxed value that is not a Ray2d before the
            // unboxing cast below.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((Ray2d)obj);
        }
        public static bool operator==(Ray2d left, Ray2d right)
        {
            return left.Equals(right);
        }
        public static bool operator!=(Ray2d left, Ray2d right)
        {
            return !left.Equals(right);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Serializable]
    public struct Segment2d : IFormattable, IEquatable<Segment2d>
    {
        public Vector2 Position;
        public Vector2 Direction;
        public Segment2d(Vector2 position, Vector2 direction)
        {
            this.Position = position;
            // Direction is stored as given, not normalized: it is the offset from Position to the
            // segment's end, so start (1, 1) with direction (2, 0) ends at (3, 1).
            this.Direction = direction;
        }
        /// <summary>
        /// Both properties compute a fresh unit vector from the stored offset on every access;
        /// Normal is the perpendicular of Direction scaled to length 1.
        /// </summary>
        public Vector2 NormalizedDirection { get { return Vector2.Normalize(this.Direction); } }
        public Vector2 Normal { get { return Vector2.Perp(this.Direction).Normalized(); } }
        public bool Intersects(ref Vector2 point)
        {
            return Collision2d.SegmentIntersectsPoint(ref this, ref point);
        }

        public bool Intersects(ref Ray2d ray)
        {
            Vector2 point;
            return Collision2d.SegmentIntersectsRay(ref this, ref ray, out point);
        }
        public bool Intersects(ref Ray2d ray, out Vector2 point)
        {
            return Collision2d.SegmentIntersectsRay(ref this, ref ray, out point);
        }
        public bool Intersects(ref Segment2d segment)
        {
            Vector2 point;
            return Collision2d.SegmentIntersectsSegment(ref this, ref segment, out point);
        }
        public bool Intersects(ref Segment2d segment, out Vector2 point)
        {
            return Collision2d.SegmentIntersectsSegment(ref this, ref segment, out point);
        }
        public bool Intersects(ref BoundingCircle sphere)
        {
            float distance;
            return Collision2d.SegmentIntersectsSphere(ref this, ref sphere, out distance);
        }
        public bool Intersects(ref BoundingCircle sphere, out float distance)
        {
            return Collision2d.SegmentIntersectsSphere(ref this, ref sphere, out distance);
        }
        public bool Intersects(ref BoundingCircle sphere, out Vector2 point)
        {
            return Collision2d.SegmentIntersectsSphere(ref this, ref sphere, out point);
        }
        /// <summary>
        /// End is derived as Position + Direction on each call, so it always tracks the stored
        /// offset.
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Start:{0} End:{1} Direction:{2}",
                new object[] { this.Position.ToString(), (this.Position + this.Direction).ToString(), 
                    this.Direction.ToString() });
        }
        public string ToString(string format)
        {
            return String.Format(
                CultureInfo.CurrentCulture,
                "Start:{0} End:{1} Direction:{2}",
                new object[] { 
                    this.Position.ToString(format, CultureInfo.CurrentCulture),
                    (this.Position + this.Direction).ToString(format, CultureInfo.CurrentCulture),
                    this.Direction.ToString(format, CultureInfo.CurrentCulture)
                });
        }
        public string ToString(IFormatProvider formatProvider)
        {
            return String.Format(formatProvider, "Start:{0} End:{1} Direction:{2}",
                new object[] { this.Position.ToString(), (this.Position + this.Direction).ToString(),
                               this.Direction.ToString() });
        }
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return String.Format(formatProvider, "Start:{0} End:{1} Direction:{2}",
                new object[] { 
                    this.Position.ToString(format, formatProvider),
                    (this.Position + this.Direction).ToString(format, formatProvider),
                    this.Direction.ToString(format, formatProvider)
                });
        }
        public override int GetHashCode()
        {
            return (this.Position.GetHashCode() + this.Direction.GetHashCode());
        }
        public bool Equals(Segment2d value)
        {
            return (this.Position == value.Position && this.Direction == value.Direction);
        }
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((Segment2d)obj);
        }
        public static bool operator==(Segment2d left, Segment2d right)
        {
            return left.Equals(right);
        }
        public static bool operator!=(Segment2d left, Segment2d right)
        {
            return !left.Equals(right);
        }
    }

	/// <summary>
	/// Serializes a Vector2 as two floats through the shared FloatSerializer, keeping no state of
	/// its own besides Value.
	/// </summary>
	public class SlimVectorSerializer : ASerializable<SlimVectorSerializer, Vector2>
    {
		public SlimVectorSerializer(Vector2 value) { Value = value; }
		public SlimVectorSerializer() {}
		
		public override void OnSerialize(NetOutgoingMessage message)
		{
			// X is written before Y; OnDeserialize must read in the same order.
			FloatSerializer.Instance.Update(Value.X).OnSerialize(message);
			FloatSerializer.Instance.Update(Value.Y).OnSerialize(message);
		}
		
		public override void OnDeserialize(NetIncomingMessage message)
		{
			// Value is reset to a zero vector before its components are filled.
			Value = new Vector2();
			
			// The shared instance holds only the last float read, so each component is copied out
			// before the next read replaces it.
			FloatSerializer.Instance.OnDeserialize(message);
			Value.X = FloatSerializer.Instance.Value;
			
			FloatSerializer.Instance.OnDeserialize(message);
			Value.Y = FloatSerializer.Instance.Value;			
		}
		
		/// <summary>
		/// Two floats' worth of space, matching the two writes in OnSerialize.
		/// </summary>
		public override int AllocSize { get { return FloatSerializer.Instance.AllocSize * 2; } }
    }
}
