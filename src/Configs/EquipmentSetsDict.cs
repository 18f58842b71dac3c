/*
 * Describes the XML shape of equipmentSets.xml. Its root EquipmentSets maps set keys to a
 * localized name key and a modifiers table, whose magnitudes InventoryManager adds when a full set
 * is worn.
 */
using MelroLor;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace MelroLor
{
	[XmlRoot("EquipmentSets")]
	public class EquipSetsDict : SerializableDictionary<string, EquipSetInfo>
	{
		protected override string ClassAutodetectionNamespace
		{
			get{ return "MelroLor."; }
		}
	}

	public class EquipSetInfo
	{	
		[XmlAttribute]
		public string Name;
		
		[XmlElement("modifiers", typeof(ModifiersDict))]
		public ModifiersDict Modifiers;
		
		public string GetName()
		{
			return LocalizedStrings.Instance.GetString(Name);	
		}
	}
}
