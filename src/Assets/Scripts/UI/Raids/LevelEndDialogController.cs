/*
 * Awake finds the named child widgets once, and SetReward then fills them from one raid's result,
 * so Awake must have run before SetReward is called. Stars, skills and items are all worked out
 * from SetReward's arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

// The raid's end dialog (EAction.LevelEnd): time spent, loot, stars, medals, XP, the potions used (SkillPrefab,
// a QueueItemPanel, per potion) and the items found. RaidResultLabel shows the destruction reached.
public class LevelEndDialogController : MonoBehaviour
{
	private const string STAR_EMPTY = "star_empty";
	private const string STAR_FULL = "star_full";

	public GameObject SkillPrefab;

	public UILabel RaidResultLabel { get; private set; }

	private UILabel timeLabel;
	private UILabel lootLabel;
	private UILabel medalsLabel;
	private UILabel xpLabel;
	private UILabel skillsLabel;
	private UIGrid skillsGrid;
	private UILabel itemsLabel;
	private UISprite[] stars;

	private void Awake()
	{
		RaidResultLabel = transform.FindChild("RaidResultLabel").GetComponent<UILabel>();
		timeLabel = transform.FindChild("TimeLabel").GetComponent<UILabel>();
		lootLabel = transform.FindChild("LootLabel").GetComponent<UILabel>();
		medalsLabel = transform.FindChild("MedalsLabel").GetComponent<UILabel>();
		xpLabel = transform.FindChild("XPLabel").GetComponent<UILabel>();
		skillsLabel = transform.FindChild("SkillsLabel").GetComponent<UILabel>();
		skillsGrid = transform.FindChild("SkillsGrid").GetComponent<UIGrid>();
		itemsLabel = transform.FindChild("ItemsLabel").GetComponent<UILabel>();
		stars = new UISprite[]
		{
			transform.FindChild("Star1").GetComponent<UISprite>(),
			transform.FindChild("Star2").GetComponent<UISprite>(),
			transform.FindChild("Star3").GetComponent<UISprite>()
		};
	}

	public void SetReward(long spentTime, int paper, int paint, int starsAmount, int medals, int progress, int xp,
		Dictionary<ESkillType, int> usedSkills, List<EquipItem> items)
	{
		// progress is the raid's destruction value and fills the format string's placeholder.
		RaidResultLabel.text = LocalizedStrings.Instance.GetFormatString("raid_progress_format", progress);
		// spentTime is read as milliseconds.
		timeLabel.text = Formatter.FormatDurationMilliseconds(spentTime, true);
		lootLabel.text = Constants.GOLD_ICON + paper + " " + Constants.ESSENCE_ICON + paint;
		medalsLabel.text = Constants.MEDALS_ICON + medals;
		xpLabel.text = Constants.XP_ICON + xp;

		// The first starsAmount stars are full and the rest empty: 2 gives Star1 and Star2 full
		// and Star3 empty, and 0 or less leaves all three empty.
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].spriteName = i < starsAmount ? STAR_FULL : STAR_EMPTY;
		}

		// The label starts as "unused" and switches to the info text only once a skill with a
		// count above 0 is found.
		skillsLabel.text = LocalizedStrings.Instance.GetString("battle_log_skills_unused");
		foreach (KeyValuePair<ESkillType, int> skill in usedSkills)
		{
			if (skill.Value > 0)
			{
				skillsLabel.text = LocalizedStrings.Instance.GetString("battle_log_skills_info");
				GameObject skillItem = Instantiate(SkillPrefab) as GameObject;
				// Reparenting keeps the world transform, so local position and scale are reset to
				// put the item at the grid's origin at unit size.
				skillItem.transform.parent = skillsGrid.transform;
				skillItem.transform.localPosition = Vector3.zero;
				skillItem.transform.localScale = Vector3.one;
				skillItem.GetComponent<QueueItemPanel>().UpdateSkillObject(skill.Key, skill.Value, true);
			}
		}
		// Reposition runs after every item is added, so the grid lays them all out at once.
		skillsGrid.Reposition();

		List<string> itemNames = new List<string>();
		foreach (EquipItem item in items)
		{
			itemNames.Add(LocalizedStrings.Instance.GetString(item.Info.Name));
		}
		// An empty item list leaves the label as an empty string.
		itemsLabel.text = string.Join(", ", itemNames.ToArray());
	}
}
