/*
 * Turns all child renderers on or off, including inactive ones, and caches them on the first call.
 */
using UnityEngine;

public class UnfoldingVisibilityController : MonoBehaviour 
{
	private Renderer[] renderersCache;

	public void SetVisibility(bool visible)
	{
		if (renderersCache == null)
		{
			renderersCache = GetComponentsInChildren<Renderer>(true);
		}
		for (int i = 0; i < renderersCache.Length; ++i)
		{
			renderersCache[i].enabled = visible;
		}
	}
}
