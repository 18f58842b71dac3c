/*
 * Byte-backed modifier kinds, from plain health and attack to per-skill tweaks and item-bound
 * skills.
 */
namespace MelroLor
{
	public enum EModifierType : byte
	{
		None,
		Health,
		Attack,
		CharacterPowerStrike,
		CharacterWhirlwind,
		CharacterPoisonStrikeDamage,
		CharacterPoisonStrikeDuration,
		CharacterSelfHeal,
		CharacterShieldBash,
		CharacterSprint,
		ItemBoundSkill //example: val = 1 -> EquipSlotType.Sword, val = 2 -> EquipSlotType.Shield
	}
}
