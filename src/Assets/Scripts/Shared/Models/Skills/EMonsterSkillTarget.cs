/*
 * Byte-backed targets for monster skills: the monster itself, a player, or a monster.
 */
namespace MelroLor
{
	public enum EMonsterSkillTarget : byte
	{
		Self,
		Player,
		Monster
	}
}
