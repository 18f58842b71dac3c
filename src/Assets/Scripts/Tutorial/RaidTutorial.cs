/*
 * Guides the player through a scripted raid. Start shows a popup whose button requests the raid,
 * and a coroutine waits for RaidClient.Instance before subscribing to two raid events, each
 * handled once. StartAttack then starts a target chain: SelectObject points an arrow at a target,
 * scrolls the camera to it and starts a polling coroutine (OpenDoor, KillMonster or LootObject).
 * When the target is opened, killed or looted, that coroutine picks the next target from the
 * steering registry by distance and calls SelectObject again. The shared field selectedObjectState
 * carries the target between these coroutines, and InitArrowPointer must run before the first
 * SelectObject call.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class RaidTutorial : TutorialBase
{
	/// <summary>
	/// Current target. Each SelectObject call replaces it, and the polling coroutine started for it
	/// reads it on every pass, casting it to the type it expects.
	/// </summary>
	private RaidBaseState selectedObjectState;
	private RaidCharacterComponent mainCharacterComponent;
	/// <summary>
	/// Non-modal tip shown by OpenDoor when a monster is closer than the next door; KillMonster
	/// hides it and clears this field.
	/// </summary>
	private TutorialMessagePopup buildingUnfoldingTip;

	private GameObject arrowPointer;
	/// <summary>
	/// Component on arrowPointer that holds the follow target, offset and rotation; it is null
	/// until InitArrowPointer runs, so every show or hide call depends on that call first.
	/// </summary>
	private OffsetScaler offsetScaler;

	protected override void Start()
	{
		base.Start();

		ShowMessagePopup();
	}

	private void ShowMessagePopup()
	{
		TutorialMessagePopup messagePopup = ShowMessagePopup(LocalizedStrings.Instance.GetString("tutorial_return_visit"));
		// Clearing the delegate drops the close-on-click handler added by the base
		// ShowMessagePopup, so this popup is left only through its action button.
		messagePopup.OnPopupClick = null;
		messagePopup.EnableActionButton(true);
		messagePopup.SetActionButtonText(LocalizedStrings.Instance.GetString("tutorial_revenge"));
		messagePopup.OnButtonClick += () =>
		{
			tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.GoToRaid);
			tutorialController.LogTutorialEvent("start raid");
		};

		StartCoroutine(SubscribeOnRaidEvents());
	}

	private IEnumerator SubscribeOnRaidEvents()
	{
		// Checks once per frame until the raid client exists; only then can its events be
		// subscribed.
		while (!RaidClient.Instance)
		{
			yield return null;
		}

		// StartRaid and StartAttack each unsubscribe themselves first, so each runs for the first
		// event only.
		RaidClient.Instance.OnChangeRaidDungeon += StartRaid;
		RaidClient.Instance.OnShowRaidUI += StartAttack;
	}

	private void StartRaid(string defenderName)
	{
		RaidClient.Instance.OnChangeRaidDungeon -= StartRaid;

		StartCoroutine(HideRaidPreviewUI());
		StartCoroutine(PromptAttackButton());
	}

	private IEnumerator HideRaidPreviewUI()
	{
		// Waiting until the end of the frame runs the activator calls after this frame's other
		// updates.
		yield return new WaitForEndOfFrame();

		tutorialController.UIManager.UIActivator.Clear();
		tutorialController.UIManager.UIActivator.ActivateElementsList(false, "TimeGroup", "FindNextButton", "ExitButton");
	}

	private IEnumerator HideRaidUI()
	{
		yield return new WaitForEndOfFrame();

		tutorialController.UIManager.UIActivator.Clear();
		tutorialController.UIManager.UIActivator.ActivateElementsList(false, "TimeGroup");

		EnableSkillButton(false);
	}

	private void EnableSkillButton(bool enable)
	{
		// Finds the button by its clone name; if none exists yet, nothing changes.
		GameObject skillButton = GameObject.Find("SkillButton(Clone)");

		if (null != skillButton)
		{
			// Only the collider is toggled, so the button's visibility is untouched while touches
			// on it are switched on or off.
			skillButton.collider.enabled = enable;
		}
	}

	private IEnumerator DisableLootSprite()
	{
		GameObject sprite = GameObject.Find("LootButton(Clone)");
		// Polls every half second for as long as the loot button is absent, then disables its
		// background collider.
		while (null == sprite)
		{
			sprite = GameObject.Find("LootButton(Clone)");
			yield return new WaitForSeconds(0.5f);
		}

		sprite.transform.FindChild("Background").gameObject.collider.enabled = false;
	}

	private IEnumerator PromptAttackButton()
	{
		string attackButtonPath = "/RaidUI/Camera/MatchingPopup(Clone)/AttackButton";
		// The highlight coroutine is driven by hand here, and the loop below forwards each value
		// it yields to Unity.
		IEnumerator uiHighLighterIterator = HighlightControl(attackButtonPath);

		// Find runs at once, so the matching popup must already be active when StartRaid fires.
		GameObject.Find("/RaidUI/Camera/MatchingPopup(Clone)/RaidTimer/RaidTimerLabel").SetActive(false);
		GameObject.Find("/RaidUI/Camera/MatchingPopup(Clone)/DefenderNameLabel").SetActive(false);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}
	}

	private IEnumerator PromptSkillButton()
	{
		// Auto attack stays off while the skill button is highlighted. The click handler turns it
		// back on and targets the nearest living monster.
		mainCharacterComponent.AutoAttackEnabled = false;
		HideArrowPointer();

		EnableSkillButton(true);

		string skillButtonPath = "/RaidUI/Camera/SkillsManager(Clone)/Background/SkillsManagerGrid/SkillButton(Clone)";
		IEnumerator uiHighLighterIterator = HighlightControl(skillButtonPath);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		// After the loop, Current is read to get the last value HighlightControl yielded: the
		// highlighter whose click continues the tutorial.
		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () => 
		{
			mainCharacterComponent.AutoAttackEnabled = true;
			SelectObject(GetNearestObject(EObjectKind.Monster));
		};
	}

	private void StartAttack()
	{
		RaidClient.Instance.OnShowRaidUI -= StartAttack;

		// Kept for the AutoAttackEnabled toggles made here, in Attack and in PromptSkillButton.
		mainCharacterComponent = FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;

		// HideRaidUI also leaves the skill button collider disabled until PromptSkillButton
		// enables it again.
		StartCoroutine(HideRaidUI());

		((tutorialController.SceneTouchController as AdventureTouchController).CameraToDrag).debugStopZoomAnimation = true;
		(tutorialController.SceneTouchController as AdventureTouchController).CameraToDrag.Zoom = 0.13f;
		(tutorialController.SceneTouchController as AdventureTouchController).CameraToDrag.CameraZoomRange.x = 0.13f;
		(tutorialController.SceneTouchController as AdventureTouchController).CameraToDrag.InteractionState = DraggableCamera.EState.TapEnabledDisabled;

		// Auto attack stays off until the player taps the popup, which shows the tap-to-continue
		// hint (true) and starts Attack from its close callback.
		mainCharacterComponent.AutoAttackEnabled = false;
		ShowMessagePopup(LocalizedStrings.Instance.GetString("tutorial_autoattack"), (shown, animatedOverlay) =>
		{
			StartCoroutine(Attack());
		}, true);

		tutorialController.LogTutorialEvent("start attack");
	}

	private IEnumerator Attack()
	{
		// Waits half a second after the popup closes before auto attack resumes and the first door
		// is targeted.
		yield return new WaitForSeconds(0.5f);

		mainCharacterComponent.AutoAttackEnabled = true;

		// The arrow must exist before SelectObject, which uses offsetScaler.
		InitArrowPointer();
		SelectObject(GetNearestObject(EObjectKind.Door));
	}

	private void SelectObject(RaidBaseState state)
	{
		// A null state means no target of the requested kind is left; the arrow is then only
		// hidden and the chain stops.
		selectedObjectState = state;

		HideArrowPointer();

		if (null != selectedObjectState)
		{
			tutorialController.SceneTouchController.ObjectToTouch = selectedObjectState.Owner.gameObject;
			ChangeObjectToPoint();
			ShowArrowPointer();

			// The target's type chooses the waiting coroutine: a door waits to open, a monster to
			// die and a lootable object to be looted, and each then selects the next target.
			if (selectedObjectState is RaidDoorState)
			{
				StartCoroutine(OpenDoor());
			}
			else if (selectedObjectState is RaidMonsterState)
			{
				StartCoroutine(DisableLootSprite());
				StartCoroutine(KillMonster());

				if ((selectedObjectState as RaidMonsterState).ObjectType == EDungeonObjectType.TutorialSkeletonWarrior)
				{
					tutorialController.LogTutorialEvent("attack skeleton");
				}
				else if ((selectedObjectState as RaidMonsterState).ObjectType == EDungeonObjectType.TutorialHumanHeroMonster)
				{
					tutorialController.LogTutorialEvent("attack boss");
				}
			}
			else if (selectedObjectState is LootableObjectState)
			{
				StartCoroutine(LootObject());

				if ((selectedObjectState as LootableObjectState).FarmRoom.ObjectType == EDungeonObjectType.PaperGenerator)
				{
					tutorialController.LogTutorialEvent("attack gold mine");
				}
				else if ((selectedObjectState as LootableObjectState).FarmRoom.ObjectType == EDungeonObjectType.Castle)
				{
					tutorialController.LogTutorialEvent("attack throne");
				}
			}
		}
	}

	private IEnumerator OpenDoor()
	{
		// The field is read on every pass, so the selected target must still be this door while
		// the loop waits.
		while (!(selectedObjectState.Owner.GetComponent<RaidBreakableDoor>() as RaidBreakableDoor).Opened)
		{
			yield return new WaitForSeconds(1);
		}

		// Both lookups skip opened doors and dead monsters, so the door that just opened is not
		// counted.
		RaidBaseState monsterState = GetNearestObject(EObjectKind.Monster);
		RaidBaseState doorState = GetNearestObject(EObjectKind.Door);

		// no more doors in registry
		if (null == doorState)
		{
			// Once every door is open, the tutorial moves on to the skill button even if monsters
			// remain.
			StartCoroutine(PromptSkillButton());
		}
		else if (null != monsterState && (selectedObjectState.Owner.position - doorState.Owner.position).sqrMagnitude >
			(selectedObjectState.Owner.position - monsterState.Owner.position).sqrMagnitude)
		{
			// showing building unfolding tip
			buildingUnfoldingTip = ShowMessagePopup(LocalizedStrings.Instance.GetString("tutorial_building_unfolding"));
			// The tip is non-modal and stays up until KillMonster hides it after this monster
			// dies.
			buildingUnfoldingTip.Modal = false;
			buildingUnfoldingTip.BubbleOffset(new Vector2(0, -50));

			// Reached only when a living monster is strictly closer to the opened door than the
			// next closed door, by squared distance. For example, a door 5 units away (25) against
			// a monster 3 units away (9) picks the monster. A tie, or no living monster, picks the
			// door.
			SelectObject(monsterState);
		}
		else
		{
			SelectObject(doorState);
		}
	}

	private IEnumerator KillMonster()
	{
		while (!(selectedObjectState as RaidMonsterState).IsDead)
		{
			yield return new WaitForSeconds(1);
		}

		if (null != buildingUnfoldingTip)
		{
			tutorialController.UIManager.HideWindow(buildingUnfoldingTip.gameObject);
			buildingUnfoldingTip = null;
		}

		// After a kill, the nearest unlooted lootable object becomes the target; if none is left,
		// SelectObject(null) ends the chain.
		SelectObject(GetNearestObject(EObjectKind.Room));
	}

	private IEnumerator LootObject()
	{
		while (!(selectedObjectState as LootableObjectState).Looted)
		{
			yield return new WaitForSeconds(1);
		}

		int doorsCount = GetObjectsCount(EObjectKind.Door);
		// With exactly two closed doors left, the furthest door is chosen. With any other count
		// the nearest is chosen, or null when none remain.
		RaidBaseState doorState = (doorsCount == 2) ? GetFurthestObject(EObjectKind.Door) : GetNearestObject(EObjectKind.Door);
		SelectObject(doorState);
	}

	private int GetObjectsCount(EObjectKind kind)
	{
		int result = 0;
		// Counts registry entries that ValidObject accepts for the kind, meaning doors not yet
		// opened, monsters not yet killed or objects not yet looted.
		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			if (ValidObject(state, kind))
			{
				result++;
			}
		}

		return result;
	}

	private RaidBaseState GetNearestObject(EObjectKind kind)
	{
		RaidBaseState result = null;
		// A minDistance of 0 stands for nothing found yet, so the first valid object is taken. A
		// later object replaces it if it is strictly closer, or while minDistance is still 0. For
		// example, distances 16, 9 and 25 give 9.
		float minDistance = 0;

		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			if (ValidObject(state, kind))
			{
				Vector3 mainCharacterPosition = RaidClient.Instance.Context.SteeringRegistry.MainCharacter.Owner.position;
				Vector3 monsterPosition = state.Owner.position;

				// Squared distances keep the same order as true distances without a square root.
				float newDistance = (mainCharacterPosition - monsterPosition).sqrMagnitude;
				if (minDistance > newDistance || minDistance == 0)
				{
					minDistance = newDistance;
					result = state;
				}
			}
		}

		return result;
	}

	private RaidBaseState GetFurthestObject(EObjectKind kind)
	{
		RaidBaseState result = null;
		// Starts at 0 and needs a strictly greater distance, so an object at the main character's
		// exact position is never picked; with no valid object the result is null.
		float maxDist = 0;

		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			if (ValidObject(state, kind))
			{
				Vector3 mainCharacterPosition = RaidClient.Instance.Context.SteeringRegistry.MainCharacter.Owner.position;
				Vector3 monsterPosition = state.Owner.position;

				float newDistance = (mainCharacterPosition - monsterPosition).sqrMagnitude;
				if (maxDist < newDistance)
				{
					maxDist = newDistance;
					result = state;
				}
			}
		}

		return result;
	}

	private bool ValidObject(RaidBaseState state, EObjectKind kind)
	{
		// Only objects still to be dealt with count: closed doors, living monsters and unlooted
		// lootable objects. Any other kind returns false.
		if (kind == EObjectKind.Door)
		{
			return (state is RaidDoorState) && !(state.Owner.GetComponent<RaidBreakableDoor>() as RaidBreakableDoor).Opened;
		}

		if (kind == EObjectKind.Monster)
        {
            return (state is RaidMonsterState) && !(state as RaidMonsterState).IsDead;
        }

		if (kind == EObjectKind.Room)
		{
			return (state is LootableObjectState) && !(state as LootableObjectState).Looted;
		}

		return false;
	}

	public void FinishTutorial()
	{
		tutorialController.LogTutorialEvent("finish raid");
		// Hands over to LevelUpTutorial, added to the controller's own GameObject.
		tutorialController.CurrentTutorial = tutorialController.gameObject.AddComponent<LevelUpTutorial>();
	}

	private void InitArrowPointer()
	{
		// Loads the arrow prefab from Resources and parents it under UIStackManager's overlays
		// root.
		arrowPointer = Instantiate(Resources.Load("Prefabs/Tutorial/ArrowPointerSprite", typeof(GameObject))) as GameObject;
		arrowPointer.transform.parent = FindObjectOfType<UIStackManager>().OverlaysRoot.transform;

		offsetScaler = arrowPointer.GetComponent<OffsetScaler>();
		offsetScaler.ArrowPointer = true;
		offsetScaler.ObjectScale = 1.0f;
	}

	private void ChangeObjectToPoint()
	{
		if (selectedObjectState != null)
		{ 
			// Vector3.back * -90 gives (0, 0, 90), used for monsters and doors; rooms override it
			// with (0, 0, 45).
			offsetScaler.ConstantRotation = Vector3.back * -90;

			switch (selectedObjectState.ObjectKind)
			{
				case EObjectKind.Room:
					RaidRoomComponent room = selectedObjectState.Owner.GetComponent<RaidRoomComponent>();
					offsetScaler.ObjectToFollow = room.Model;
					// A room's arrow follows its Model rather than its owner and is offset 2.5 up
					// and 2.53 right. Monsters are offset 2.5 up and doors 3.5 up.
					offsetScaler.ConstantOffset = Vector3.up * 2.5f + Vector3.right * 2.53f;
					offsetScaler.ConstantRotation = Vector3.back * -45;
					break;
				case EObjectKind.Monster:
					offsetScaler.ObjectToFollow = selectedObjectState.Owner.gameObject;
					offsetScaler.ConstantOffset = Vector3.up * 2.5f;
					break;
				case EObjectKind.Door:
					offsetScaler.ObjectToFollow = selectedObjectState.Owner.gameObject;
					offsetScaler.ConstantOffset = Vector3.up * 3.5f;
					break;
			}
		}
	}

	private void ShowArrowPointer()
	{
		offsetScaler.gameObject.SetActive(true);
		// The camera moves only after the half-second delay in ScrollToTarget.
		StartCoroutine(ScrollToTarget(offsetScaler.ObjectToFollow));
	}

	private IEnumerator ScrollToTarget(GameObject target)
	{
		yield return new WaitForSeconds(0.5f);
		(tutorialController.SceneTouchController as AdventureTouchController).CameraToDrag.MoveCameraToObject(target.transform.position);
	}

	private void HideArrowPointer()
	{
		// Only deactivates the arrow; the object and its settings stay for the next
		// ShowArrowPointer.
		offsetScaler.gameObject.SetActive(false);
	}
}
