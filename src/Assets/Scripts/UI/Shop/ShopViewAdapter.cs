/*
 * Builds a shop item's view model from an ObjectToBuild. The constructor finds the config info for
 * a dungeon object or a skill and sorts it into room, monster or skill. It then stores names,
 * instance limits, capacity, cost and duration, measured against the player character's level.
 * Properties return those stored values, and only UpdateAvailableCapacity refreshes one later. The
 * formatting helpers turn skill and effect level data into localized text for the current level,
 * optionally with the change at the next level. IsNew compares the current instance limit with a
 * value kept in PlayerPrefs.
 */
using System;
using MelroLor;
using UnityEngine;

namespace MelroLor
{
  public class ShopViewAdapter
  {
    /// <summary>
    /// A negative value means no limit and 0 means locked. IsNew treats any negative limit as
    /// unlimited.
    /// </summary>
    private int instancesLimit = -1;
    private int totalInstancesLimit = -1;
    /// <summary>
    /// Stays -1 for rooms, since only the monster and skill branches and UpdateAvailableCapacity
    /// set it.
    /// </summary>
    private int capacityAvailable = -1;
    private RoomInfo room;
    private MonsterInfo monster;
    private SkillInfo skill;
    public ObjectToBuild Source;
    private EBuildTarget buildTarget;
    private EDungeonObjectType objectType;
    private ESkillType skillType;
    /// <summary>
    /// Set only from dungeon object info or skill info.
    /// </summary>
    private string objectNameKey;
    private string description;
    private string fullDescription;
    private string limitingObjectNameKey;
    private int limitingObjectLevel;
    private int limitingObjectMaxLevel;
    private int nextLevelToUnlock;
    /// <summary>
    /// Assigned only in the room branch; monsters and skills keep 0.
    /// </summary>
    private int nextLevelToUpgrade;
    /// <summary>
    /// For dungeon objects this is the count placed in town; for skills it is the amount held in
    /// the skill's resource.
    /// </summary>
    private int builtAmount;
    private int capacityRequired;
    private EResourceType resource;
    private int buildCost;
    private uint buildDuration;
    private string iconSpriteName;

