// The farm's windows of the hero, his inventory, the quests, the leaderboard, the battle log, the settings, the potions'
// refill and the daily reward, with the prefabs they fill or load by path (the hero doll, the equipment models, the
// quest-finished popup). Each has the scripts, named children and editor-set fields its code looks up; they draw nothing.
using MelroLor;
using UnityEngine;
using EAction = UIStackManager.EAction;

public static class FarmWindows
{
	/// <summary>
	/// Registers each window under its resource path. Make.Prefab hands back the built object, and
	/// some builders below read components off it at once: Refill takes the RefillSkillIcon off the
	/// icon prefab it gets back.
	/// </summary>
	public static void Register()
	{
		// The hero doll carries only AttachEquipmentController. The equipment models it shows are
		// the blank prefabs registered in the next loop.
		Make.Prefab("UI/3D/CharDoll", go => go.AddComponent<AttachEquipmentController>());
		// Every item key the equipment config weighs between 0 and byte.MaxValue (255) gets a
		// prefab at its VisualModel path under the equipment folder. The builder is empty, so a
		// load of that path finds a bare object.
		foreach (string item in EquipmentConfig.Instance.GetItemsWeights(0, byte.MaxValue).Keys)
			Make.Prefab("Prefabs/Raid/Characters/Equipment/" + EquipmentConfig.Instance.GetItemInfo(item).VisualModel, go => { });
		// the hero's level-up celebration (UIStackManager.Show3DPopup plays its "Main")
		Make.Prefab("Prefabs/UI/3D/LevelUpComplete", go => go.AddComponent<Animation>());
		// The popup's Animation sits on a child named "Animation", not on the popup's root.
		Make.Prefab("Prefabs/UI/QuestFinishedPopup", go =>
		{
			go.AddComponent<QuestFinishedPopup>();
			Make.Child(go, "Animation").AddComponent<Animation>();
		});

		// The object info window shares the popup template with the character upgrade popup. Its
		// objectIconBig field takes the ObjectIcon child's object, which carries a UISprite.
		Make.Prefab("Prefabs/UI/Windows/InfoPopup", go =>
		{
			Windows.Window(go);
			PopupTemplate(go);
			Make.Set(go.AddComponent<ObjectInfoPanel>(), "objectIconBig", Make.Child(go, "ObjectIcon").AddComponent<UISprite>().gameObject);
		});
		Make.Prefab("Prefabs/UI/Windows/UpgradeCharacterPopup", CharacterUpgrade);
		Make.Prefab("Prefabs/UI/Windows/CharacterStats", CharacterStats);
		// Both the shred and the close button only close the window. ScrapDialog gets its two
		// labels through their field names.
		Make.Prefab("Prefabs/UI/Windows/DestroyEquipItem", go =>
		{
			Windows.Window(go);
			ScrapDialog dialog = go.AddComponent<ScrapDialog>();
			Make.Set(dialog, "NameLabel", Make.Label(go, "NameLabel", ""));
			Make.Set(dialog, "InfoLabel", Make.Label(go, "InfoLabel", ""));
			Make.Button(go, "ShredButton", EAction.Close);
			Make.Button(go, "CloseButton", EAction.Close);
		});
		Make.Prefab("Prefabs/UI/Windows/QuestsPanel", Quests);
		Make.Prefab("Prefabs/UI/Windows/LeaderboardPanel", Leaderboard);
		Make.Prefab("Prefabs/UI/Windows/BattleLogPanel", BattleLog);
		Make.Prefab("Prefabs/UI/Windows/Settings", Settings);
		Make.Prefab("Prefabs/UI/Windows/RefillPopup", Refill);
		Make.Prefab("Prefabs/UI/Windows/DailyReward", DailyReward);

		// Windows only buttons make: what they say and where their buttons lead.
		Message("ClearSurplusPopup", "Surplus items wait in your inventory.", "InventoryButton", EAction.PlayerStats, "RaidButton", EAction.GoToRaid);
		Message("SaveWarningPopup", "Save your dungeon's changes?", "SaveButton", EAction.SaveEditMode, "AbortButton", EAction.AbortEditMode);
		// The second name is null, so Message builds only the close button, and the second
		// EAction.Close is never attached to anything.
		Message("YouAreLockedPopup", "Your dungeon is being raided.", "CloseButton", EAction.Close, null, EAction.Close);
		// The info label starts empty.
		Message("DungeonObjectUpgradePopup", "", "UpgradeButton", EAction.Upgrade, "CloseButton", EAction.Close);
	}

