/*
 * Builds a skill refill popup. For each skill, it compares a stored target count with what the
 * player holds plus what is queued, and adds an icon for each shortfall, showing the summed paint
 * cost and duration. Buying queues every shortfall at the skill factory when slot capacity and
 * paint allow. When paint is short, a lack-resources popup offers to cover the rest with premium
 * currency. The UI manager's popup flag is raised on Start and lowered on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using MelroLor;

public class RefillSkillsPanel : MonoBehaviour {
	[SerializeField]
	private RefillSkillIcon SkillIconPrefab;
	
	/// <summary>
	/// Totals over all missing skills, computed once in Start and read by the buy click.
	/// </summary>
	int requiredResources;
	int requiredTime;
	int requiredSlots;
	
	RogueUIManager uiManager;
	
	Dictionary<ESkillType, int> missingSkills = new Dictionary<ESkillType, int>();

	public void Start() {
		uiManager = NGUITools.FindInParents<RogueUIManager>(gameObject);
		uiManager.RaiseShowPopupEvent(true);

		var factory = FarmClient.Instance.Context.Registry.SkillFactory;
		
		UIEventListener.Get(transform.FindChild("RefillPotionsButton").gameObject).onClick += HandleBuyClick;
		
		UIGrid grid = transform.FindChild("Grid").GetComponent<UIGrid>();
		
		var resources = FarmClient.Instance.Context.Resources;
		// Counts already queued per skill type, so charges in production are not ordered again.
		var productionInfo = new Dictionary<ESkillType, int>();
		if ((factory != null) && (factory.ProductionProcess != null))
		{
			foreach (var skillInfo in factory.ProductionProcess.Queue)
			{
				productionInfo.Add((ESkillType)skillInfo.type, skillInfo.amount);
			}
		}
		
		foreach (SkillToBuild skillToBuild in BuildTypes.Instance[EBuildTarget.Skill].ObjectsList) {
			EResourceType curResourceSkillCapacity = ResourcesManager.SkillToResourceType(skillToBuild.Type);
			int skillInProduction = productionInfo.ContainsKey(skillToBuild.Type) ? (int)productionInfo[skillToBuild.Type] : 0;
			// The shortfall is the preset minus held minus queued: a preset of 10, holding 3 with
			// 2 queued, gives 5, while zero or less adds no icon.
			int refillRequiredQuantity = PlayerPrefs.GetInt("refill_preset_" + skillToBuild.Type) - resources[curResourceSkillCapacity].CurValue - skillInProduction;
			if (refillRequiredQuantity > 0) {
				var skillInfo = ObjectsConfig.Instance.GetSkillInfo(skillToBuild.Type);
				// Slots, paint cost and time each scale with the shortfall, using the cost and
				// duration for the skill's current research level.
				requiredSlots += skillInfo.SlotCost * refillRequiredQuantity;
				byte skillLevel = FarmClient.Instance.Context.GetLevel(ObjectsConfig.SkillToResearchType(skillToBuild.Type));
				var skillLevelInfo = skillInfo.GetLevelInfo(skillLevel);
				requiredResources += (int)skillLevelInfo.UpgradeCost * refillRequiredQuantity;
				requiredTime += (int)skillLevelInfo.UpgradeDuration * refillRequiredQuantity;
				
				missingSkills.Add(skillToBuild.Type, refillRequiredQuantity);
				
				var iconGo = Instantiate(SkillIconPrefab) as RefillSkillIcon;
				iconGo.SkillType = skillToBuild.Type;
				iconGo.ChargesAmount = refillRequiredQuantity;
				iconGo.transform.parent = grid.transform;
				iconGo.transform.localScale = Vector3.one * 0.85f;
			}
		}
		
		NGUITools.FindInParents<UIStackManager>(gameObject).AlignOverlays();
		grid.Reposition();
		
		var buyPriceLabel = transform.FindChild("RefillPotionsButton/Cost").GetComponent<UILabel>();
		
		buyPriceLabel.text = requiredResources.ToString();
		// The price turns red when held paint is below the total, but the button is not disabled.
		if (resources[EResourceType.Paint].CurValue < requiredResources)
			buyPriceLabel.color = Color.red;
		
		var durationLabel = transform.FindChild("DurationLabel").GetComponent<UILabel>();
		durationLabel.text = "(clock_icon) " + Formatter.FormatDuration(requiredTime, false);
	}
	
	void HandleBuyClick(GameObject sender) {
		var resources = FarmClient.Instance.Context.Resources;
		var factory = TownManager.Instance.SkillFactory;

		EResourceType resourceType = EResourceType.Paint;

		if (factory == null)
		{
			Debug.LogError("There's no skill factory");
			return;
		}
		
		// With fewer free skill slots than required, the click does nothing.
		if (resources[EResourceType.SkillSlots].AvailableCapacity >= requiredSlots)
		{
			if (resources[resourceType].CurValue >= requiredResources) {
				foreach (var skillLeveled in missingSkills)
				{
					factory.AddProduction(skillLeveled.Key, (uint)System.Math.Max(0, skillLeveled.Value));
				}

				uiManager.HideLastWindow();
				
				LogRefillEvent();
			} else {
				var currResources = (int)(resources[resourceType]);
				int requiredResource = 0;
				int requiredResourceDelta = 0;
				int requiredPremium = 0;
				// Walks the skills, adding each cost to a running total; whenever the total
				// exceeds held paint, the excess is charged in premium and the total is capped at
				// held paint. With 100 paint and costs of 60 then 80, the second step reaches 140,
				// so 40 goes to premium and the total resets to 100.
				foreach (var skillLeveled in missingSkills)
				{
					var ctxSkill = ObjectsConfig.Instance.GetSkillInfo(skillLeveled.Key);
					byte level = FarmClient.Instance.Context.GetLevel(ObjectsConfig.SkillToResearchType(skillLeveled.Key));
					requiredResource += (int)ctxSkill.GetLevelInfo(level).UpgradeCost * skillLeveled.Value;
					if (requiredResource > currResources)
					{
						requiredPremium += System.Math.Max(0, ConversionUtils.ConvertResourceToPremium(requiredResource - currResources));
						requiredResourceDelta += System.Math.Max(0, requiredResource - currResources);
						requiredResource = currResources;
					}
				}
				
				uiManager.ShowLackResourcesPopup(resourceType, requiredResourceDelta, requiredPremium, () => {
					if ((int)resources[EResourceType.Gold] >= requiredPremium) {
						foreach (var skillLeveled in missingSkills)
						{
							// The extra true flag is passed only on this premium path; afterwards
							// both the popup and this shop window are closed.
							factory.AddProduction(skillLeveled.Key, (uint)System.Math.Max(0, skillLeveled.Value), true);
						}

						uiManager.HideLastWindow();

						// close shop overlay too
						uiManager.HideWindow(gameObject);
						
						LogRefillEvent();
					} else {
						uiManager.ShowLackOfPremiumResPopup(requiredPremium);
					}
				});
			}
		}
	}
	
	void LogRefillEvent() {
		var analytics = ApplicationManager.Instance.AnalyticsApi;
		analytics.LogEvent("Refill", new Dictionary<string, System.Object>() {
			{"Hero level", NetworkClient.Instance.Context.PlayerCharacter.CharacterLevel}
		});
	}
	
	void OnDestroy() {
		uiManager.RaiseShowPopupEvent(false);
	}
}
