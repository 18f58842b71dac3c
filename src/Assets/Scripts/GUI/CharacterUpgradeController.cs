/*
 * Builds the popup that offers the player character's next-level upgrade. Start caches the
 * character state, wires the upgrade button to hide this window and then request the upgrade
 * action, and calls the base Start. The InitAndRepositionItems override fills the title, the cost
 * button, the health and damage rows, and two passes of unlock lists for rooms, monsters and
 * skills. Each list entry created clears listEmpty, which RepositionControls then reads to choose
 * between the big-icon layout and the unlock-grid layout, so every list must be filled before
 * repositioning.
 */
using UnityEngine;
using MelroLor;

public class CharacterUpgradeController : ObjectPopupController
{
	[SerializeField]
	protected GameObject unlockItemPrefab;
	[SerializeField]
	protected GameObject unlockItemsObject;
	[SerializeField]
	protected GameObject unlockLabel;
	[SerializeField]
	private GameObject objectIconSmall;

	private UIGrid grid;

	public float ItemScale = 0.6f;

	/// <summary>
	/// Starts true and is only cleared in CreateListItem, so after the FillInList calls it tells
	/// whether any unlock entry was added.
	/// </summary>
	private bool listEmpty = true;

	private PlayerCharacterState characterState;

	protected override void Start()
	{
		characterState = FarmClient.Instance.Context.PlayerCharacter;
		// This check only logs; setup continues either way.
		if(characterState.IsMaxLevel())
		{
			Debug.LogError("Attempt to upgrade object with max level");
		}
		// CreateListItem parents every new unlock entry under this grid.
		grid = unlockItemsObject.GetComponentInChildren<UIGrid>();
		base.Start();
		popupTemplate.PopupType = ObjectPopupTemplate.EPopupType.EUpgrade;
		// Handlers run in subscription order, so a click first hides this window and then requests
		// the upgrade action.
		UIEventListener.Get(popupTemplate.UpgradeButton).onClick += CloseCurrentDialog;
		UIEventListener.Get(popupTemplate.UpgradeButton).onClick += StartUpgrade;
	}
	private void StartUpgrade(GameObject go)
	{
		uiManager.RequestAction(gameObject, UIStackManager.EAction.UpgradePlayerCharacter, false, true);
	}
	private void CloseCurrentDialog(GameObject go)
	{
		uiManager.HideWindow(gameObject);
	}
	protected override void InitAndRepositionItems()
	{
		popupTemplate.PopupTargetType = ObjectPopupTemplate.ETargetType.ECharacter;
		// The title shows the level being reached, e.g. a level 4 character gives 5.
		popupTemplate.SetTitle(LocalizedStrings.Instance.GetFormatString("upgrade_popup_character_title", characterState.CharacterLevel+1));
		var upgradeResource = characterState.ObjectInfo.UpgradeResource;
		var costToUpgrade = characterState.ObjectLevelInfo.UpgradeCost;
		var durationToUpgrade = characterState.ObjectLevelInfo.UpgradeDuration;
		
		// Uses the gold icon for a gold cost and the essence icon for any other resource; the last
		// argument is whether the current amount covers the cost, e.g. 120 gold against a cost of
		// 100 gives true.
		popupTemplate.SetupUpgradeButton("level_up_button", "level_up_icon", "info_level_up_time",
		        	upgradeResource == EResourceType.Gold ? Constants.GOLD_ICON : Constants.ESSENCE_ICON,
		        	costToUpgrade.ToString(),
		        	Formatter.FormatDuration(durationToUpgrade, true),
					FarmClient.Instance.Context.Resources[upgradeResource].CurValue >= costToUpgrade);
		// Passes true when XP has no available capacity left (zero or below).
		popupTemplate.UpdateUpgradeButtonState(FarmClient.Instance.Context.Resources[EResourceType.XP].AvailableCapacity <= 0);
		SetStatsUI();

		// First pass (newItem true) lists objects that become unlocked at the next character
		// level.
		FillInList(EBuildTarget.Room,characterState.CharacterLevel,roomIconsAtlas);
		FillInList(EBuildTarget.Monster,characterState.CharacterLevel,monsterIconsAtlas);
		FillInList(EBuildTarget.Skill,characterState.CharacterLevel,skillIconsAtlas);

		// Second pass (newItem false) lists objects whose upgrade or research opens at the next
		// level, skipping ones already listed as new unlocks, and marks their entries as upgrades.
		FillInList(EBuildTarget.Room,characterState.CharacterLevel,roomIconsAtlas, false);
		FillInList(EBuildTarget.Monster,characterState.CharacterLevel,monsterIconsAtlas, false);
		FillInList(EBuildTarget.Skill,characterState.CharacterLevel,skillIconsAtlas, false);

		// Runs after all six passes so listEmpty is final.
		RepositionControls();
		base.InitAndRepositionItems();
	}
	private void RepositionControls()
	{
		if(listEmpty)
		{
			objectIconBig.SetActive(true);
			unlockItemsObject.SetActive(false);
			objectIconSmall.SetActive(false);
			unlockLabel.SetActive(false);
		}
		else
		{
			objectIconBig.SetActive(false);
			popupTemplate.UpdateInfoGroupPos();
		}
		popupTemplate.UpdateInfoGroupWidth(350);
	}
	private void SetStatsUI()
	{
		// Both the current and next level infos are cast to MonsterLevelInfo, so the character's
		// health and damage are read through the monster stat type.
		var currentStats = characterState.ObjectLevelInfo as MonsterLevelInfo;
		var upgradedStats = characterState.ObjectInfo.GetLevelInfo(characterState.CharacterLevel+1) as MonsterLevelInfo;

		popupTemplate.AddPropertyLabel(Constants.HP_ICON,LocalizedStrings.Instance.GetString("health"), ComposeInfoString(currentStats.Hp, upgradedStats.Hp));
		popupTemplate.AddPropertyLabel(Constants.DAMAGE_ICON,LocalizedStrings.Instance.GetString("damage"), ComposeInfoString(currentStats.GetDefaultSkillInfo().Damage, upgradedStats.GetDefaultSkillInfo().Damage));
		popupTemplate.GridReposition();
	}
	/// <summary>
	/// Rooms are matched through ShopViewAdapter.NextLevelToUpgrade, other targets through
	/// ResearchViewAdapter.NextLevelToUnlockResearch. Example at level 3: with newItem true an
	/// object with NextLevelToUnlock 4 qualifies; with newItem false it qualifies when its upgrade
	/// level is 4 and its unlock level is not 4.
	/// </summary>
	private void FillInList(EBuildTarget targetType, int sourceObjectLevel, UIAtlas iconsAtlas, bool newItem = true)
	{
		foreach(var obj in BuildTypes.Instance[targetType].ObjectsList)
		{
			if(targetType == EBuildTarget.Room)
			{
				var objectToUnlock = new ShopViewAdapter(obj);
				if(newItem ? sourceObjectLevel+1 == objectToUnlock.NextLevelToUnlock : sourceObjectLevel+1 == objectToUnlock.NextLevelToUpgrade && !(sourceObjectLevel+1 == objectToUnlock.NextLevelToUnlock))
				{
					CreateListItem(objectToUnlock, iconsAtlas,!newItem);
				}
			}
			else
			{
				var objectToUnlock = new ResearchViewAdapter(obj);
				if(newItem ? sourceObjectLevel+1 == objectToUnlock.NextLevelToUnlock : sourceObjectLevel+1 == objectToUnlock.NextLevelToUnlockResearch && !(sourceObjectLevel+1 == objectToUnlock.NextLevelToUnlock))
				{
					CreateListItem(objectToUnlock, iconsAtlas,!newItem);
				}
			}
		}
	}
	private void CreateListItem(ShopViewAdapter objectToUnlock, UIAtlas iconsAtlas, bool unlockResearch = false)
	{
		listEmpty = false;
		var unlockItemGO = Instantiate(unlockItemPrefab) as GameObject;
		var unlockTransform = unlockItemGO.transform;
		unlockTransform.parent = grid.transform;
		unlockTransform.localPosition = Vector3.zero;
		// Entries start at the grid origin and are scaled by ItemScale, e.g. 0.6 shows them at 60%
		// size.
		unlockTransform.localScale = Vector3.one * ItemScale;

		var unlockScript = unlockItemGO.GetComponent<UnlockItem>();
		unlockScript.ObjectIconAtlas = iconsAtlas;
		unlockScript.ObjectIconSpriteName = objectToUnlock.IconSpriteName;
		unlockScript.ObjectName = LocalizedStrings.Instance.GetString(objectToUnlock.ObjectNameKey);
		// True marks the entry as an upgrade or research rather than a newly unlocked object.
		unlockScript.UnlockUpgrade = unlockResearch;
	}
}
