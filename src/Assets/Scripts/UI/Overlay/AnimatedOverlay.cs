/*
 * Runs the show and hide animations of an overlay built from tweeners on its children. On Awake
 * the tweeners are sorted by their tween group into a show list, a hide list and a list of the
 * rest. Show or Hide stores the caller's callback, resets and enables one list, and sets an
 * animating state. Update then polls that list each frame, and once no tween in it is still
 * running it moves to Presented or Hidden and invokes the stored callback. Only one callback is
 * kept, so a later Show or Hide replaces the earlier one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AnimatedOverlay : MonoBehaviour
{
    /// <summary>
    /// Values are compared as integers with each tweener's tweenGroup, so they must match the group
    /// numbers set on the tweeners.
    /// </summary>
    public enum EAnimationGroup
    {
        Show = 1,	// Tagged for show animation.
        Hide = 2,	// Tagged for hide animation.
        ResourceAquisition = 3 // Tagged for resource acuisition animation
    }

    /// <summary>
    /// Idle until the first Show or Hide; after that the state moves between the two animating
    /// states and Presented or Hidden.
    /// </summary>
    public enum EState
    {
        Idle,
        ShowingAnimation,
        Presented,
        HidingAnimation,
        Hidden
    }

    [SerializeField]
    protected EAnimationGroup showGroup = EAnimationGroup.Show;
    [SerializeField]
    protected EAnimationGroup hideGroup = EAnimationGroup.Hide;

    public delegate void AnimationFinished(bool shown, AnimatedOverlay animatedOverlay);

    protected AnimationFinished stateCallback = null;

    private EState state = EState.Idle;

    public bool DebugShow = false;
    public bool DebugHide = false;

    public EState State
    {
        get { return state; }
    }

    /// <summary>
    /// othersTweener collects tweeners that belong to neither group; nothing here starts them.
    /// </summary>
    LinkedList<UITweener> tweenersToShow = new LinkedList<UITweener>();
    LinkedList<UITweener> tweenersToHide = new LinkedList<UITweener>();
    LinkedList<UITweener> othersTweener = new LinkedList<UITweener>();

    /// <summary>
    /// Tweeners added here stay only until the next BindTweeners call, which clears all three
    /// lists.
    /// </summary>
    public void AddTweener(UITweener t, bool isTweenerToPresent)
    {
        if (isTweenerToPresent)
        {
            tweenersToShow.AddLast(t);
        }
        else
        {
            tweenersToHide.AddLast(t);
        }
    }

    public void BindTweeners()
    {
        tweenersToShow.Clear();
        tweenersToHide.Clear();
        othersTweener.Clear();

        // Passing true includes inactive children, so tweeners on currently hidden parts are bound
        // as well.
        UITweener[] availableTweeners = GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tweener in availableTweeners)
        {
            // If showGroup and hideGroup hold the same value, every matching tweener lands only in
            // the show list.
            if ((int)showGroup == tweener.tweenGroup)
            {
                tweenersToShow.AddLast(tweener);
            }
            else if ((int)hideGroup == tweener.tweenGroup)
            {
                tweenersToHide.AddLast(tweener);
            }
            else
            {
                othersTweener.AddLast(tweener);
            }
        }
    }

    public void Show(AnimationFinished callback = null)
    {
        stateCallback = callback;
        StartTweenerGroup(showGroup);
    }

    public void ShowWithDelay(AnimationFinished callback = null) {
        StartCoroutine(ShowCoroutine(callback));
    }

    private IEnumerator ShowCoroutine(AnimationFinished callback = null) {
         
        UIPanel[] panels = GetComponentsInChildren<UIPanel>();
        // Each panel's alpha is saved and set to zero, held there for two frames, then restored
        // just before the show tweens start, so the content stays invisible until the animation
        // begins.
        float[] panelAlphas = new float[panels.Length];
        if (null != panels)
        {
            for (int i = 0; i < panels.Length; ++i)
            {
                panelAlphas[i] = panels[i].alpha;
                panels[i].alpha = 0;
            }

            yield return null;
            // Twice. To be confident.
            yield return null;

            for (int i = 0; i < panels.Length; ++i)
            {
                panels[i].alpha = panelAlphas[i];
            }
            Show(callback);
        }
        else {
            Debug.LogError("UIPanel should be on the Overlay widget");
        }
    }

    public void Hide(AnimationFinished callback = null)
    {
        stateCallback = callback;
        StartTweenerGroup(hideGroup);
    }

	public void HideAndDestroy() {
		
		// The object is destroyed only once the hide tweens have finished and the callback fires.
		Hide(
			delegate (bool isShown, AnimatedOverlay sender) {
				Destroy(sender.gameObject);
			}
		);
	}

    /// <summary>
    /// Any tag other than showGroup selects the hide list. Clearing onFinished removes finish
    /// handlers, so completion is seen only through the polling in Update.
    /// </summary>
    protected void StartTweenerGroup(EAnimationGroup tweenTag)
    {
        LinkedList<UITweener> currentTweeners = (tweenTag == showGroup) ? tweenersToShow : tweenersToHide;

        if (tweenTag == showGroup)
        {
            state = EState.ShowingAnimation;
        }
        else
        {
            state = EState.HidingAnimation;
        }

        foreach (UITweener tweener in currentTweeners)
        {
            tweener.ResetToBeginning();
            tweener.enabled = true;
            tweener.onFinished.Clear();
        }
    }

    protected virtual void FinishedShow()
    {
        state = EState.Presented;
        if (stateCallback != null)
        {
            stateCallback(true, this);
        }
    }

    protected IEnumerator WaitAnchorsCoroutine() {
        yield return new WaitForEndOfFrame();
    }

    protected virtual void FinishedHide()
    {
        state = EState.Hidden;
        if (stateCallback != null)
        {
            stateCallback(false, this);
        }
    }

    protected virtual void Awake()
    {
        BindTweeners();
    }

    protected virtual void Update()
    {
        // True while at least one tween is enabled and on an active object. A tween on an inactive
        // object counts as done, and an empty list counts as finished at once, so an overlay with
        // no hide tweeners reaches Hidden on the next frame.
        Func<IEnumerable<UITweener>, bool> checkForFinish = (IEnumerable<UITweener> tweeners) => {
            foreach (UITweener tween in tweeners) {
                if (tween.enabled && tween.gameObject.activeInHierarchy) {
                    return true;
                }
            }
            return false;
        };

        // Return if any tween is still animating
        if (state == EState.HidingAnimation)
        {
            if (!checkForFinish(tweenersToHide))
            {
                FinishedHide();
            }
        }
        else if (state == EState.ShowingAnimation)
        {
            if (!checkForFinish(tweenersToShow))
            {
                FinishedShow();
            }
        }

        // Inspector switches: setting one triggers a single Show or Hide with no callback, then
        // resets itself.
        if (DebugShow)
        {
            Show();
            DebugShow = false;
        }

        if (DebugHide)
        {
            Hide();
            DebugHide = false;
        }
    }
}
