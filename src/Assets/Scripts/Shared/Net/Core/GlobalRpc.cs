/*
 * Byte-sized RPC identifiers for the whole session, numbered by position from UpdateResources at
 * 0; the area comments group entries, but numbering continues across them unchanged.
 */
namespace MelroLor.Rpc
{
	/// <summary>
	/// IMPORTANT!!!
	/// Don't alter existing entries. Only add new ones.
	/// </summary>
	public enum GlobalRpc : byte
	{
		//In meta rooms
		UpdateResources,
		UpdateLevelTypes,
		NetworkInitialized,
		AllSteeringDataUpdated,
		
		BuildRoom,
		
		//In raid
		UserInitialization,
		UpdatePositions,
		UpdateCharacterState,
		
		//In Farm
		StartUpgradePlayerCharacter,
		FinishNowUpgradePlayerCharacter,
		GoToRaid,
		
		//In Raid
		GoToFarm,
		RaidSurrender,
		TimerStarted,
		RaidFinished,
		CommitAttack,
		JumpOutFinished,
		FindNextEnemy,
		FindNextResume,
		LootUpdated,
		DelayLoad,
		DelayRaidingFinished,
		ShowAvailableRaidActions,
		
		ShowMessageBox,
		SendConfigFile,
		ProgressUpdated,

		/// <summary>
		/// Sits apart from the other upgrade entries at value 26, after ProgressUpdated at 25;
		/// moving it beside StartUpgradePlayerCharacter would renumber every entry in between.
		/// </summary>
		CancelUpgradePlayerCharacter,
		
		StartTutorial,
		FinishTutorial,
		ResetUserData,
        AddPremiumCurrency,
		PurchaseCurrencyFailed,
		AddBattleLogItem,
		InputTimedOut,
		LeaderboardList,
		UpdateBotDungeonsInfo,
		DailyRewardInfo,
		UpdateQuests,
		ClaimReward,
		UpdateTLQuests,
		UpdateEquipment,
		DestroyEquipItem,
		WearItem,
		UndressItem,
		MoveSurplusItem,
		UnlockInventorySlot,
        UpdateDefenderEquipment,
		ResetContext
	}
}
