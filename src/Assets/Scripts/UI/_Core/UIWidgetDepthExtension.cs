/*
 * Stores a per-widget local depth in a companion component and maps it, together with a layer
 * index, onto NGUI's single widget depth, so each layer occupies a band 60 wide.
 */
using UnityEngine;

public class UILocalDepth : MonoBehaviour {
	public int LocalDepth;
}

public static class UIWidgetDepthExtension {

	private const int layerDepth = 30;

	/// <summary>
	/// On first use, the component is added and seeded with the widget's current depth, so a widget
	/// that was never given a local depth reads back its existing depth.
	/// </summary>
	private static UILocalDepth GetLocalDepthComponent(this UIWidget widget) {
		UILocalDepth localDepthComponent = widget.GetComponent<UILocalDepth>();
		if (localDepthComponent == null) {
			localDepthComponent = widget.gameObject.AddComponent<UILocalDepth>();
			localDepthComponent.LocalDepth = widget.depth;
		}

		return localDepthComponent;
	}

	public static int GetLocalDepth(this UIWidget widget)
	{
		return widget.GetLocalDepthComponent().LocalDepth;
	}

	// depth is inside layer, ranges from -30 to 30
	public static void SetLocalDepth(this UIWidget widget, int depth, int layer = 0)
	{
		if (depth > layerDepth || depth < -layerDepth)
		{
			Debug.LogError("Local depth of " + widget.name + " is absolutely greater than " + layerDepth);
			depth = Mathf.Clamp(depth, -layerDepth, layerDepth);
		}

		UILocalDepth localDepthComponent = widget.GetLocalDepthComponent();
		{
			localDepthComponent.LocalDepth = depth;
		}
		// Example: layer 2 with local depth -5 gives 2*2*30-5 = 115.
		widget.depth = 2 * layer * layerDepth + depth;
	}

	public static void SetDepthLayer(this UIWidget widget, int layer)
	{
		// Keeps the stored local depth, so only the layer band changes.
		widget.depth = 2 * layer * layerDepth + widget.GetLocalDepth();
	}

}
