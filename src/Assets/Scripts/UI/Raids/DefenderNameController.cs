using UnityEngine;

/// <summary>
/// Class to show defender name in lose popup
/// </summary>
[RequireComponent(typeof(UILabel))]
public class DefenderNameController : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		ShowDefenderName(RaidClient.Instance.DefenderName);
		RaidClient.Instance.OnChangeRaidDungeon += ShowDefenderName;
	}
	
	private void ShowDefenderName(string defenderName) {
		GetComponent<UILabel>().text = MelroLor.LocalizedStrings.Instance.GetFormatString("dungeon_name_format", defenderName);
	}
	
	public void OnDestroy() {
		if(null != RaidClient.Instance) {
			RaidClient.Instance.OnChangeRaidDungeon -= ShowDefenderName;	
		}
	}
}
