// The levels as Unity's scenes would hold them: the root objects with their scripts and the fields the editor sets.
// Register tells the engine how to build "Adventure" (the farm) and "Raid"; Application.LoadLevel builds them.
using UnityEngine;
using EAction = UIStackManager.EAction;

public static partial class Levels
{
	/// <summary>
	/// Sets a 1280x720 full-screen window and registers every prefab before naming the two levels.
	/// The level builders load prefabs by path, so those paths must already be registered when a
	/// level is built.
	/// </summary>
	public static void Register()
	{
		Screen.SetResolution(1280, 720, true);
		Prefabs.Register();
		Engine.AddLevel("Adventure", Adventure);
		Engine.AddLevel("Raid", Raid);
	}

	// A root object holding one component.
	static void Lone<T>(string name) where T : Component
	{
		// Used for roots whose one script needs nothing set before it wakes.
		GameObject root = Make.Root(name);
		root.AddComponent<T>();
		Make.Wake(root);
	}

	// The ground the touches land on and the touch reader, as both levels hold them.
	static void Touches()
	{
		GameObject touchCollider = Make.Root("TouchCollider");
		touchCollider.AddComponent<TouchCollider>();
		// The ground box is 2000 wide, 0.1 high and 2000 deep. Its center at -0.05 puts the box
		// between y = -0.1 and y = 0, so its top face lies on the ground plane.
		BoxCollider ground = touchCollider.AddComponent<BoxCollider>();
		ground.size = new Vector3(2000f, 0.1f, 2000f);
		ground.center = new Vector3(0f, -0.05f, 0f);
		Make.Wake(touchCollider);
		// TouchManager gets its own root after the collider's root has woken.
		Lone<TouchManager>("TouchManager");
	}

	// The farm. Roots wake in an order that lets each script's Awake find what it looks up.
	public static void Adventure()
	{
		// FarmUI later builds its character button path from ApplicationManager.DeviceType.
		Lone<ApplicationManager>("ApplicationManager");
		Lone<FarmClient>("FarmClient");
		// The selection camera is a bare Camera on its own root.
		Lone<Camera>("Selection Camera");

		// The camera rig is built and woken before the touch controller, which takes the returned
		// FarmCamera as CameraToDrag.
		FarmCamera farmCamera = FarmCameraRig();

		Touches();

		GameObject farmTouch = Make.Root("FarmTouchController");
		farmTouch.AddComponent<FarmTouchController>().CameraToDrag = farmCamera;
		Make.Wake(farmTouch);

		GameObject grid = Make.Root("GridController");
		GridController gridController = grid.AddComponent<GridController>();
		// The three pools get their prefabs before Make.Wake(grid) runs.
		Pool(gridController, "doorsPool", "Prefabs/Farm/Door");
		Pool(gridController, "corridorsPool", "Prefabs/Farm/CorridorCell");
		Pool(gridController, "redCellsPool", "Prefabs/Farm/RedCell");
		gridController.MonstersFootstepsPrefab = Resources.Load<GameObject>("Prefabs/Farm/MonsterFootsteps");
		Make.Wake(grid);

		GameObject fx = Make.Root("Environment");
		fx.AddComponent<BuyModeFadeController>();
		fx.AddComponent<ObjectsRenderQueueManager>();
		fx.AddComponent<FXEnvironment>();
		Make.Wake(fx);

		// VFXLayer is an empty root.
		Make.Wake(Make.Root("VFXLayer"));
		Lone<IAPController>("IAPController");

		FarmUI();

		// TownManager and Reminders share one root and wake together, after the UI.
		GameObject town = Make.Root("TownManager");
		town.AddComponent<TownManager>();
		town.AddComponent<Reminders>();
		Make.Wake(town);
	}

