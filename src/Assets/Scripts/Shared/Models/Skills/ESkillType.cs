/*
 * Byte-backed skill identifiers, grouped by the character or monster that uses them and numbered
 * by position from None at 0.
 */
namespace MelroLor
{
	public enum ESkillType : byte
	{
		None,
		CharacterInteraction,
		
		CharacterMeleeDefault,
		CharacterPowerStrike,
		CharacterWhirlwind,
		CharacterRangedDefault,
		CharacterSelfHeal,
		CharacterPoisonStrike,
		CharacterShieldBash,
		CharacterSprint,

		/// <summary>
		/// Blank lines only group entries; numbering runs on, so SkeletonWarriorDefault is 10.
		/// </summary>
		SkeletonWarriorDefault,
		SkeletonWarriorPowerAttack,
		
		KoboldRangedDefault,
		KoboldSpellAttack,

		OrcMeleeDefault,
		OrcShamanRangedDefault,
		OrcShamanHeal,

		SpiderMeleeDefault,
		SpiderSlowingDownAttack,
		
		HermitCrabMeleeDefault,

		SuccubusRangedDefault,
		
		CobraMeleeDefault,
		CobraSpellAttack,
		
		ImpRangeDefault,
		ImpSpellAttack,
		
		EvilCharacterDefault,
		EvilCharacterPowerAttack,
		
		TutorialSkeletonWarriorDefault,
		TutorialSkeletonWarriorPowerAttack
	}
}
