/*
 * Carries one player input: a target choice, a point, a skill or an acceleration toggle, stamped
 * with an id and time. It can be written to or read from a network message. Each typed constructor
 * sets Type and resets the fields that type does not use, and both serialization methods walk the
 * fields in the same fixed order.
 */
using System;
using Lidgren.Network;
using PNet;
using SlimMath2d;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor
{
	public class InputData : INetSerializable
	{
		public enum EInputType
		{
			Unknown,

			Point,
			Target,
			Skill,
			Acceleration,
		}

		public int Id;

		public long Timestamp;
		public EInputType Type;
		public int RaidTargetId;
		public Vector2 Point;
		public ESkillType Skill;
		public bool Acceleration;

		/// <summary>
		/// Empty instance for OnDeserialize to fill; Type stays Unknown until then.
		/// </summary>
		public InputData()
		{
		}

		public InputData(int id, long timestamp, int raidTargetId)
		{
			Id = id;
			Timestamp = timestamp;
			Type = EInputType.Target;
			RaidTargetId = raidTargetId;
			Point = Vector2.Zero;
			Skill = ESkillType.None;
			Acceleration = false;
		}

		public InputData(int id, long timestamp, Vector2 point)
		{
			Id = id;
			Timestamp = timestamp;
			Type = EInputType.Point;
			RaidTargetId = 0;
			Point = point;
			Skill = ESkillType.None;
			Acceleration = false;
		}

		public InputData(int id, long timestamp, ESkillType skill)
		{
			Id = id;
			Timestamp = timestamp;
			Type = EInputType.Skill;
			RaidTargetId = 0;
			Point = Vector2.Zero;
			Skill = skill;
			Acceleration = false;
		}

		public InputData(int id, long timestamp, bool acceleration)
		{
			Id = id;
			Timestamp = timestamp;
			Type = EInputType.Acceleration;
			RaidTargetId = 0;
			Point = Vector2.Zero;
			Skill = ESkillType.None;
			Acceleration = acceleration;
		}

		/// <summary>
		/// Shows the time as hours down to milliseconds, the target id and the point; Type, Skill
		/// and Acceleration are not printed.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0};{1};{2}]", Formatter.FormatTime(Timestamp, "HH:mm:ss.fff"), RaidTargetId, Point);
		}

		#region INetSerializable implementation

		/// <summary>
		/// Write order is Id, Timestamp, Type, RaidTargetId, Point, Skill, Acceleration, and
		/// OnDeserialize must read in exactly this order. Type and Skill go out as one byte each,
		/// so only enum values from 0 to 255 survive the round trip.
		/// </summary>
		public void OnSerialize(Lidgren.Network.NetOutgoingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.Update(Id).OnSerialize(message);
			ASerializable<LongSerializer, long>.Instance.Update(Timestamp).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte)Type).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(RaidTargetId).OnSerialize(message);
			ASerializable<SlimVectorSerializer, Vector2>.Instance.Update(Point).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte)Skill).OnSerialize(message);
			ASerializable<BoolSerializer, bool>.Instance.Update(Acceleration).OnSerialize(message);
		}

		/// <summary>
		/// Each shared serializer keeps only its last read value, so each value is copied out
		/// straight after its read.
		/// </summary>
		public void OnDeserialize(Lidgren.Network.NetIncomingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			Id = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<LongSerializer, long>.Instance.OnDeserialize(message);
			Timestamp = ASerializable<LongSerializer, long>.Instance.Value;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			Type = (EInputType)ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			RaidTargetId = ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<SlimVectorSerializer, Vector2>.Instance.OnDeserialize(message);
			Point = ASerializable<SlimVectorSerializer, Vector2>.Instance.Value;
			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			Skill = (ESkillType)ASerializable<ByteSerializer, byte>.Instance.Value;
			ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
			Acceleration = ASerializable<BoolSerializer, bool>.Instance.Value;
		}

		/// <summary>
		/// Sums a long, three ints, the vector serializer's size, one byte and the bool
		/// serializer's size.
		/// </summary>
		public int AllocSize
		{
			get
			{
				return (sizeof(long) + sizeof(int) + sizeof(int) + sizeof(int)) +
					ASerializable<SlimVectorSerializer, Vector2>.Instance.AllocSize +
						sizeof(byte) + ASerializable<BoolSerializer, bool>.Instance.AllocSize;
			}
		}

		#endregion
	}
}
