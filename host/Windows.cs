// The interface prefabs the farm's jobs reach: windows the UI manager opens from its fields, the card and info
// prefabs those windows fill, and the in-world buttons and bars that follow rooms. Each has the scripts and the
// named children its code finds; they draw nothing.
using UnityEngine;
using EAction = UIStackManager.EAction;

public static class Windows
{
	public static void Register()
	{
		Make.Prefab("Prefabs/UI/Shop/CardItem", CardItem);
		Make.Prefab("Prefabs/UI/Shop/QueueItem", go =>
		{
			Make.Label(go, "CountLabel", "");
			Make.Child(go, "SpriteSkillIcon").AddComponent<UISprite>();
			Make.Child(go, "Progress Bar").AddComponent<UISlider>();
			Make.Button(go, "RemoveSkill", null);
			go.AddComponent<QueueItemPanel>();
		});
		Make.Prefab("Prefabs/UI/Shop/PropertyLabel", PropertyLabel);
		Make.Prefab("Prefabs/UI/Windows/BuildMenu", go => BuildMenu(go, false));
		Make.Prefab("Prefabs/UI/Windows/BuildSkillsMenu", go => BuildMenu(go, true));
		Make.Prefab("Prefabs/UI/Windows/ResearchMenu", ResearchMenu);
		Make.Prefab("Prefabs/UI/Windows/CardInfo", CardInfo);
		Make.Prefab("Prefabs/UI/Windows/SelectRaid", SelectRaid);
		Make.Prefab("Prefabs/UI/Windows/ShredPanel", go =>
		{
			Window(go);
			ShredPanel panel = go.AddComponent<ShredPanel>();
			Make.Set(panel, "NameLabel", Make.Label(go, "NameLabel", ""));
			Make.Set(panel, "InfoLabel", Make.Label(go, "InfoLabel", ""));
			Make.Button(go, "ShredButton", EAction.Close).AddComponent<ShredObject>();
			Make.Button(go, "CloseButton", EAction.Close);
		});

		Make.Prefab("Prefabs/UI/BuildingModeUI", go =>
		{
			go.AddComponent<OffsetScaler>();
			BuildingModeUIController controller = go.AddComponent<BuildingModeUIController>();
			GameObject buttons = Make.Child(go, "GameObject");
			GameObject ok = Make.Button(buttons, "OkButton", null);
			Make.Child(ok, TutorialUIHighlighter.ARROW_SNAP_POINT);
			Make.Set(controller, "okButton", ok.GetComponent<UIButton>());
			Make.Set(controller, "cancelButton", Make.Button(buttons, "CancelButton", null).GetComponent<UIButton>());
		});
		Make.Prefab("Prefabs/UI/UpgradeIndicator", go =>
		{
			go.AddComponent<OffsetScaler>();
			go.AddComponent<AnimatedOverlay>();
			go.AddComponent<UpgradeIndicator>();
		});
		Make.Prefab("Prefabs/UI/AttachedButton", go =>
		{
			go.AddComponent<OffsetScaler>();
			go.AddComponent<AnimatedOverlay>();
			go.AddComponent<BoxCollider>();
			go.AddComponent<UISprite>();
			go.AddComponent<UIButton>();
			Make.Label(go, "Label", "");
			AttachedButton button = go.AddComponent<AttachedButton>();
			Make.Set(button, "growTweener", Tween(go, "Grow"));
			Make.Set(button, "shrinkTweener", Tween(go, "Shrink"));
		});
		Make.Prefab("Prefabs/UI/UpgradeProgressbar", go =>
		{
			go.AddComponent<OffsetScaler>();
			UpgradeProgressBar bar = go.AddComponent<UpgradeProgressBar>();
			Bar(go, bar);
			Make.Set(bar, "actionSprite", Make.Child(go, "ActionSprite").AddComponent<UISprite>());
		});
		Make.Prefab("Prefabs/UI/IconProgressbar", go =>
		{
			go.AddComponent<OffsetScaler>();
			IconProgressBar bar = go.AddComponent<IconProgressBar>();
			Bar(go, bar);
			Make.Set(bar, "icon", Make.Child(go, "Icon").AddComponent<UISprite>());
		});
		Make.Prefab("Prefabs/UI/CollectInfoEffectsLabel", go =>
		{
			go.AddComponent<OffsetScaler>();
			CollectResourceEffects effects = Make.Child(go, "Effects").AddComponent<CollectResourceEffects>();
			effects.amountLabel = Make.Label(effects.gameObject, "AmountLabel", "");
			// the amount fades in (show group 1) and out (hide group 2) with the overlay, over the burst of particles
			Fade(effects.amountLabel.gameObject, 1);
			Fade(effects.amountLabel.gameObject, 2);
			effects.labelAnimation = effects.amountLabel.gameObject.AddComponent<AnimatedOverlay>();
			effects.collectPS = Make.Child(effects.gameObject, "CollectPS").AddComponent<ParticleSystem>();
			// an icon jumping from the room: its sprite, moved by the flight tween along the curves
			effects.goldPrefab = Make.Prefab("Prefabs/UI/ResourceIcon", icon =>
			{
				CollectResourceEffectsIcon flight = icon.AddComponent<CollectResourceEffectsIcon>();
				flight.movingGO = Make.Child(icon, "Icon").AddComponent<UISprite>().transform;
				flight.tFlight = icon.AddComponent<TweenFloatProperty>();
				flight.tFlight.enabled = false;
				flight.jumpDuration = 1f;
				flight.yOfT = Make.Linear();
				flight.xOfT = Make.Linear();
				flight.aOfT = Make.Linear();
			});
			effects.essencePrefab = effects.goldPrefab;
		});
		FarmWindows.Register();
	}

