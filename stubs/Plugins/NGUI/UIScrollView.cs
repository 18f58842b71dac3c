// Stand-in for NGUI's UIScrollView: scrolls its panel's content by moving its transform against the clip offset, kept within the content's bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	protected Bounds mBounds;

	bool mCalculatedBounds = false;

	UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Bounds of the content in the scroll view's own space.
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public void InvalidateBounds()
	{
		mCalculatedBounds = false;
	}

	// The content moves by relative; the panel's clip region moves the other way, so the view follows it.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector2 co = p.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			p.clipOffset = co;
		}
	}

	// Scrolls back so the clip region stays within the content (or the content within the clip region when smaller).
	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = panel;
		if (p == null)
			return false;
		Bounds b = bounds;
		Vector4 cr = p.finalClipRegion;
		float dx = Constrain(cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, b.min.x, b.max.x);
		float dy = Constrain(cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, b.min.y, b.max.y);
		if (dx == 0f && dy == 0f)
			return false;
		MoveRelative(new Vector3(-dx, -dy, 0f));
		return true;
	}

	// How far the view [viewMin, viewMax] must move to sit within [min, max] (or to hold it, when narrower).
	static float Constrain(float viewMin, float viewMax, float min, float max)
	{
		if (max - min >= viewMax - viewMin)
		{
			if (viewMin < min) return min - viewMin;
			if (viewMax > max) return max - viewMax;
		}
		else
		{
			if (min < viewMin) return min - viewMin;
			if (max > viewMax) return max - viewMax;
		}
		return 0f;
	}

	// Follows the scroll bars' values; there are no scroll bars here, so it keeps the position.
	public void UpdatePosition() { }
}
