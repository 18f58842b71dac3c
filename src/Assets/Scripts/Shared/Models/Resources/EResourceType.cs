/*
 * Byte-backed resource and counter kinds; Unknown comes last, so it is 19, not 0.
 */
namespace MelroLor
{
	public enum EResourceType : byte
	{
		Paper,
		Paint,
		Gold,
		HP,
		Monsters,
		SkillSlots,
		PowerStrike,
		SelfHeal,
		Whirlwind,
		PoisonStrike,
		Sprint,
		ShieldBash,
		Medals,
		RaidWin,
		RaidLose,
		DefenceWin,
		DefenceLose,
		XP,
		Slots,
		Unknown,
	}
}
