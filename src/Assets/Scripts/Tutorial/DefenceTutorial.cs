/*
 * Runs the test raid that follows the skeleton purchase. A popup's action button requests the
 * TestDungeon action, and once RaidClient exists, its network-initialized and raid-finished events
 * drive the rest. When the network is up, it hides the HUD and skills UI, plays the camera
 * cinematic and steers the main character first to the door nearest the skeleton, then at the
 * skeleton itself. When the raid finishes, it asks the UI manager to exit; FinishTutorial shows a
 * victory popup and hands over to RaidTutorial.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using MelroLor;


public class DefenceTutorial : TutorialBase
{

	protected override void Start()
	{
		base.Start();
		ShowMessagePopup();
	}

	/// <summary>
	/// Turns scene touch input off again on any frame where it is found enabled, so input stays
	/// disabled for this whole stage.
	/// </summary>
	private void Update()
	{
		if (this.tutorialController.SceneTouchController.InputState != TouchController.EInputState.Disabled)
		{
			tutorialController.SceneTouchController.EnableInput(false);
		}
	}

	private void ShowMessagePopup()
	{
		TutorialMessagePopup popup = ShowMessagePopup(
			LocalizedStrings.Instance.GetString("try_defence_tutorial"), null, false);
		popup.OnPopupClick = null;
		popup.EnableActionButton(true);
		popup.SetActionButtonText(LocalizedStrings.Instance.GetString("tutorial_show_defence"));
		popup.OnButtonClick += () =>
		{
			tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.TestDungeon, false, true);
			tutorialController.LogTutorialEvent("start defence");
		};

		StartCoroutine(SubscribeOnRaidEvents());
	}

	private IEnumerator SubscribeOnRaidEvents()
	{
		// Polls every frame until RaidClient.Instance is set, since its events cannot be
		// subscribed to before then.
		while (null == RaidClient.Instance)
		{
			yield return null;
		}

		RaidClient.Instance.OnNetworkInitialized += StartRaid;
		RaidClient.Instance.OnRaidFinished += FinishAttack;
	}

	private void StartRaid()
	{
		// Unsubscribes first, so a repeated network-initialized event starts the attack only once.
		RaidClient.Instance.OnNetworkInitialized -= StartRaid;
		StartCoroutine(HideRaidUI());
		StartCoroutine(StartAttack());
	}

	IEnumerator HideRaidUI()
	{
		yield return new WaitForEndOfFrame();
		tutorialController.UIManager.UIActivator.ActivateElementsList(false, new[] { "HUD", "SkillsManager(Clone)" });
	}

	private IEnumerator StartAttack()
	{
		yield return new WaitForSeconds(1.5f);
		var touchController = tutorialController.SceneTouchController as AdventureTouchController;
		touchController.CameraToDrag.ShowCinematic();
		yield return new WaitForSeconds(1.5f);

		RaidCharacterState mainCharacter = RaidClient.Instance.Context.SteeringRegistry.MainCharacter;
		RaidMonsterState skeleton = null;
		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			skeleton = state as RaidMonsterState;
			if (skeleton != null && skeleton.ObjectType == EDungeonObjectType.SkeletonWarrior)
			{
				break;
			}
		}

		// Starts at infinity, so the first door found is always taken; any closer door replaces
		// it.
		float minDistance = float.PositiveInfinity;
		float currDist = 0.0f;
		RaidDoorState door = null;
		RaidDoorState tmpDoor = null;
		foreach (RaidBaseState state in RaidClient.Instance.Context.SteeringRegistry.Values)
		{
			tmpDoor = state as RaidDoorState;
			if (tmpDoor != null)
			{
				currDist = skeleton.StaticObject.DistanceTo(tmpDoor.StaticObject);
				if (currDist < minDistance)
				{
					door = tmpDoor;
					minDistance = currDist;
				}
			}
		}

		RaidCharacterComponent mainCharacterComponent = mainCharacter.RaidComponent as RaidCharacterComponent;
		touchController.CameraToDrag.StartFollowing(0.0f);
		touchController.CameraToDrag.TransformToFollow = mainCharacterComponent.CameraPivot;
		mainCharacterComponent.HeadFor(door, true);

		// Waits until the hero has reached the door and the skeleton is fully unfolded before
		// sending the hero at it.
		while (!mainCharacter.HasReachedTarget || skeleton.UnfoldingState != EUnfoldingState.Unfolded)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.2f);
		mainCharacterComponent.HeadFor(skeleton, true);
	}

	public void FinishAttack()
	{
		RaidClient.Instance.OnRaidFinished -= FinishAttack;
		tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.ExitRaid, false, true);
	}

	public void FinishTutorial()
	{
		SoundManager.Instance.PlaySound("Raid/Events/vicotry");
		ShowMessagePopup(LocalizedStrings.Instance.GetString("tutorial_defence_won"), new AnimatedOverlay.AnimationFinished((bool shown, AnimatedOverlay animatedOverlay) => 
		{
			tutorialController.CurrentTutorial = tutorialController.gameObject.AddComponent<RaidTutorial>();
		}), false);
	}
}
