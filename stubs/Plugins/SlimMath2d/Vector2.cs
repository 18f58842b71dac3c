// Stand-in for SlimMath2d's Vector2: the 2D vector of the raid's steering, paths and collisions.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimMath2d
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>, IFormattable
	{
		public static readonly Vector2 Zero = new Vector2(0f, 0f);
		public static readonly Vector2 One = new Vector2(1f, 1f);

		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float Length { get { return (float)Math.Sqrt(X * X + Y * Y); } }
		public float LengthSquared { get { return X * X + Y * Y; } }

		public void Normalize()
		{
			float length = Length;
			if (length > 0f)
			{
				X /= length;
				Y /= length;
			}
			else
			{
				X = 0f;
				Y = 0f;
			}
		}

		public Vector2 Normalized()
		{
			Vector2 result = this;
			result.Normalize();
			return result;
		}

		public static Vector2 Normalize(Vector2 value)
		{
			value.Normalize();
			return value;
		}

		public static float Dot(Vector2 left, Vector2 right)
		{
			return left.X * right.X + left.Y * right.Y;
		}

		public static float DistanceSquared(Vector2 value1, Vector2 value2)
		{
			float x = value1.X - value2.X;
			float y = value1.Y - value2.Y;
			return x * x + y * y;
		}

		// The vector turned a quarter counterclockwise.
		public static Vector2 Perp(Vector2 value)
		{
			return new Vector2(-value.Y, value.X);
		}

		// The vector turned counterclockwise by the angle in radians.
		public static Vector2 Rotate(Vector2 value, float radians)
		{
			float cos = (float)Math.Cos(radians);
			float sin = (float)Math.Sin(radians);
			return new Vector2(value.X * cos - value.Y * sin, value.X * sin + value.Y * cos);
		}

		public static Vector2 operator +(Vector2 left, Vector2 right)
		{
			return new Vector2(left.X + right.X, left.Y + right.Y);
		}

		public static Vector2 operator -(Vector2 left, Vector2 right)
		{
			return new Vector2(left.X - right.X, left.Y - right.Y);
		}

		public static Vector2 operator -(Vector2 value)
		{
			return new Vector2(-value.X, -value.Y);
		}

		public static Vector2 operator *(Vector2 value, float scale)
		{
			return new Vector2(value.X * scale, value.Y * scale);
		}

		public static Vector2 operator *(float scale, Vector2 value)
		{
			return new Vector2(value.X * scale, value.Y * scale);
		}

		public static Vector2 operator /(Vector2 value, float scale)
		{
			return new Vector2(value.X / scale, value.Y / scale);
		}

		public static bool operator ==(Vector2 left, Vector2 right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(Vector2 left, Vector2 right)
		{
			return !left.Equals(right);
		}

		public bool Equals(Vector2 other)
		{
			return X == other.X && Y == other.Y;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Vector2))
			{
				return false;
			}
			return Equals((Vector2)obj);
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() * 397 ^ Y.GetHashCode();
		}

		public override string ToString()
		{
			return ToString(null, CultureInfo.CurrentCulture);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			return String.Format(formatProvider, "X:{0} Y:{1}", X.ToString(format, formatProvider), Y.ToString(format, formatProvider));
		}
	}
}
