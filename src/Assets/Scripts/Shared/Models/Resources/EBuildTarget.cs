/*
 * Kinds of thing that can be built; int-backed, with Unknown at 0 as the default.
 */
namespace MelroLor
{
	public enum EBuildTarget
	{
		Unknown,
		Room,
		Monster,
		Skill
	}
}
