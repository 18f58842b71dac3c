/*
 * Describes the XML shape of the item table. Its root Equipment maps item keys to EquipItemInfo
 * entries. Each entry has scalar attributes and a nested modifiers table keyed by modifier type,
 * with an integer magnitude per entry.
 */
using System;
using MelroLor;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace MelroLor
{
	[XmlRoot("Equipment")]
	public class EquipDict : SerializableDictionary<string,EquipItemInfo>
	{
		protected override string ClassAutodetectionNamespace
		{
			get{ return "MelroLor."; }
		}
	}

	public class EquipItemInfo
	{
		public const string DEFAULT_BODY_TEXTURE = "Body_T";
		
		[XmlAttribute]
		public string Name;
		
		[XmlAttribute]
		public EEquipSlotType SlotType;
		
		[XmlAttribute]
		public byte Level;
		
		[XmlAttribute]
		public ERarityType Rarity;
		
		[XmlAttribute]
		public float DropWeight;
		
		[XmlAttribute]
		public string SetKey;
		
		[XmlAttribute]
		public EResourceType ScrapResource;
		
		[XmlAttribute]
		public int ScrapValue;
		
		[XmlAttribute]
		public string VisualModel;
		
		/// <summary>
		/// The field initializer stays in effect when the attribute is absent from the XML.
		/// </summary>
		[XmlAttribute]
		public string BodyTextureName = DEFAULT_BODY_TEXTURE;
		
		/// <summary>
		/// Keys are modifier types and values carry Magnitude; InventoryManager sums these for worn
		/// items.
		/// </summary>
		[XmlElement("modifiers", typeof(ModifiersDict))]
		public ModifiersDict Modifiers;
		
		/// <summary>
		/// Name is used as a key into LocalizedStrings, not shown directly.
		/// </summary>
		public string GetName()
		{
			return LocalizedStrings.Instance.GetString(Name);
		}
		
	}

	public class ModifiersDict : SerializableDictionary<EModifierType, Modifier>
	{
		protected override string ClassAutodetectionNamespace
		{
			get{ return "MelroLor."; }
		}
	}

	[Serializable]
	[XmlType("Modifier")]
	public class Modifier
	{
		[XmlAttribute]
		public int Magnitude;
	}
}