	public static void PropertyLabel(GameObject go)
	{
		Make.Label(go, "FontIcon", "");
		Make.Child(go, "Icon").AddComponent<UISprite>();
		Make.Label(go, "Header", "");
		Make.Label(go, "Value", "");
		go.AddComponent<PropertyLabelController>();
	}

	// A window: the overlay that animates it in and out, and the panel NGUI draws it with.
	internal static void Window(GameObject go)
	{
		go.AddComponent<UIPanel>();
		go.AddComponent<AnimatedOverlay>();
	}

	static TweenHeight Tween(GameObject parent, string name)
	{
		TweenHeight tween = Make.Child(parent, name).AddComponent<TweenHeight>();
		tween.enabled = false;
		return tween;
	}

	static void Fade(GameObject go, int group)
	{
		TweenColor tween = go.AddComponent<TweenColor>();
		tween.tweenGroup = group;
		tween.enabled = false;
	}

	static void Bar(GameObject go, ATProgressBar bar)
	{
		Make.Set(bar, "textLabel", Make.Label(go, "Label", ""));
		Make.Set(bar, "sliderSprite", Make.Child(go, "Fill").AddComponent<UISprite>());
	}

	// The shop list every store window holds ("StoreTemplateSpawner/StoreTemplate", the tutorials' paths): items grid in
	// a scroll view, title, close and back (to the main store) buttons, the resource bars, and the "finish the building's
	// upgrade first" group. Its script starts before the window's, whose Start sets its title (the project's script
	// execution order, StoreWindows.Register).
	internal static StoreTemplate Store(GameObject window)
	{
		GameObject go = Make.Path(window, "StoreTemplateSpawner/StoreTemplate");
		GameObject scroll = Make.Path(go, "ItemsRoot/ItemsScrollableView");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		Make.Child(scroll, "Grid").AddComponent<UIGrid>();
		Make.Label(Make.Child(go, "StoreTitleBg"), "Title", "");
		Make.Button(go, "MainStoreButton", EAction.OpenStore);
		Make.Child(Make.Button(go, "CloseButton", null), TutorialUIHighlighter.ARROW_SNAP_POINT);
		// the resource bars, as the HUD's: the gems' button, which ResourcesSlidersController sends to the gem store
		GameObject bars = Make.Child(go, "ResourceBars");
		bars.AddComponent<ResourcesSlidersController>();
		Make.Button(Make.Path(bars, "PremiumBar"), "AddPremiumButton", null);
		GameObject finish = Make.Child(go, "FinishNowUpgrade");
		StoreFinishNowUpgrade finishNow = finish.AddComponent<StoreFinishNowUpgrade>();
		UpgradeProgressBar bar = Make.Child(finish, "UpgradeProgressBar").AddComponent<UpgradeProgressBar>();
		Bar(bar.gameObject, bar);
		Make.Set(finishNow, "upgradeProgressBar", bar);
		Make.Set(finishNow, "priceLabel", Make.Label(finish, "PriceLabel", ""));
		Make.Set(finishNow, "finishNowButton", Make.Button(finish, "FinishNowButton", null));
		Make.Set(finishNow, "buildingImage", Make.Child(finish, "BuildingImage").AddComponent<UISprite>());
		Make.Set(finishNow, "infoLabel", Make.Label(finish, "InfoLabel", ""));
		StoreTemplate store = go.AddComponent<StoreTemplate>();
		store.CardItemPrefab = Resources.Load<GameObject>("Prefabs/UI/Shop/CardItem");
		return store;
	}

