// Stand-in for NGUI's UIPanel: depth, alpha and the clip region (offset by scrolling) its widgets are seen through; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Centre (x, y) and size (z, w) of the clip rect in the panel's space; a zero size means the panel does not clip.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	bool isClipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
		}
	}

	public float width { get { return GetViewSize().x; } }

	public float height { get { return GetViewSize().y; } }

	// The clip size, or the screen when the panel does not clip.
	public Vector2 GetViewSize()
	{
		if (isClipped)
			return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy)
			return false;
		if (!isClipped)
			return true;
		Vector3 min, max;
		LocalBounds(w, out min, out max);
		Vector4 cr = finalClipRegion;
		return max.x >= cr.x - cr.z * 0.5f && min.x <= cr.x + cr.z * 0.5f
			&& max.y >= cr.y - cr.w * 0.5f && min.y <= cr.y + cr.w * 0.5f;
	}

	public bool IsFullyVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy)
			return false;
		if (!isClipped)
			return true;
		Vector3 min, max;
		LocalBounds(w, out min, out max);
		Vector4 cr = finalClipRegion;
		return min.x >= cr.x - cr.z * 0.5f && max.x <= cr.x + cr.z * 0.5f
			&& min.y >= cr.y - cr.w * 0.5f && max.y <= cr.y + cr.w * 0.5f;
	}

	void LocalBounds(UIWidget w, out Vector3 min, out Vector3 max)
	{
		Vector3[] corners = w.GetWorldCorners();
		min = max = transform.InverseTransformPoint(corners[0]);
		for (int i = 1; i < 4; ++i)
		{
			Vector3 p = transform.InverseTransformPoint(corners[i]);
			min = Vector3.Min(min, p);
			max = Vector3.Max(max, p);
		}
	}
}
