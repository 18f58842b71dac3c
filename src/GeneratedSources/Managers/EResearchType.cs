namespace MelroLor
{
	/// <summary>
	/// IMPORTANT!!!
	/// Don't alter existing entries. Only add new ones.
	/// </summary>
	public enum EResearchType : byte
	{
		Unknown,
		Cobra,
		Crab,
		Kobold,
		Reserved,
		Orc,
		Shaman,
		SkeletonWarrior,
		Spider,
		Succubus,
		Imp,
		HumanHeroMonster,
		MeleeDefault,
		PowerStrike,
		Whirlwind,
		RangedDefault,
		SelfHeal,
		PoisonStrike,
		ShieldBash,
		Sprint,
	}
}
