/*
 * Bit flags, so Angered and CalledForBackup can combine; None (0) means neither.
 */
using System;

namespace MelroLor
{
	[Flags]
	public enum EAgroState : byte
	{
		None = 0,
		Angered = 1 << 0,
		CalledForBackup = 1 << 1
	}
}
