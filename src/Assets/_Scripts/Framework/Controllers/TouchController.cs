/*
 * Turns the touches kept by TouchManager into gesture callbacks through a per-frame state machine;
 * subclasses react by overriding the empty virtual handlers. Update runs UpdateTouches unless
 * input is Disabled. A frame with no touches parks the state in WaitingForInteraction, and the
 * next touched frame fires InteractionBegun and returns to Normal. One touch is routed to tap,
 * long-press and drag handling, two touches to pinch handling, and an interaction that starts over
 * the UI is ignored until every finger lifts.
 */
using UnityEngine;
 
public abstract class TouchController : MonoBehaviour
{
    public enum EInputState
    {
        Disabled,
        WaitingForInteraction,
        Normal,
        Dragging,
        Zooming,
        TouchedGUI
    }
    
    /// <summary>
    /// Seconds a single touch must stay in Normal before HandleLongTouchPress fires once; the
    /// countdown restarts only when a new interaction begins.
    /// </summary>
    private const float LONG_TOUCH_DELAY = 0.5f;
    public EInputState InputState { get { return inputState; } }
    protected TouchManager touchManager;
    
    protected EInputState inputState = EInputState.Normal;
    private float longTouchTimer = LONG_TOUCH_DELAY;
    
    public void EnableInput(bool enable)
    {
        inputState = (enable) ? EInputState.Normal : EInputState.Disabled;
    }
    
	protected virtual void Awake()
	{
        // Takes the first TouchManager found in the scene; UpdateTouches dereferences it every
        // frame, so one must exist.
        touchManager = FindObjectOfType(typeof(TouchManager)) as TouchManager;
	}
	
	protected virtual void Update()
	{
        if(inputState != EInputState.Disabled)
        {
            UpdateTouches();
        }
	}
	
	protected virtual void UpdateTouches() {
		if (touchManager.HasTouches()) 
        {
            if (inputState == EInputState.WaitingForInteraction)
            {
                InteractionBegun();
                inputState = EInputState.Normal;
                longTouchTimer = LONG_TOUCH_DELAY;
            }
            // TouchedGUI matches no branch in the one- or two-touch handlers, so the rest of this
            // interaction is swallowed until all fingers lift.
            if (inputState == EInputState.Normal && UICamera.isOverUI)
            {
                inputState = EInputState.TouchedGUI;
            }
			if (touchManager.TouchCount() == 1)
			{
				HandleOneTouch();
			}
			else if (touchManager.TouchCount() == 2)
			{
				HandleTwoTouches();
			}
        }
        else
        {
            inputState = EInputState.WaitingForInteraction;
        }
	}
	
	protected virtual void HandleOneTouch() 
	{
        var touch = touchManager.TouchAt(0);
        if (inputState == EInputState.Normal)
        {
            if (longTouchTimer > 0.0f)
            {
                longTouchTimer -= Time.deltaTime;
                if (longTouchTimer <= 0.0f)
                {
                    HandleLongTouchPress(touch.Position);
                }
            }
            
            if (touch.TouchState == TouchManager.CustomTouch.ETouchState.Ended)
            {
                HandleOneTouchEnd(touch.Position);
            }
            else if (touch.TouchState == TouchManager.CustomTouch.ETouchState.Moving)
            {
                //check if we need to start dragging
                if (touch.MeanDirectionFromBeginning().magnitude > 15.0f) 
                {
                    inputState = EInputState.Dragging;
                    HandleDraggingStart(touch.FirstPosition);
                }
            }
        }
         
        if (inputState == EInputState.Dragging) 
        {
            if (touch.TouchState == TouchManager.CustomTouch.ETouchState.Moving) 
            {
                HandleDragging(touch.Position, touch.LastPosition);
            }
            else if (touch.TouchState == TouchManager.CustomTouch.ETouchState.Ended) 
            {
                // MeanDirection(6) is Position minus the history entry at index 6, the position
                // seven updates back, passed on as the release direction.
                HandleDraggingEnd(touch.Position, touch.MeanDirection(6));
            }
        }
	}
	
	protected virtual void HandleTwoTouches()
	{
		// Zooming persists while any finger remains, so lifting one finger of a pinch does not
		// fall back to single-touch handling; a drag in progress ignores a second finger.
		if (inputState == EInputState.Normal || inputState == EInputState.Zooming)
		{
			inputState = EInputState.Zooming;
			var firstTouch = touchManager.TouchAt(0);
            var secondTouch = touchManager.TouchAt(1);
            HandlePinchGesture(firstTouch, secondTouch);
		}
	}
	
	protected virtual void HandleOneTouchEnd(Vector2 position)
	{
	}
	
	protected virtual void HandleLongTouchPress(Vector2 currentPosition)
	{
	}
	
	protected virtual void InteractionBegun()
	{
	
	}
	
	protected virtual void HandlePinchGesture(TouchManager.CustomTouch firstTouch, TouchManager.CustomTouch secondTouch)
	{
	}
	
	protected virtual void HandleDraggingStart(Vector2 currentPosition)
	{
	}
	
	protected virtual void HandleDraggingEnd(Vector2 position, Vector2 meanDirection)
	{
	}
	
	protected virtual void HandleDragging(Vector2 currentPosition, Vector2 lastPosition)
    {
    }
}
