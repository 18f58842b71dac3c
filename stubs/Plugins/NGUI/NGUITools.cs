// Stand-in for NGUI's NGUITools: the helpers the game calls (finding a component up the hierarchy, the UI sound volume).
using UnityEngine;

static public class NGUITools
{
	static public float soundVolume = 1f;

	// The first T on go or on one of its parents.
	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}
}