    public ShopViewAdapter(ObjectToBuild source)
    {
      Source = source;
      limitingObjectNameKey = "character_name";
      limitingObjectLevel = FarmClient.Instance.Context.PlayerCharacter.CharacterLevel;
      limitingObjectMaxLevel = FarmClient.Instance.Context.PlayerCharacter.ObjectInfo.LevelsCount - 1;
      BaseInfo baseInfo;
      // A DungeonObjectToBuild reads object config; any other source is treated as a SkillToBuild.
      if (source is DungeonObjectToBuild)
      {
        objectType = (source as DungeonObjectToBuild).Type;
        BaseInfo objectInfo = ObjectsConfig.Instance.GetObjectInfo(objectType);
        baseInfo = objectInfo;
        objectNameKey = objectInfo.ObjectName;
        description = objectInfo.GetDescription();
        fullDescription = objectInfo.GetFullDescription();
        builtAmount = TownManager.Instance.GetDungeonObjectsCountByType(objectType);
        resource = objectInfo.UpgradeResource;
        // The info is cast to ObjectInfo to reach the icon name, which BaseInfo does not expose.
        iconSpriteName = (objectInfo as ObjectInfo).IconSpriteName;
      }
      else
      {
        skillType = (source as SkillToBuild).Type;
        baseInfo = (BaseInfo) ObjectsConfig.Instance.GetSkillInfo(skillType);
      }
      // Sorting goes by the runtime type of the info, so a dungeon object can land in either the
      // room branch or the monster branch.
      if (baseInfo is RoomInfo)
      {
        room = baseInfo as RoomInfo;
        buildTarget = EBuildTarget.Room;
        nextLevelToUnlock = room.GetNextLimitsLevel(limitingObjectLevel);
        nextLevelToUpgrade = room.GetNextLimitsLevelToUpgrade(limitingObjectLevel);
        // Instances allowed now come from the room's limits at the current character level; the
        // total uses the highest character level.
        instancesLimit = room.GetCurrentLimits(limitingObjectLevel);
        totalInstancesLimit = room.GetCurrentLimits(limitingObjectMaxLevel);
        // A room's build cost and duration always come from its level-0 entry.
        buildCost = room.GetLevelInfo(0).UpgradeCost;
        buildDuration = room.GetLevelInfo(0).UpgradeDuration;
      }
      else if (baseInfo is MonsterInfo)
      {
        monster = baseInfo as MonsterInfo;
        buildTarget = EBuildTarget.Monster;
        // A monster's cost and duration come from the level entry matching its research level, so
        // research changes what building costs.
        int level = NetworkClient.Instance.Context.GetLevel(ObjectsConfig.MonsterToResearchType(objectType));
        ObjectBaseLevelInfo levelInfo = monster.GetLevelInfo(level);
        // The unlock level is the RequiredObjectLevel of the level-1 entry.
        nextLevelToUnlock = monster.GetLevelInfo(1).RequiredObjectLevel;
        // If unlock needs level 5 and the character is level 3, the limit is 0 (locked). At level
        // 6 it is -1 (no limit).
        instancesLimit = nextLevelToUnlock > limitingObjectLevel ? 0 : -1;
        // Compares against the max character level, so 0 here means no character level ever
        // unlocks it.
        totalInstancesLimit = nextLevelToUnlock > limitingObjectMaxLevel ? 0 : -1;
        // Monsters use up monster capacity in units of their size.
        capacityAvailable = FarmClient.Instance.Context.Resources[EResourceType.Monsters].AvailableCapacity;
        capacityRequired = (int) monster.MonsterSize;
        buildCost = levelInfo.UpgradeCost;
        buildDuration = levelInfo.UpgradeDuration;
      }
      else if (baseInfo is SkillInfo)
      {
        skill = baseInfo as SkillInfo;
        buildTarget = EBuildTarget.Skill;
        objectNameKey = skill.ObjectName;
        description = skill.GetDescription();
        fullDescription = skill.GetFullDescription();
        int level = NetworkClient.Instance.Context.GetLevel(ObjectsConfig.SkillToResearchType(skillType));
        ObjectBaseLevelInfo levelInfo = skill.GetLevelInfo(level);
        nextLevelToUnlock = skill.GetLevelInfo(1).RequiredObjectLevel;
        // The skill's held amount is read through its resource type and cast to int.
        builtAmount = (int) FarmClient.Instance.Context.Resources[ResourcesManager.SkillToResourceType(skillType)];
        instancesLimit = nextLevelToUnlock > limitingObjectLevel ? 0 : -1;
        totalInstancesLimit = nextLevelToUnlock > limitingObjectMaxLevel ? 0 : -1;
        // Skills use up skill slots, SlotCost per unit.
        capacityAvailable = FarmClient.Instance.Context.Resources[EResourceType.SkillSlots].AvailableCapacity;
        capacityRequired = skill.SlotCost;
        resource = skill.UpgradeResource;
        buildCost = levelInfo.UpgradeCost;
        buildDuration = levelInfo.UpgradeDuration;
        iconSpriteName = skill.IconSpriteName;
      }
      else
        Debug.LogError((object) ("Unsupported source " + (object) source + " for item view adapter"));
    }

    public RoomInfo Room
    {
      get
      {
        return room;
      }
    }

    public MonsterInfo Monster
    {
      get
      {
        return monster;
      }
    }

    public SkillInfo Skill
    {
      get
      {
        return skill;
      }
    }

    public EBuildTarget BuildTarget
    {
      get
      {
        return buildTarget;
      }
    }

    public EDungeonObjectType ObjectType
    {
      get
      {
        return objectType;
      }
    }

    public ESkillType SkillType
    {
      get
      {
        return skillType;
      }
    }

    public string ObjectNameKey
    {
      get
      {
        return objectNameKey;
      }
    }

    public string Description
    {
      get
      {
        return description;
      }
    }

    public string FullDescription
    {
      get
      {
        return fullDescription;
      }
    }

