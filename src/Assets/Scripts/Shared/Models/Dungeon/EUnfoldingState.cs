/*
 * Byte-backed unfolding progress: Folded (0, the default), Unfolding, then Unfolded.
 */
namespace MelroLor
{
	public enum EUnfoldingState : byte
	{
		Folded,
		Unfolding,
		Unfolded
	}
}
