// Stand-in for NGUI's UILabel: keeps its text, colour, font size and size; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";

	[SerializeField]
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}
}
