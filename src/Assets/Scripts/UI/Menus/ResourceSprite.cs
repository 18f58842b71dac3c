/*
 * Sets this sprite to the icon for a resource type, logs an error for types with no icon, then
 * resizes it to the sprite's native pixel size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResourceSprite : UISprite {
	public void SetResource(MelroLor.EResourceType type) {
		switch (type) {
		case MelroLor.EResourceType.Paint:
			spriteName = "essence_icon";
			break;
		case MelroLor.EResourceType.Paper:
			spriteName = "gold_icon";
			break;
		case MelroLor.EResourceType.Gold:
			spriteName = "gems_icon";
			break;
		default:
			Debug.LogError("No sprite for resource type " + type);
			break;
		}
		MakePixelPerfect();
	}
}
