/*
 * Base for every skill a raid creature can use. Setting the level loads cooldown, animation and
 * applying times from ObjectsConfig. Activate starts a timed cycle ReadyForUse →
 * AnimatingBeforeApplying → AnimatingAfterApplying → CoolDown → ReadyForUse. Update counts one
 * shared timer down through that cycle and calls the subclass's Apply partway through the
 * animation. OnSerialize/OnDeserialize carry the skill's type and level, while the OngoingData
 * pair carries its running state and timer.
 */
using System;
using PNet;
using PSkillSerializedClassId = System.Byte;
using PSkillSerializedClassIdSerializer = PNet.ByteSerializer;
using PSkillStateId = System.Byte;
using PSkillStateIdSerializer = PNet.ByteSerializer;
using UnityEngine;
using Lidgren.Network;

namespace MelroLor
{
	public abstract class SkillBase : INetSerializable
	{
    public RaidCreatureState Owner
    {
      get { return owner; }
    }

		private byte skillLevel;
    public virtual byte SkillLevel 
		{
			get { return skillLevel; }
			// Every level change reloads the three timings, and SkillLevelInfo looks up config by
			// SkillType, so the type must already be set. The constructor and OnDeserialize both
			// assign the type before the level.
			protected set
			{
				skillLevel = value;
				skillCoolDown = SkillLevelInfo.CoolDown;
				animationTime = SkillLevelInfo.AnimationTime;
				applyingTime = SkillLevelInfo.SkillApplyingTime;
			}
		}

    public ESkillState State { get; protected set; }
    public ESkillType SkillType { get; protected set; }
    public string SkillAnimationKey { get; protected set; }

    /// <summary>
    /// Yields null when the level entry is not a SkillBaseLevelInfo, and the SkillLevel setter then
    /// fails on its first timing read.
    /// </summary>
    public SkillBaseLevelInfo SkillLevelInfo { get { return this.SkillInfo.GetLevelInfo(skillLevel) as SkillBaseLevelInfo; } }
    public SkillInfo SkillInfo { get { return ObjectsConfig.Instance.GetSkillInfo(SkillType); } }

    private float skillCoolDown;
    public float SkillCoolDown { get { return skillCoolDown; } }

    private float animationTime;
    public float AnimationTime { get { return animationTime; } }

    private float applyingTime;
    public virtual float ApplyingTime { get { return applyingTime; } }

    protected float coolDownTimeLeft;
    /// <summary>
    /// Remaining timer over cooldown length. It is 0 when ready and above 1 while animating,
    /// because the timer then also holds the animation time. Example: animation 1.0 and cooldown
    /// 2.0 give 3.0 / 2.0 = 1.5 at activation.
    /// </summary>
    public float ReadinessPercentage { get { return coolDownTimeLeft / skillCoolDown; } }


    protected RaidCreatureState owner;

