namespace MelroLor
{
	/// <summary>
	/// IMPORTANT!!!
	/// Don't alter existing entries. Only add new ones.
	/// </summary>
	public enum EReminders : byte
	{
		Unknown,
		LevelUp,
		LevelUpBeforeRaid,
		GoToRaid,
		CollectResources,
		BuildDefenceStorage,
		BuildOffenceStorage,
		UpgradeDefenceStorage,
		UpgradeOffenceStorage,
		SummonMonsters,
		BrewPotions,
		CheckEquipment,
		EquipCharacter,
		AttackForEquipment,
		LevelUpToDress,
		FreeSpaceToUndress,
	}
}