	/// <summary>
	/// Builds a popup at "Prefabs/UI/Popups/" + name with an info label and one or two buttons.
	/// Each button's Label child shows the button's own name, so the SaveButton reads "SaveButton".
	/// A null second name leaves the second button out.
	/// </summary>
	static void Message(string name, string text, string first, EAction firstAction, string second, EAction secondAction)
	{
		Make.Prefab("Prefabs/UI/Popups/" + name, go =>
		{
			Windows.Window(go);
			Make.Label(go, "InfoLabel", text);
			Make.Label(Make.Button(go, first, firstAction), "Label", first);
			if (second != null)
				Make.Label(Make.Button(go, second, secondAction), "Label", second);
		});
	}

	// The object popups' shared template, where the tutorials find it.
	static void PopupTemplate(GameObject go)
	{
		// The template lies two levels down, under UpgradePopupTemplateSpawner. InfoPopup and
		// UpgradeCharacterPopup both call this right after Windows.Window.
		Windows.PopupTemplate(Make.Path(go, "UpgradePopupTemplateSpawner/ObjectPopupTemplate"));
	}

	// The hero's level-up offer: stats to come and what the next level unlocks (a grid of UnlockItems).
	static void CharacterUpgrade(GameObject go)
	{
		Windows.Window(go);
		PopupTemplate(go);
		CharacterUpgradeController controller = go.AddComponent<CharacterUpgradeController>();
		// The two icon fields take the children's objects, not their UISprite components.
		Make.Set(controller, "objectIconBig", Make.Child(go, "ObjectIconBig").AddComponent<UISprite>().gameObject);
		Make.Set(controller, "objectIconSmall", Make.Child(go, "ObjectIconSmall").AddComponent<UISprite>().gameObject);
		// The UIGrid goes on a Grid child, while the controller's unlockItemsObject field gets the
		// UnlockItems object that holds it.
		GameObject unlocks = Make.Child(go, "UnlockItems");
		Make.Child(unlocks, "Grid").AddComponent<UIGrid>();
		Make.Set(controller, "unlockItemsObject", unlocks);
		Make.Set(controller, "unlockLabel", Make.Label(go, "UnlockLabel", "Unlocks").gameObject);
		// The unlock item prefab is registered here and handed straight to the controller's field.
		// Each item gets an icon sprite, a name label, an UpgradeBadge child and the UnlockItem
		// script.
		Make.Set(controller, "unlockItemPrefab", Make.Prefab("Prefabs/UI/UnlockItem", item =>
		{
			Make.Child(item, "ObjectIcon").AddComponent<UISprite>();
			Make.Label(item, "NameLabel", "");
			Make.Child(item, "UpgradeBadge");
			item.AddComponent<UnlockItem>();
		}));
	}

