// Stand-in for NGUI's UIButtonColor: the Normal/Hover/Pressed/Disabled state of a pressable object (the colours are not drawn).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	protected State mState = State.Normal;

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled)
			SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
