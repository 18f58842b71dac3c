/*
 * Defines the XML model of the dungeon object config. ObjectsDict maps EDungeonObjectType to
 * BaseInfo and carries a version attribute. BaseInfo holds localization keys, resource and prefab
 * settings, and an ordered list of per-level records. ObjectInfo adds a default grid state and
 * shape. The element name of each level or state entry selects its concrete class, so subclasses
 * read from XML keep their own fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
	[XmlRoot("dungeonObjects")]
	public class ObjectsDict : SerializableDictionary<EDungeonObjectType, BaseInfo>
	{
		public string Version = string.Empty;

		protected override string ClassAutodetectionNamespace
		{
			// Returns the namespace of these config classes followed by a dot, for the base
			// dictionary's class autodetection.
			get { return typeof (RoomGeneratorLevelInfo).Namespace + "."; }
		}

		public override void WriteXml(XmlWriter writer)
		{
			// The version attribute is written before the base class writes its content, since
			// XmlWriter accepts attributes only before child elements.
			writer.WriteAttributeString("version", Version);
			base.WriteXml(writer);
		}

		public override void ReadXml(XmlReader reader)
		{
			// A file without a version attribute reads as an empty version.
			Version = reader.GetAttribute("version") ?? string.Empty;
			base.ReadXml(reader);
		}

		public void Append(ObjectsDict dict)
		{
			foreach (var keyValuePair in dict)
			{
				// A duplicate key is logged before Add is attempted with it.
				if (ContainsKey(keyValuePair.Key))
				{
					UnityEngine.Debug.LogError(string.Format("Trying to add duplicate object: {0}", keyValuePair.Key));
				}
				Add(keyValuePair.Key, keyValuePair.Value);
			}
		}
	}

	[GenerateSerializers]
	public class BaseInfo
	{
		[XmlAttribute] public string ObjectName;
		[XmlAttribute] public string Description = string.Empty;
		[XmlAttribute] public string FullDescription = string.Empty;
		[XmlElement("levels", typeof (ObjectLevelInfoList))]
		public ObjectLevelInfoList LevelInfoList;
		[XmlAttribute] public EResourceType UpgradeResource;
		[XmlAttribute] public string ObjectPrefabPath = string.Empty;
		[XmlAttribute] public string IconSpriteName = string.Empty;

		public int LevelsCount 
		{
			get { return LevelInfoList.List.Count; }
		}

		public int MaxLevel
		{
			// Index of the last level record; with an empty list this is -1.
			get { return LevelInfoList.List.Count - 1; }
		}

		public ObjectBaseLevelInfo GetLevelInfo(int roomLevel)
		{
			// Returns null for levels at or past LevelsCount; a negative level still throws.
			return LevelsCount > roomLevel ? LevelInfoList.List[roomLevel] : null;
		}

		public string GetName()
		{
			return LocalizedStrings.Instance.GetString(ObjectName);
		}

		public string GetDescription()
		{
			return LocalizedStrings.Instance.GetString(Description);
		}

		public string GetFullDescription()
		{
			return LocalizedStrings.Instance.GetString(FullDescription);
		}

		/// <summary>
		/// Returns the first RequiredObjectLevel in list order that exceeds the given level, or 0
		/// when none does; e.g. requirements 0, 3, 7 with level 3 give 7.
		/// </summary>
		public virtual int GetNextLimitsLevel(int level)
		{
			var nextLevel = 0; // Not found
			foreach (var o in LevelInfoList.List)
			{
				if (o.RequiredObjectLevel > level)
				{
					nextLevel = o.RequiredObjectLevel;
					break;
				}
			}
			return nextLevel;
		}

		/// <summary>
		/// Lets a BaseInfo be passed wherever an ObjectLevelInfoList is expected.
		/// </summary>
		public static implicit operator ObjectLevelInfoList(BaseInfo objectInfo)
		{
			return objectInfo.LevelInfoList;
		}
	}

	[GenerateSerializers]
	public class ObjectInfo : BaseInfo
	{
		/// <summary>
		/// The element name of the default state decides which GridObjectState subclass is created.
		/// </summary>
		[XmlElement(typeof(DungeonObjectState))]
		[XmlElement(typeof(RoomGeneratorState))]
		[XmlElement(typeof(RoomState))]
		[XmlElement(typeof(RoomSkillFactoryState))]
		[XmlElement(typeof(RoomStorageState))]
		[XmlElement(typeof(RoomCollectableState))]
		[XmlElement(typeof(RoomFactoryState))]
		[XmlElement(typeof(LaboratoryState))]
		[XmlElement(typeof(ObstacleState))]
		[XmlElement(typeof(BasicMonsterState))]
		public GridObjectState DefaultState;
		[XmlElement("shape", typeof (GridObjectState.Shape))] public GridObjectState.Shape Shape;
	}

	[XmlType("levels")]
	public class ObjectLevelInfoList
	{
		/// <summary>
		/// Each element name maps to one level record class, so one list can mix basic, room,
		/// monster and skill level records.
		/// </summary>
		[XmlElement(typeof(SkillBaseLevelInfo))]
		[XmlElement(typeof(ObjectBaseLevelInfo))]
		[XmlElement(typeof(RoomCollectableLevelInfo))]
		[XmlElement(typeof(RoomGeneratorLevelInfo))]
		[XmlElement(typeof(RoomStorageLevelInfo))]
		[XmlElement(typeof(MonsterLevelInfo))]
		[XmlElement(typeof(CharacterLevelInfo))]
		[XmlElement(typeof(SkillDamageLevelInfo))]
		[XmlElement(typeof(SkillTargetRequiredInfo))]
		public List<ObjectBaseLevelInfo> List = new List<ObjectBaseLevelInfo>();
	}

	[Serializable]
	[XmlType("Basic")]
	public class ObjectBaseLevelInfo
	{
		[XmlAttribute] public int RequiredObjectLevel;
		[XmlAttribute] public int UpgradeCost;
		[XmlAttribute] public uint UpgradeDuration;
		[XmlAttribute] public int LaboratoryUpgradeCost;
		[XmlAttribute] public uint LaboratoryUpgradeDuration;
		[XmlAttribute] public int Hp;
		[XmlAttribute] public int XpAmount;
		/// <summary>
		/// VisualLevel defaults to 1 when the attribute is absent.
		/// </summary>
		[XmlAttribute] public int VisualLevel = 1;
	}
}