    public SkillBase(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
    {
      this.owner = owner;
      SkillType = skillType;
      SkillAnimationKey = skillType.ToString();

      this.SkillLevel = skillLevel;

    }

		protected abstract void Apply();

    public bool IsPerformingAnimation
    {
      get { return State == ESkillState.AnimatingBeforeApplying || State == ESkillState.AnimatingAfterApplying; }
    }

    public virtual bool CanBeApplied(RaidObjectState target)
		{
      return !owner.IsDead && ESkillState.ReadyForUse == State;
		}

    public virtual void Activate(RaidObjectState target)
    {
      StartProcessingAnimation();
    }

    protected void StartProcessingAnimation()
    {
      // Calls made mid-cycle are silently ignored. The timer covers animation plus cooldown, so
      // this single countdown drives every later phase.
      if (ESkillState.ReadyForUse == State && coolDownTimeLeft <= 0)
      {
        State = ESkillState.AnimatingBeforeApplying;
        coolDownTimeLeft = this.AnimationTime + this.SkillCoolDown;

        // Each default melee swing lets the manager switch attack acceleration on or off to match
        // its AccelerateAttack flag.
        if (this.SkillType == ESkillType.CharacterMeleeDefault)
          this.owner.SkillManager.ChangeAttackSpeed();
      }
    }

		public virtual void Update(float deltaTime)
		{
      // Phases are checked in order within one call, so a large deltaTime can pass several
      // transitions in one tick. Example with AnimationTime 1.0, ApplyingTime 0.4 and CoolDown
      // 2.0: the timer starts at 3.0. Apply fires at 2.6 (0.4 s in), CoolDown begins at 2.0 (1.0 s
      // in), and ReadyForUse returns at 0 (3.0 s in).
      coolDownTimeLeft = Math.Max(0.0f, coolDownTimeLeft - deltaTime);

      if (ESkillState.AnimatingBeforeApplying == State)
      {
        if (coolDownTimeLeft <= this.AnimationTime - this.ApplyingTime + this.SkillCoolDown)
        {
          // Apply runs once per activation because the state changes right after it.
          Apply();
          State = ESkillState.AnimatingAfterApplying;
        }
      }

      if (ESkillState.AnimatingAfterApplying == State)
      {
        if (coolDownTimeLeft <= this.SkillCoolDown)
        {
          State = ESkillState.CoolDown;
        }
      }

      if (ESkillState.CoolDown == State)
      {
        if (coolDownTimeLeft <= 0)
        {
          State = ESkillState.ReadyForUse;
          coolDownTimeLeft = 0; //fix float precision error
        }
      }
		}

    /// <summary>
    /// Only Warrior owners get a bonus, read from the player character's inventory for the modifier
    /// mapped to this skill. Unmapped skill types and other owners get 0.
    /// </summary>
    protected int GetSkillModificator()
    {
      EModifierType skillType = EModifierType.None;

      switch (SkillType)
      {
        case ESkillType.CharacterMeleeDefault:
          skillType = EModifierType.Attack;
          break;
        case ESkillType.CharacterPowerStrike:
          skillType = EModifierType.CharacterPowerStrike;
          break;
        case ESkillType.CharacterSelfHeal:
          skillType = EModifierType.CharacterSelfHeal;
          break;
        case ESkillType.CharacterWhirlwind:
          skillType = EModifierType.CharacterWhirlwind;
          break;
      }
      
      if (owner.ObjectType == EDungeonObjectType.Warrior &&
          skillType != EModifierType.None)
        return Owner.RaidContext.PlayerCharacter.InventoryManager.GetModifierMagnitude(skillType);
      return 0;
    }

    #region Serialize/Deserialize
    /// <summary>
    /// Writes state, then timer, in the order OnDeserializeOngoingData reads them. The
    /// ASerializable instances are shared, so each value is taken straight after it is
    /// deserialized.
    /// </summary>
    public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
    {
      ASerializable<ByteSerializer, byte>.Instance.Update((byte)State).OnSerialize(message);
      ASerializable<FloatSerializer, float>.Instance.Update(this.coolDownTimeLeft).OnSerialize(message);
    }

    public virtual void OnDeserializeOngoingData(NetIncomingMessage message, SteeringRegistry registry)
    {
      ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
      this.State = (ESkillState)ASerializable<ByteSerializer, byte>.Instance.Value;
      ASerializable<FloatSerializer, float>.Instance.OnDeserialize(message);
      this.coolDownTimeLeft = ASerializable<FloatSerializer, float>.Instance.Value;
    }


    public virtual void OnSerialize(NetOutgoingMessage message)
    {
      ASerializable<ByteSerializer, byte>.Instance.Update((byte)SkillType).OnSerialize(message);
      ASerializable<ByteSerializer, byte>.Instance.Update((byte)SkillLevel).OnSerialize(message);
    }

    /// <summary>
    /// The type is read before the level so the SkillLevel setter finds the right config entry when
    /// it reloads the timings.
    /// </summary>
    public virtual void OnDeserialize(NetIncomingMessage message)
    {
      ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
      SkillType = (ESkillType)ASerializable<ByteSerializer, byte>.Instance.Value;

      ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
      this.SkillLevel = (byte)ASerializable<ByteSerializer, byte>.Instance.Value;
    }

    public virtual int AllocSize
    {
      get
      {
        return ASerializable<ByteSerializer, byte>.Instance.AllocSize +
          ASerializable<FloatSerializer, float>.Instance.AllocSize +
          ASerializable<BoolSerializer, bool>.Instance.AllocSize;
      }
    }

    #endregion
	}
}
