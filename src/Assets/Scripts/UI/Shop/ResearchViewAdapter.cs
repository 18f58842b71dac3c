/*
 * Adds research figures to the shop view model for a monster or skill. The player character is the
 * limiting object. Its level and each research level are read from the NetworkClient context on
 * every get. So cost, duration and max-level checks follow the player's current research progress,
 * unlike the values the base class fixes in its constructor.
 */
using MelroLor;

namespace MelroLor
{
  public class ResearchViewAdapter : ShopViewAdapter
  {
    private int limitingResearchObjectMaxLevel;
    private string limitingResearchObjectNameKey = "character_name";

    public ResearchViewAdapter(ObjectToBuild source)
      : base(source)
    {
      // Levels are counted from zero here, so a character with 5 levels gets a max limiting level
      // of 4.
      limitingResearchObjectMaxLevel = NetworkClient.Instance.Context.PlayerCharacter.ObjectInfo.LevelsCount - 1;
    }

    public string LimitingResearchObjectName
    {
      get
      {
        return limitingResearchObjectNameKey;
      }
    }

    public int LimitingResearchObjectLevel
    {
      get
      {
        // Read live on every get, whereas the base LimitingObjectLevel is captured once at
        // construction.
        return NetworkClient.Instance.Context.PlayerCharacter.CharacterLevel;
      }
    }

    public int LimitingResearchObjectMaxLevel
    {
      get
      {
        return limitingResearchObjectMaxLevel;
      }
    }

    public int NextLevelToUnlockResearch
    {
      get
      {
        // The character level at which the object's limits next change, found from the live
        // character level.
        return ObjectInfo.GetNextLimitsLevel(LimitingResearchObjectLevel);
      }
    }

    public int UpgradeCost
    {
      get
      {
        // The cost comes from the level entry that matches the current research level of this
        // monster or skill, so it rises as research advances.
        return ObjectInfo.GetLevelInfo(NetworkClient.Instance.Context.GetLevel(ResearchType)).UpgradeCost;
      }
    }

    public uint UpgradeDuration
    {
      get
      {
        return ObjectInfo.GetLevelInfo(NetworkClient.Instance.Context.GetLevel(ResearchType)).UpgradeDuration;
      }
    }

    public int LaboratoryUpgradeCost
    {
      get
      {
        return ObjectInfo.GetLevelInfo(NetworkClient.Instance.Context.GetLevel(ResearchType)).LaboratoryUpgradeCost;
      }
    }

    public uint LaboratoryUpgradeDuration
    {
      get
      {
        return ObjectInfo.GetLevelInfo(NetworkClient.Instance.Context.GetLevel(ResearchType)).LaboratoryUpgradeDuration;
      }
    }

    public BaseInfo ObjectInfo
    {
      get
      {
        // Monster targets use the monster info; every other build target uses the skill info.
        return BuildTarget != EBuildTarget.Monster ? Skill : Monster;
      }
    }

    public EResearchType ResearchType
    {
      get
      {
        if (BuildTarget == EBuildTarget.Monster)
          return ObjectsConfig.MonsterToResearchType(ObjectType);
        else
          return ObjectsConfig.SkillToResearchType(SkillType);
      }
    }

    public bool Unlocked
    {
      get
      {
        // Checks against the base class's cached LimitingObjectLevel, not the live
        // LimitingResearchObjectLevel.
        if (BuildTarget == EBuildTarget.Monster)
          return Monster.Unlocked(LimitingObjectLevel);
        else
          return Skill.Unlocked(LimitingObjectLevel);
      }
    }

    public bool ReachedMaxLevel
    {
      get
      {
        // A research level equal to or above MaxLevel counts as maxed.
        if (NetworkClient.Instance.Context.GetLevel(ResearchType) >= ObjectInfo.MaxLevel)
          return true;
        else
          return false;
      }
    }

    public override string ToString()
    {
      // For research level 3 this gives "research_3_" followed by the research type name.
      return "research_" + (object) NetworkClient.Instance.Context.GetLevel(ResearchType) + "_" + (object) ResearchType;
    }
  }
}