    public string LimitingObjectName
    {
      get
      {
        return limitingObjectNameKey;
      }
    }

    public int LimitingObjectLevel
    {
      get
      {
        return limitingObjectLevel;
      }
    }

    public int LimitingObjectMaxLevel
    {
      get
      {
        return limitingObjectMaxLevel;
      }
    }

    public int NextLevelToUnlock
    {
      get
      {
        return nextLevelToUnlock;
      }
    }

    public int NextLevelToUpgrade
    {
      get
      {
        return nextLevelToUpgrade;
      }
    }

    public int BuiltAmount
    {
      get
      {
        return builtAmount;
      }
    }

    public int InstancesLimit
    {
      get
      {
        return instancesLimit;
      }
    }

    public int TotalInstancesLimit
    {
      get
      {
        return totalInstancesLimit;
      }
    }

    public int CapacityAvailable
    {
      get
      {
        return capacityAvailable;
      }
    }

    public int CapacityRequired
    {
      get
      {
        return capacityRequired;
      }
    }

    public EResourceType Resource
    {
      get
      {
        return resource;
      }
    }

    public int BuildCost
    {
      get
      {
        return buildCost;
      }
    }

    public uint BuildDuration
    {
      get
      {
        return buildDuration;
      }
    }

    public string IconSpriteName
    {
      get
      {
        return iconSpriteName;
      }
    }

    /// <summary>
    /// Maps a resource type to an icon sprite name; any other type logs an error and returns an
    /// empty string.
    /// </summary>
    private string ResourceToIcon(EResourceType resource)
    {
      switch (resource)
      {
        case EResourceType.Paper:
          return "gold_icon";
        case EResourceType.Paint:
          return "essence_icon";
        case EResourceType.Gold:
          return "gems_icon";
        default:
          Debug.LogError((object) "Unknown resource type!");
          return string.Empty;
      }
    }

    /// <summary>
    /// Refreshes the one stored value that changes as slots fill. Rooms have no capacity and keep
    /// -1.
    /// </summary>
    public void UpdateAvailableCapacity()
    {
      if (BuildTarget == EBuildTarget.Skill)
        capacityAvailable = FarmClient.Instance.Context.Resources[EResourceType.SkillSlots].AvailableCapacity;
      else if (BuildTarget == EBuildTarget.Monster)
        capacityAvailable = FarmClient.Instance.Context.Resources[EResourceType.Monsters].AvailableCapacity;
    }

    /// <summary>
    /// Localized action word for a monster skill; any skill not listed reads as damage.
    /// </summary>
    public string GetSkillAction(ESkillType skill)
    {
      switch (skill)
      {
        case ESkillType.SpiderSlowingDownAttack:
          return MelroLor.LocalizedStrings.Instance.GetString("slowing_down", MelroLor.LocalizedStrings.ELocale.None);
        case ESkillType.OrcShamanHeal:
          return MelroLor.LocalizedStrings.Instance.GetString("cure", MelroLor.LocalizedStrings.ELocale.None);
        default:
          return MelroLor.LocalizedStrings.Instance.GetString("damage", MelroLor.LocalizedStrings.ELocale.None);
      }
    }

    /// <summary>
    /// Returns a parenthesized icon token for the same skills, with damage as the fallback.
    /// </summary>
    public string GetSkillActionIcon(ESkillType skill)
    {
      switch (skill)
      {
        case ESkillType.SpiderSlowingDownAttack:
          return "(slowdown_icon)";
        case ESkillType.OrcShamanHeal:
          return "(cure_icon)";
        default:
          return "(damage_icon)";
      }
    }

    /// <summary>
    /// Same pattern for character skills, with damage as the fallback.
    /// </summary>
    public string GetCharacterSkillAction(ESkillType skill)
    {
      switch (skill)
      {
        case ESkillType.CharacterSelfHeal:
          return MelroLor.LocalizedStrings.Instance.GetString("cure", MelroLor.LocalizedStrings.ELocale.None);
        case ESkillType.CharacterSprint:
          return MelroLor.LocalizedStrings.Instance.GetString("speed_up", MelroLor.LocalizedStrings.ELocale.None);
        default:
          return MelroLor.LocalizedStrings.Instance.GetString("damage", MelroLor.LocalizedStrings.ELocale.None);
      }
    }

