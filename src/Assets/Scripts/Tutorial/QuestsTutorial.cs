/*
 * Teaches claiming a quest reward once the quest-finished popup animation is over. Input is
 * blocked while waiting, then a popup leads to highlighted prompts for the quests button, the
 * first active claim button in the quest grid and the panel's close button. Closing hides the last
 * window and hands control to EconomyTutorial.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using MelroLor;

public class QuestsTutorial : TutorialBase
{

	protected override void Start()
	{
		base.Start();
		StartCoroutine(ShowClaimRewardPopup());
	}
	
	private IEnumerator ShowClaimRewardPopup()
	{
		// Activates the UI manager's input blocker for the wait, then polls every half second,
		// after an initial 1.2 s, until the popup animation stops.
		GameObject blocker = tutorialController.UIManager.transform.FindChild("InputBlockerCollider").gameObject;
		blocker.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		while(QuestFinishedPopup.AnimationIsPlaying)
		{
			yield return new WaitForSeconds(0.5f);
		}
		blocker.SetActive(false);
		ShowMessagePopup(LocalizedStrings.Instance.GetString("claim_reward_tutorial"), OnPopupFinished);
		
	}
	private void OnPopupFinished(bool shown, AnimatedOverlay animatedOverlay)
	{
		StartCoroutine(PromptQuestButton());
	}
	
	private IEnumerator PromptQuestButton()
	{
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl("/RogueUI/Camera/HUD/QuestsButton");
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptClaimButton()); };
	}
	
	private IEnumerator PromptClaimButton()
	{
		// Gives the quests panel 0.2 s to appear before looking it up by path.
		yield return new WaitForSeconds(0.2f);
		UIScrollView scrollView = GameObject.Find("/RogueUI/Camera/QuestsPanel(Clone)/ScrollView").GetComponent<UIScrollView>();
		QuestGrid grid = scrollView.GetComponentInChildren<QuestGrid>();
		var children = grid.GetChildList();
		GameObject button = null;
		// Takes the first grid child whose ClaimButton is active by its own flag (activeSelf);
		// children without a ClaimButton, or with it switched off, are skipped.
		foreach(var child in children)
		{
			Transform btnTransform = null;
			btnTransform = child.FindChild("ClaimButton");
			if(null != btnTransform)
			{
				GameObject claimButton = child.FindChild("ClaimButton").gameObject;
				if(claimButton.activeSelf)
				{
					button = claimButton;
					break;
				}
			}
		}

		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(button);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { StartCoroutine(PromptCloseButton()); };
	}
	
	private IEnumerator PromptCloseButton()
	{
		const string closeButton = "/RogueUI/Camera/QuestsPanel(Clone)/CloseButtonPanel/CloseButton";
		TutorialUIHighlighter uiHighLighter = null;
		IEnumerator uiHighLighterIterator =
			HighlightControl(closeButton);
		while (uiHighLighterIterator.MoveNext())
		{
			yield return uiHighLighterIterator.Current;
			uiHighLighter = uiHighLighterIterator.Current as TutorialUIHighlighter;
		}
		
		uiHighLighter.OnButtonClick += () => { tutorialController.UIManager.HideLastWindow(); FinishTutorial(); };
	}
	
	private void FinishTutorial()
	{
		tutorialController.CurrentTutorial = gameObject.AddComponent<EconomyTutorial>();
	}
}
