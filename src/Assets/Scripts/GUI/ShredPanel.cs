/*
 * Fills the shred confirmation panel with the selected monster's name and the gold refund for its
 * level, raising the popup-shown event in Start and lowering it in OnDestroy.
 */
using UnityEngine;
using MelroLor;

public class ShredPanel : MonoBehaviour
{
	[SerializeField]
	private UILabel NameLabel = null;

	[SerializeField]
	private UILabel InfoLabel = null;

	private RogueUIManager uiManager;

	private void Start()
	{
		uiManager = NGUITools.FindInParents<RogueUIManager>(gameObject);
		// Raised before any early return, so the true and false calls always pair up.
		uiManager.RaiseShowPopupEvent(true);

		TownManager tm = TownManager.Instance;
		if(null == tm || null == tm.SelectedObject || !tm.SelectedObject.HasDungeonObject)
		{
			return;
		}
		FarmDungeonObject actualFarmObject = tm.SelectedObject.DungeonObject;

		if(!(actualFarmObject.StateOfObject is BasicMonsterState))
		{
			Debug.LogError("Attempt to shred an object which is not a monster");
			return;
		}

		if(null != NameLabel)
		{
			NameLabel.text = LocalizedStrings.Instance.GetString(actualFarmObject.ObjectInfo.ObjectName);
		}
		if(null != InfoLabel)
		{
			// The refund is MonsterInfo.ShredCost at the object's current level, shown with the
			// gold icon.
			string shredCost = (actualFarmObject.ObjectInfo as MonsterInfo).ShredCost(actualFarmObject.StateOfObject.ObjectLevel).ToString();
			InfoLabel.text = LocalizedStrings.Instance.GetFormatString("info_shred_refund", shredCost, Constants.GOLD_ICON);
		}
	}
	private void OnDestroy()
	{
		uiManager.RaiseShowPopupEvent(false);
	}
}
