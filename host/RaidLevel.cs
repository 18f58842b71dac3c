// The "Raid" level as its scene holds it: the raid client and manager, the camera rig that follows the hero, the touch
// input on the ground, the environment FX and the raid's interface (RaidUIManager, its HUD and windows). The dungeon
// itself (rooms, corridors, doors, monsters, the hero) comes from the server through PNet instantiation (RaidPrefabs).
using System.Globalization;
using System.Text;
using MelroLor;
using UnityEngine;
using EAction = UIStackManager.EAction;

public static partial class Levels
{
	// Roots in an order that lets each script's Awake find what it looks up (RaidManager the client, the touch
	// controller the touch manager, the creatures' FX the VFX layer and the UI).
	public static void Raid()
	{
		RaidPrefabs.Register();

		Lone<ApplicationManager>("ApplicationManager");

		Lone<RaidClient>("RaidClient");
		Lone<RaidManager>("RaidManager");

		RaidCamera raidCamera = RaidCameraRig();

		Touches();

		GameObject adventure = Make.Root("AdventureTouchController");
		AdventureTouchController controller = adventure.AddComponent<AdventureTouchController>();
		controller.CameraToDrag = raidCamera;
		controller.FootPrintPrefab = Resources.Load<GameObject>(RaidPrefabs.FootPrint).GetComponent<AnimatedOverlay>();
		Make.Wake(adventure);

		GameObject fx = Make.Root("Environment");
		fx.AddComponent<FXEnvironment>();
		Make.Wake(fx);

		Make.Wake(Make.Root("VFXLayer"));

		RaidUI();
	}

	// The orthographic lens looks down at the rig from above and behind (its arm holds it there; the lens itself stays
	// at the arm's end, where the power strike's shake moves it from); the rig follows the hero within restrictions wide
	// enough for any dungeon.
	static RaidCamera RaidCameraRig()
	{
		GameObject rig = Make.Root("RaidCamera");
		GameObject arm = Make.Child(rig, "Arm");
		arm.transform.localRotation = Quaternion.Euler(45f, 45f, 0f);
		arm.transform.localPosition = arm.transform.localRotation * new Vector3(0f, 0f, -60f);
		GameObject lens = Make.Child(arm, "Main Camera");
		lens.transform.localRotation = Quaternion.identity;
		lens.tag = "MainCamera";
		lens.AddComponent<Camera>().isOrthoGraphic = true;
		lens.AddComponent<AudioListener>();
		lens.AddComponent<CameraShaker>().powerStrikeCurve = Make.Linear();
		RaidCamera raidCamera = rig.AddComponent<RaidCamera>();
		raidCamera.SensitivityOfZoom = Make.Linear();
		raidCamera.CinematicPrefab = Resources.Load<GameObject>("Prefabs/Raid/Cinematic");
		raidCamera.BottomLeftRestriction = Restriction("BottomLeft", raidCamera, -200f, -200f);
		raidCamera.TopRightRestriction = Restriction("TopRight", raidCamera, 200f, 200f);
		Make.Wake(rig);
		return raidCamera;
	}

