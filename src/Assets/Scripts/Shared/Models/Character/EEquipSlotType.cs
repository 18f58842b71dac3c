/*
 * Byte-backed equipment slot kinds; Sword is 0, so it is the default.
 */
namespace MelroLor
{
	public enum EEquipSlotType : byte
	{
		Sword,
		Shield,
		Armor,
		Helm,
		Regular,
		Surplus
	}
}
