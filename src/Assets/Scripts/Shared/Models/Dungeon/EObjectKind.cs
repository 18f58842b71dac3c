/*
 * Byte-backed dungeon object categories, with Unknown at 0 as the default.
 */
namespace MelroLor
{
	public enum EObjectKind : byte
	{
		Unknown,
		Root,
		Room,
		Corridor,
		Obstacle,
		Monster,
		Door
	}
}