	// NGUI's root as the game's code finds it ("/RaidUI/Camera/MatchingPopup(Clone)"), with the raid's HUD: progress,
	// stars, timer, the hero's health, the loot still to be had, the surrender button and the skill buttons' blocker; the
	// windows, shown over the HUD under the UI camera, are RaidPrefabs'.
	static void RaidUI()
	{
		GameObject root, camera, hud;
		RaidUIManager ui = UIRoot<RaidUIManager>("RaidUI", out root, out camera, out hud);
		ui.MatchingObject = Resources.Load<GameObject>(RaidPrefabs.MatchingPopup);
		ui.SkillsHUD = Resources.Load<GameObject>(RaidPrefabs.SkillsHUD);
		ui.GameResultPopup = Resources.Load<GameObject>(RaidPrefabs.GameResultPopup);
		ui.EndLevelObject = Resources.Load<GameObject>(RaidPrefabs.LevelEnd);
		ui.FadeInFadeOutObject = Resources.Load<GameObject>(RaidPrefabs.FadeInFadeOut);
		ui.SizeOfTime = Make.Linear();

		GameObject top = Make.Child(hud, "TopAnchor");
		Make.Set(ui, "progressLabel", Make.Label(top, "ProgressLabel", ""));
		Make.Label(Make.Child(top, "TimeGroup"), "TimerLabel", "").gameObject.AddComponent<TimerLabelController>();
		UISprite[] stars = new UISprite[3];
		UISprite[] activeStars = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i] = Make.Child(top, "Star" + (i + 1)).AddComponent<UISprite>();
			activeStars[i] = Make.Child(stars[i].gameObject, "ActiveStar").AddComponent<UISprite>();
			activeStars[i].enabled = false;
		}
		ui.Stars = stars;
		Make.Set(ui, "activeStars", activeStars);
		GameObject health = Make.Child(top, "HealthProgressBar");
		ProgressBar(health);
		health.AddComponent<PlayerHealthBar>();
		GameObject xp = Make.Child(top, "XPProgressBar");
		Make.Set(ui, "xpBarHighlight", Make.Child(xp, "XPHighlight"));
		RaidProgress(Make.Child(top, "RaidProgress"));

		GameObject bottom = Make.Child(hud, "BottomAnchor");
		GameObject surrender = Make.Button(bottom, "SurrenderButton", EAction.RaidSurrender);
		Make.Label(surrender, "Label", "Surrender");
		Make.Set(ui, "surrenderButton", surrender.GetComponent<UIButton>());
		ui.SkillButtonsBlocker = Make.Child(bottom, "SkillButtonsBlocker").AddComponent<BoxCollider>();
		Make.Wake(root);
	}

	// The loot still to be had, and the medals at stake (RaidProgressController), over its background.
	internal static void RaidProgress(GameObject go)
	{
		Make.Child(go, "Background").AddComponent<UISprite>();
		RaidProgressController progress = go.AddComponent<RaidProgressController>();
		Make.Set(progress, "goldLootLabel", Make.Label(go, "GoldLootLabel", ""));
		Make.Set(progress, "essenceLootLabel", Make.Label(go, "EssenceLootLabel", ""));
		Make.Set(progress, "medalWinLabel", Make.Label(go, "MedalWinLabel", ""));
		Make.Set(progress, "medalLoseLabel", Make.Label(go, "MedalLoseLabel", ""));
	}

	// What the raid's dump adds: the hero (position on the ground, health, path, target), the monsters, rooms and doors,
	// each with its screen point when in view.
	public static string RaidDump()
	{
		StringBuilder s = new StringBuilder();
		if (RaidClient.Instance == null || RaidClient.Instance.Context.SteeringRegistry.MainCharacter == null)
			return string.Empty;
		s.AppendLine("raid:");
		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			RaidObjectState item = state as RaidObjectState;
			if (item == null || state is RaidUnfoldingState && !(state is LootableObjectState))
				continue;
			SlimMath2d.Vector2 at = item.StaticObject.Position;
			RaidCreatureState creature = state as RaidCreatureState;
			LootableObjectState room = state as LootableObjectState;
			s.Append("  " + item.ObjectKind + " " + (room != null ? room.FarmRoom.ObjectType : creature != null ? creature.ObjectType : EDungeonObjectType.Door)
				+ " key " + item.ObjectKey + " at " + at.X.ToString("0.0", CultureInfo.InvariantCulture) + "," + at.Y.ToString("0.0", CultureInfo.InvariantCulture)
				+ " " + item.UnfoldingState);
			if (creature != null)
			{
				s.Append(" hp " + creature.HealthPoints + "/" + creature.HpMax);
				if (creature.CurrentTarget != null)
					s.Append(" target " + creature.CurrentTarget.ObjectKey);
				MelroLor.Steering.Path path = creature.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow;
				if (path != null && !creature.HasReachedTarget)
					s.Append(" path " + path.MarkerPoints.Count + " points, " + path.Length.ToString("0.0", CultureInfo.InvariantCulture) + " long");
			}
			else if (room != null)
				s.Append(" hp " + room.HealthPoints + "/" + room.HpMax + (room.Looted ? " looted" : ""));
			else if (state is RaidDoorState && !((RaidDoorState)state).HasSomethingToUnfold)
				s.Append(" open");
			// the effects shown on it (a poison marker, a building's slam)
			if (item.Owner != null)
				foreach (Transform fx in item.Owner.GetComponentsInChildren<Transform>())
					if (fx.name.EndsWith("Marker(Clone)") || fx.name.EndsWith("FX(Clone)"))
						s.Append(" " + fx.name.Substring(0, fx.name.Length - 7));
			Camera camera = Camera.main;
			if (camera != null && item.Owner != null)
			{
				Vector3 v = camera.WorldToViewportPoint(item.Owner.position);
				if (v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f)
					s.Append(" screen " + (int)(v.x * Screen.width) + " " + (int)(v.y * Screen.height));
			}
			s.AppendLine();
		}
		return s.ToString();
	}
}
