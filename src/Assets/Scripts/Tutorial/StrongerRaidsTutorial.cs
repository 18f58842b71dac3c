/*
 * Walks the player through building a SkillFactory and making power strike items, then hands over
 * to QuestsTutorial. Most steps highlight one control through HighlightControl, read the last
 * highlighter it yielded, and start the next step from that highlighter's click or from a popup's
 * close callback, so the steps run strictly in order. Two steps instead poll game state every
 * frame: the farm registry for an upgrading SkillFactory, and the resource counts measured against
 * POWER_STRIKES_TO_BUILD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class StrongerRaidsTutorial : TutorialBase
{
	/// <summary>
	/// Target count both for the SkillSlots resource waited on in PromptPowerStrikePotions and for
	/// the PowerStrike resource checked in PromptFinishNowBrewing.
	/// </summary>
	private const int POWER_STRIKES_TO_BUILD = 5;

	protected override void Start()
	{
		base.Start();

		ShowWellDonePopup();
	}

	private void ShowWellDonePopup()
	{
		// The next step starts only after this popup is clicked and HideWindow runs the callback.
		ShowMessagePopup(LocalizedStrings.Instance.GetString("well_done_tutorial"), (shown, animatedOverlay) =>
		{
			StartCoroutine(PromptShopButton());
		});
	}

	private IEnumerator PromptShopButton()
	{
		string buildButtonPath = "/RogueUI/Camera/HUD/BuildButton";
		IEnumerator uiHighLighterIterator = HighlightControl(buildButtonPath);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () => 
		{
			StartCoroutine(PromptBuildingsButton());
		};
	}

	private IEnumerator PromptBuildingsButton()
	{
		string buildingsButtonPath = "/RogueUI/Camera/StoreMenu(Clone)/CardsGrid/BuildingsCardGroup";
		// The second argument names the child under the card that receives the click, while the
		// whole card is highlighted.
		IEnumerator uiHighLighterIterator = HighlightControl(buildingsButtonPath, "BuildButton");

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () =>
		{
			StartCoroutine(PromptBreweryButton());
		};
	}

	private IEnumerator PromptBreweryButton()
	{
		string breweryButtonPath = "/RogueUI/Camera/BuildMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/skill_factory_nameCardItem";

		((GameObject.Find(breweryButtonPath).transform.parent.parent).GetComponent<UIScrollView>() as UIScrollView).enabled = false;

		// The scroll view two levels above the card is disabled just before this, so the card
		// stays in place while highlighted; the click handler enables it again.
		IEnumerator uiHighLighterIterator = HighlightControl(breweryButtonPath, "UpgradeButton");

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () => 
		{
			StartCoroutine(PromptOKButton());
			((GameObject.Find(breweryButtonPath).transform.parent.parent).GetComponent<UIScrollView>() as UIScrollView).enabled = true;
		};

		// Runs only after the loop ends, that is once the card has been found and its highlighter
		// yielded.
		FarmCamera.Instance.AnimateZoom(0.2f);
	}

	private IEnumerator PromptOKButton()
	{
		string okButtonPath = "/RogueUI/Camera/BuildingModeUI(Clone)/GameObject/OkButton";
		IEnumerator uiHighLighterIterator = HighlightControl(okButtonPath);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () => 
		{
			StartCoroutine(PromptFinishNowBuilding());
			tutorialController.LogTutorialEvent("build brewery");
		};
	}

	private IEnumerator PromptFinishNowBuilding()
	{
		string finishNowButton = "/RogueUI/Camera/HUD/BuildingButtonsPanel/BoostButton";
		// The iterator does nothing until the loop below calls MoveNext, so the message popup is
		// shown before the search begins.
		IEnumerator uiHighLighterIterator = HighlightControl(finishNowButton);

		TutorialMessagePopup message = ShowMessagePopup(LocalizedStrings.Instance.GetString("tutorial_gems_building"));
		message.Modal = false;
		message.BubbleOffset(new Vector2(0, 100));

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		bool isUpgrading = false;

		// Checks every frame. isUpgrading becomes true if any registry entry is a SkillFactory
		// that reports IsUpgrading, and the loop exits on the first frame where none does.
		while (true)
		{
			isUpgrading = false;

			foreach (KeyValuePair<int, GridObjectState> registryItem in FarmClient.Instance.Context.Registry)
			{
				DungeonObjectState dungeonState = registryItem.Value as DungeonObjectState;

				isUpgrading |= (dungeonState != null && dungeonState.ObjectType == EDungeonObjectType.SkillFactory && dungeonState.IsUpgrading());
			}

			if (isUpgrading)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}

		tutorialController.UIManager.HideWindow(message.gameObject);

		// This step ends when the upgrade finishes rather than on a click, so the highlighter is
		// hidden here.
		if (null != uiHighLighter)
		{
			uiHighLighter.Hide();
		}

		FindObjectOfType<ButtonsPanel>().UpdateButtonsPanel();

		ShowMessagePopup(LocalizedStrings.Instance.GetString("ready_to_brew"), (objectShown, objectAnimatedOverlay) => 
		{
			StartCoroutine(PromptBrewSkillsButton());
		});
	}

	private IEnumerator PromptSelectBrewery()
	{
		while (true)
		{
			// Checks each frame for a selected RoomDraggableObject whose FarmDungeonObject is a
			// SkillFactory, then starts the brew prompt and stops.
			RoomDraggableObject roomDraggableObject = TownManager.Instance.SelectedObject as RoomDraggableObject;

			if (null != roomDraggableObject)
			{
				FarmDungeonObject roomObject = roomDraggableObject.GetComponent<FarmDungeonObject>();

				if (roomObject.StateOfObject.ObjectType == EDungeonObjectType.SkillFactory)
				{
					StartCoroutine(PromptBrewSkillsButton());
					break;
				}
			}

			yield return null;
		}
	}

	private IEnumerator PromptBrewSkillsButton()
	{
		string brewButtonPath = "/RogueUI/Camera/HUD/BuildingButtonsPanel/BuildButton";
		IEnumerator uiHighLighterIterator = HighlightControl(brewButtonPath);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () => 
		{
			ShowTapAndHoldPopup();
		};
	}

	private void ShowTapAndHoldPopup()
	{
		ShowMessagePopup(LocalizedStrings.Instance.GetString("tap_and_hold"), (shown, animatedOverlay) =>
		{
			StartCoroutine(PromptPowerStrikePotions());
		});
	}

	private IEnumerator PromptPowerStrikePotions()
	{
		string powerStrikeButton = "/RogueUI/Camera/BuildSkillsMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/skill_power_chop_nameCardItem";
		IEnumerator uiHighLighterIterator = HighlightControl(powerStrikeButton, "UpgradeButton");

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		// The highlighter stays open across clicks until SkillSlots reaches the target: with a
		// target of 5, values 0 to 4 keep waiting and 5 ends the loop.
		uiHighLighter.ShouldCloseAfterClick = false;

		// The LimitedValue is fetched once, and its CurValue is checked every frame below.
		LimitedValue<int> potionsAmount = FarmClient.Instance.Context.Resources[EResourceType.SkillSlots];

		while (potionsAmount.CurValue < POWER_STRIKES_TO_BUILD)
		{
			yield return null;
		}

		GameObject.Find(powerStrikeButton).GetComponent<CardItem>().AbortCoroutine();
		uiHighLighter.Hide();

		tutorialController.LogTutorialEvent("build potions");

		StartCoroutine(PromptCloseButton());
	}

	private IEnumerator PromptCloseButton()
	{
		string closeButton = "/RogueUI/Camera/BuildSkillsMenu(Clone)/StoreTemplateSpawner/StoreTemplate/CloseButton";
		IEnumerator uiHighLighterIterator = HighlightControl(closeButton);

		while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
		}

		TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		uiHighLighter.OnButtonClick += () =>
		{
			StartCoroutine(PromptFinishNowBrewing());
		};
	}

	private IEnumerator PromptFinishNowBrewing()
	{
		// finish immediately building
		LimitedValue<int> powerstrikeAmount = FarmClient.Instance.Context.Resources[EResourceType.PowerStrike];

		// If PowerStrike has already reached the target, for example 5 or more, the boost step is
		// skipped. Otherwise the boost button stays highlighted until the count gets there.
		if (powerstrikeAmount.CurValue < POWER_STRIKES_TO_BUILD)
		{
			string finishNowButton = "/RogueUI/Camera/HUD/BuildingButtonsPanel/BoostButton";
			IEnumerator uiHighLighterIterator = HighlightControl(finishNowButton);

			while (uiHighLighterIterator != null && uiHighLighterIterator.MoveNext())
			{
				yield return uiHighLighterIterator.Current;
			}

			TutorialUIHighlighter uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;

			while (powerstrikeAmount.CurValue < POWER_STRIKES_TO_BUILD)
			{
				yield return null;
			}

			uiHighLighter.Hide();
		}

		FinishTutorial();
	}

	private void FinishTutorial()
	{
		// Adds QuestsTutorial to this component's own GameObject and makes it the controller's
		// current tutorial.
		tutorialController.CurrentTutorial = gameObject.AddComponent<QuestsTutorial>();
	}
}
