/*
 * Byte-backed targets for character skills: an enemy, oneself, or an area.
 */
namespace MelroLor
{
	public enum ECharacterSkillTargetType : byte
	{
		Enemy,
		Self,
		Area
	}
}