	static FarmCamera FarmCameraRig()
	{
		GameObject rig = Make.Root("FarmCamera");
		GameObject lens = Make.Child(rig, "Main Camera");
		// The MainCamera tag makes this lens the one Camera.main returns.
		lens.tag = "MainCamera";
		// Tilts the lens 45 degrees down and turns it 45 degrees about the vertical axis.
		lens.transform.localRotation = Quaternion.Euler(45f, 45f, 0f);
		lens.AddComponent<Camera>();
		lens.AddComponent<AudioListener>();
		FarmCamera farmCamera = rig.AddComponent<FarmCamera>();
		farmCamera.HeightOfZoom = Make.Linear();
		farmCamera.DeltaOfZoom = Make.Linear();
		farmCamera.ProjectionCurve = Make.Linear();
		farmCamera.SensitivityOfZoom = Make.Linear();
		// Both ranges run from 25 to 60, and both devices' maximum height is 60.
		farmCamera.CameraHeightRange = new Vector2(25f, 60f);
		farmCamera.CameraDeltaRange = new Vector2(25f, 60f);
		farmCamera.MaxHeightPhone = 60f;
		farmCamera.MaxHeightTablet = 60f;
		farmCamera.ProjectionSwitchDuration = 0.5f;
		// The restrictions are built after the FarmCamera component exists, because each one holds
		// it, and before the rig wakes.
		farmCamera.BottomLeftRestriction = Restriction("BottomLeft", farmCamera, -60f, -10f);
		farmCamera.TopRightRestriction = Restriction("TopRight", farmCamera, 60f, 10f);
		Make.Wake(rig);
		return farmCamera;
	}

	/// <summary>
	/// For each device, writes atZoomOut to the Max field and atZoomIn to the Min field, such as
	/// MaxPhoneZoomConstraint. BottomLeft gets -60 and -10; TopRight gets 60 and 10.
	/// </summary>
	static Transform Restriction(string name, DraggableCamera camera, float atZoomOut, float atZoomIn)
	{
		GameObject go = Make.Root(name);
		CameraRestriction restriction = go.AddComponent<CameraRestriction>();
		restriction.ZoomableCamera = camera;
		foreach (string device in new string[] { "Phone", "Tablet" })
		{
			Make.Set(restriction, "Max" + device + "ZoomConstraint", atZoomOut);
			Make.Set(restriction, "Min" + device + "ZoomConstraint", atZoomIn);
		}
		Make.Wake(go);
		return go.transform;
	}

	/// <summary>
	/// Reads a private instance field of GridController by name and sets the Prefab on the pool it
	/// holds. The pool must already exist once AddComponent returns. A misspelt field name makes
	/// GetField return null, and the call then throws.
	/// </summary>
	static void Pool(GridController grid, string field, string prefab)
	{
		MelroLor.GameObjectPool pool = (MelroLor.GameObjectPool)typeof(GridController)
			.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(grid);
		pool.Prefab = Resources.Load<GameObject>(prefab);
	}

	// A UI root as the game's code finds it: the UI camera holds the HUD and is where the stack places its windows; the
	// popups both levels share. The stack takes the camera's children (the HUD) as its first overlays; the input blocker
	// is the root's ("InputBlockerCollider", QuestsTutorial).
	static T UIRoot<T>(string name, out GameObject root, out GameObject camera, out GameObject hud) where T : UIStackManager
	{
		// The root, its Camera and the HUD come back through the out parameters for the level's
		// own UI code.
		root = Make.Root(name);
		camera = Make.Child(root, "Camera");
		// The UI camera is orthographic and carries NGUI's UICamera.
		camera.AddComponent<Camera>().isOrthoGraphic = true;
		camera.AddComponent<UICamera>();
		hud = Make.Child(camera, "HUD");
		// The input blocker is a child of the root, not of the camera.
		Make.Child(root, "InputBlockerCollider").AddComponent<BoxCollider>();
		T ui = root.AddComponent<T>();
		ui.OverlaysRoot = camera;
		ui.MessagePopup = Resources.Load<GameObject>("Prefabs/UI/Popups/MessagePopup");
		ui.LackOfResourcesPopup = Resources.Load<GameObject>("Prefabs/UI/Popups/LackOfResourcesPopup");
		ui.SpendGemsPopupObject = Resources.Load<GameObject>("Prefabs/UI/Popups/SpendGemsPopup");
		// TutorialPrefabs.Set receives the manager after its three shared popups are set.
		TutorialPrefabs.Set(ui);
		return ui;
	}