	// The hero's window: name, level and stats, the doll, the worn, inventory and surplus slots, the selected item's
	// card (wear, undress, scrap), the level-up and finish-now buttons, and its own character button that closes it.
	static void CharacterStats(GameObject go)
	{
		Windows.Window(go);
		StatsPopupController stats = go.AddComponent<StatsPopupController>();
		Make.Set(stats, "usernameLabel", Make.Label(go, "UsernameLabel", ""));
		// The close button gets no stack action. The controller holds it in closeButton, and it is
		// one of the three buttons given a tutorial arrow point below.
		GameObject close = Make.Button(go, "CloseButton", null);
		Make.Set(stats, "closeButton", close);
		// Adds the same character button the HUD has, with its PlayerStats action, under this
		// window's root.
		Levels.CharacterButton(go);
		GameObject inventory = Make.Child(go, "InventoryGroup");
		GameObject worn = Make.Child(inventory, "EquippedSlotsGroup");
		// The worn slots are named after the enum values, giving the children Helm, Armor, Sword
		// and Shield in that order.
		foreach (EEquipSlotType slot in new EEquipSlotType[] { EEquipSlotType.Helm, EEquipSlotType.Armor, EEquipSlotType.Sword, EEquipSlotType.Shield })
			Slot(worn, slot.ToString());
		GameObject regular = Make.Child(inventory, "InventorySlotsGroup");
		// as many inventory cells as inventoryToPremium.xml prices
		for (int i = 0; i < 10; i++)
			Slot(regular, "Slot" + i);
		GameObject surplus = Make.Child(inventory, "SurplusSlotsGroup");
		// Surplus cells are named Slot0 up to LOOT_ITEMS_MAX_NUMBER - 1. A limit of 0 leaves the
		// group empty.
		for (int i = 0; i < InventoryManager.LOOT_ITEMS_MAX_NUMBER; i++)
			Slot(surplus, "Slot" + i);

		// Builds the StatsGroup/CharacterInfo path in one call. The item card below reaches its
		// ItemInfo child by a path through StatsGroup as well.
		GameObject character = Make.Path(inventory, "StatsGroup/CharacterInfo");
		Make.Set(stats, "charInfo", character);
		// charInfo gets the object itself, and charInfoGrid gets a UIGrid added to that same
		// object.
		Make.Set(stats, "charInfoGrid", character.AddComponent<UIGrid>());
		Make.Set(stats, "levelLabel", Make.Label(character, "LevelLabel", ""));
		// Attack and Health each hold a "Value" label, and the fields take those labels rather
		// than the parents.
		Make.Set(stats, "charAttackLabel", Make.Label(Make.Child(character, "Attack"), "Value", ""));
		Make.Set(stats, "charHealthLabel", Make.Label(Make.Child(character, "Health"), "Value", ""));
		Make.Set(stats, "charSetLabel", Make.Label(character, "SetLabel", ""));
		Make.Set(stats, "charSetSkill", Property(character, "SetSkill"));
		// The level-up button opens the upgrade popup. The finish-now button holds the countdown
		// label, the price label and a Cancel button that stops the level-up.
		GameObject levelUp = Make.Button(character, "LevelUpButton", EAction.UpgradeCharacterInfoPopup);
		Make.Set(stats, "upgradeButtonObject", levelUp);
		GameObject finishNow = Make.Button(character, "FinishNowButton", EAction.FinishNowPlayerUpgrade);
		Make.Set(stats, "duringUpgradeObject", finishNow);
		Make.Set(stats, "timeLeftLabel", Make.Label(finishNow, "TimeLeftLabel", ""));
		Make.Set(stats, "finishLevelUpPriceLabel", Make.Label(finishNow, "PriceLabel", ""));
		Make.Button(finishNow, "CancelButton", EAction.CancelCharacterUpgrade);
		// the level-up tutorial's arrows
		foreach (GameObject button in new GameObject[] { close, levelUp, finishNow })
			Make.Child(button, TutorialUIHighlighter.ARROW_SNAP_POINT);

		GameObject item = Make.Path(inventory, "StatsGroup/ItemInfo");
		// The item card starts inactive.
		item.SetActive(false);
		Make.Set(stats, "itemInfo", item);
		Make.Set(stats, "itemInfoGrid", item.AddComponent<UIGrid>());
		Make.Set(stats, "itemNameLabel", Make.Label(item, "NameLabel", ""));
		Make.Set(stats, "itemLevelLabel", Make.Label(item, "LevelLabel", ""));
		PropertyLabelController attack = Property(item, "Attack");
		Make.Set(stats, "itemAttack", attack);
		// FindChild("Value") relies on Windows.PropertyLabel having made a Value child with a
		// UILabel. Without one, GetComponent is called on null and throws.
		Make.Set(stats, "itemAttackLabel", attack.transform.FindChild("Value").GetComponent<UILabel>());
		PropertyLabelController health = Property(item, "Health");
		Make.Set(stats, "itemHealth", health);
		Make.Set(stats, "itemHealthLabel", health.transform.FindChild("Value").GetComponent<UILabel>());
		Make.Set(stats, "itemSetLabel", Make.Label(item, "SetLabel", ""));
		Make.Set(stats, "itemSetSkill", Property(item, "SetSkill"));
		Make.Set(stats, "itemTexture", Make.Child(item, "ItemTexture").AddComponent<UITexture>());
		// None of the card's four buttons gets a stack action; the fields hand them to
		// StatsPopupController.
		Make.Set(stats, "itemScrapButton", Make.Button(item, "ScrapButton", null));
		Make.Set(stats, "itemCloseButton", Make.Button(item, "CloseButton", null));
		Make.Set(stats, "equipButton", Make.Button(item, "EquipButton", null));
		Make.Set(stats, "unequipButton", Make.Button(item, "UnequipButton", null));

		GameObject doll = Make.Child(go, "DollTexture");
		// The collider gives touches something to hit on the doll's texture.
		doll.AddComponent<BoxCollider>();
		Make.Set(stats, "dollTexture", doll.AddComponent<UITexture>());
		Make.Set(stats, "rotateHintGroup", Make.Child(go, "RotateHintGroup"));
	}

