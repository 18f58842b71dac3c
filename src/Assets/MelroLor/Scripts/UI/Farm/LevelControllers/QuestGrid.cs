using UnityEngine;
using System.Collections.Generic;
using MelroLor;

// The list of the quests panel (EAction.QuestsPopup): one QuestItemPrefab entry per quest the server gave
// (FarmClient.AvailableQuests) with its title, text, progress and reward; the entry's ClaimButton, shown once the
// quest is complete, claims the reward (FarmClient.ClaimReward) and takes the entry away.
public class QuestGrid : UIGrid {

	public GameObject QuestItemPrefab;

	void OnEnable() {
		FarmClient.Instance.OnQuestsUpdated += OnQuestsUpdated;
		OnQuestsUpdated(FarmClient.Instance.AvailableQuests);
	}

	void OnDisable() {
		if (null != FarmClient.Instance) {
			FarmClient.Instance.OnQuestsUpdated -= OnQuestsUpdated;
		}
	}

	void OnQuestsUpdated(Dictionary<string, int> quests) {
		foreach (Transform child in GetChildList()) {
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}

		foreach (KeyValuePair<string, int> quest in quests) {
			QuestInfo info = QuestsConfig.Instance.GetQuestInfo(quest.Key);
			if (null != info) {
				AddQuestItem(info, quest.Value);
			}
		}
		Reposition();
	}

	void AddQuestItem(QuestInfo info, int progress) {
		GameObject item = Instantiate(QuestItemPrefab) as GameObject;
		item.name = info.key;
		item.transform.parent = transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;

		item.transform.FindChild("Title").GetComponent<UILabel>().text = LocalizedStrings.Instance.GetString(info.title);
		item.transform.FindChild("Body").GetComponent<UILabel>().text = LocalizedStrings.Instance.GetString(info.body);
		item.transform.FindChild("Progress").GetComponent<UILabel>().text = Mathf.Min(progress, info.completionCount) + "/" + info.completionCount;
		item.transform.FindChild("Reward").GetComponent<UILabel>().text = Constants.GetResourceSpriteName(info.rewardResType) + info.reward;

		GameObject claimButton = item.transform.FindChild("ClaimButton").gameObject;
		claimButton.SetActive(progress >= info.completionCount);
		UIEventListener.Get(claimButton).onClick += (GameObject go) => {
			FarmClient.Instance.ClaimReward(info.key);
			item.SetActive(false);
			Destroy(item);
			Reposition();
		};
	}

}
