/*
 * Loads the item and set tables once from XML, through a lazily created singleton, and serves
 * lookups by string key. It also provides static helpers: a label key for each character modifier,
 * a display color per rarity, and a modifier-to-skill mapping. GetItemsWeights filters items by
 * level to give drop weights for loot rolls.
 */
using System.Collections.Generic;
using MelroLor;
using UnityEngine;
using System.Xml.Serialization;

namespace MelroLor
{
	public class EquipmentConfig
	{
		private static EquipmentConfig instance;
		
		/// <summary>
		/// Only character skill modifiers have entries, so a lookup with any other modifier type
		/// finds no key.
		/// </summary>
		public static readonly Dictionary<EModifierType, string> MODIFIER_TO_LABEL = new Dictionary<EModifierType, string>()
		{
			{EModifierType.CharacterPowerStrike   , "modifier_CharacterPowerStrike"},
			{EModifierType.CharacterWhirlwind     , "modifier_CharacterWhirlwind"},
			{EModifierType.CharacterSelfHeal      , "modifier_CharacterSelfHeal"},
			{EModifierType.CharacterPoisonStrikeDamage , "modifier_CharacterPoisonStrikeDamage"},
			{EModifierType.CharacterPoisonStrikeDuration , "modifier_CharacterPoisonStrikeDuration"},
			{EModifierType.CharacterShieldBash    , "modifier_CharacterShieldBash"},
			{EModifierType.CharacterSprint        , "modifier_CharacterSprint"},
		};

		/// <summary>
		/// The first access triggers the constructor, which reads both XML files.
		/// </summary>
		public static EquipmentConfig Instance
		{
			get {
				if (instance == null)
				{
					instance = new EquipmentConfig();
				}
				return instance;
			}
		}

		/// <summary>
		/// Common and any other unlisted rarity fall through to white.
		/// </summary>
		public static Color RarityToColor(ERarityType rarity)
		{
			switch (rarity)
			{
				case ERarityType.Uncommon:
					return new Color(0.0f, 1.0f, 0.0f);

				case ERarityType.Rare:
					return new Color(0.0f, 0.5f, 1.0f);

				case ERarityType.Unique:
					return new Color(1.0f, 0.0f, 1.0f);

				default:
					return new Color(1.0f, 1.0f, 1.0f);
			}
		}
		
		/// <summary>
		/// Both poison modifiers map to the single poison strike skill. An unmapped modifier logs
		/// an error and returns the default melee skill.
		/// </summary>
		public static ESkillType ModifierToSkillType(EModifierType modifierType)
		{
			switch (modifierType)
			{
			case EModifierType.CharacterPowerStrike   :
				return ESkillType.CharacterPowerStrike;
				
			case EModifierType.CharacterSelfHeal      :
				return ESkillType.CharacterSelfHeal;
				
			case EModifierType.CharacterWhirlwind     :
				return ESkillType.CharacterWhirlwind;
				
			case EModifierType.CharacterPoisonStrikeDamage :
			case EModifierType.CharacterPoisonStrikeDuration :
				return ESkillType.CharacterPoisonStrike;
				
			case EModifierType.CharacterSprint        :
				return ESkillType.CharacterSprint;
				
			case EModifierType.CharacterShieldBash    :
				return ESkillType.CharacterShieldBash;
				
			default:
				Debug.LogError("No conversion to skill type for modifier " + modifierType );
				return ESkillType.CharacterMeleeDefault;			
			}
		}
		
		private EquipDict equipDict;
		private EquipSetsDict equipSetsDict;
		
		/// <summary>
		/// The paths are relative, and both files load at construction.
		/// </summary>
		private EquipmentConfig()
		{
			equipDict = SerializationUtils.DeserializeXmlFile<EquipDict>("Configs/equipment.xml");
			equipSetsDict = SerializationUtils.DeserializeXmlFile<EquipSetsDict>("Configs/equipmentSets.xml");
		}
		
		public EquipItemInfo GetItemInfo(string key)
		{
			return equipDict[key];
		}

		public EquipSetInfo GetSetInfo(string key)
		{
			return equipSetsDict[key];
		}
		
		/// <summary>
		/// The level bounds are inclusive: with minLvl 5 and maxLvl 10, items at levels 5 and 10
		/// are kept and level 11 is dropped. The weights are returned raw, not normalized. The
		/// result is empty if no level matches.
		/// </summary>
		public Dictionary<string, float> GetItemsWeights(byte minLvl = 1, byte maxLvl = 50)
		{
			var itemsWeight = new Dictionary<string, float>();
			foreach (var item in equipDict)
			{
				if (minLvl <= item.Value.Level && item.Value.Level <= maxLvl)
					itemsWeight.Add(item.Key, item.Value.DropWeight);
			}
				
			return itemsWeight;
		}
		
	}
}