	// An item slot: the collider a tap hits, the item's and the empty slot's pictures and the state sprites.
	static void Slot(GameObject parent, string name)
	{
		// The name is a slot name such as "Helm" or "Slot3".
		GameObject slot = Make.Child(parent, name);
		slot.AddComponent<BoxCollider>();
		Make.Child(slot, "Texture").AddComponent<UITexture>();
		Make.Child(slot, "EmptyTexture").AddComponent<UITexture>();
		Make.Child(slot, "LockedSprite").AddComponent<UISprite>();
		Make.Child(slot, "NewSprite").AddComponent<UISprite>();
		Make.Child(slot, "SkillSprite").AddComponent<UISprite>();
		Make.Child(slot, "SelectedSprite").AddComponent<UISprite>();
		// EquipmentSlotController is added last, after the collider and all six children exist.
		slot.AddComponent<EquipmentSlotController>();
	}

	static PropertyLabelController Property(GameObject parent, string name)
	{
		// Returns whatever PropertyLabelController Windows.PropertyLabel leaves on the new child.
		// If it adds none, GetComponent yields null, and the callers store that null in their
		// fields.
		GameObject go = Make.Child(parent, name);
		Windows.PropertyLabel(go);
		return go.GetComponent<PropertyLabelController>();
	}

	// The quests' list as the quests tutorial finds it: "ScrollView" holding the QuestGrid, "CloseButtonPanel/CloseButton".
	static void Quests(GameObject go)
	{
		Windows.Window(go);
		GameObject scroll = Make.Child(go, "ScrollView");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		// The QuestGrid sits on the Grid child and takes the QuestItem prefab. Each item gets
		// Title, Body, Progress and Reward labels and a ClaimButton labelled "Claim" with no stack
		// action.
		Make.Child(scroll, "Grid").AddComponent<QuestGrid>().QuestItemPrefab = Make.Prefab("Prefabs/UI/QuestItem", item =>
		{
			foreach (string label in new string[] { "Title", "Body", "Progress", "Reward" })
				Make.Label(item, label, "");
			GameObject claim = Make.Button(item, "ClaimButton", null);
			Make.Label(claim, "Label", "Claim");
			Make.Child(claim, TutorialUIHighlighter.ARROW_SNAP_POINT);
		});
		// CloseButtonPanel holds the close button, and the close button holds the arrow point.
		Make.Child(Make.Button(Make.Child(go, "CloseButtonPanel"), "CloseButton", EAction.Close), TutorialUIHighlighter.ARROW_SNAP_POINT);
	}

