/*
 * Base for tutorial steps. Start caches the TutorialController on the same object, and the helpers
 * use its UIManager to open popups and highlighters. ShowMessagePopup opens a popup that closes on
 * click and passes the caller's callback to HideWindow. Both HighlightControl overloads are
 * coroutines whose last yielded value is the configured TutorialUIHighlighter, which callers
 * collect by driving the iterator themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class TutorialBase : MonoBehaviour
{
	protected TutorialController tutorialController;

	protected virtual void Start()
	{
		// Subclasses that override Start must call base.Start before using tutorialController.
		tutorialController = GetComponent<TutorialController>();
	}

	protected TutorialMessagePopup ShowMessagePopup(string message,
		AnimatedOverlay.AnimationFinished clickCallback = null,
		bool showTapToContinue = false,
		float blockTime = 1)
	{
		TutorialMessagePopup tutorialPopup = tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.TutorialMessagePopup).GetComponent<TutorialMessagePopup>();
		tutorialPopup.BlockTime = blockTime;
		tutorialPopup.MessageText = message;

		if (showTapToContinue)
		{
			tutorialPopup.ShowTapToContinue();
		}

		// The popup closes on any click; the callback, which may be null, runs through HideWindow.
		tutorialPopup.OnPopupClick += () =>
		{
			tutorialController.UIManager.HideWindow(tutorialPopup.gameObject, clickCallback);
		};

		return tutorialPopup;
	}

	protected IEnumerator HighlightControl(string controlPath, string clickableControlPath = null, bool shouldBlock = true)
	{
		GameObject control = null;
		// Searches each frame for up to about 10 seconds of game time. On timeout it logs an error
		// and yields no highlighter, so a caller reading Current afterwards gets null.
		float currTime = Time.time;

		do
		{
			control = GameObject.Find(controlPath);

			if (null != control)
			{
				break;
			}

			yield return null;

			if (Time.time - currTime > 10)
			{
				Debug.LogError("Can not find path to highlight: " + controlPath);
				break;
			}
		}
		while (null == control);

		if (null != control)
		{
			TutorialUIHighlighter uiHighLighter = tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.TutorialUIHighlighter).GetComponent<TutorialUIHighlighter>();
			uiHighLighter.Control = control;
			// When a path is given, it is resolved as a child of the found control through
			// FindChild.
			uiHighLighter.ClickableControl = (null == clickableControlPath) ? control : control.transform.FindChild(clickableControlPath).gameObject;
			uiHighLighter.BlockOtherControls = shouldBlock;

			yield return uiHighLighter;
		}
	}

	/// <summary>
	/// For an object that is already known, so there is no search or timeout; blocking defaults to
	/// off here, unlike the path overload.
	/// </summary>
	protected IEnumerator HighlightControl(GameObject control, bool shouldBlock = false, GameObject clickableControl = null)
	{
		TutorialUIHighlighter uiHighLighter = tutorialController.UIManager.RequestAction(gameObject, UIStackManager.EAction.TutorialUIHighlighter).GetComponent<TutorialUIHighlighter>();
		uiHighLighter.Control = control;
		uiHighLighter.ClickableControl = (null == clickableControl) ? control : clickableControl;
		uiHighLighter.BlockOtherControls = shouldBlock;

		yield return uiHighLighter;
	}
}