	static void BuildMenu(GameObject go, bool skills)
	{
		Window(go);
		Store(go);
		Make.Child(go, "BottomBg").SetActive(false);
		Make.Child(go, "MonsterTotalCapacityIphonePos");
		GameObject info = Make.Child(go, "BuildInfoPanel");
		foreach (string label in new string[] { "MonsterTotalCapacityLabel", "PotionsTotalCapacityLabel", "TotalTimeLabel" })
			Make.Label(info, label, "").gameObject.SetActive(false);
		foreach (string sprite in new string[] { "MonsterTotalCapacitySprite", "PotionsTotalCapacitySprite", "TotalTimeSprite" })
			Make.Child(info, sprite).AddComponent<UISprite>().gameObject.SetActive(false);
		GameObject queue = Make.Child(go, "BuildQueuePanel");
		Make.Child(queue, "Grid").AddComponent<UIGrid>();
		BuildMenuPanel panel = go.AddComponent<BuildMenuPanel>();
		panel.BuildInfoPanel = info;
		panel.BuildQueuePanel = queue;
		panel.QueueItemPrefab = Resources.Load<GameObject>("Prefabs/UI/Shop/QueueItem");
	}

	static void CardItem(GameObject go)
	{
		foreach (string name in new string[] { "InfoButton", "UpgradeButton" })
		{
			GameObject button = Make.Child(go, name);
			button.AddComponent<BoxCollider>();
			button.AddComponent<UISprite>();
			button.AddComponent<GrayscaleButton>();
		}
		foreach (string label in new string[] { "CostLabel", "TimeHeaderLabel", "TimeLabel", "BuiltCount", "LvlLabel", "Title" })
			Make.Label(go, label, "");
		Make.Child(go, "NewBadge");
		Make.Child(go, "ObjectSprite").AddComponent<UISprite>();
		Make.Label(Make.Child(go, "LockedSprite"), "Label", "");
		Make.Child(go, "UpgradeLabel");
		Make.Child(go, TutorialUIHighlighter.ARROW_SNAP_POINT);
		go.AddComponent<CardItem>();
	}

	static void ResearchMenu(GameObject go)
	{
		Window(go);
		Store(go);
		ResearchMenuPanel panel = go.AddComponent<ResearchMenuPanel>();
		GameObject group = Make.Child(go, "UpgradingObjectInfo");
		Make.Set(panel, "upgradingObjectInfoGroup", group);
		Make.Set(panel, "finishNowButton", Make.Button(group, "FinishNowButton", EAction.FinishNowResearch));
		Make.Set(panel, "finishNowPriceLabel", Make.Label(group, "FinishNowPriceLabel", ""));
		Make.Set(panel, "upgradingObjectInfoLabel", Make.Label(group, "InfoLabel", ""));
		Make.Set(panel, "timeLeftLabel", Make.Label(group, "TimeLeftLabel", ""));
		Make.Set(panel, "upgradingObjectSprite", Make.Child(group, "ObjectSprite").AddComponent<UISprite>());
	}

