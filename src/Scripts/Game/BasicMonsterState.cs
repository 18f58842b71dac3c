/*
 * Game state for a monster placed in the dungeon. Its level is never stored: for the hero-type
 * monster it comes from the player's character level, and otherwise from the research level of its
 * type. Level-info lookups are invalidated whenever that level changes. Placement is valid only if
 * the monster sits in a room monster cell whose object has a level, and it also passes the root's
 * restrictions. The upgrade and removal paths update the Monsters resource, setting it from the
 * registry's total monster size or subtracting this monster's size on removal.
 */
namespace MelroLor {
  using System;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using System.Collections;
  using PNet;

  [XmlType("Monster")]
  [Serializable]
  public class BasicMonsterState : DungeonObjectState {
    public BasicMonsterState() {}

    public BasicMonsterState(int objectKey, UserContext context) : base(objectKey, context) {}

    public BasicMonsterState(int objectKey, UserContext context, BasicMonsterState source) : base(objectKey, context, source) {}

    private byte objectLevelCache;

    /// <summary>
    /// The setter discards assigned values, because the level is always derived.
    /// </summary>
    public override byte ObjectLevel {
      get {
        if (ObjectType == EDungeonObjectType.HumanHeroMonster) {
          return Context.PlayerCharacter.CharacterLevel;
        } else {
          return Context.GetLevel(ObjectsConfig.MonsterToResearchType(ObjectType));
        }
      }
      set {}
    }

    /// <summary>
    /// Clears the base cache when the derived level differs from the last one seen, so
    /// base.ObjectLevelInfo reloads for the new level.
    /// </summary>
    public override ObjectBaseLevelInfo ObjectLevelInfo {
      get {
        if (objectLevelCache != ObjectLevel) {
          objectLevelCache = ObjectLevel;
          objectLevelInfoCache = null;
        }

        return base.ObjectLevelInfo;
      }
    }

    public MonsterInfo ObjectInfo {
      get {
        return ObjectsConfig.Instance.GetObjectInfo(ObjectType) as MonsterInfo;
      }
    }

    /// <summary>
    /// Reads the damage of the default skill at the current level.
    /// </summary>
    public int AttackMax {
      get {
        return (ObjectInfo.GetLevelInfo(ObjectLevel) as MonsterLevelInfo).GetDefaultSkillInfo().Damage;
      }
    }

    public float MovementSpeed {
      get {
        return (ObjectLevelInfo as MonsterLevelInfo).MovementSpeed;
      }
    }

    public uint MonsterSize {
      get {
        return ObjectInfo.MonsterSize;
      }
    }

    /// <summary>
    /// Nests the monster under the first room its shape fits before running the base logic.
    /// </summary>
    public override void ReconsiderHierarchy() {
      using (IEnumerator<GridObjectState> enumerator = FitnessCollection(ShapeOfObject, GridObjectState.EShape.Room).GetEnumerator()) {
        GridObjectState state = enumerator.MoveNext() ? enumerator.Current : null;
        if (state != null) {
          state.NestObject(this);
        }
      }

      base.ReconsiderHierarchy();
    }

    /// <summary>
    /// Adds the monster capacity check on top of the base conditions.
    /// </summary>
    public override bool CanUpgrade(bool isAbleToUsePremiumResource = false, bool buildMonster = false) {
      return base.CanUpgrade(isAbleToUsePremiumResource, buildMonster) && CheckMonsterCapacity();
    }

    /// <summary>
    /// Compares the character level with the required level of level 1.
    /// </summary>
    public override bool IsPlayerLevelEnoughForUpgrade() {
      return Context.PlayerCharacter.CharacterLevel >= ObjectInfo.GetLevelInfo(1).RequiredObjectLevel;
    }

    /// <summary>
    /// Resources are synced again only when the upgrade has actually finished.
    /// </summary>
    public override void FinishUpgrade() {
      if (IsUpgradeFinished()) {
        base.FinishUpgrade();
        Context.Resources[EResourceType.Monsters].CurValue = Context.Registry.GetMonstersSize();
      }
    }

    public override void FinishNowUpgrade() {
      base.FinishNowUpgrade();
      Context.Resources[EResourceType.Monsters].CurValue = Context.Registry.GetMonstersSize();
    }

    public override void StartUpgrade(bool isAbleToUsePremiumResource = false, bool buildMonster = false) {
      base.StartUpgrade(isAbleToUsePremiumResource, buildMonster);
      Context.Resources[EResourceType.Monsters].CurValue = Context.Registry.GetMonstersSize();
    }

    /// <summary>
    /// A monster already above level 0 always passes; a new one needs free capacity at least as
    /// large as its size.
    /// </summary>
    public bool CheckMonsterCapacity() {
      return Context.Resources[EResourceType.Monsters].AvailableCapacity >= ObjectInfo.MonsterSize || ObjectLevel > 0;
    }

    /// <summary>
    /// The first object found under a RoomMonsterCell shape must exist and have a level above 0.
    /// </summary>
    public bool SelfCheckRequirements() {
      using (IEnumerator<GridObjectState> enumerator = FitnessCollection(ShapeOfObject, GridObjectState.EShape.RoomMonsterCell).GetEnumerator()) {
        GridObjectState state = enumerator.MoveNext() ? enumerator.Current : null;
        return state != null && (state as DungeonObjectState).ObjectLevel > 0;
      }
    }

    public bool SelfCheckRestrictions() {
      return Context.Registry.Root.CheckRestrictions(ShapeOfObject, GridObjectState.EShape.Monster);  
    }

    public bool IsInWrongPlace() {
      return !SelfCheckRequirements() || !SelfCheckRestrictions();
    }

    /// <summary>
    /// Refunds the shred cost in the upgrade resource and removes the monster's size from the
    /// Monsters count.
    /// </summary>
    public override void HandleRemoval() {
      Context.Resources[ObjectInfo.UpgradeResource] += ObjectInfo.ShredCost(ObjectLevel);
      Context.Resources[EResourceType.Monsters].CurValue -= (int)ObjectInfo.MonsterSize;
    }
  }
}
