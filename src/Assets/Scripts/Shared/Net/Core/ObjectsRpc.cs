/*
 * Byte-sized RPC identifiers for per-object actions such as upgrades, production, research and
 * removal, numbered by position.
 */
namespace MelroLor.Rpc
{
	public enum ObjectsRpc : byte
	{
		InstantiationFinished,
		StartUpgrade,
		FinishNowUpgrade,
		StartProduction,
		BoostProduction,
		FinishNowProduction,
		CancelProduction,
		CollectProduct,
		UserInput,
		RemoveObject,
		TargetSelected,
		SkillSelected,
		StartResearch,
		FinishNowResearch,
		CancelResearch,
		AccelerateAttack,
		MonsterDropItem
	}
}
