// Stand-in for NGUI's UISprite: keeps its atlas, sprite name and fill amount; draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField]
	UIAtlas mAtlas;

	[SerializeField]
	string mSpriteName;

	[SerializeField]
	float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	// The sprite's entry in the atlas; without atlas or entry (missing art) a blank one of the widget's size.
	public UISpriteData GetAtlasSprite()
	{
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd == null)
		{
			sd = new UISpriteData();
			sd.name = mSpriteName;
			sd.width = mWidth;
			sd.height = mHeight;
		}
		return sd;
	}

	// Takes the size of the sprite in its atlas, when the atlas has it.
	public override void MakePixelPerfect()
	{
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd == null || sd.width <= 0 || sd.height <= 0)
			return;
		if (keepAspectRatio != AspectRatioSource.Free)
			aspectRatio = (float)sd.width / sd.height;
		mWidth = sd.width;
		mHeight = sd.height;
	}
}
