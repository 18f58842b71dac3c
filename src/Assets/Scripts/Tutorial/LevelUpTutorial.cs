/*
 * Guides the player through levelling up the hero after a battle. A popup leads to highlights on
 * the character button, the level-up button and the upgrade confirm button, each step starting the
 * next from its highlighter's click. While the hero upgrade runs, a non-modal gems message stays
 * up beside the finish-now highlight. When PlayerCharacter stops upgrading, both are removed and
 * the close button is highlighted; closing the stats window hands control to
 * StrongerRaidsTutorial.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using MelroLor;

public class LevelUpTutorial : TutorialBase
{
	protected override void Start()
	{
		base.Start();
		ShowMessagePopup();
	}

	private void ShowMessagePopup()
	{
		ShowMessagePopup(LocalizedStrings.Instance.GetString("that_was_a_tough_battle"), OnPopupFinished);
	}

	private void OnPopupFinished(bool shown, AnimatedOverlay animatedOverlay)
	{
		StartCoroutine(PromptHeroButton());
	}

	private IEnumerator PromptHeroButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator;

		// The character button sits under a different HUD group on phones than on other devices,
		// so the path is chosen from ApplicationManager.DeviceType.
		if (ApplicationManager.DeviceType == EDeviceType.Phone)
		{
			uiHighLighterIterator =
				HighlightControl("/RogueUI/Camera/HUD/CharButtonGroup/CharButtonGroupPhone", "CharacterButton");
		}
		else
		{
			uiHighLighterIterator =
				HighlightControl("/RogueUI/Camera/HUD/CharButtonGroup/CharButtonGroupTablet", "CharacterButton");
		}

		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => 
		{ 
			StartCoroutine(PromptLevelUp());
			tutorialController.LogTutorialEvent("open hero stats");
		};
	}

	private IEnumerator PromptLevelUp()
	{
		const string levelUpButton = "/RogueUI/Camera/CharacterStats(Clone)/InventoryGroup/StatsGroup/CharacterInfo/LevelUpButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(levelUpButton);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptStartUpgrade()); };
	}

	private IEnumerator PromptStartUpgrade()
	{
		const string confirmButton = "/RogueUI/Camera/UpgradeCharacterPopup(Clone)/UpgradePopupTemplateSpawner/ObjectPopupTemplate/UpgradeButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(confirmButton);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => 
		{ 
			StartCoroutine(PromptFinishNow()); 
			tutorialController.LogTutorialEvent("hero level up");
		};
	}

	private IEnumerator PromptFinishNow()
	{
		const string finishNowButtonPath = "/RogueUI/Camera/CharacterStats(Clone)/InventoryGroup/StatsGroup/CharacterInfo/FinishNowButton";
		TutorialUIHighlighter uiHighLighter = null;
		// The highlight iterator is created before the message popup is shown, but it is only
		// advanced in the loop below.
		IEnumerator uiHighLighterIterator = HighlightControl(finishNowButtonPath);

		TutorialMessagePopup message = ShowMessagePopup(
			LocalizedStrings.Instance.GetString("tutorial_gems_hero"), null, false);
		// Modal is switched off for this message, which stays open while the finish-now button is
		// highlighted.
		message.Modal = false;

		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		PlayerCharacterState characterState = FarmClient.Instance.Context.PlayerCharacter;
		// Polls each frame until the hero's upgrade ends; if it has already ended, the message and
		// the highlight are removed at once.
		while (characterState.IsUpgrading())
		{
			yield return null;
		}

		tutorialController.UIManager.HideWindow(message.gameObject);

		if (null != uiHighLighter)
		{
			uiHighLighter.Hide();
		}

		StartCoroutine(PromptCloseButton());
	}

	private IEnumerator PromptCloseButton()
	{
		const string closeButton = "/RogueUI/Camera/CharacterStats(Clone)/CloseButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(closeButton);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += FinishTutorial;
	}

	private void FinishTutorial()
	{
		// Adds StrongerRaidsTutorial to this tutorial's own GameObject, unlike the other stages,
		// which add to the controller's.
		tutorialController.CurrentTutorial = gameObject.AddComponent<StrongerRaidsTutorial>();
	}
}