	static void Leaderboard(GameObject go)
	{
		Windows.Window(go);
		Scroll(go, "ItemsGrid");
		// Scroll runs before the panel script is added, so ScrollablePanel and its ItemsGrid
		// already exist when LeaderboardPanel arrives.
		LeaderboardPanel panel = go.AddComponent<LeaderboardPanel>();
		// The separator prefab is a bare object.
		panel.SeparatorPrefab = Make.Prefab("Prefabs/UI/LeaderboardSeparator", separator => { });
		panel.ItemPrefab = Make.Prefab("Prefabs/UI/LeaderboardItem", item =>
		{
			// Make.Path builds the nested LevelBackSprite/LevelLabel in one step. These labels get
			// a bare UILabel instead of going through Make.Label.
			foreach (string label in new string[] { "RankLabel", "NameLabel", "LevelBackSprite/LevelLabel", "MedalsLabel" })
				Make.Path(item, label).AddComponent<UILabel>();
			Make.Child(item, "Background").AddComponent<UISprite>();
			Make.Child(item, "AvatarSprite").AddComponent<UISprite>();
			item.AddComponent<LeaderboardItem>();
		});
		Make.Button(go, "CloseButton", EAction.Close);
	}

	// The scrolling list of a window: "ScrollablePanel" with its grid.
	static void Scroll(GameObject go, string grid)
	{
		GameObject scroll = Make.Child(go, "ScrollablePanel");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		Make.Child(scroll, grid).AddComponent<UIGrid>();
	}

	// The raids on the player's dungeon: an entry each, with the potions used (queue items) and the defenses lost.
	static void BattleLog(GameObject go)
	{
		Windows.Window(go);
		Scroll(go, "LogItemsGrid");
		// The empty-log label carries fixed text. It is the only label here that is not left
		// blank.
		Make.Label(go, "EmptyLogLabel", "No raids on your dungeon yet");
		// ItemPrefab is the BattleLogItem prefab built below. Each entry gets three grids, eight
		// blank labels and four star sprites.
		go.AddComponent<BattleLogPanel>().ItemPrefab = Make.Prefab("Prefabs/UI/BattleLogItem", item =>
		{
			foreach (string grid in new string[] { "SkillsGrid", "MonstersGrid", "RoomsGrid" })
				Make.Child(item, grid).AddComponent<UIGrid>();
			foreach (string label in new string[] { "TitleLabel", "AttackerLabel", "TimeLabel", "KilledDefensesLabel", "LossesLabel",
				"MedalsLabel", "DestroyedRatioLabel", "SkillsLabel" })
				Make.Label(item, label, "");
			foreach (string sprite in new string[] { "StarsBackground", "Star1", "Star2", "Star3" })
				Make.Child(item, sprite).AddComponent<UISprite>();
			BattleLogItem log = item.AddComponent<BattleLogItem>();
			// The skill icon prefab is loaded from the shop's QueueItem path, not built here.
			log.SkillPrefab = Resources.Load<GameObject>("Prefabs/UI/Shop/QueueItem");
			// Each lost-object entry nests its sprite and its counter label under a ScaleContainer
			// child.
			log.ObjectPrefab = Make.Prefab("Prefabs/UI/BattleLogObject", logObject =>
			{
				Make.Path(logObject, "ScaleContainer/ObjectSprite").AddComponent<UISprite>();
				Make.Path(logObject, "ScaleContainer/NewItemsCounter/CounterLabel").AddComponent<UILabel>();
				logObject.AddComponent<BattleLogObject>();
			});
		});
		Make.Button(go, "CloseButton", EAction.Close);
	}