	// NGUI's root as the game's code finds it ("/RogueUI/Camera/HUD/BuildButton", "/RogueUI/Camera/BuildingModeUI(Clone)"):
	// the UI camera holds the HUD (the stack's first overlay) and the windows shown over it.
	static void FarmUI()
	{
		GameObject root, camera, hud;
		RogueUIManager ui = UIRoot<RogueUIManager>("RogueUI", out root, out camera, out hud);
		// Each of these paths must be registered by the time Adventure runs, or the field gets
		// null.
		ui.BuildMenuObject = Resources.Load<GameObject>("Prefabs/UI/Windows/BuildMenu");
		ui.BuildSkillsObject = Resources.Load<GameObject>("Prefabs/UI/Windows/BuildSkillsMenu");
		ui.ShredObject = Resources.Load<GameObject>("Prefabs/UI/Windows/ShredPanel");
		ui.ResearchMenuObject = Resources.Load<GameObject>("Prefabs/UI/Windows/ResearchMenu");
		ui.CardInfoObject = Resources.Load<GameObject>("Prefabs/UI/Windows/CardInfo");
		ui.SelectRaidObject = Resources.Load<GameObject>("Prefabs/UI/Windows/SelectRaid");
		ui.BrewMorePotionsPopup = Resources.Load<GameObject>("Prefabs/UI/Popups/BrewMorePotionsPopup");
		ui.InfoObject = Resources.Load<GameObject>("Prefabs/UI/Windows/InfoPopup");
		ui.PlayerStatsPopup = Resources.Load<GameObject>("Prefabs/UI/Windows/CharacterStats");
		ui.CharacterUpgradePopup = Resources.Load<GameObject>("Prefabs/UI/Windows/UpgradeCharacterPopup");
		ui.DestroyEquipItem = Resources.Load<GameObject>("Prefabs/UI/Windows/DestroyEquipItem");
		ui.ClearSurplusPopup = Resources.Load<GameObject>("Prefabs/UI/Popups/ClearSurplusPopup");
		ui.QuestsPopup = Resources.Load<GameObject>("Prefabs/UI/Windows/QuestsPanel");
		ui.LeaderboardObject = Resources.Load<GameObject>("Prefabs/UI/Windows/LeaderboardPanel");
		ui.BattleLogObject = Resources.Load<GameObject>("Prefabs/UI/Windows/BattleLogPanel");
		ui.Settings = Resources.Load<GameObject>("Prefabs/UI/Windows/Settings");
		ui.RefillPopup = Resources.Load<GameObject>("Prefabs/UI/Windows/RefillPopup");
		ui.DailyRewardObject = Resources.Load<GameObject>("Prefabs/UI/Windows/DailyReward");
		ui.SaveWarningObject = Resources.Load<GameObject>("Prefabs/UI/Popups/SaveWarningPopup");
		ui.DungeonObjectUpgradePopup = Resources.Load<GameObject>("Prefabs/UI/Popups/DungeonObjectUpgradePopup");
		ui.YouAreLockedPopup = Resources.Load<GameObject>("Prefabs/UI/Popups/YouAreLockedPopup");
		ui.StoreObject = Resources.Load<GameObject>("Prefabs/UI/Windows/StoreMenu");
		ui.TreasureMenuObject = Resources.Load<GameObject>("Prefabs/UI/Windows/TreasureMenu");
		// BuyMonsterTutorial highlights the whole root while the monster is summoned
		Make.Child(root, TutorialUIHighlighter.ARROW_SNAP_POINT);

		// TopLeftAnchor holds ResourcesSlidersController and the six bars; PremiumBar is built as
		// the premium bar's parent.
		GameObject topLeft = Make.Child(hud, "TopLeftAnchor");
		topLeft.AddComponent<ResourcesSlidersController>();
		foreach (string bar in new string[] { "DefenciveProgressBar", "OffenciveProgressBar", "HealthProgressBar", "XPProgressBar",
			"PremiumBar/PremiumProgressBar", "MedalsProgressBar" })
			ProgressBar(Make.Path(topLeft, bar));
		// XPHighlight is placed under the XPProgressBar, reached again by its path.
		Make.Child(Make.Path(topLeft, "XPProgressBar"), "XPHighlight").AddComponent<UISprite>();
		// The add-gems button gets no stack action.
		Make.Button(Make.Path(topLeft, "PremiumBar"), "AddPremiumButton", null);
		// the gems' icon, where a daily reward's gem flies and which then pulses
		GameObject premium = Make.Child(Make.Path(topLeft, "PremiumBar/PremiumProgressBar"), "PremiumSprite");
		premium.AddComponent<UISprite>();
		premium.AddComponent<AnimatedOverlay>();
		// The group's name ends in the device type, so each device type has its own character
		// button group under CharButtonGroup.
		GameObject charGroup = Make.Path(hud, "CharButtonGroup/CharButtonGroup" + ApplicationManager.DeviceType);
		CharacterButton(charGroup);
		// LevelUpTutorial points at the group
		Make.Child(charGroup, TutorialUIHighlighter.ARROW_SNAP_POINT);

		GameObject topRight = Make.Child(hud, "TopRightAnchor");
		// Both anchors are handed to the manager only after both exist.
		ui.TopLeftAnchor = topLeft;
		ui.TopRightAnchor = topRight;
		// The mail button opens the battle log.
		ui.MailButton = Make.Button(topRight, "MailButton", EAction.BattleLog);
		ui.LeaderboardButton = Make.Button(topRight, "LeaderboardButton", EAction.Leaderboard);
		ui.SettingsButton = Make.Button(topRight, "SettingsButton", EAction.Settings);
		// The quests button hangs off the HUD itself, not off TopRightAnchor.
		ui.QuestsButton = Make.Button(hud, "QuestsButton", EAction.QuestsPopup);
		ui.RefillButton = Make.Button(topRight, "RefillButton", EAction.ShowRefillPopup);

		ui.BuildButton = Make.Button(hud, "BuildButton", EAction.OpenStore);
		ui.PlayButton = Make.Button(hud, "PlayButton", EAction.CheckConditionsBeforeRaid);
		// The titles show the buttons' names, "BuildButton" and "PlayButton".
		foreach (GameObject button in new GameObject[] { ui.BuildButton, ui.PlayButton })
			Make.Label(button, "Title", button.name);
		foreach (GameObject button in new GameObject[] { ui.BuildButton, ui.PlayButton, ui.QuestsButton })
			Make.Child(button, TutorialUIHighlighter.ARROW_SNAP_POINT);
		// The store's new-items counter sits under the build button.
		Make.Label(Make.Path(ui.BuildButton, "NewItemsCounter"), "CounterLabel", "");
		// the bot dungeons' map (SelectRaid); no code names the button that opens it
		Make.Label(Make.Button(hud, "SelectRaidButton", EAction.SelectRaid), "Title", "SelectRaidButton");

		GameObject bottom = Make.Child(hud, "BottomAnchor");
		// The edit mode buttons and label sit under BottomAnchor.
		ui.EditModeButton = Make.Button(bottom, "EditModeButton", EAction.StartEditMode);
		ui.SaveButton = Make.Button(bottom, "SaveButton", EAction.SaveEditMode);
		ui.AbortButton = Make.Button(bottom, "AbortButton", EAction.AbortEditMode);
		ui.EditModeLabel = Make.Label(bottom, "EditModeLabel", "Edit mode").gameObject;

		// The action bar is built last, and the root wakes once, after the whole tree exists.
		ButtonsPanel(hud);
		Make.Wake(root);
	}

