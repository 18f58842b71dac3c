// The prefabs the code loads by path (Resources.Load) or gets in an editor-set field, each with the components and
// named children the code looks for on it. Art is absent: a model is a blank child, a renderer draws nothing.
using System;
using MelroLor;
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Registers the shared FX and loading prefabs, the grid visuals, the dungeon objects, the
	/// popups, then the windows, store and tutorial prefabs, in that order.
	/// </summary>
	public static void Register()
	{
		Make.Prefab("Prefabs/Farm/FX/CurvesLibrary", go => go.AddComponent<CurvesLibrary>());
		Make.Prefab("Prefabs/Farm/FX/RoomTouchFX", go => go.AddComponent<BurstController>());
		Make.Prefab("Prefabs/UI/Loading/LoadingScreen", go =>
		{
			go.AddComponent<Animation>();
			go.AddComponent<LoadingScreen>();
			Make.Label(go, "TipLabel", "");
		});
		Make.Prefab("Prefabs/UI/Loading/TransitionScreen", go =>
		{
			go.AddComponent<Animation>();
			// The transition screen carries its own Camera.
			go.AddComponent<Camera>();
			TransitionScreen screen = go.AddComponent<TransitionScreen>();
			Make.Set(screen, "transitionLoadingLabel", Make.Label(go, "LoadingLabel", "Loading"));
			Make.Set(screen, "loadingModel", Make.Child(go, "LoadingModel"));
			Make.Set(screen, "logo", Make.Child(go, "Logo"));
		});
		// The 3D popup renderer holds a Camera child and an empty "target" child.
		Make.Prefab("UI/3D/PopupRenderer", go =>
		{
			Make.Child(go, "Camera").AddComponent<Camera>();
			Make.Child(go, "target");
		});
		Make.Prefab("UI/3D/UITexture", go => go.AddComponent<UITexture>());

		// The grid's pooled visuals: doors, corridor cells, red (forbidden) cells, monster footsteps.
		Make.Prefab("Prefabs/Farm/Door", go => go.AddComponent<DoorObject>());
		// Corridor and red cells share one builder; only the corridor flag differs.
		Make.Prefab("Prefabs/Farm/CorridorCell", go => Cell(go, true));
		Make.Prefab("Prefabs/Farm/RedCell", go => Cell(go, false));
		Make.Prefab("Prefabs/Farm/MonsterFootsteps", go =>
		{
			// Two separate TweenScale components, both added disabled.
			go.AddComponent<TweenScale>().enabled = false;
			go.AddComponent<TweenScale>().enabled = false;
			go.AddComponent<MonsterFootstepsBacklight>();
		});
		Make.Prefab("Prefabs/Raid/AggroMarker", go => go.AddComponent<AggroMarkerController>());
		Make.Prefab("Prefabs/Farm/FX/BoostFX", go => go.AddComponent<BoostFXController>());
		// a shredded monster's FX: its particles, shown when it plays
		Make.Prefab("Prefabs/Farm/FX/SummonFX/DisposeFX", go =>
		{
			// ShredPS starts inactive. The shredPS field takes its ParticleSystem component.
			GameObject particles = Make.Child(go, "ShredPS");
			particles.SetActive(false);
			Make.Set(go.AddComponent<ShredFXController>(), "shredPS", particles.AddComponent<ParticleSystem>());
		});

		// Skips a type whose config entry is not an ObjectInfo, that has no script, or that has no
		// prefab path.
		foreach (EDungeonObjectType type in Enum.GetValues(typeof(EDungeonObjectType)))
		{
			ObjectInfo info = ObjectsConfig.Instance.GetObjectInfo(type) as ObjectInfo;
			Type script = DungeonScript(type);
			if (info != null && script != null && !string.IsNullOrEmpty(info.ObjectPrefabPath))
				Make.Prefab(info.ObjectPrefabPath, go => DungeonObject(go, script, info));
		}

		Popups();
		Windows.Register();
		StoreWindows.Register();
		TutorialPrefabs.Register();
	}

	// The farm's atlas: the sprites the code names on quads (a texture without pixels).
	static UIAtlas atlas;

	/// <summary>
	/// Builds the atlas prefab on the first call and caches it in the static field, so every cell
	/// maps from the same atlas.
	/// </summary>
	static UIAtlas Atlas()
	{
		if (atlas != null)
			return atlas;
		// The builder has run by the time Make.Prefab returns, which is why GetComponent finds the
		// UIAtlas.
		GameObject go = Make.Prefab("Atlases/Farm", a =>
		{
			UIAtlas farm = a.AddComponent<UIAtlas>();
			farm.texture = new Texture();
			UISpriteData red = new UISpriteData();
			red.name = StaticCellBacklight.RED_TILE;
			red.width = 64;
			red.height = 64;
			farm.spriteList.Add(red);
		});
		atlas = go.GetComponent<UIAtlas>();
		return atlas;
	}

	static void Cell(GameObject go, bool corridor)
	{
		GameObject quad = Make.Child(go, "Quad");
		// The mesh gets four zeroed UV entries.
		quad.AddComponent<MeshFilter>().mesh.uv = new Vector2[4];
		quad.AddComponent<MeshRenderer>();
		SpriteToQuadMapper mapper = quad.AddComponent<SpriteToQuadMapper>();
		mapper.Atlas = Atlas();
		// Both corridor and red cells map the RED_TILE sprite.
		Make.Set(mapper, "spriteName", StaticCellBacklight.RED_TILE);
		StaticCellBacklight cell = go.AddComponent<StaticCellBacklight>();
		if (corridor)
		{
			// Only corridor cells get a CorridorTile. It starts inactive, with a disabled
			// TweenPosition, and fills the corridorCell field.
			GameObject tile = Make.Child(go, "CorridorTile");
			tile.AddComponent<TweenPosition>().enabled = false;
			tile.SetActive(false);
			Make.Set(cell, "corridorCell", tile);
		}
	}

	// The script each kind of dungeon object's prefab carries.
	static Type DungeonScript(EDungeonObjectType type)
	{
		// Several types share one script: both generators share RoomGenerator, both storages share
		// RoomStorage, and the entrance and the six guard rooms share RoomObjectBase.
		switch (type)
		{
			case EDungeonObjectType.Castle: return typeof(RoomCastle);
			case EDungeonObjectType.PaintGenerator:
			case EDungeonObjectType.PaperGenerator: return typeof(RoomGenerator);
			case EDungeonObjectType.PaintStorage:
			case EDungeonObjectType.PaperStorage: return typeof(RoomStorage);
			case EDungeonObjectType.MonsterFactory: return typeof(RoomUnitFactory);
			case EDungeonObjectType.SkillFactory: return typeof(RoomSkillFactory);
			case EDungeonObjectType.Laboratory: return typeof(RoomLaboratory);
			case EDungeonObjectType.Entrance:
			case EDungeonObjectType.GuardRoom1:
			case EDungeonObjectType.GuardRoom2:
			case EDungeonObjectType.GuardRoom3:
			case EDungeonObjectType.GuardRoom4:
			case EDungeonObjectType.GuardRoom5:
			case EDungeonObjectType.GuardRoom6: return typeof(RoomObjectBase);
			case EDungeonObjectType.AppleTree:
			case EDungeonObjectType.Lake:
			case EDungeonObjectType.Ruins:
			case EDungeonObjectType.Swamp:
			case EDungeonObjectType.Waterfall: return typeof(FarmObstacle);
		}
		// Every value declared from Cobra to TutorialHumanHeroMonster, both included, is a
		// monster. Any other unmatched type returns null and is skipped by Register.
		if (type >= EDungeonObjectType.Cobra && type <= EDungeonObjectType.TutorialHumanHeroMonster)
			return typeof(FarmMonsterObject);
		return null;
	}

	// A room, obstacle or monster: its script with the model it shows, the collider a tap hits (the size of its
	// shape), the drag handle, the cell backlights and the camera's building bounds.
	static void DungeonObject(GameObject go, Type script, ObjectInfo info)
	{
		// A shape two cells wide and three high gives a width of 2 × CELL_WIDTH and a depth of 3 ×
		// CELL_WIDTH. Without a shape, the object is one cell square.
		float width = info.Shape != null ? info.Shape.Width * GridObjectState.CELL_WIDTH : GridObjectState.CELL_WIDTH;
		float depth = info.Shape != null ? info.Shape.Height * GridObjectState.CELL_WIDTH : GridObjectState.CELL_WIDTH;
		GameObject model = Make.Child(go, "Model");
		MeshRenderer renderer = model.AddComponent<MeshRenderer>();
		// Component.tag sets the tag on the model's GameObject.
		renderer.tag = "UseForZoomCalculation";
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Monsters get a collider 4 high; rooms and obstacles get one 0.5 high.
		float height = script == typeof(FarmMonsterObject) ? 4f : 0.5f;
		box.size = new Vector3(width, height, depth);
		// Centring at half the height puts the box's base on the ground: a height of 0.5 centres
		// at 0.25 and spans 0 to 0.5.
		box.center = new Vector3(0f, height / 2f, 0f);
		if (script == typeof(FarmMonsterObject))
			Make.Child(go, "shadow");
		Make.Child(go, "Backlight").AddComponent<ObjectBacklightController>();
		GameObject frame = Make.Child(go, "BacklightRoom");
		GameObject redFrame = Make.Child(frame, "RedFrame");
		redFrame.SetActive(false);
		frame.AddComponent<ObjectBacklightRoomController>().redFrame = redFrame;
		CapsuleCollider bounds = Make.Child(go, "CameraCollider").AddComponent<CapsuleCollider>();
		// For the 2 × 3 cell shape, the radius is one cell width. The camera collider starts
		// disabled.
		bounds.radius = Mathf.Min(width, depth) / 2f;
		bounds.height = 10f;
		bounds.enabled = false;
		UpgradeParticlesController particles = Make.Child(go, "UpgradeParticles").AddComponent<UpgradeParticlesController>();
		// The upgrade particles start with an empty particle list.
		Make.Set(particles, "start", new ParticleSystem[0]);
		Component dungeonObject = go.AddComponent(script);
		// Every object's script gets the blank Model child as its model.
		Make.Set(dungeonObject, "model", model);
		// Only obstacles get a hidden RemoveFX with a disabled self-destruct, its particle system
		// and a linear removal scale curve.
		if (script == typeof(FarmObstacle))
		{
			GameObject removeFX = Make.Child(go, "RemoveFX");
			removeFX.AddComponent<ParticlesSelfDestruct>().enabled = false;
			removeFX.SetActive(false);
			Make.Set(dungeonObject, "removeFX", removeFX.AddComponent<ParticleSystem>());
			Make.Set(dungeonObject, "removeScaleCurve", Make.Linear());
		}
		// the drag handle: a monster snaps to free monster cells, a room drags the dungeon into edit mode
		if (script == typeof(FarmMonsterObject))
			go.AddComponent<MonsterDraggableObject>();
		else if (script == typeof(FarmObstacle))
			go.AddComponent<CellSnappedDraggableObject>();
		else
			go.AddComponent<RoomDraggableObject>();
		// Every object except monsters gets the upgrade UI.
		if (script != typeof(FarmMonsterObject))
			go.AddComponent<DungeonObjectUpgradeUI>();
	}

	// Popups the UI manager shows from its editor-set fields.
	static void Popups()
	{
		Make.Prefab("Prefabs/UI/Popups/MessagePopup", go =>
		{
			go.AddComponent<UIPanel>();
			Make.Label(go, "InfoLabel", "");
			// The message popup's OK button has no stack action.
			Make.Label(Make.Button(go, "OkButton", null), "Label", "");
			go.AddComponent<MessagePopup>();
		});
		Make.Prefab("Prefabs/UI/Popups/LackOfResourcesPopup", go =>
		{
			go.AddComponent<UIPanel>();
			Make.Label(go, "InfoLabel", "");
			Make.Label(go, "LackLabel", "");
			Make.Label(Make.Button(go, "BuyButton", null), "PriceLabel", "");
			Make.Button(go, "CloseButton", UIStackManager.EAction.Close);
			go.AddComponent<LackOfResourcesPopup>();
		});
		// The reminders' message: a character with a speech bubble over a shade; a tap on it goes on.
		Make.Prefab("Prefabs/UI/Popups/TutorialMessagePopup", go =>
		{
			go.AddComponent<UIPanel>();
			go.AddComponent<AnimatedOverlay>();
			go.AddComponent<BoxCollider>();
			// Make.Path builds CharacterSpriteContainer, and the speech bubble below goes under
			// that same container.
			GameObject character = Make.Path(go, "CharacterSpriteContainer/CharacterSprite");
			character.AddComponent<UISprite>();
			character.AddComponent<TweenPosition>().enabled = false;
			GameObject bubble = Make.Path(go, "CharacterSpriteContainer/MessageSprite");
			Make.Child(bubble, "Background").AddComponent<UISprite>();
			TutorialMessagePopup popup = go.AddComponent<TutorialMessagePopup>();
			Make.Set(popup, "messageLabel", Make.Label(bubble, "MessageLabel", ""));
			Make.Set(popup, "screenShade", Make.Child(go, "ScreenShade").AddComponent<UISprite>());
			UILabel tap = Make.Label(go, "TapToContinueLabel", "Tap to continue");
			// The tap-to-continue label, the text input group and the confirm button all start
			// hidden. Their fields are set before or regardless of that.
			tap.gameObject.SetActive(false);
			Make.Set(popup, "tapToContinueLabel", tap);
			GameObject input = Make.Child(go, "TextInputGroup");
			Make.Set(popup, "textInput", Make.Child(input, "TextInput").AddComponent<UIInput>());
			input.SetActive(false);
			GameObject action = Make.Button(go, "ActionButton", null);
			Make.Label(action, "Label", "");
			// The popup's button fields take the UIButton components on the buttons, not their
			// objects.
			Make.Set(popup, "actionButton", action.GetComponent<UIButton>());
			GameObject confirm = Make.Button(go, "ConfirmButton", null);
			confirm.SetActive(false);
			Make.Set(popup, "confirmButton", confirm.GetComponent<UIButton>());
		});
		// Play with few potions (RogueUIManager.CheckConditionsBeforeRaid): brew some first, or raid all the same.
		Make.Prefab("Prefabs/UI/Popups/BrewMorePotionsPopup", go =>
		{
			go.AddComponent<UIPanel>();
			Make.Label(go, "InfoLabel", "Few potions left. Brew more?");
			Make.Label(Make.Button(go, "BrewButton", UIStackManager.EAction.BuildSkillsMenu), "Label", "Brew");
			Make.Label(Make.Button(go, "RaidButton", UIStackManager.EAction.GoToRaid), "Label", "Raid");
			Make.Button(go, "CloseButton", UIStackManager.EAction.Close);
		});
		Make.Prefab("Prefabs/UI/Popups/SpendGemsPopup", go =>
		{
			go.AddComponent<UIPanel>();
			GameObject spend = Make.Button(go, "SpendButton", null);
			Make.Label(spend, "AmountLabel", "");
			Make.Label(spend, "Label", "");
			Make.Label(go, "ExplanationLabel", "");
			Make.Button(go, "CloseButton", UIStackManager.EAction.Close);
			go.AddComponent<SpendGemsPopup>();
		});
	}
}
