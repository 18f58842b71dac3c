/*
 * Byte-sized outcomes; Failure is zero, so an unset Status reads as Failure.
 */
namespace MelroLor.BehaviorTree
{
	public enum Status : byte
	{
		Failure = 0,
		Success,
		Running
	}
}
