/*
 * Shows a busy building with a finish-now button: WaitForUpgrade sets the icon and message by
 * building type, then every 0.1 s refreshes the boost price and progress bar while the building is
 * upgrading, and hides this object once it stops.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class StoreFinishNowUpgrade : MonoBehaviour 
{
	public FarmDungeonObject UpgradingBuilding = null;

	[SerializeField]
	private UpgradeProgressBar upgradeProgressBar;
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private GameObject finishNowButton;
	[SerializeField]
	private UISprite buildingImage;
	[SerializeField]
	private UILabel infoLabel;
	
	public IEnumerator WaitForUpgrade()
	{
		// Clearing first keeps handlers from stacking when the coroutine runs again.
		UIEventListener.Get(finishNowButton).onClick = null;
		UIEventListener.Get(finishNowButton).onClick += delegate(GameObject go)
		{
			UpgradingBuilding.UpgradeFinishNow();
		};
		switch(UpgradingBuilding.StateOfObject.ObjectType)
		{
		case EDungeonObjectType.MonsterFactory:
			buildingImage.spriteName = "monster_factory_icon";
			// Level 0 selects the "no building" message, any higher level the "busy" message.
			infoLabel.text = LocalizedStrings.Instance.GetString(UpgradingBuilding.StateOfObject.ObjectLevel > 0 ? "monster_hatchery_busy" : "no_monster_hatchery");
			break;
		case EDungeonObjectType.SkillFactory:
			buildingImage.spriteName = "brewery_icon";
			infoLabel.text = LocalizedStrings.Instance.GetString(UpgradingBuilding.StateOfObject.ObjectLevel > 0 ? "brewery_busy" : "no_brewery");
			break;
		case EDungeonObjectType.Laboratory:
			buildingImage.spriteName = "laboratory_icon";
			// The laboratory uses one message whatever its level.
			infoLabel.text = LocalizedStrings.Instance.GetString("no_lab");
			break;
		}
		while(UpgradingBuilding.IsUpgrading())
		{
			// Price and progress are re-read on every tick.
			priceLabel.text = UpgradingBuilding.StateOfObject.UpgradeBoostCost().ToString();
			
			var info = UpgradingBuilding.UpgradeProcess.GetProgress();
			upgradeProgressBar.UpdateData(info.PercentOfCurrentItem, info.TimeLeft);
			yield return new WaitForSeconds(0.1f);
		}
		// Also reached at once when the building is not upgrading at start.
		gameObject.SetActive(false);
	}
}
