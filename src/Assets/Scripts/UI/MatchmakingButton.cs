/*
 * Refreshes a cost label every 0.3 seconds for as long as this component exists.
 */
using UnityEngine;
using System.Collections;

public class MatchmakingButton : MonoBehaviour {

	[SerializeField]
	private UILabel costLabel;

	IEnumerator Start() {
		// Kept once so that each refresh rebuilds from the original text instead of appending the
		// cost again and again.
		string format = costLabel.text;
		while(this) {
			
			int findNextCost = NetworkClient.Instance.Context.GetFindNextCost();
			costLabel.text = format + string.Format("(gold_icon) {0}", findNextCost.ToString());
			costLabel.color = NetworkClient.Instance.Context.Resources[MelroLor.UserContext.FIND_NEXT_RESOURCE].CurValue >= findNextCost ? Color.white : Color.red;

			yield return new WaitForSeconds(0.3f);
		}
	}
}
