/*
 * Walks the player through buying a skeleton warrior as a chain of highlighted controls: a popup,
 * then the build button, the monsters card group, the skeleton card and the OK button. Each step
 * starts the next from its highlighter's OnButtonClick handler. Every prompt coroutine drains the
 * HighlightControl iterator, re-yielding each item to Unity and keeping the last one as the
 * highlighter. After the OK click it polls the farm registry until the skeleton's upgrade ends,
 * then hands control to DefenceTutorial by making it the controller's current tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MelroLor;

public class BuyMonsterTutorial : TutorialBase
{

	protected override void Start()
	{
		base.Start();
		ShowMessagePopup();
	}

	private void ShowMessagePopup()
	{
		ShowMessagePopup(
			LocalizedStrings.Instance.GetString("create_defence_tutorial"), OnPopupFinished, true);
	}

	private void OnPopupFinished(bool shown, AnimatedOverlay animatedOverlay)
	{
		StartCoroutine(PromptShopButton());
	}

	private IEnumerator PromptShopButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl("/RogueUI/Camera/HUD/BuildButton");
		yield return uiHighLighterIterator.Current;
		// Re-yields each step so that any waits inside HighlightControl still pause this
		// coroutine; the last item is the highlighter whose click advances the tutorial.
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptMonstersButton()); };
	}

	private IEnumerator PromptMonstersButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		const string monstersButtonPath = "/RogueUI/Camera/StoreMenu(Clone)/CardsGrid/MonstersCardGroup";

		IEnumerator uiHighLighterIterator =
			HighlightControl(monstersButtonPath, "BuildButton");
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptSkeletonButton()); };
	}

	private IEnumerator PromptSkeletonButton()
	{
		const string skeletonButtonPath = "/RogueUI/Camera/BuildMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/skeleton_warrior_nameCardItem";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(skeletonButtonPath, "UpgradeButton");
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		DraggableCamera dragCamera = FindObjectOfType<DraggableCamera>(); 

		dragCamera.transform.position = new Vector3(20.0f, 0.0f, 0.0f);

		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptOKButton()); };
	}

	private IEnumerator PromptOKButton()
	{
		const string okButtonPath = "/RogueUI/Camera/BuildingModeUI(Clone)/GameObject/OkButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(okButtonPath);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => {
			StartCoroutine(PromptFinishNow());
			tutorialController.LogTutorialEvent("build skeleton");
		};
	}

	private IEnumerator PromptFinishNow()
	{
		const string finishNowButton = "/RogueUI";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(finishNowButton);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		// Picks the first SkeletonWarrior seen upgrading and waits one frame per pass until that
		// same object reports it is no longer upgrading. A skeleton chosen in a pass cannot also
		// end the loop in that pass, because it was chosen for being mid-upgrade.
		bool isUpgrading = true;
		DungeonObjectState upgradedObject = null;
		while (isUpgrading)
		{
			foreach (KeyValuePair<int, GridObjectState> registryItem in FarmClient.Instance.Context.Registry)
			{
				DungeonObjectState dungeonState = registryItem.Value as DungeonObjectState;
				if (dungeonState != null && dungeonState.ObjectType == EDungeonObjectType.SkeletonWarrior)
				{
					if (upgradedObject == null && dungeonState.IsUpgrading())
					{
						upgradedObject = dungeonState;
					}
					if (dungeonState == upgradedObject && !dungeonState.IsUpgrading())
					{
						isUpgrading = false;
					}
				}
			}
			yield return null;
		}

		if (null != uiHighLighter)
		{
			uiHighLighter.Hide();
		}

		FinishTutorial();
	}

	/// <summary>
	/// Adds DefenceTutorial to the controller's GameObject, so the next stage runs its own Start.
	/// </summary>
	private void FinishTutorial()
	{
		tutorialController.CurrentTutorial = tutorialController.gameObject.AddComponent<DefenceTutorial>();
	}
}