	// The bot dungeons' map: SelectRaid lays a level button per level of bots.xml on its scrolling panel, over map
	// backgrounds, with its close button.
	static void SelectRaid(GameObject go)
	{
		Window(go);
		GameObject scroll = Make.Child(go, "ScrollablePanel");
		UIPanel panel = scroll.AddComponent<UIPanel>();
		panel.baseClipRegion = new Vector4(0f, 0f, 508f, 600f);
		scroll.AddComponent<ManualScrollView>();
		Make.Child(scroll, "TopRestriction").AddComponent<UIWidget>();
		GameObject backgrounds = Make.Child(scroll, "Backgrounds");
		SelectRaid select = go.AddComponent<SelectRaid>();
		Make.Set(select, "scrollablePanel", panel);
		Make.Set(select, "backgroundsGrid", backgrounds.AddComponent<UIGrid>());
		Make.Set(select, "levelButtonPrefab", Make.Prefab("Prefabs/UI/SelectRaid/LevelButton", LevelButton));
		Make.Set(select, "backgroundPrefab", Make.Prefab("Prefabs/UI/SelectRaid/Background",
			background => background.AddComponent<UISprite>().SetDimensions(508, 1024)));
		Make.Set(select, "totalStarsLabel", Make.Label(go, "TotalStarsLabel", ""));
		select.SizeOfTime = Make.Linear();
		Make.Button(go, "CloseButton", EAction.Close);
	}

	// A bot level: its number, lock and stars; pressed, it shows the loot to be had and the button that raids it (whose
	// GoToBotDungeon finds the level from its caller).
	static void LevelButton(GameObject go)
	{
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>().SetDimensions(100, 100);
		go.AddComponent<AnimatedOverlay>();
		GameObject info = Make.Child(go, "InfoGroup");
		Make.Label(info, "GoldLabel", "");
		Make.Label(info, "EssenceLabel", "");
		Make.Label(Make.Button(info, "AttackButton", EAction.GoToBotDungeon), "Label", "Attack");
		GameObject stars = Make.Child(go, "StarsGroup");
		for (int i = 1; i <= 3; i++)
			Make.Child(stars, "Star" + i).AddComponent<UISprite>();
		Make.Label(go, "NumberLabel", "");
		Make.Child(go, "LockSprite").AddComponent<UISprite>();
		Make.Child(go, "PressedSprite").AddComponent<UISprite>();
		go.AddComponent<LevelButton>();
	}

	// The info popup of a card (and the research confirmation): the popup template with its properties grid.
	static void CardInfo(GameObject go)
	{
		Window(go);
		PopupTemplate(Make.Child(go, "UpgradePopupTemplate"));
		CardInfoPanel panel = go.AddComponent<CardInfoPanel>();
		Make.Set(panel, "objectIconBig", Make.Child(go, "ObjectIconBig").AddComponent<UISprite>().gameObject);
	}

	// The object popups' shared body: title, info text, properties grid, upgrade and close buttons.
	public static void PopupTemplate(GameObject template)
	{
		Make.Label(template, "Title", "");
		Make.Label(Make.Child(template, "InfoGroup"), "InfoLabel", "");
		Make.Child(template, "PropertiesGrid").AddComponent<UIGrid>();
		GameObject upgrade = Make.Button(template, "UpgradeButton", null);
		Make.Label(upgrade, "Label", "");
		Make.Child(upgrade, "Icon").AddComponent<UISprite>();
		Make.Label(upgrade, "TimeHeaderLabel", "");
		Make.Label(upgrade, "TimeLabel", "");
		Make.Label(upgrade, "CostLabel", "");
		Make.Child(upgrade, TutorialUIHighlighter.ARROW_SNAP_POINT);
		Make.Button(template, "CloseButton", null);
		template.AddComponent<ObjectPopupTemplate>().PropertyLabelPrefab = Resources.Load<GameObject>("Prefabs/UI/Shop/PropertyLabel");
	}
}
