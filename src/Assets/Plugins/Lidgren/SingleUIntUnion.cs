using System;
using System.Runtime.InteropServices;

namespace Lidgren.Network
{
	/// <summary>
	/// Used when converting floating points to integer representation without causing allocation
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct SingleUIntUnion
	{
		/// <summary>
		/// field offset 0
		/// </summary>
		[FieldOffset(0)]
		public float SingleValue;
		
		/// <summary>
		/// field offset 0
		/// </summary>
		[FieldOffset(0)]
		[CLSCompliant(false)]
		public uint UIntValue;
	}
}
