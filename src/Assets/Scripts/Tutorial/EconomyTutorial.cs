/*
 * Teaches building and boosting a gold-producing room, then asks for the player's name and ends
 * the tutorial chain. Two popups lead into highlighted prompts for the build button, the buildings
 * card group, the paper_generator card and the OK button, each chained through its highlighter's
 * OnButtonClick. It then waits on the farm registry until no PaperGenerator is upgrading, shows a
 * gems message, highlights the boost button and polls the first RoomGeneratorState until its
 * production is boosted. Three more popups follow; the last takes a name, stores it as the user
 * name and passes it to the controller's FinishTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MelroLor;

using Prime31;

public class EconomyTutorial : TutorialBase
{
	protected override void Start()
	{
		base.Start();
		ShowMessagePopup(LocalizedStrings.Instance.GetString("lets_go_attack"), DialogOops);
	}

	private void DialogOops(bool show, AnimatedOverlay animatedOverlay)
	{
		ShowMessagePopup(LocalizedStrings.Instance.GetString("oops"), OnPopupFinished);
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
		// Drains HighlightControl, re-yielding each step to Unity; the last item is taken as the
		// highlighter whose click starts the next prompt.
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptBuildingsButton()); };
	}
	
	private IEnumerator PromptBuildingsButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		const string buildingsButtonPath = "/RogueUI/Camera/StoreMenu(Clone)/CardsGrid/BuildingsCardGroup";
		
		IEnumerator uiHighLighterIterator =
			HighlightControl(buildingsButtonPath, "BuildButton");
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptGoldMineButton()); };
	}
	
	private IEnumerator PromptGoldMineButton()
	{
		const string goldMineButtonPath = "/RogueUI/Camera/BuildMenu(Clone)/StoreTemplateSpawner/StoreTemplate/ItemsRoot/ItemsScrollableView/Grid/paper_generator_nameCardItem";
		((UIScrollView)GameObject.Find(goldMineButtonPath).transform.parent.parent.GetComponent<UIScrollView>()).enabled = false; 
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(goldMineButtonPath, "UpgradeButton");
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { 
			StartCoroutine(PromptOKButton()); 
			((UIScrollView)GameObject.Find(goldMineButtonPath).transform.parent.parent.GetComponent<UIScrollView>()).enabled = true;
		};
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
			tutorialController.LogTutorialEvent("build gold mine");
		};
	}

	private IEnumerator PromptFinishNow()
	{
		const string finishNowButton = "/RogueUI/Camera/HUD/BuildingButtonsPanel/BoostButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(finishNowButton);

		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		// Each pass ORs together every PaperGenerator's upgrading flag and waits a frame while any
		// is set. If none is upgrading on the first pass, the loop ends at once and the gems popup
		// shows without waiting.
		bool isUpgrading = false;
		while (true)
		{
			isUpgrading = false;
			foreach (KeyValuePair<int, GridObjectState> registryItem in FarmClient.Instance.Context.Registry)
			{
				DungeonObjectState dungeonState = registryItem.Value as DungeonObjectState;
				isUpgrading |= (dungeonState != null && dungeonState.ObjectType == EDungeonObjectType.PaperGenerator && dungeonState.IsUpgrading());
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

		if (null != uiHighLighter)
		{
			uiHighLighter.Hide();
		}

		ShowMessagePopup(LocalizedStrings.Instance.GetString("you_can_use_gems"), (objectShown, objectAnimatedOverlay) => {StartCoroutine(PromptBoostButton());});
	}

	private IEnumerator PromptBoostButton()
	{
		const string finishNowButton = "/RogueUI/Camera/HUD/BuildingButtonsPanel/BoostButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(finishNowButton);

		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		// Takes the first RoomGeneratorState in registry order and waits a frame at a time until
		// its production process reports boosted.
		RoomGeneratorState generator = null;
		foreach (KeyValuePair<int, GridObjectState> registryItem in FarmClient.Instance.Context.Registry)
		{
			generator = registryItem.Value as RoomGeneratorState;
			if (generator != null)
			{
				break;
			}
		}
		while (!generator.ProductionProcess.IsBoosted())
		{
			yield return null;
		}

		DialogReadyToLead();
	}

	private void DialogReadyToLead()
	{
		tutorialController.LogTutorialEvent("boost gold");
		ShowMessagePopup(LocalizedStrings.Instance.GetString("you_are_ready_to_lead"), (objectShown, objectAnimatedOverlay) => { AttackDialog(); });
	}

	private void AttackDialog()
	{
		ShowMessagePopup(LocalizedStrings.Instance.GetString("start_by_developing"), (objectShown, objectAnimatedOverlay) => { NameDialog(); });
	}

	/// <summary>
	/// Highlights the play button and opens the name dialog when it is clicked.
	/// </summary>
	private IEnumerator PromptAttackButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl("/RogueUI/Camera/HUD/PlayButton");
		
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}

		uiHighLighter.OnButtonClick += () => { NameDialog(); };
	}

	private void NameDialog()
	{
		// Clearing OnPopupClick leaves the confirm button as the way forward; CheckName sets
		// whether that button is enabled on each text change.
		TutorialMessagePopup namePopup = ShowMessagePopup(LocalizedStrings.Instance.GetString("tell_name"), null, false);
		namePopup.BubbleOffset(new Vector2(0, 200));
		namePopup.OnPopupClick = null;
		namePopup.EnableTextInput(true);
		namePopup.OnInputTextChanged += CheckName;
		namePopup.OnButtonClick += () =>
		{ 
			string text = namePopup.InputText;

			// An empty name is replaced by Hero plus a four-digit number. Random.Range with ints
			// excludes 9999, so values run from 666 to 9998, and D4 pads 666 to Hero0666.
			if (string.IsNullOrEmpty(text))
			{
				text = string.Format("Hero{0:D4}", UnityEngine.Random.Range(666, 9999));
			}

			NetworkClient.Instance.Context.UserName = text;
			tutorialController.UIManager.HideWindow(namePopup.gameObject);
			FinishTutorial(text);
		};
	}

	private void CheckName(TutorialMessagePopup namePopup, string inputText)
	{
		// Confirm is enabled only for non-empty text that differs from the localized name prompt;
		// typing the prompt text itself, for example, keeps it disabled.
		namePopup.EnableConfirmButton(inputText.Length > 0 && inputText != LocalizedStrings.Instance.GetString("tutorial_prompt_name"));
	}

	/// <summary>
	/// Ends the whole tutorial through the controller with the chosen name, instead of adding
	/// another tutorial component.
	/// </summary>
	private void FinishTutorial(string username)
	{
		tutorialController.FinishTutorial(username);
	}
}
