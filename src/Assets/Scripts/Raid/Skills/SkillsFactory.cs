/*
 * Creates skills by reflection. The configured TypeName picks a MelroLor class, which needs a
 * (RaidCreatureState, ESkillType, byte) constructor.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace MelroLor
{
  public class SkillFactory
  {
    public SkillFactory()
    {
    }

    public static SkillBase CreateSkill(RaidCreatureState owner, ESkillType skillType, byte skillLevel)
    {
      SkillInfo skillInfo = ObjectsConfig.Instance.GetSkillInfo(skillType);
      // An unknown TypeName makes Type.GetType return null and CreateInstance throw.
      return (SkillBase)System.Activator.CreateInstance(Type.GetType("MelroLor." + skillInfo.TypeName), 
        new object[] { owner, skillType, skillLevel});

    }

    public static SkillBase CreateSkill(RaidCreatureState owner, MonsterSkillLevelInfo skillInfo)
    {
      return CreateSkill(owner, skillInfo.SkillType, skillInfo.SkillLevel);
    }
  }
}