	/// <summary>
	/// Shared with other windows. The bar's fields get a blank label and a Fill sprite.
	/// </summary>
	internal static void ProgressBar(GameObject go)
	{
		UILabel label = Make.Label(go, "Label", "");
		UISprite fill = Make.Child(go, "Fill").AddComponent<UISprite>();
		ATProgressBar bar = go.AddComponent<ATProgressBar>();
		Make.Set(bar, "textLabel", label);
		Make.Set(bar, "sliderSprite", fill);
	}

	/// <summary>
	/// Used both on the farm's HUD and inside the CharacterStats window. The controller's
	/// characterButton field holds the button's own object.
	/// </summary>
	internal static void CharacterButton(GameObject parent)
	{
		GameObject button = Make.Button(parent, "CharacterButton", EAction.PlayerStats);
		CharButtonController controller = button.AddComponent<CharButtonController>();
		Make.Set(controller, "characterButton", button);
		Make.Set(controller, "levelUpIcon", Make.Child(button, "LevelUpIcon"));
		Make.Set(controller, "gearIcon", Make.Child(button, "GearIcon"));
		Make.Set(controller, "fistIcon", Make.Child(button, "FistIcon"));
		Make.Set(controller, "levelLabel", Make.Label(button, "LevelLabel", ""));
		Make.Set(controller, "timeLeftLabel", Make.Label(button, "TimeLeftLabel", ""));
	}