    public string GetCharacterSkillActionIcon(ESkillType skill)
    {
      switch (skill)
      {
        case ESkillType.CharacterSelfHeal:
          return Constants.CURE_ICON;
        case ESkillType.CharacterSprint:
          return Constants.SPEEDUP_ICON;
        default:
          return Constants.DAMAGE_ICON;
      }
    }

    /// <summary>
    /// Formats a monster skill's strength at the given monster level. The skill level is taken from
    /// entry 1 of the monster level's List. With withUpgrade, it also reads the skill level from
    /// the next monster level. The two-value upgraded string is used only when the upgraded value
    /// is positive and differs from the current one; otherwise, including when withUpgrade is false
    /// and the value stays 0, the single-value string is used.
    /// </summary>
    public string GetMonsterSkillActionValue(ESkillType skill, byte monsterLevel, bool withUpgrade = false)
    {
      MonsterLevelInfo levelInfo = Monster.GetLevelInfo((int) monsterLevel) as MonsterLevelInfo;
      byte skillLevel1 = levelInfo.List[1].SkillLevel;
      SkillBaseLevelInfo skillBaseLevelInfo1 = ObjectsConfig.Instance.GetSkillInfo(skill).GetLevelInfo((int) skillLevel1) as SkillBaseLevelInfo;
      MonsterLevelInfo monsterLevelInfo = withUpgrade ? Monster.GetLevelInfo((int) monsterLevel + 1) as MonsterLevelInfo : (MonsterLevelInfo) null;
      byte skillLevel2 = withUpgrade ? monsterLevelInfo.List[1].SkillLevel : (byte) 0;
      SkillBaseLevelInfo skillBaseLevelInfo2 = withUpgrade ? ObjectsConfig.Instance.GetSkillInfo(skill).GetLevelInfo((int) skillLevel2) as SkillBaseLevelInfo : (SkillBaseLevelInfo) null;
      string str = string.Empty;
      switch (skill)
      {
        case ESkillType.SpiderSlowingDownAttack:
          EffectBaseLevelInfo baseEffectInfo1 = GetBaseEffectInfo(skillBaseLevelInfo1);
          EffectBaseLevelInfo effectBaseLevelInfo1 = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
          // Shown as percent slowdown: a SpeedMultiplier of 0.5 gives 50. An upgrade to 0.25 gives
          // 75, shown as 50 with a change of 25.
          int num1 = Mathf.CeilToInt((1f - (baseEffectInfo1 as SpeedEffectLevel).SpeedMultiplier) * 100f);
          int num2 = withUpgrade ? Mathf.CeilToInt((1f - (effectBaseLevelInfo1 as SpeedEffectLevel).SpeedMultiplier) * 100f) : 0;
          str = num2 <= 0 || num2 == num1 ? MelroLor.LocalizedStrings.Instance.GetFormatString("speed_change_value", new object[1]
          {
            (object)num1
          }) : MelroLor.LocalizedStrings.Instance.GetFormatString("speed_change_upgraded_value", new object[2]
          {
            (object)num1,
            (object)(num2 - num1)
          });
          break;
        case ESkillType.OrcShamanHeal:
          // The sign is dropped, so a Damage of -40 displays as 40.
          int num3 = Math.Abs((skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage);
          int num4 = withUpgrade ? Math.Abs((skillBaseLevelInfo2 as SkillDamageLevelInfo).Damage) : 0;
          str = num4 <= 0 || num4 == num3 ? MelroLor.LocalizedStrings.Instance.GetFormatString("cure_value", new object[1]
          {
            (object)num3
          }) : MelroLor.LocalizedStrings.Instance.GetFormatString("cure_upgraded_value", new object[2]
          {
            (object)num3,
            (object)(num4 - num3)
          });
          break;
        case ESkillType.CobraSpellAttack:
          EffectBaseLevelInfo baseEffectInfo2 = GetBaseEffectInfo(skillBaseLevelInfo1);
          EffectBaseLevelInfo effectBaseLevelInfo2 = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
          // Damage per unit of tick interval, using integer division: 25 per tick with Tick 2
          // gives 12.
          int num5 = (baseEffectInfo2 as DamageOverTimeEffectLevel).DamagePerTick / (int) (baseEffectInfo2 as DamageOverTimeEffectLevel).Tick;
          int num6 = withUpgrade ? (effectBaseLevelInfo2 as DamageOverTimeEffectLevel).DamagePerTick / (int) (effectBaseLevelInfo2 as DamageOverTimeEffectLevel).Tick : 0;
          str = num6 <= 0 || num6 == num5 ? MelroLor.LocalizedStrings.Instance.GetFormatString("poison_value", new object[1]
          {
            (object)num5
          }) : MelroLor.LocalizedStrings.Instance.GetFormatString("poison_upgraded_value", new object[2]
          {
            (object)num5,
            (object)(num6 - num5)
          });
          break;
        case ESkillType.ImpSpellAttack:
          EffectBaseLevelInfo baseEffectInfo3 = GetBaseEffectInfo(skillBaseLevelInfo1);
          EffectBaseLevelInfo effectBaseLevelInfo3 = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
          int num7 = (baseEffectInfo3 as DamageOverTimeEffectLevel).DamagePerTick / (int) (baseEffectInfo3 as DamageOverTimeEffectLevel).Tick;
          int num8 = withUpgrade ? (effectBaseLevelInfo3 as DamageOverTimeEffectLevel).DamagePerTick / (int) (effectBaseLevelInfo3 as DamageOverTimeEffectLevel).Tick : 0;
          str = num8 <= 0 || num8 == num7 ? MelroLor.LocalizedStrings.Instance.GetFormatString("burning_value", new object[1]
          {
            (object)num7
          }) : MelroLor.LocalizedStrings.Instance.GetFormatString("burning_upgraded_value", new object[2]
          {
            (object)num7,
            (object)(num8 - num7)
          });
          break;
        default:
          // Skills not listed show their raw Damage as a plain number when the level is a damage
          // level; otherwise the result stays empty.
          if (skillBaseLevelInfo1 is SkillDamageLevelInfo)
          {
            int num9 = (skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage;
            int num10 = withUpgrade ? (skillBaseLevelInfo2 as SkillDamageLevelInfo).Damage : 0;
            str = num10 <= 0 || num10 == num9 ? (skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage.ToString() : MelroLor.LocalizedStrings.Instance.GetFormatString("attack_upgraded", new object[2]
            {
              (object)num9,
              (object)(num10 - num9)
            });
            break;
          }
          else
            break;
      }
      return str;
    }

    /// <summary>
    /// Finds the effect config named by a damage skill level's EffectType, at that level's
    /// EffectLevel.
    /// </summary>
    private EffectBaseLevelInfo GetBaseEffectInfo(SkillBaseLevelInfo skillLevelInfo)
    {
      return ObjectsConfig.Instance.GetEffectInfo((skillLevelInfo as SkillDamageLevelInfo).EffectType).GetLevelInfo((skillLevelInfo as SkillDamageLevelInfo).EffectLevel);
    }

    /// <summary>
    /// Only slowdown, cobra and imp skills have a duration; any other skill returns an empty
    /// string. The upgrade compares the effect at EffectLevel + 1, not the effect of the next
    /// monster level.
    /// </summary>
    public string GetMonsterSkillDuration(ESkillType skill, byte monsterLevel, bool withUpgrade = false)
    {
      if (skill != ESkillType.SpiderSlowingDownAttack && skill != ESkillType.CobraSpellAttack && skill != ESkillType.ImpSpellAttack)
        return string.Empty;
      byte skillLevel = (Monster.GetLevelInfo((int) monsterLevel) as MonsterLevelInfo).List[1].SkillLevel;
      SkillBaseLevelInfo skillBaseLevelInfo = ObjectsConfig.Instance.GetSkillInfo(skill).GetLevelInfo((int) skillLevel) as SkillBaseLevelInfo;
      EEffectType effectType = (skillBaseLevelInfo as SkillDamageLevelInfo).EffectType;
      byte effectLevel = (skillBaseLevelInfo as SkillDamageLevelInfo).EffectLevel;
      EffectBaseLevelInfo levelInfo = ObjectsConfig.Instance.GetEffectInfo(effectType).GetLevelInfo(effectLevel);
      EffectBaseLevelInfo effectBaseLevelInfo = withUpgrade ? ObjectsConfig.Instance.GetEffectInfo(effectType).GetLevelInfo((byte) (effectLevel + 1)) : (EffectBaseLevelInfo) null;
      float duration = levelInfo.Duration;
      float num = withUpgrade ? effectBaseLevelInfo.Duration : 0.0f;
      if ((double) num <= 0.0 || (double) num == (double) duration)
        return MelroLor.LocalizedStrings.Instance.GetFormatString("duration_value", new object[1]
        {
          (object) duration
        });
      else
        return MelroLor.LocalizedStrings.Instance.GetFormatString("duration_upgraded_value", new object[3]
        {
          (object) duration,
          (object) ((double) num > (double) duration ? "+" : string.Empty),
          (object) (num - duration)
        });
    }

    /// <summary>
    /// Formats this adapter's own character skill at skillLevel, with skillLevel + 1 as the
    /// upgrade. A level that is not a damage level returns an empty string before the switch.
    /// </summary>
    public string GetCharacterSkillActionValue(byte skillLevel, bool withUpgrade = false)
    {
      SkillBaseLevelInfo skillBaseLevelInfo1 = Skill.GetLevelInfo((int) skillLevel) as SkillBaseLevelInfo;
      SkillBaseLevelInfo skillBaseLevelInfo2 = withUpgrade ? Skill.GetLevelInfo((int) skillLevel + 1) as SkillBaseLevelInfo : (SkillBaseLevelInfo) null;
      if (!(skillBaseLevelInfo1 is SkillDamageLevelInfo))
        return string.Empty;
      string str = (string) null;
      switch (SkillType)
      {
        case ESkillType.CharacterPoisonStrike:
          EffectBaseLevelInfo baseEffectInfo1 = GetBaseEffectInfo(skillBaseLevelInfo1);
          EffectBaseLevelInfo effectBaseLevelInfo1 = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
          int num7 = (baseEffectInfo1 as DamageOverTimeEffectLevel).DamagePerTick / (int) (baseEffectInfo1 as DamageOverTimeEffectLevel).Tick;
          int num8 = withUpgrade ? (effectBaseLevelInfo1 as DamageOverTimeEffectLevel).DamagePerTick / (int) (effectBaseLevelInfo1 as DamageOverTimeEffectLevel).Tick : 0;
          str = num8 <= 0 || num8 == num7 ? MelroLor.LocalizedStrings.Instance.GetFormatString("poison_value", new object[1] { (object) num7 }) : string.Format(MelroLor.LocalizedStrings.Instance.GetString("poison_upgraded_value", MelroLor.LocalizedStrings.ELocale.None), (object) num7, (object) (num8 - num7));
          break;
        case ESkillType.CharacterSelfHeal:
          int num1 = Math.Abs((skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage);
          int num2 = withUpgrade ? Math.Abs((skillBaseLevelInfo2 as SkillDamageLevelInfo).Damage) : 0;
          str = num2 <= 0 || num2 == num1 ? MelroLor.LocalizedStrings.Instance.GetFormatString("cure_value", new object[1] { (object) num1 }) : string.Format(MelroLor.LocalizedStrings.Instance.GetString("cure_upgraded_value", MelroLor.LocalizedStrings.ELocale.None), (object) num1, (object) (num2 - num1));
          break;
        case ESkillType.CharacterSprint:
          EffectBaseLevelInfo baseEffectInfo2 = GetBaseEffectInfo(skillBaseLevelInfo1);
          EffectBaseLevelInfo effectBaseLevelInfo = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
          // Shown as percent speed gain: a multiplier of 1.5 gives 50.
          int num3 = Mathf.CeilToInt(((baseEffectInfo2 as SpeedEffectLevel).SpeedMultiplier - 1f) * 100f);
          int num4 = withUpgrade ? Mathf.CeilToInt(((effectBaseLevelInfo as SpeedEffectLevel).SpeedMultiplier - 1f) * 100f) : 0;
          str = num4 <= 0 || num4 == num3 ? MelroLor.LocalizedStrings.Instance.GetFormatString("speed_change_value", new object[1] { (object) num3 }) : string.Format(MelroLor.LocalizedStrings.Instance.GetString("speed_change_upgraded_value", MelroLor.LocalizedStrings.ELocale.None), (object) num3, (object) (num4 - num3));
          break;
        case ESkillType.CharacterShieldBash:
          // Shield bash shows its duration in place of a strength and ignores withUpgrade.
          str = GetCharacterSkillDuration(skillLevel, false);
          break;
        default:
          // The earlier return means only damage levels get this far, so this branch always
          // formats Damage.
          if (skillBaseLevelInfo1 is SkillDamageLevelInfo)
          {
            int num5 = (skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage;
            int num6 = withUpgrade ? (skillBaseLevelInfo2 as SkillDamageLevelInfo).Damage : 0;
            str = num6 <= 0 || num6 == num5 ? (skillBaseLevelInfo1 as SkillDamageLevelInfo).Damage.ToString() : MelroLor.LocalizedStrings.Instance.GetFormatString("attack_upgraded", new object[2]
            {
              (object)num5,
              (object)(num6 - num5)
            });
            break;
          }
          else
            break;
      }
      return str;
    }

    /// <summary>
    /// Like the monster version, but the upgrade reads the effect of the next skill level rather
    /// than EffectLevel + 1.
    /// </summary>
    public string GetCharacterSkillDuration(byte skillLevel, bool withUpgrade = false)
    {
      SkillBaseLevelInfo skillBaseLevelInfo1 = Skill.GetLevelInfo((int) skillLevel) as SkillBaseLevelInfo;
      SkillBaseLevelInfo skillBaseLevelInfo2 = withUpgrade ? Skill.GetLevelInfo((int) skillLevel + 1) as SkillBaseLevelInfo : (SkillBaseLevelInfo) null;
      if (!(skillBaseLevelInfo1 is SkillDamageLevelInfo))
        return string.Empty;
      EffectBaseLevelInfo baseEffectInfo = GetBaseEffectInfo(skillBaseLevelInfo1);
      EffectBaseLevelInfo effectBaseLevelInfo = withUpgrade ? GetBaseEffectInfo(skillBaseLevelInfo2) : (EffectBaseLevelInfo) null;
      float duration = baseEffectInfo.Duration;
      float num = withUpgrade ? effectBaseLevelInfo.Duration : 0.0f;
      if ((double) num <= 0.0 || (double) num == (double) duration)
        return MelroLor.LocalizedStrings.Instance.GetFormatString("duration_value", new object[1]
        {
          (object) duration
        });
      else
        return MelroLor.LocalizedStrings.Instance.GetFormatString("duration_upgraded_value", new object[3]
        {
          (object) duration,
          (object) ((double) num > (double) duration ? "+" : string.Empty),
          (object) (num - duration)
        });
    }

    /// <summary>
    /// The key is "previousLimit/" plus the skill or object type name. An item is new when no limit
    /// is stored or the stored one is below the current limit, and there is still room to build.
    /// Example: stored 1, limit 2, built 1 is new; with built 2 it is not. With a limit of -1 and
    /// no stored key it is new.
    /// </summary>
    public bool IsNew()
    {
      string key = "previousLimit/" + (BuildTarget == EBuildTarget.Skill ? SkillType.ToString() : ObjectType.ToString());
      return (!PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) < InstancesLimit) && (BuiltAmount < InstancesLimit || InstancesLimit < 0);
    }
  }
}
