/*
 * Highlights a room when the town's selection moves to it or away from it. Selection makes the
 * shininess pulse back and forth, scales the room up by ten percent and can show move arrows.
 * Deselection fades the shininess back from its current value and hides the arrows. Awake
 * subscribes to the town manager's selection event and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Linq;
using MelroLor;

[RequireComponent(typeof(TweenShaderShininess), typeof(TweenScale))]
public class RoomSelection : MonoBehaviour {
    TweenShaderShininess selectionShininessTweener;
    TweenScale selectionScaleTweener;
    float defaultShininessFrom = 0.2f;
    float defaultShininessTo = 0.01f;
    InteractiveObject interactiveObject;
    MoveArrowsController moveArrowsController;

    void Awake()
    {
        selectionShininessTweener = this.gameObject.GetComponent<TweenShaderShininess>();
        // The inspector values on the tweener replace the field defaults and become the selection
        // range.
        defaultShininessFrom = selectionShininessTweener.from;
        defaultShininessTo = selectionShininessTweener.to;
        interactiveObject = this.gameObject.GetComponent<InteractiveObject>();
        selectionScaleTweener = this.gameObject.GetComponent<TweenScale>();
        moveArrowsController = gameObject.GetComponentInChildren<MoveArrowsController>();
        if (null != moveArrowsController)
        {
            moveArrowsController.gameObject.SetActive(false);
        }
        var townManager = TownManager.Instance;
        if (null != townManager)
        {
            townManager.OnSelectedObjectChanged += OnSelectionChanged;
        }

        // The scale tween runs from the current scale to 1.1 times it, so a scale of 2 tweens to
        // 2.2.
        selectionScaleTweener.from = this.gameObject.transform.localScale;
        selectionScaleTweener.to = 1.1f * this.gameObject.transform.localScale;
    }
    void OnDestroy()
    {
        var townManager = TownManager.Instance;
        if (null != townManager)
        {
            townManager.OnSelectedObjectChanged -= OnSelectionChanged;
        }
    }

    void OnSelectionChanged(GameObject previous, GameObject next)
    {
        // Changes that involve neither side are ignored. Reselecting the same object counts as
        // selected, because next is checked.
        if (gameObject != previous && gameObject != next) return;

        SetSelected(gameObject == next);
    }

    void SetSelected(bool selected)
    {
        if (selected)
        {
            selectionShininessTweener.from = defaultShininessFrom;
            selectionShininessTweener.to = defaultShininessTo;

            selectionShininessTweener.duration = 0.5f;
            selectionShininessTweener.style = UITweener.Style.PingPong;
            selectionShininessTweener.ResetToBeginning();
            selectionShininessTweener.Play();

            selectionScaleTweener.ResetToBeginning();
            selectionScaleTweener.Play();

            // Arrows appear only for draggable objects and only when no tutorial controller
            // exists.
            if (null != moveArrowsController && interactiveObject.RespondsForDragging() && null == TutorialController.Instance)
            {
                moveArrowsController.ShowArrows();
            }
        }
        else
        {
            // Starts the fade from the shininess currently shown, by interpolating with
            // tweenFactor, so it does not jump, then eases back to the default over one second.
            selectionShininessTweener.from = Mathf.Lerp(selectionShininessTweener.from,
                                                        selectionShininessTweener.to,
                                                        selectionShininessTweener.tweenFactor);
            selectionShininessTweener.to = defaultShininessFrom;

            selectionShininessTweener.duration = 1f;
            selectionShininessTweener.style = UITweener.Style.Once;
            selectionShininessTweener.ResetToBeginning();
            selectionShininessTweener.Play();

            if (null != moveArrowsController)
            {
                moveArrowsController.HideArrows();
            }
        }
    }
}
