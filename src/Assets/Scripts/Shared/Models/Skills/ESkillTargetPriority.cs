/*
 * Byte-backed choice of how a skill picks its target: weakest or nearest.
 */
namespace MelroLor
{
	public enum ESkillTargetPriority : byte
	{
		Weakest,		
		Nearest
	}
}
