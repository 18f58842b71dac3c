// Stand-in for NGUI's UIButton: runs its onClick list when clicked while enabled and shows the sprite of its state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] string mHoverSprite;
	[SerializeField] string mPressedSprite;
	[SerializeField] string mDisabledSprite;
	[SerializeField] bool mIsEnabled = true;

	// Enabled and clickable: with a collider, the collider's enabled flag (NGUI's way); without one, the button's own flag.
	public override bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mIsEnabled;
		}
		set
		{
			// Without a collider this stub only stores its own flag; NGUI then turns the UIButton
			// component itself off. The stub also calls SetState even when the value is unchanged.
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	public string hoverSprite
	{
		get { return mHoverSprite; }
		set { mHoverSprite = value; if (mState == State.Hover) SetSprite(value); }
	}

	public string pressedSprite
	{
		get { return mPressedSprite; }
		set { mPressedSprite = value; if (mState == State.Pressed) SetSprite(value); }
	}

	public string disabledSprite
	{
		get { return mDisabledSprite; }
		set { mDisabledSprite = value; if (mState == State.Disabled) SetSprite(value); }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Normal: SetSprite(mNormalSprite); break;
			case State.Hover: SetSprite(mHoverSprite); break;
			case State.Pressed: SetSprite(mPressedSprite); break;
			case State.Disabled: SetSprite(mDisabledSprite); break;
		}
	}

	void SetSprite(string sp)
	{
		if (string.IsNullOrEmpty(sp))
			return;
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null)
			sprite.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}
