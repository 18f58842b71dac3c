/*
 * Sets the child UnlockText label, once at start, to a localized message naming the room and level
 * to unlock, or to a nothing-to-build message.
 */
using UnityEngine;
using MelroLor;

public class LockedPackItem : MonoBehaviour
{
	public int RoomLevel;
	public string RoomNameKey = string.Empty;
	public bool HasAnythingToBuild = true;
	
	// Use this for initialization
	void Start()
	{
		LocalizedStrings locStrings = LocalizedStrings.Instance;
		
		UILabel label = transform.FindChild("UnlockText").GetComponent<UILabel>();
		
		// The build text's format fills slot 0 with the localized room name and slot 1 with the
		// level; the other branch ignores both.
		label.text = HasAnythingToBuild ? string.Format(locStrings.GetString("build_menu_unlock_text"), 
			locStrings.GetString(RoomNameKey), RoomLevel.ToString()):
			string.Format(locStrings.GetString("nothing_to_build_text"));
	}
}
