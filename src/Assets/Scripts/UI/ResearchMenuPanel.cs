/*
 * Drives the laboratory research menu. While the laboratory itself is upgrading, it shows only the
 * finish-now UI. Once that upgrade ends, it fills a store grid with monster and skill research
 * entries. Each frame, Update checks whether a research is running: if so, it shows the research
 * name, target level, time left and finish-now price, and hides the list title. The scroll offset
 * is saved every frame to a static field, so the next instance of the panel opens at the same
 * position.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class ResearchMenuPanel : MonoBehaviour {

	const string EMPTY_TIMER_TEXT = "";

	[SerializeField]
	UIAtlas monsterIconsAtlas;

	[SerializeField]
	UIAtlas skillIconsAtlas;

	[SerializeField]
	GameObject upgradingObjectInfoGroup;

	[SerializeField]
	GameObject finishNowButton;

	[SerializeField]
	UILabel finishNowPriceLabel;

	[SerializeField]
	UILabel upgradingObjectInfoLabel;

	[SerializeField]
	UILabel timeLeftLabel;

	[SerializeField]
	UISprite upgradingObjectSprite;

	UIGrid grid;

	RoomLaboratory laboratory;

	StoreTemplate storeTemplate;

	/// <summary>
	/// Shared by all panel instances; it stays null until Update first sees a scroll panel, so the
	/// first opening keeps the default scroll position.
	/// </summary>
	public static Vector2? PreviousClipOffset = null;

	private IEnumerator Start() {
		storeTemplate = this.GetComponentInChildren<StoreTemplate>();
		laboratory = TownManager.Instance.Laboratory;

		if (laboratory == null)
			Debug.LogError("Laboratory is required!");
		
		var isFinishNowUpgradeUIEnabled = (laboratory != null) && (laboratory.IsUpgrading());
		
		storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_upgrades"));
		storeTemplate.EnableFinishNowUpgradeUI(isFinishNowUpgradeUIEnabled, laboratory);
		
		//wait until laboratory finish upgrade
		while (laboratory.IsUpgrading())
			yield return null;

		// Reached only after the laboratory stops upgrading, so the grid is built only once the
		// upgrade UI has been switched off.
		storeTemplate.EnableFinishNowUpgradeUI(false, laboratory);
		
		PlayerPrefs.SetInt("labVisited", (int)FarmClient.Instance.Context.PlayerCharacter.CharacterLevel);
		TownManager.Instance.InvokeNewItemsChanged();
		
		InitAndRepositionItems();
	}
	
	void InitAndRepositionItems() {
		storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_upgrades"));
		//fill grid with icons
		foreach (ObjectToBuild resInfo in BuildTypes.Instance[EBuildTarget.Monster].ObjectsList) {
			storeTemplate.CreateListItem(resInfo, monsterIconsAtlas, true);
		}
		
		foreach (ObjectToBuild resInfo in BuildTypes.Instance[EBuildTarget.Skill].ObjectsList) {
			storeTemplate.CreateListItem(resInfo, skillIconsAtlas, true);
		}
		
		storeTemplate.RepositionGrid();
		NGUITools.FindInParents<UIStackManager>(gameObject).AlignOverlays();
		
		upgradingObjectInfoGroup.SetActive(false);

		// Restoring sets the clip offset and also sets the panel's local x to the negative of that
		// offset, so the visible area returns to where it was last saved.
		if (PreviousClipOffset != null)
		{
			storeTemplate.ScrollPanel.clipOffset = PreviousClipOffset.Value;

			Vector3 localPosition = storeTemplate.ScrollPanel.transform.localPosition;
			localPosition.x = -PreviousClipOffset.Value.x;
			storeTemplate.ScrollPanel.transform.localPosition = localPosition;
		}
	}

	void Update() {
		var isUpgradingSmthng = laboratory.IsBusy();
		
		// Runs only on the change from idle to busy, so the icon and name are rebuilt once per
		// research rather than every frame.
		if (isUpgradingSmthng && !upgradingObjectInfoGroup.activeSelf) {
			upgradingObjectInfoGroup.SetActive(isUpgradingSmthng);
			UpdateUpgradingUI();
		}
		
		if (isUpgradingSmthng) {
			var info = laboratory.StateOfObject.ResearchProcess.GetProgress();
			timeLeftLabel.text = LocalizedStrings.Instance.GetFormatString(
				"time_left_label", Formatter.FormatDuration(info.TimeLeft, false));

			finishNowPriceLabel.text = laboratory.GetFinishNowPrice().ToString();
		}

		if (!(isUpgradingSmthng) && upgradingObjectInfoGroup.activeSelf) {
			upgradingObjectInfoGroup.SetActive(isUpgradingSmthng);
		}
		
		storeTemplate.EnableTitle(!isUpgradingSmthng);

		if (storeTemplate.ScrollPanel != null)
		{
			PreviousClipOffset = storeTemplate.ScrollPanel.clipOffset;
		}
	}
	
	void UpdateUpgradingUI() {
		var objInfo = ObjectsConfig.Instance.GetObjectInfo(laboratory.StateOfObject.ResearchingType);
		
		// Shows the level the research will reach, which is the current level plus one: a skill at
		// level 2 shows 3.
		upgradingObjectInfoLabel.text = LocalizedStrings.Instance.GetFormatString(
			"researching_label",
			LocalizedStrings.Instance.GetString(objInfo.ObjectName),
			(laboratory.GetLevel(laboratory.StateOfObject.ResearchingType) + 1).ToString());
		
		// The height is read before the atlas and sprite are swapped, then passed to the scaling
		// call, so the icon keeps its on-screen height whatever size the new sprite is.
		var newHeight = upgradingObjectSprite.height;
		upgradingObjectSprite.atlas = (objInfo is MonsterInfo) ? monsterIconsAtlas : skillIconsAtlas;
		upgradingObjectSprite.spriteName = objInfo.IconSpriteName;
		ObjectPopupController.ScaleSprite(upgradingObjectSprite, newHeight);
	}

}
