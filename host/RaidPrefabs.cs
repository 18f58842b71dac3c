// The raid's prefabs: what the server instantiates (rooms, corridors, doors, monsters, the hero, each with the raid
// component its state needs, a collider a tap hits and the named parts its scripts find), the FX they load by path,
// and the raid's windows (matching popup, skill buttons, result popup, level end). Art is absent: parts are blanks.
using System;
using System.Collections.Generic;
using System.Reflection;
using MelroLor;
using MelroLor.PoolImplementations;
using UnityEngine;
using EAction = UIStackManager.EAction;

public static class RaidPrefabs
{
	public const string FootPrint = "Prefabs/Raid/FootPrint";
	public const string MatchingPopup = "Prefabs/UI/Raid/MatchingPopup";
	public const string SkillsHUD = "Prefabs/UI/Raid/SkillsManager";
	public const string GameResultPopup = "Prefabs/UI/Raid/GameResultPopup";
	public const string LevelEnd = "Prefabs/UI/Raid/LevelEnd";
	public const string FadeInFadeOut = "Prefabs/UI/Raid/FadeInFadeOut";

	static readonly Type[] MonsterSkillsFX =
	{
		typeof(FXSkeletonPowerStrike), typeof(FXCobraPoison), typeof(FXSpiderWebSpit), typeof(FXKoboldDefault), typeof(FXKoboldPower),
		typeof(FXPowerStrikeNew), typeof(FXShamanDefault), typeof(FXShamanHeal), typeof(FXImpDefault), typeof(FXImpSpell)
	};

	static readonly Type[] HeroSkillsFX =
	{
		typeof(FXPowerStrikeNew), typeof(FXWhirlwindNew), typeof(FXPoisonStrikeRanged), typeof(FXShieldBashNew), typeof(FXSelfHealNew),
		typeof(FXSprintNew)
	};

	static ParticleSystem blood;

