/*
 * Heals the owner by the level's Damage value plus the skill modifier. It then ends any active
 * MonsterPoison or Combustion effect on the owner and logs one analytics event for each effect it
 * ends.
 */
namespace MelroLor
{
	public class SelfHealSkill : SkillBase
	{
		public SelfHealSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
			: base(owner, skillType, skillLevel)
		{
		}

		protected int healthPoints;

		public override byte SkillLevel
		{
			get 
			{
				return base.SkillLevel;
			}
			protected set 
			{
				base.SkillLevel = value;
				healthPoints = (SkillLevelInfo as SkillDamageLevelInfo).Damage;
			}
		}

		protected override void Apply()
		{
			// The amount is passed as a positive change, unlike the attack skills, which negate
			// their damage; for example, 40 + 10 restores 50.
			var modificator = healthPoints + GetSkillModificator();
			owner.ModifyHealth(modificator, owner);

			if (owner.Effects.ContainsKey(EEffectType.MonsterPoison))
			{
				owner.Effects[EEffectType.MonsterPoison].Complete();
				LogEvent(EEffectType.MonsterPoison.ToString());
			}

			if (owner.Effects.ContainsKey(EEffectType.Combustion))
			{
				owner.Effects[EEffectType.Combustion].Complete();
				LogEvent(EEffectType.Combustion.ToString());
			}
		}

		void LogEvent(string effect)
		{
			ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid Heal used while effect", new SerializableDictionary<string, object>() {
				{ "Effect", effect }
			});
		}
	}
}
