/*
 * Scroll view whose bounds stay fixed until UpdateBounds recomputes them from child widgets.
 */
using UnityEngine;
public class ManualScrollView : UIScrollView {
	public override Bounds bounds
	{
		get{ return mBounds;}
	}

	public void UpdateBounds()
	{
		mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
	}
}
