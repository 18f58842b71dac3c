/*
 * Byte-backed kinds of dungeon object, numbered by position from 0, so each entry's value depends
 * on everything declared above it.
 */
namespace MelroLor
{
	/// <summary>
	/// IMPORTANT!!!
	/// Don't alter existing entries. Only add new ones.
	/// </summary>
	public enum EDungeonObjectType : byte
	{
		Unknown,
		Castle,
		PaintGenerator,
		PaperGenerator,
		PaintStorage,
		PaperStorage,		
		Entrance,
		MonsterFactory,
		SkillFactory,
		Laboratory,
		GuardRoom1,
		GuardRoom2,
		GuardRoom3,
		GuardRoom4,
		GuardRoom5,
		GuardRoom6,
		AppleTree,
		Lake,
		Ruins,
		Swamp,
		Waterfall,
		Cobra,
		Crab,
		Kobold,
		/// <summary>
		/// Holds value 24 so that Orc stays at 25; removing it would shift every later entry down
		/// by one.
		/// </summary>
		Reserved,
		Orc,		
		Shaman,
		SkeletonWarrior,
		Spider,
		Succubus,
		Imp,
		HumanHeroMonster,
		TutorialSkeletonWarrior,
		TutorialHumanHeroMonster,
		Warrior,
		Door,
		Root,
		Corridor,
	}
}
