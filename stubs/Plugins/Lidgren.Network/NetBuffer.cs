// Stand-in for Lidgren's NetBuffer: a growable little-endian byte buffer with the writes and reads the game uses.
// Every value is byte-aligned (a bool takes one byte); Position and LengthBits still count bits, as Lidgren does.
using System;
using System.Text;

namespace Lidgren.Network
{
	public class NetBuffer
	{
		byte[] data;
		int lengthBytes;
		int readPosition;

		protected NetBuffer(byte[] data, int lengthBytes)
		{
			this.data = data;
			this.lengthBytes = lengthBytes;
		}

		public byte[] Data { get { return data; } }
		public int LengthBytes { get { return lengthBytes; } }
		public int LengthBits { get { return lengthBytes * 8; } }
		/// <summary>
		/// Read-only in this stub, unlike Lidgren, where Position can also be set to move the read
		/// point.
		/// </summary>
		public long Position { get { return (long)readPosition * 8; } }
		public int PositionInBytes { get { return readPosition; } }

		void Put(ulong value, int bytes)
		{
			EnsureSize(bytes);
			for (int i = 0; i < bytes; i++)
				data[lengthBytes++] = (byte)(value >> (8 * i));
		}

		void EnsureSize(int more)
		{
			if (lengthBytes + more <= data.Length)
				return;
			byte[] grown = new byte[Math.Max(data.Length * 2, lengthBytes + more)];
			Buffer.BlockCopy(data, 0, grown, 0, lengthBytes);
			data = grown;
		}

		public void Write(bool value) { Put(value ? 1UL : 0UL, 1); }
		public void Write(byte value) { Put(value, 1); }
		public void Write(short value) { Put((ulong)(ushort)value, 2); }
		public void Write(ushort value) { Put(value, 2); }
		public void Write(int value) { Put((ulong)(uint)value, 4); }
		public void Write(uint value) { Put(value, 4); }
		public void Write(long value) { Put((ulong)value, 8); }

		public void Write(float value)
		{
			SingleUIntUnion union = new SingleUIntUnion();
			union.SingleValue = value;
			Put(union.UIntValue, 4);
		}

		public void Write(byte[] source)
		{
			EnsureSize(source.Length);
			Buffer.BlockCopy(source, 0, data, lengthBytes, source.Length);
			lengthBytes += source.Length;
		}

		// the byte count as a 7-bit variable-length integer, then the UTF-8 bytes; null is written as ""
		public void Write(string source)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(source ?? string.Empty);
			uint count = (uint)bytes.Length;
			while (count >= 0x80)
			{
				Write((byte)(count | 0x80));
				count >>= 7;
			}
			Write((byte)count);
			Write(bytes);
		}

		ulong Take(int bytes)
		{
			if (readPosition + bytes > lengthBytes)
				throw new InvalidOperationException("Trying to read past the buffer size");
			ulong value = 0;
			for (int i = 0; i < bytes; i++)
				value |= (ulong)data[readPosition++] << (8 * i);
			return value;
		}

		public bool ReadBoolean() { return Take(1) != 0; }
		public byte ReadByte() { return (byte)Take(1); }
		public short ReadInt16() { return (short)Take(2); }
		public ushort ReadUInt16() { return (ushort)Take(2); }
		public int ReadInt32() { return (int)Take(4); }
		public uint ReadUInt32() { return (uint)Take(4); }
		public long ReadInt64() { return (long)Take(8); }

		public float ReadFloat()
		{
			SingleUIntUnion union = new SingleUIntUnion();
			union.UIntValue = (uint)Take(4);
			return union.SingleValue;
		}

		public byte[] ReadBytes(int numberOfBytes)
		{
			if (numberOfBytes < 0 || readPosition + numberOfBytes > lengthBytes)
				throw new InvalidOperationException("Trying to read past the buffer size");
			byte[] result = new byte[numberOfBytes];
			Buffer.BlockCopy(data, readPosition, result, 0, numberOfBytes);
			readPosition += numberOfBytes;
			return result;
		}

		public string ReadString()
		{
			uint count = 0;
			int shift = 0;
			byte b;
			do
			{
				b = ReadByte();
				count |= (uint)(b & 0x7f) << shift;
				shift += 7;
			} while ((b & 0x80) != 0 && shift < 35);
			if (count > (uint)(lengthBytes - readPosition))
				throw new InvalidOperationException("Trying to read past the buffer size");
			string result = Encoding.UTF8.GetString(data, readPosition, (int)count);
			readPosition += (int)count;
			return result;
		}
	}
}