	// Music and sound switches, feedback and Facebook links, the build and config versions, and the game's reset.
	static void Settings(GameObject go)
	{
		Windows.Window(go);
		SettingsController settings = go.AddComponent<SettingsController>();
		// Each field name becomes its child's name by upper-casing the first letter, so
		// "sendFeedbackButton" is filled from a child named "SendFeedbackButton". These four
		// buttons get no stack action.
		foreach (string button in new string[] { "sendFeedbackButton", "musicButton", "soundButton", "facebookButton" })
			Make.Set(settings, button, Make.Button(go, char.ToUpper(button[0]) + button.Substring(1), null));
		Make.Set(settings, "disabledMusicSprite", Make.Child(go, "DisabledMusicSprite"));
		Make.Set(settings, "disabledSoundSprite", Make.Child(go, "DisabledSoundSprite"));
		// The same rule turns "configBuildNumberLabel" into the child "ConfigBuildNumberLabel".
		foreach (string label in new string[] { "musicLabel", "soundLabel", "buildNumberLabel", "configBuildNumberLabel" })
			Make.Set(settings, label, Make.Label(go, char.ToUpper(label[0]) + label.Substring(1), ""));
		// Only Reset and Close carry stack actions in this window.
		Make.Label(Make.Button(go, "ResetButton", EAction.ResetGame), "Label", "Reset game");
		Make.Button(go, "CloseButton", EAction.Close);
	}

	// The potions missing from the brewery's refill preset, their cost and time, and the button that brews them.
	static void Refill(GameObject go)
	{
		Windows.Window(go);
		Make.Child(go, "Grid").AddComponent<UIGrid>();
		// The refill button has no stack action; its blank Cost label holds the price.
		Make.Label(Make.Button(go, "RefillPotionsButton", null), "Cost", "");
		Make.Label(go, "DurationLabel", "");
		// The SkillIconPrefab field takes the RefillSkillIcon component of the returned prefab,
		// not the object. This works because the builder has already added that component.
		Make.Set(go.AddComponent<RefillSkillsPanel>(), "SkillIconPrefab", Make.Prefab("Prefabs/UI/RefillSkillIcon", icon =>
		{
			Make.Path(icon, "NewItemsCounter/ChargesAmountLabel").AddComponent<UILabel>();
			Make.Child(icon, "SkillSpriteUnpressed").AddComponent<UISprite>();
			icon.AddComponent<RefillSkillIcon>();
		}).GetComponent<RefillSkillIcon>());
		Make.Button(go, "CloseButton", EAction.Close);
	}

	// A day per reward level of dailyRewards.xml, the claim button, and the gem that flies to the gems' bar.
	static void DailyReward(GameObject go)
	{
		Windows.Window(go);
		GameObject grid = Make.Child(go, "ButtonsGrid");
		// One child per reward level, numbered from 1: three levels give Day1, Day2 and Day3, and
		// zero levels leave the grid empty.
		for (int i = 0; i < DailyRewardsConfig.RewardLevelsCount(); i++)
		{
			GameObject day = Make.Child(grid, "Day" + (i + 1));
			Make.Label(day, "DayLabel", "");
			Make.Label(day, "AmountLabel", "");
			Make.Child(day, "Background").AddComponent<UISprite>();
		}
		// The claim button has no stack action.
		Make.Label(Make.Button(go, "ClaimButton", null), "Label", "Claim");
		Make.Set(go.AddComponent<DailyRewardController>(), "premiumIconPrefab", Make.Prefab("Prefabs/UI/PremiumIconFlight", icon =>
		{
			CollectResourceEffectsIconScreenSpace flight = icon.AddComponent<CollectResourceEffectsIconScreenSpace>();
			// The flight tween is added disabled.
			flight.tFlight = icon.AddComponent<TweenFloatProperty>();
			flight.tFlight.enabled = false;
			flight.jumpDuration = 0.5f;
			flight.movingGO = Make.Child(icon, "Icon").transform;
			flight.movingGO.gameObject.AddComponent<UISprite>();
			// All four of the flight's curves are linear.
			flight.xOfT = Make.Linear();
			flight.yOfT = Make.Linear();
			flight.sOfT = Make.Linear();
			flight.aOfT = Make.Linear();
		}));
	}
}