	// The action bar over the selected object; ButtonsPanel finds its buttons by name and sets their actions.
	static void ButtonsPanel(GameObject hud)
	{
		GameObject panel = Make.Child(hud, "BuildingButtonsPanel");
		panel.AddComponent<AnimatedOverlay>();
		panel.AddComponent<ButtonsPanel>();
		Make.Child(panel, "PanelCenter");
		Make.Label(panel, "BuildingNameLabel", "");
		Make.Button(panel, "InfoButton", EAction.Info);
		Make.Button(panel, "CraftButton", EAction.Craft);
		Make.Button(panel, "RemoveButton", EAction.RemoveObstacle);
		Make.Button(panel, "ShredButton", EAction.Shred);
		Make.Button(panel, "ResearchButton", EAction.ResearchMonsters);
		Make.Button(panel, "RefillButton", EAction.ShowRefillPopup);
		Make.Button(panel, "InventoryButton", EAction.PlayerStats);
		GrayscaleButton(panel, "UpgradeButton", EAction.Upgrade, true);
		GrayscaleButton(panel, "BoostButton", EAction.FinishUpgradeNow, true);
		GrayscaleButton(panel, "CollectButton", EAction.Collect, false);
		GrayscaleButton(panel, "BuildButton", EAction.BuildMonstersMenu, false);
	}

	/// <summary>
	/// Builds a button without Make.Button. Price is true for the upgrade and boost buttons, which
	/// get a Price child with a PriceController.
	/// </summary>
	static GameObject GrayscaleButton(GameObject parent, string name, EAction action, bool price)
	{
		GameObject go = Make.Child(parent, name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISprite>();
		go.AddComponent<GrayscaleButton>();
		// Sets the stack action directly on the handler.
		go.AddComponent<UIButtonsHandler>().RequestedAction = action;
		Make.Label(go, "Label", "");
		Make.Child(go, TutorialUIHighlighter.ARROW_SNAP_POINT);
		if (price)
		{
			GameObject priceGo = Make.Child(go, "Price");
			Make.Label(priceGo, "PriceLabel", "");
			priceGo.AddComponent<PriceController>();
		}
		return go;
	}
}
