/*
 * Byte-backed skill phases: ready, animating before or after applying, then cooldown.
 */
namespace MelroLor
{
	public enum ESkillState : byte
	{
		ReadyForUse,
		AnimatingBeforeApplying,
		AnimatingAfterApplying,
		CoolDown
	}
}
