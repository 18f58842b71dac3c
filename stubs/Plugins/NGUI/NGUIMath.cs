// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform.
using UnityEngine;

static public class NGUIMath
{
	// Bounds of the active widgets under content (content included), in relativeTo's local space.
	static public Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null)
			return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (!widgets[i].enabled)
				continue;
			Vector3[] corners = widgets[i].GetWorldCorners();
			for (int j = 0; j < 4; ++j)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corners[j]);
				if (!any)
				{
					min = max = p;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		if (!any)
			return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}
}