	public static void Register()
	{
		blood = Make.Prefab("Prefabs/Raid/FX/Blood", go => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
		Make.Prefab(FootPrint, go => go.AddComponent<AnimatedOverlay>());
		Make.Prefab("Prefabs/Raid/FX/UILayerFX/FXDmgMarker", go => Marker(go.AddComponent<FXDmgMarker>(), "dmgLabel"));
		Make.Prefab("Prefabs/Raid/FX/UILayerFX/FXExpMarker", go => Marker(go.AddComponent<FXExpMarker>(), "expLabel"));
		Make.Prefab("Prefabs/Raid/FX/UILayerFX/FXDropMarker", go => Marker(go.AddComponent<FXDropMarker>(), null));
		Make.Prefab("Prefabs/UI/3D/LevelUpAvailable", go => go.AddComponent<Animation>());
		Make.Prefab("Prefabs/Raid/FX/BuildingSlamFX", go => go.AddComponent<ParticleSystem>());
		// the bar over a room or creature (HealthBarFactory): the bar and its label, shown while it loses health, the
		// hero's heart, the tweens that flash it
		Make.Prefab("Prefabs/UI/HealthBar", go =>
		{
			go.AddComponent<OffsetScaler>();
			GameObject root = Make.Child(go, "HealthbarRoot");
			Levels.ProgressBar(root);
			root.AddComponent<LabledSliderBinder>();
			root.AddComponent<TweenAlpha>().enabled = false;
			root.AddComponent<TweenScale>().enabled = false;
			GameObject heart = Make.Child(root, "HeartIcon");
			heart.SetActive(false);
			go.AddComponent<HealthBar>().HealthbarRoot = root;
		});
		// the button over a room to loot (LootSprite): its first sprite, the background, takes the click (and the raid
		// tutorial disables its collider); one icon per kind of loot, shown by its name
		Make.Prefab("Prefabs/UI/LootButton", go =>
		{
			go.AddComponent<OffsetScaler>();
			Make.Button(go, "Background", null);
			foreach (string icon in new string[] { "destroyIcon", "essenceIcon", "goldIcon" })
				Make.Child(go, icon).AddComponent<UISprite>().gameObject.SetActive(false);
		});

		foreach (EDungeonObjectType type in Enum.GetValues(typeof(EDungeonObjectType)))
		{
			ObjectInfo info = ObjectsConfig.Instance.GetObjectInfo(type) as ObjectInfo;
			if (info == null || string.IsNullOrEmpty(info.ObjectPrefabPath))
				continue;
			if (info is RoomInfo)
				Make.Prefab("Prefabs/Raid/Rooms/" + type, go => Room(go, info, type < EDungeonObjectType.GuardRoom1 || type > EDungeonObjectType.GuardRoom6));
			else if (info is MonsterInfo && type != EDungeonObjectType.Warrior)
				Make.Prefab("Prefabs/Raid/Monsters/" + type, Monster);
		}
		Make.Prefab("Prefabs/Raid/Characters/Warrior", Hero);
		GameObject cell = Make.Prefab("Prefabs/Raid/CorridorCell", go => Make.Child(go, "Tile"));
		Make.Prefab("Prefabs/Raid/Corridor", go =>
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<RaidCorridorComponent>().CellPrefab = cell;
		});
		Make.Prefab("Prefabs/Raid/Door", go =>
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 2f, 1f);
			box.center = new Vector3(0f, 1f, 0f);
			RaidBreakableDoor door = go.AddComponent<RaidBreakableDoor>();
			GameObject broken = Make.Child(go, "Break");
			broken.SetActive(false);
			Make.Set(door, "breakObject", broken);
			Make.Set(door, "idleObject", Make.Child(go, "Idle"));
		});

		Windows();
	}

	// A room: its model (shown while it stands), its ruins (once destroyed), the slot its model sinks into while monsters
	// guard it (not a guard room's, whose monsters stand beside it), whose opening clip tells the room it is open, and the
	// collider over its cells, which both taps and the creatures' "which room am I in" ray hit.
	static void Room(GameObject go, ObjectInfo info, bool slotted)
	{
		float width = info.Shape.Width * GridObjectState.CELL_WIDTH;
		float depth = info.Shape.Height * GridObjectState.CELL_WIDTH;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 0.5f, depth);
		box.center = new Vector3(0f, 0.25f, 0f);
		RaidRoomComponent room = go.AddComponent<RaidRoomComponent>();
		go.AddComponent<LootSprite>();
		go.AddComponent<HealthBarFactory>();
		Blood(room, typeof(RaidRoomComponent), "bloodPool");
		Make.Set(room, "model", Make.Child(go, "Model"));
		Make.Set(room, "modelHeight", 1f);
		GameObject ruins = Make.Child(go, "Ruins");
		Make.Child(ruins, "BuildingCollapse").AddComponent<ParticleSystem>();
		ruins.SetActive(false);
		Make.Set(room, "ruins", ruins);
		if (!slotted)
			return;
		GameObject slot = Make.Child(go, "Slot");
		SlotRaidComponent slotFX = slot.AddComponent<SlotRaidComponent>();
		Make.Set(slotFX, "openFXContainer", Make.Child(slot, "OpenFX"));
		Make.Set(slotFX, "psOpeningFx", new ParticleSystem[0]);
		slot.AddComponent<Animator>().TriggerEvents[Animator.StringToHash("ShowBuildingTrigger")] = "OnSlotOpened";
		Make.Set(room, "slot", slot);
	}

	// A monster: the collider a tap hits, its shadow, and the model that carries the animator, the FX controller
	// (whose shadow is its parent's) with its spawn points and the FX of the monsters' skills.
	static void Monster(GameObject go)
	{
		Creature(go);
		go.AddComponent<RaidMonsterComponent>();
		GameObject model = Make.Child(go, "Model");
		model.AddComponent<Animator>();
		FXController(model, model.AddComponent<MonsterFXController>(), MonsterSkillsFX);
	}

	// The hero: as a monster, with the pivot the camera follows, the equipment it wears and the hero's skill FX.
	static void Hero(GameObject go)
	{
		Creature(go);
		RaidCharacterComponent hero = go.AddComponent<RaidCharacterComponent>();
		hero.CameraPivot = Make.Child(go, "CameraPivot").transform;
		Make.Child(go, "Model").AddComponent<Animator>();
		go.AddComponent<AttachEquipmentController>();
		WarriorFXController fx = go.AddComponent<WarriorFXController>();
		FXController(go, fx, HeroSkillsFX);
		GameObject fullXP = Make.Child(go, "FullXP");
		Make.Set(fx, "fullXP", Parts(fullXP.AddComponent<FXFullXPBar>()));
		Make.Set(fx, "mainAnimatedGroup", Make.Child(go, "MainAnimatedGroup"));
	}

	static void Creature(GameObject go)
	{
		CapsuleCollider body = go.AddComponent<CapsuleCollider>();
		body.radius = 0.5f;
		body.height = 2f;
		body.center = new Vector3(0f, 1f, 0f);
		Make.Child(go, "Shadow").AddComponent<Projector>();
		go.AddComponent<HealthBarFactory>();
	}

	// A creature's FX controller: the points it spawns blood, markers and numbers at, its blood pools, and a part per
	// skill FX it plays.
	static void FXController(GameObject go, RaidCreatureFXController fx, Type[] skills)
	{
		foreach (string point in new string[] { "BloodSpawnPoint", "OverheadSpawnPoint", "GroundSpawnPoint" })
			Make.Child(go, point);
		Blood(fx, typeof(RaidCreatureFXController), "bloodNormalPool");
		Blood(fx, typeof(RaidCreatureFXController), "bloodBigPool");
		foreach (Type skill in skills)
			Parts((Component)Make.Child(go, skill.Name).AddComponent(skill));
	}

	// The blood particles a script's pool copies (the prefab the editor links to the pool).
	static void Blood(Component owner, Type declaring, string pool)
	{
		((ParticleSystemPool)declaring.GetField(pool, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).Prefab = blood;
	}

	// What the editor links an FX script to: each particle system, trail, sprite sheet, point or prefab field gets a blank
	// part of that kind (a particle part with the position tween some scripts look for, a trail part with its trail),
	// curves are linear and the delays between its steps short; the tweens the scripts make themselves are left to them.
	static T Parts<T>(T fx) where T : Component
	{
		for (Type t = fx.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null
					|| typeof(UITweener).IsAssignableFrom(f.FieldType))
					continue;
				object value = f.GetValue(fx);
				if (f.FieldType == typeof(float[]))
					f.SetValue(fx, new float[] { 0.1f, 0.1f, 0.1f });
				else if (f.FieldType == typeof(List<ParticleSystem>))
					f.SetValue(fx, new List<ParticleSystem> { (ParticleSystem)Part(fx, f.Name + 0, typeof(ParticleSystem)),
						(ParticleSystem)Part(fx, f.Name + 1, typeof(ParticleSystem)), (ParticleSystem)Part(fx, f.Name + 2, typeof(ParticleSystem)) });
				else if (value != null)
					continue;
				else if (f.FieldType == typeof(AnimationCurve))
					f.SetValue(fx, Make.Linear());
				else if (f.FieldType == typeof(GameObject))
					f.SetValue(fx, f.Name == "ProjectilePrefab" ? Part(fx, f.Name, typeof(FXLerpProjectileBase)).gameObject : Make.Child(fx.gameObject, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
					f.SetValue(fx, Part(fx, f.Name, f.FieldType));
			}
		return fx;
	}

	static Component Part(Component fx, string name, Type type)
	{
		GameObject go = Make.Child(fx.gameObject, name);
		if (type == typeof(ParticleSystem) || type == typeof(SpiralTrails))
			go.AddComponent<TweenPosition>().enabled = false;
		if (type == typeof(SpiralTrails))
			go.AddComponent<TrailRenderer>();
		if (type == typeof(Transform))
			return go.transform;
		Component part = go.AddComponent(type);
		return part is MonoBehaviour ? Parts(part) : part;
	}

	// A marker over a creature in the VFX layer: follows it (OffsetScaler) and shows its number on a label.
	static void Marker(FXMarker marker, string label)
	{
		Make.Set(marker, "offsetScaler", marker.gameObject.AddComponent<OffsetScaler>());
		if (label != null)
			Make.Set(marker, label, Make.Label(marker.gameObject, "Label", ""));
	}

	// The raid's windows, each the overlay that animates it and the panel it is drawn with.
	static void Windows()
	{
		Make.Prefab(FadeInFadeOut, Window);
		GameObject item = Make.Prefab("Prefabs/UI/Raid/MatchingMonsterItem", go =>
		{
			Make.Child(go, "Sprite").AddComponent<UISprite>();
			Make.Label(Make.Child(go, "ItemsCounter"), "CounterLabel", "");
			Make.Label(go, "LevelLabel", "");
			go.AddComponent<MatchingMonsterItem>();
		});
		SkillButton skillButton = Make.Prefab("Prefabs/UI/Raid/SkillButton", go =>
		{
			go.AddComponent<BoxCollider>();
			SkillButton button = go.AddComponent<SkillButton>();
			button.CooldownSprite = Make.Child(go, "CooldownSprite").AddComponent<UISprite>();
			button.SkillSpriteUnpressed = Make.Child(go, "SkillSpriteUnpressed").AddComponent<UISprite>();
			button.SkillSpritePressed = Make.Child(go, "SkillSpritePressed").AddComponent<UISprite>();
			button.ChargesAmountLabel = Make.Label(go, "ChargesAmountLabel", "");
			Make.Child(go, TutorialUIHighlighter.ARROW_SNAP_POINT);
		}).GetComponent<SkillButton>();

		// the opponent's dungeon before the attack: its name, monsters, loot, the potions taken along, the preview's
		// timer, and find next (with its cost), attack and exit
		Make.Prefab(MatchingPopup, go =>
		{
			Window(go);
			Make.Label(go, "DefenderNameLabel", "").gameObject.AddComponent<DefenderNameController>();
			GameObject scroll = Make.Child(go, "ScrollablePanel");
			scroll.AddComponent<UIScrollView>();
			Make.Child(scroll, "MonstersGrid").AddComponent<UIGrid>();
			Make.Button(Make.Child(go, "ResourceBars"), "AddResourceButton", null);
			Levels.RaidProgress(Make.Child(go, "RaidProgress"));
			GameObject timer = Make.Label(Make.Child(go, "RaidTimer"), "RaidTimerLabel", "").gameObject;
			timer.AddComponent<TimerLabelController>();
			GameObject skills = Make.Child(go, "SkillsGrid");
			skills.AddComponent<UIGrid>();
			GameObject blanks = Make.Child(go, "SkillsBlankGroup");
			blanks.SetActive(false);
			GameObject findNext = Make.Button(go, "FindNextButton", EAction.FindNextEnemy);
			Make.Set(findNext.AddComponent<MatchmakingButton>(), "costLabel", Make.Label(findNext, "CostLabel", ""));
			Make.Child(Make.Button(go, "AttackButton", EAction.CommitAttack), TutorialUIHighlighter.ARROW_SNAP_POINT);
			Make.Button(go, "ExitButton", EAction.ExitRaid);
			MatchingPopupController controller = go.AddComponent<MatchingPopupController>();
			controller.ItemPrefab = item;
			Make.Set(controller, "SkillButtonPrefab", skillButton);
			Make.Set(controller, "SkillsGridObject", skills.GetComponent<UIGrid>());
			Make.Set(controller, "SkillsBlankGroup", blanks);
			Make.Set(controller, "RaidTimer", timer);
		});

		// the potions the hero took along, one button each ("SkillsManager(Clone)/Background/SkillsManagerGrid", the tutorials)
		Make.Prefab(SkillsHUD, go =>
		{
			Window(go);
			GameObject grid = Make.Path(go, "Background/SkillsManagerGrid");
			grid.AddComponent<UIGrid>();
			GameObject blanks = Make.Child(grid, "Blanks");
			SkillManagerComponent skills = grid.AddComponent<SkillManagerComponent>();
			skills.buttonPrefab = skillButton;
			Make.Set(skills, "blanksGroup", blanks);
		});

		Make.Prefab(GameResultPopup, go =>
		{
			Window(go);
			Stars(go);
			go.AddComponent<GameResultPopup>();
		});

		// the raid's outcome and the way back to the farm
		Make.Prefab(LevelEnd, go =>
		{
			Window(go);
			foreach (string label in new string[] { "RaidResultLabel", "TimeLabel", "LootLabel", "MedalsLabel", "XPLabel", "SkillsLabel", "ItemsLabel" })
				Make.Label(go, label, "");
			Make.Child(go, "SkillsGrid").AddComponent<UIGrid>();
			Stars(go);
			Make.Label(Make.Button(go, "ReturnButton", EAction.ExitRaid), "Label", "Return");
			go.AddComponent<LevelEndDialogController>().SkillPrefab = Resources.Load<GameObject>("Prefabs/UI/Shop/QueueItem");
		});
	}

	static void Window(GameObject go)
	{
		go.AddComponent<UIPanel>();
		go.AddComponent<AnimatedOverlay>();
	}

	static void Stars(GameObject go)
	{
		for (int i = 1; i <= 3; i++)
			Make.Child(go, "Star" + i).AddComponent<UISprite>();
	}
}
