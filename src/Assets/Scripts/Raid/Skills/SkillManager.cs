/*
 * Per-creature skill controller. InitFromConfig must run first; it builds an optional interaction
 * skill, one default skill and a dictionary of extra skills with use counts. SelectSkill picks
 * what the next ApplyCurrentSkill fires, after which the selection falls back to the default
 * skill. Update ticks every skill with time scaled by TimeScale and derives the manager state from
 * which skills are animating; that state gates whether a new skill may start. ChangeAttackSpeed
 * scales movement speed and TimeScale, and the ongoing-data pair mirrors all of this to clients.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Lidgren.Network;
using PNet;
using PSkillManagerState = System.Byte;
using PSkillManagerStateSerializer = PNet.ByteSerializer;
using PSkillType = System.Byte;
using PSkillTypeSerializer = PNet.ByteSerializer;
using PAmounts = System.Int16;
using PAmountsSerializer = PNet.ShortSerializer;


namespace MelroLor
{
  public class SkillManager
  {
    /// <summary>
    /// Update recomputes this each tick from the skills' animation states, and only Normal lets
    /// ApplyCurrentSkill start a skill.
    /// </summary>
    public enum ESkillManagerState : byte
    {
      NotInitialized = 0,
      Normal = 1,           //ready to apply default skill
      OverallTimeout = 2,   //no skill allowed for now
      DefaultSkillAnimation = 3
    };

    /// <summary>
    /// Amount is a remaining use count. Non-character owners get -1, and any nonzero value lets
    /// SelectSkill pick the skill.
    /// </summary>
    public class SkillAmount
    {
      public SkillBase Skill;
      public PAmounts Amount;
    }

    private ESkillManagerState state = ESkillManagerState.NotInitialized;

    //the skill caster owns this collection
    protected RaidCreatureState owner;

    private SkillBase defaultSkill;
    private SkillBase interactionSkill;
    /// <summary>
    /// Records whether the accelerator is currently applied, so ChangeAttackSpeed never applies it
    /// twice.
    /// </summary>
    public bool AttackAccelerated = false;
    public bool AccelerateAttack = false; //this flag will be used to synchronize attack speed on clients

    public ESkillManagerState State { get { return state; } }
    public SkillBase CurrentSkill { get; private set; }
    /// <summary>
    /// Only dictionary skills are searched, so an animating default or interaction skill yields
    /// null here. The first animating skill found is returned.
    /// </summary>
    public SkillBase PerformingSkill
    {
      get
      {
        foreach (KeyValuePair<ESkillType, SkillAmount> skillAndAmount in skills)
        {
          SkillBase skill = skillAndAmount.Value.Skill;
          if (skill.IsPerformingAnimation) //already animating some other skill
          {
            return skill;
          }
        }
        return null;
      }
    }
    public SkillBase DefaultSkill { get { return defaultSkill; } }

    public SkillBase InteractionSkill { get { return interactionSkill; } }

    private Dictionary<ESkillType, SkillAmount> skills = new Dictionary<ESkillType, SkillAmount>();

    public Dictionary<ESkillType, SkillAmount> Skills { get { return skills; } }
    public event Action <SkillBase, bool> OnSkillApplied;


    private float timeScale = 1.0f;
    public float TimeScale
    {
      get { return timeScale; }

      set { timeScale = value; }
    }

    public SkillManager(RaidCreatureState owner)
    {
      this.owner = owner;
    }

    /// <summary>
    /// When the owner has reached its target but that target is missing, dead or a door, the owner
    /// is sent to the nearest target in the attacker's home room. A missing home room is logged and
    /// the handler stops.
    /// </summary>
    void OnGotDamageHandler(RaidCreatureState attacker)
    {
      if (owner.HasReachedTarget)
      {

        if (owner.CurrentTarget == null || 
          ((owner.CurrentTarget as IDamagableObject) != null && (owner.CurrentTarget as IDamagableObject).IsDead) ||
          owner.CurrentTarget is RaidDoorState)
        {
          if (!attacker.RaidContext.SteeringRegistry.ContainsKey(attacker.HomeRoomRaidKey))
          {
            Debug.LogError("There is no home room for " + attacker.ObjectType);
            return;
          }
          RaidUnfoldingState room = attacker.RaidContext.SteeringRegistry[attacker.HomeRoomRaidKey] as RaidUnfoldingState;
          
          owner.HeadFor(owner.GetNearestTargetInRoom(room));
        }
      }
    }

    /// <summary>
    /// Expects config entries ordered as an optional CharacterInteraction entry, then the default
    /// skill, then extras. Example: [Interaction, Melee, Strike level 2, Heal level 0] gives
    /// interactionSkill, defaultSkill = Melee and a dictionary holding only Strike, since level 0
    /// extras are skipped. A repeated extra skill type makes Dictionary.Add throw.
    /// </summary>
    public void InitFromConfig()
    {
      if (defaultSkill != null)
      {
        throw new Exception("Attempt to init skillManager twice");
      }

      IEnumerator<MonsterSkillLevelInfo> skillLevelInfoEnumerator = owner.GetMonsterSkillLevels().GetEnumerator();

      //first of all, create default skill from TSD
      if (skillLevelInfoEnumerator.MoveNext())
      {
        SkillBase skill = (SkillFactory.CreateSkill(owner, skillLevelInfoEnumerator.Current));
        if(skill.SkillType == ESkillType.CharacterInteraction)
        {
          interactionSkill = skill;
          if(skillLevelInfoEnumerator.MoveNext())
          {
            defaultSkill = SkillFactory.CreateSkill(owner, skillLevelInfoEnumerator.Current);
          }
        }
        else
          defaultSkill = skill;


        //then create skill dictionary
        while (skillLevelInfoEnumerator.MoveNext())
        {
          if (skillLevelInfoEnumerator.Current.SkillLevel > 0)
          {
            SkillBase skill1 = (SkillFactory.CreateSkill(owner, skillLevelInfoEnumerator.Current));
            PAmounts amount = -1;
            // Characters take their use count from the matching raid resource, truncated to short;
            // other owners keep -1.
            if (owner is RaidCharacterState)
            {
              amount = (PAmounts)owner.RaidContext.Resources[ResourcesManager.SkillToResourceType(skill1.SkillType)].CurValue;
            }
            skills.Add(skill1.SkillType, 
              new SkillAmount()
              {
                Skill = skill1,
                Amount = amount
              });
          }
        }
      }
      else
      {
        Debug.LogWarning(owner.ObjectType + " has no skills");
      }

      //set current skill
      CurrentSkill = defaultSkill;

      state = ESkillManagerState.Normal;
    }

    public void ApplyCurrentSkill(RaidObjectState target)
    {
      if (CurrentSkill != null)
      {
        SkillBase skill = CurrentSkill;
        // Nothing starts while any default or extra skill is animating, since Update then moves
        // the state off Normal.
        if (ESkillManagerState.Normal == state && skill.CanBeApplied(target))
        {
          skill.Activate(target);
          //if skill is not a default one, decrement its amount
          if (defaultSkill != skill && interactionSkill != skill)
          {
            skills[skill.SkillType].Amount--;
          }
          if (OnSkillApplied != null)
          {
            // The bool tells listeners whether the default skill was the one applied.
            OnSkillApplied.Invoke(skill, DefaultSkill == skill);
          }
          // A selected extra skill fires once; the default is current again until SelectSkill is
          // called.
          CurrentSkill = defaultSkill;
        }
      }
    }

    public void SelectSkill(ESkillType skillType)
    {
      if (ESkillManagerState.NotInitialized != this.State)
      {
        // An unknown skill, or one with zero uses left, falls back to the default. Calls before
        // initialisation are ignored.
        if (skills.ContainsKey(skillType) && skills[skillType].Amount != 0)
        {
          CurrentSkill = skills[skillType].Skill;
        }
        else
        {
          CurrentSkill = defaultSkill;
        }
      }
    }

    public void Update(float deltaTime)
    {
      // This is how ChangeAttackSpeed speeds up every skill's timers. With TimeScale 1.5, a 0.02 s
      // frame advances them by 0.03 s.
      deltaTime *= timeScale;
      if (ESkillManagerState.NotInitialized != this.state)
      {
        if (interactionSkill != null)
        {
          interactionSkill.Update(deltaTime);
        }
        defaultSkill.Update(deltaTime);
        // State is rebuilt from scratch each tick. An animating extra skill overrides this with
        // OverallTimeout, and the interaction skill never affects it.
        state = defaultSkill.IsPerformingAnimation ? ESkillManagerState.DefaultSkillAnimation : ESkillManagerState.Normal;
        foreach (KeyValuePair<ESkillType, SkillAmount> NameAndInfo in skills)
        {
          SkillBase skill = NameAndInfo.Value.Skill;
          skill.Update(deltaTime);
          if (skill.IsPerformingAnimation)
          {
            state = ESkillManagerState.OverallTimeout;
          }
        }
      }
    }

    public void ChangeAttackSpeed()
    {
      // The accelerator is applied or removed only when AccelerateAttack differs from
      // AttackAccelerated, so repeated calls don't compound. Example: accelerator 1.5 with speed 4
      // and TimeScale 1 gives 6 and 1.5. Turning the flag off divides back to 4 and 1.
      if (AccelerateAttack && !AttackAccelerated)
      {
        owner.CurrentMaxMovementSpeed *= defaultSkill.SkillInfo.AttackAccelerator;
        TimeScale *= defaultSkill.SkillInfo.AttackAccelerator;
        AttackAccelerated = true;
      }
      if (!AccelerateAttack && AttackAccelerated)
      {
        owner.CurrentMaxMovementSpeed /= defaultSkill.SkillInfo.AttackAccelerator;
        TimeScale /= defaultSkill.SkillInfo.AttackAccelerator;
        AttackAccelerated = false;
      }
    }

    #region Custom serialization
    /// <summary>
    /// Field order must match OnDeserializeOngoingData exactly. Extra skills are written without
    /// their types, so the receiver must hold the same skills in the same dictionary enumeration
    /// order.
    /// </summary>
    public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
    {
      ASerializable<FloatSerializer, float>.Instance.Update(this.timeScale).OnSerialize(message);
      ASerializable<ByteSerializer, byte>.Instance.Update((PSkillManagerState)this.state).OnSerialize(message);
      ASerializable<BoolSerializer, bool>.Instance.Update(this.AccelerateAttack).OnSerialize(message);
      ASerializable<BoolSerializer, bool>.Instance.Update(this.AttackAccelerated).OnSerialize(message);

      // A byte of 0 stands for no current skill.
      if (this.CurrentSkill == null)
        ASerializable<ByteSerializer, byte>.Instance.Update(0).OnSerialize(message);
      else
        ASerializable<ByteSerializer, byte>.Instance.Update((PSkillType)this.CurrentSkill.SkillType).OnSerialize(message);
      ASerializable<BoolSerializer, bool>.Instance.Update((this.interactionSkill != null)).OnSerialize(message);
      if (this.interactionSkill != null)
      {
        this.interactionSkill.OnSerializeOngoingData(ref message);
      }
      this.defaultSkill.OnSerializeOngoingData(ref message);
      foreach (KeyValuePair<ESkillType, SkillAmount> nameAndInfo in this.skills)
      {
        nameAndInfo.Value.Skill.OnSerializeOngoingData(ref message);
        ASerializable<ShortSerializer, short>.Instance.Update(nameAndInfo.Value.Amount).OnSerialize(message);
      }
    }

    /// <summary>
    /// Restores timeScale and both acceleration flags directly, without calling ChangeAttackSpeed,
    /// so the owner's movement speed is not changed here.
    /// </summary>
    public virtual void OnDeserializeOngoingData(NetIncomingMessage message, SteeringRegistry registry)
    {
      ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
      this.timeScale = ASerializable<FloatSerializer, float>.Instance.Value;
      ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
      this.state = (ESkillManagerState)ASerializable<ByteSerializer, byte>.Instance.Value;

      ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
      this.AccelerateAttack = ASerializable<BoolSerializer, bool>.Instance.Value;

      ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
      this.AttackAccelerated = ASerializable<BoolSerializer, bool>.Instance.Value;

      ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
      var curSkillType  = (ESkillType)ASerializable<ByteSerializer, byte>.Instance.Value;
      if (0 == curSkillType)
      {
        this.CurrentSkill = null;
      }
      else if (this.interactionSkill != null && this.interactionSkill.SkillType == curSkillType)
      {
        this.CurrentSkill = this.interactionSkill;
      }
      else if (this.defaultSkill.SkillType == curSkillType)
      {
        this.CurrentSkill = this.defaultSkill;
      }
      else
      {
        // A type that is not the interaction skill, the default skill or a dictionary key makes
        // this lookup throw KeyNotFoundException.
        this.CurrentSkill = this.skills[curSkillType].Skill;
      }
      ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
      bool hasInteractionSkill = ASerializable<BoolSerializer, bool>.Instance.Value;
      if (hasInteractionSkill)
      {
        this.interactionSkill.OnDeserializeOngoingData(message, registry);
      }
      this.defaultSkill.OnDeserializeOngoingData(message, registry);
      foreach (KeyValuePair<ESkillType, SkillAmount> nameAndInfo in this.skills)
      {
        nameAndInfo.Value.Skill.OnDeserializeOngoingData(message, registry);
        ASerializable<ShortSerializer, short>.Instance.OnDeserialize(message);
        nameAndInfo.Value.Amount = ASerializable<ShortSerializer, short>.Instance.Value;
      }
    }
    #endregion //Custom serialization
  }
}
