/*
 * Checks that each config loads through the class that owns it by reading one known value from
 * each, then pins the premium price conversion and what lookups give for missing keys or a missing
 * file.
 */
using System;
using MelroLor;
using MelroLor.BehaviorTree;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void EachShippedConfigLoadsThroughItsGameClassAndAnswersALookup()
	{
		Assert.Equal("MelroLor", ApplicationConfig.Instance.Name);
		// The order of the keys is part of the check: the farm network comes before the raid
		// network.
		Assert.Equal(new[] { ClientNetConfig.FARM_SERVER_CONFIG, ClientNetConfig.RAID_SERVER_CONFIG }, ApplicationConfig.Instance.Networks.Keys);
		MonsterLevelInfo skeleton = (MonsterLevelInfo)ObjectsConfig.Instance.GetObjectInfo(EDungeonObjectType.SkeletonWarrior).GetLevelInfo(1);
		Assert.Equal(7, skeleton.GetDefaultSkillInfo().Damage);
		Assert.Equal(10, ((CharacterLevelInfo)ObjectsConfig.Instance.GetObjectInfo(EDungeonObjectType.Warrior).GetLevelInfo(1)).FindNextCost);
		Assert.Equal(3, ((DamageOverTimeEffectLevel)ObjectsConfig.Instance.GetEffectInfo(EEffectType.CharacterPoison).GetLevelInfo(2)).DamagePerTick);
		Assert.Contains(BuildTypes.Instance[EBuildTarget.Skill].ObjectsList, o => ((SkillToBuild)o).Type == ESkillType.CharacterSprint);
		// Walks the Healer tree by position, so its root must stay a Selector whose first child is
		// a Sequence that starts with a SelectTargetTask, or these casts fail.
		Sequence healFirst = (Sequence)((Selector)BehaviorTreeConfig.Instance.GetTree("Healer").RootTask).children[0];
		Assert.Equal(EMonsterSkillTarget.Monster, ((SelectTargetTask)healFirst.children[0]).TargetType);
		Assert.Equal(10, EquipmentConfig.Instance.GetItemInfo("PeasantArmor2").Modifiers[EModifierType.Health].Magnitude);
		Assert.Equal(10, EquipmentConfig.Instance.GetSetInfo("PeasantSet").Modifiers[EModifierType.CharacterPowerStrike].Magnitude);
		Assert.Equal("reminder_GoToRaid", RemindersConfig.Instance.Reminders[EReminders.GoToRaid].message);
		Assert.Equal(550, IAPConfig.Instance.GetProductInfo("gems_pack_2").Amount);
		// The two bot lookups are separate mappings, not inverses: level 2 gives dungeon 3, while
		// dungeon 2 gives level 1.
		Assert.Equal(3, BotsConfig.GetDungeonByLevel(2));
		Assert.Equal(1, BotsConfig.GetLevelByDungeonId(2));
		Assert.Equal(30, DailyRewardsConfig.GetRewardByLevel(4));
		Assert.Equal("BuildGoldMine", QuestsConfig.Instance.GetQuestInfo("SummonMonster").prevQuestKey);
		Assert.Equal(3, QuestsConfig.Instance.GetQuestInfo("DailyRaids").completionCount);
	}

	[Fact]
	public void PremiumPriceIsTheRowValueOnARowAndRoundsUpBetweenRows()
	{
		// 100 sits on a row and gives its value, 550 falls between rows and rounds up to 18, and a
		// negative amount still costs 1.
		Assert.Equal(5, ConversionUtils.ConvertResourceToPremium(100));
		Assert.Equal(18, ConversionUtils.ConvertResourceToPremium(550));
		Assert.Equal(1, ConversionUtils.ConvertResourceToPremium(-10));
	}

	[Fact]
	public void MissingKeysFallBackAndAMissingFileFails()
	{
		// An unknown name gets a fallback tree whose first step goes home, and each call builds it
		// anew, so two calls do not share a root task.
		ObjectBehaviorTree fallback = BehaviorTreeConfig.Instance.GetTree("NoSuchBehavior");
		Assert.Equal(ETargetType.Home, ((GoToTask)((Selector)fallback.RootTask).children[0]).Target);
		Assert.NotSame(fallback.RootTask, BehaviorTreeConfig.Instance.GetTree("NoSuchBehavior").RootTask);
		Assert.Null(ObjectsConfig.Instance.GetObjectInfo(EDungeonObjectType.Unknown));
		Assert.Equal(0, ObjectsConfig.Instance.GetUpgradeLevelsCount(EDungeonObjectType.Unknown));
		Assert.Equal(-1, BotsConfig.GetDungeonByLevel(99));
		Assert.Equal(0, DailyRewardsConfig.GetRewardByLevel(99));
		// A file that does not exist surfaces as ArgumentNullException rather than a
		// file-not-found error.
		Assert.Throws<ArgumentNullException>(() => SerializationUtils.DeserializeXmlFile<BotsList>("Configs/noSuchFile.xml"));
	}
}
