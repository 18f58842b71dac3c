/*
 * Fills the pre-raid matching popup from RaidClient data: one tile per defending monster, centred
 * in a scrolling grid, plus a button for each skill the player has charges of. Start calls
 * OnShowRaidActionsHandler once with the client's current values. The handler builds the monster
 * tiles first and then the skill buttons, counting the buttons in activeSkillsCounter. When no
 * skill has charges, the empty skills grid is replaced by the blank group.
 */
using System;
using UnityEngine;

public class MatchingPopupController : MonoBehaviour
{
		public MatchingPopupController()
		{
		}
		
		public void Start()
		{
				RaidClient client = RaidClient.Instance;
				OnShowRaidActionsHandler(client.LootDefenceResource, client.LootAttackResource, client.MedalsWin, client.MedalsLose, client.IsDungeonTest, client.MonstersData);
		}
		
		public void OnShowRaidActionsHandler(int paperAmount, int paintAmount, int medalsWinAmount, int medalsLoseAmount, bool isDungeonTest, System.Collections.Generic.Dictionary<MelroLor.EDungeonObjectType, int[]> monsters)
		{
				UIScrollView scrollView = transform.FindChild("ScrollablePanel").GetComponent<UIScrollView>();
				UIGrid monstersGrid = transform.FindChild("ScrollablePanel/MonstersGrid").GetComponent<UIGrid>();
				System.Collections.Generic.Dictionary<MelroLor.EDungeonObjectType, MonsterItemData> items = new System.Collections.Generic.Dictionary<MelroLor.EDungeonObjectType, MonsterItemData>();
				foreach (System.Collections.Generic.KeyValuePair<MelroLor.EDungeonObjectType, int[]> pair in monsters)
				{
						// Each int[] holds the amount at index 0 and the level at index 1; an
						// array shorter than two throws here.
						items.Add(pair.Key, new MonsterItemData { Amount = pair.Value[0], Level = pair.Value[1] });
				}
				System.Collections.Generic.List<MelroLor.EDungeonObjectType> types = new System.Collections.Generic.List<MelroLor.EDungeonObjectType>(items.Keys);
				// Types are sorted ascending by their level-0 RequiredObjectLevel.
				// HumanHeroMonster is mapped to int.MinValue, so it comes first. List.Sort is not
				// stable, so monsters with equal levels may come in any order.
				types.Sort((x, y) =>
				{
						int xLevel = MelroLor.ObjectsConfig.Instance.GetObjectInfo(x).GetLevelInfo(0).RequiredObjectLevel;
						int yLevel = MelroLor.ObjectsConfig.Instance.GetObjectInfo(y).GetLevelInfo(0).RequiredObjectLevel;
						if (x == MelroLor.EDungeonObjectType.HumanHeroMonster)
						{
								xLevel = int.MinValue;
						}
						if (y == MelroLor.EDungeonObjectType.HumanHeroMonster)
						{
								yLevel = int.MinValue;
						}
						return xLevel.CompareTo(yLevel);
				});
				foreach (MelroLor.EDungeonObjectType type in types)
				{
						MonsterItemData data = items[type];
						// Tiles only receive Type, Amount and Level here; MatchingMonsterItem
						// reads them in its own Start, which runs after this loop.
						GameObject itemObject = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;
						itemObject.transform.parent = monstersGrid.transform;
						itemObject.transform.localPosition = Vector3.zero;
						itemObject.transform.localScale = Vector3.one;
						MatchingMonsterItem item = itemObject.GetComponent<MatchingMonsterItem>();
						item.Type = type;
						item.Amount = data.Amount;
						item.Level = data.Level;
				}
				monstersGrid.Reposition();
				// Shifting the scroll view left by half the span between the first and last cells
				// centres the tiles. For example, three items in 150-wide cells give (3 - 1) * 150
				// / 2 = 150. InvalidateBounds and UpdatePosition then recompute the view for the
				// moved content.
				float offset = (items.Count - 1) * monstersGrid.cellWidth / 2f;
				scrollView.transform.localPosition -= new Vector3(offset, 0f, 0f);
				scrollView.InvalidateBounds();
				scrollView.UpdatePosition();
				foreach (MelroLor.SkillToBuild skill in MelroLor.BuildTypes.Instance[MelroLor.EBuildTarget.Skill].ObjectsList)
				{
						AddSkillIcon(skill.Type);
				}
				// No skill had charges, so the grid is swapped for the blank placeholder.
				if (activeSkillsCounter == 0)
				{
						SkillsGridObject.gameObject.SetActive(false);
						SkillsBlankGroup.SetActive(true);
				}
				UIStackManager stackManager = UnityEngine.Object.FindObjectOfType<UIStackManager>();
				stackManager.AlignOverlays();
				SkillsGridObject.Reposition();
				// The first UIButton under ResourceBars is hidden in this popup.
				GameObject resourceButton = transform.FindChild("ResourceBars").GetComponentInChildren<UIButton>().gameObject;
				if (resourceButton.activeSelf)
				{
						resourceButton.SetActive(false);
				}
				// The raid timer shows only when no tutorial is running.
				RaidTimer.SetActive(TutorialController.Instance == null);
		}
		
		/// <summary>
		/// Adds a button only when the player's resource for this skill has positive charges. The
		/// count is read from NetworkClient's context, not RaidClient's.
		/// </summary>
		private void AddSkillIcon(MelroLor.ESkillType skillType)
		{
				MelroLor.EResourceType resourceType = MelroLor.ResourcesManager.SkillToResourceType(skillType);
				int charges = NetworkClient.Instance.Context.Resources[resourceType].CurValue;
				if (charges > 0)
				{
						SkillButton button = UnityEngine.Object.Instantiate(SkillButtonPrefab) as SkillButton;
						button.SkillType = skillType;
						button.ChargesAmount = charges;
						button.transform.parent = SkillsGridObject.transform;
						button.transform.localScale = Vector3.one * 0.9f;
						activeSkillsCounter++;
				}
		}
		
		public UnityEngine.GameObject ItemPrefab;
		[UnityEngine.SerializeField]
		private SkillButton SkillButtonPrefab;
		[UnityEngine.SerializeField]
		private UIGrid SkillsGridObject;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject SkillsBlankGroup;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject RaidTimer;
		private int activeSkillsCounter;
		
		private class MonsterItemData
		{
				public MonsterItemData()
				{
				}
				
				public int Amount;
				public int Level;
		}
}
