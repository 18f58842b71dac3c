// Stand-in for NGUI's UIInput: a text field keeping its value (shown by its label, or defaultText when empty); raises onChange and onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null)
				value = "";
			if (mValue == value)
				return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			UpdateLabel();
		}
	}

	// What pressing Enter/Done does: runs onSubmit.
	public void Submit()
	{
		if (gameObject.activeInHierarchy)
			EventDelegate.Execute(onSubmit);
	}

	void UpdateLabel()
	{
		if (label != null)
			label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
