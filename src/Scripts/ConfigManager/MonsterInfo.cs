/*
 * Describes monsters and characters in the object config: per-monster attributes, per-level stats
 * with their skill lists, and helpers that derive shred cost and unlock state from the level
 * records inherited from BaseInfo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
	[GenerateSerializers]
	public class MonsterInfo : ObjectInfo
	{
		[XmlAttribute] public uint MonsterSize;
		[XmlAttribute] public string Behavior = "Basic";
		[XmlAttribute] public string SkillIcon = string.Empty;
		[XmlAttribute] public float AggroRadius = 1;
		[XmlAttribute] public float ShredCoeff = 0.5f;

		public int ShredCost(int currentLevel)
		{
			// Scales the given level's UpgradeCost by ShredCoeff and truncates toward zero, e.g.
			// cost 150 with 0.5 gives 75; an index outside the level list throws.
			return (int)(LevelInfoList.List[currentLevel].UpgradeCost * ShredCoeff);
		}

		public bool Unlocked(int limitingObjectLevel)
		{
			// Only the first level record's requirement decides unlocking, e.g.
			// RequiredObjectLevel 3 is unlocked from limiting level 3 upward.
			return LevelInfoList.List[0].RequiredObjectLevel <= limitingObjectLevel;
		}
	}

	[Serializable]
	[XmlType("MonsterLevel")]
	public class MonsterLevelInfo : ObjectBaseLevelInfo
	{
		[XmlAttribute] public int Xp;
		[XmlAttribute] public float MovementSpeed;
		[XmlAttribute] public byte MinLvlDrop;
		[XmlAttribute] public byte MaxLvlDrop;
		[XmlAttribute] public float DropChance;
		/// <summary>
		/// Each MonsterSkill element gives a skill type and level; the first entry is treated as
		/// the default skill.
		/// </summary>
		[XmlElement("MonsterSkill")] public List<MonsterSkillLevelInfo> List = new List<MonsterSkillLevelInfo>();

		public SkillDamageLevelInfo GetDefaultSkillInfo()
		{
			var monsterSkillInfo = List[0];
			if (monsterSkillInfo == null)
			{
				Debug.LogError("No default skill");
			}
			// Resolves the skill's config, then its record at the given level; `as` yields null
			// unless that record is a SkillDamageLevelInfo.
			var skillInfo = ObjectsConfig.Instance.GetSkillInfo(monsterSkillInfo.SkillType).GetLevelInfo(monsterSkillInfo.SkillLevel) as SkillDamageLevelInfo;
			if (skillInfo == null)
			{
				Debug.LogError("Default skill is not damaging skill");
				return null;
			}
			return skillInfo;
		}
	}

	[Serializable]
	[XmlType("CharacterLevel")]
	public class CharacterLevelInfo : MonsterLevelInfo
	{
		/// <summary>
		/// Characters reuse every monster level field and add FindNextCost.
		/// </summary>
		[XmlAttribute] public int FindNextCost;
	}

	[Serializable]
	[GenerateSerializers]
	public class MonsterSkillLevelInfo
	{
		[XmlAttribute] public ESkillType SkillType;
		[XmlAttribute] public byte SkillLevel;
	}
}
