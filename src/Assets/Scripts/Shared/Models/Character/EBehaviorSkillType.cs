/*
 * Skill tiers with explicit byte values; None is 0, the default value.
 */
namespace MelroLor
{
	public enum EBehaviorSkillType : byte
	{
		None = 0,
		Basic = 1,
		Advanced = 2
	}
}
