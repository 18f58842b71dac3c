/*
 * XML-read skill configuration. SkillInfo holds per-skill settings, and each level class extends
 * its parent's cooldown and animation timings with more fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PNet;


namespace MelroLor
{
  [GenerateSerializers]  
  public class SkillInfo : BaseInfo
  {
    [XmlAttribute]
    public float SoundDelay = 0.0f;

    [XmlAttribute]
    public int SlotCost;

    /// <summary>
    /// Default class name that SkillFactory resolves when the XML omits it.
    /// </summary>
    [XmlAttribute]
    public string TypeName = "TargetRequiredSkill";

    [XmlAttribute]
    public bool CanBeUsedInMotion = false;

    [XmlAttribute] 
    public string Sound = string.Empty;

    /// <summary>
    /// SkillManager.ChangeAttackSpeed multiplies speed and time scale by this factor; 1.0 leaves
    /// both unchanged.
    /// </summary>
    [XmlAttribute]
    public float AttackAccelerator = 1.0f;

    [XmlAttribute]
    public ECharacterSkillTargetType Target = ECharacterSkillTargetType.Enemy;

    /// <summary>
    /// Only the first level's required object level decides unlocking.
    /// </summary>
    public bool Unlocked(int limitingObjectLevel)
    {
      return LevelInfoList.List[0].RequiredObjectLevel <= limitingObjectLevel;
    }
  }

  [Serializable]
  [XmlType("SkillLevel")]
  public class SkillBaseLevelInfo : ObjectBaseLevelInfo
  {
    [XmlAttribute]
    public float CoolDown;

    [XmlAttribute]
    public float AnimationTime;

    /// <summary>
    /// Seconds into the animation at which SkillBase calls Apply.
    /// </summary>
    [XmlAttribute]
    public float SkillApplyingTime;
  }

  [Serializable]
  [XmlType("SkillTargetRequired")]
  public class SkillTargetRequiredInfo : SkillBaseLevelInfo
  {
    [XmlAttribute]
    public float SkillDistance;
  }

  [Serializable]
  [XmlType("SkillDamageLevel")]
  public class SkillDamageLevelInfo : SkillTargetRequiredInfo
  {
    [XmlAttribute]
    public int Damage;

    [XmlAttribute]
    public EEffectType EffectType = EEffectType.None;

    [XmlAttribute]
    public byte EffectLevel = 1;
  }
}
