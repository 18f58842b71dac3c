/*
 * Loads the XML build configuration into a lazily created singleton dictionary that maps each
 * EBuildTarget to the skills and dungeon objects listed for it. The XML is first read with string
 * keys into the nested BuildTypesSerializable, then each key is parsed into the enum. The
 * dictionary is rebuilt in place whenever ConfigFilesManager raises OnConfigUpdated.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MelroLor;
using UnityEngine;

namespace MelroLor
{
	[Serializable]
	[XmlType("Object")]
	public class ObjectToBuild
	{
	}

	[XmlType("DungeonObject")]
	public class DungeonObjectToBuild : ObjectToBuild
	{
		[XmlAttribute("id")] public EDungeonObjectType Type;
	}

	[XmlType("Skill")]
	public class SkillToBuild : ObjectToBuild
	{
		[XmlAttribute("id")] public ESkillType Type;
	}

	[XmlType("item")]
	public class BuildLevelsList
	{
		/// <summary>
		/// Child elements named "Skill" and "Object" are read into one list as SkillToBuild or
		/// DungeonObjectToBuild, in document order.
		/// </summary>
		[XmlElement("Skill", typeof (SkillToBuild))]
		[XmlElement("Object", typeof (DungeonObjectToBuild))]
		public List<ObjectToBuild> ObjectsList = new List<ObjectToBuild>();
	}

	[DontGenerateSerializers]
	public class BuildTypes : SerializableDictionary<EBuildTarget, BuildLevelsList>
	{
		[XmlRoot("ObjectLists")]
		public class BuildTypesSerializable : SerializableDictionary<string, BuildLevelsList>
		{
		}

		static BuildTypes instance;

		public static BuildTypes Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new BuildTypes();
				}
				return instance;
			}
		}

		BuildTypes()
		{
			init();
			ConfigFilesManager.OnConfigUpdated += () => init();
		}

		void init()
		{
			var buildTypesSerializable = SerializationUtils.DeserializeXmlFile<BuildTypesSerializable>("Configs/buildConfig.xml");
			// Clearing first makes a reload replace the old entries rather than add to them.
			Clear();
			foreach (var buildObject in buildTypesSerializable)
			{
				// Enum.Parse throws if a key in the file is not an EBuildTarget member name.
				Add((EBuildTarget) Enum.Parse(typeof (EBuildTarget), buildObject.Key), buildObject.Value);
			}
		}
	}
}
