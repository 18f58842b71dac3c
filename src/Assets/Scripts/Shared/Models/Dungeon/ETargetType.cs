/*
 * Byte-backed target choice, Home or Player; Home is 0 and the default.
 */
namespace MelroLor
{
	public enum ETargetType : byte
	{
		Home,
		Player
	}
}
