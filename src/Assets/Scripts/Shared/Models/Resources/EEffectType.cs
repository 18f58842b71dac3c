/*
 * Status effect kinds with explicit byte values; None is 0, matching the default.
 */
namespace MelroLor
{
	public enum EEffectType : byte
	{
		None = 0,
		Stun = 1,
		CharacterPoison = 2,
		Sprint = 3,
		Slowdown = 4,
		MonsterPoison = 5,
		Combustion = 6,
		Burning = 7
	}
}
