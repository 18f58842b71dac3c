/*
 * Loads dungeon object, skill and effect definitions from XML config files into dictionaries owned
 * by a single instance, and answers lookups by object, skill, effect or research type. Research
 * types are first translated to a monster or skill type by the static switch mappings, then looked
 * up in the matching dictionary. A config-update event reloads every file, bumps a revision
 * counter that callers can compare to spot reloaded data, and clears the cached root entry.
 */
using MelroLor;
using UnityEngine;

namespace MelroLor
{
	public class ObjectsConfig
	{
		/// <summary>
		/// Incremented on every load, so it is 1 after construction and grows by one per config
		/// update.
		/// </summary>
		private int revision;
		private ObjectsDict roomsDict = null;
		private SkillsDict skillsDict = null;
		private EffectsDict effectsDict = null;
		/// <summary>
		/// Holds the Root lookup result; init resets it so Root re-reads from the freshly loaded
		/// dictionary.
		/// </summary>
		private ObjectInfo cachedRoot = null;
			
		private ObjectsConfig() 
		{
			init ();
			// The handler is never unsubscribed, so every config update reloads this instance
			// again.
			ConfigFilesManager.OnConfigUpdated += () => init();
		}

		/// <summary>
		/// The static initializer runs the constructor, so all config files are loaded when the
		/// class is first used.
		/// </summary>
		private static ObjectsConfig instance = new ObjectsConfig();

		public string Version
		{
			get
			{
				// The version comes from the rooms dictionary only; an empty string is returned
				// when no dictionary is loaded.
				return roomsDict != null ? roomsDict.Version : string.Empty;
			}
		}

		public int Revision
		{
			get { return revision; }
		}

		public static ObjectsConfig Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Only the six character skills listed have a research type; any other skill logs an error
		/// and yields Unknown.
		/// </summary>
		public static EResearchType SkillToResearchType(ESkillType skillType)
		{
			switch (skillType)
			{	
				case ESkillType.CharacterPowerStrike:
					return EResearchType.PowerStrike;
				case ESkillType.CharacterSelfHeal:
					return EResearchType.SelfHeal;
				case ESkillType.CharacterWhirlwind:
					return EResearchType.Whirlwind;
				case ESkillType.CharacterPoisonStrike:
					return EResearchType.PoisonStrike;
				case ESkillType.CharacterSprint:
					return EResearchType.Sprint;
				case ESkillType.CharacterShieldBash:
					return EResearchType.ShieldBash;
				default:
					Debug.LogError("No conversion to research type for skill " + skillType);
					return EResearchType.Unknown;
			}
		}
		/// <summary>
		/// Unmapped research types return None without logging; GetObjectInfo and
		/// GetUpgradeLevelsCount treat None as "not a skill".
		/// </summary>
		public static ESkillType ResearchTypeToSkill(EResearchType researchType)
		{
			switch (researchType)
			{	
				case EResearchType.PowerStrike:
					return ESkillType.CharacterPowerStrike;
				case EResearchType.SelfHeal:
					return ESkillType.CharacterSelfHeal;
				case EResearchType.Whirlwind:
					return ESkillType.CharacterWhirlwind;
				case EResearchType.PoisonStrike:
					return ESkillType.CharacterPoisonStrike;
				case EResearchType.Sprint:
					return ESkillType.CharacterSprint;
				case EResearchType.ShieldBash:
					return ESkillType.CharacterShieldBash;
				default:
					return ESkillType.None;
			}
		}

		public static EResearchType MonsterToResearchType(EDungeonObjectType monsterType)
		{
			switch (monsterType)
			{	
				case EDungeonObjectType.SkeletonWarrior:
					return EResearchType.SkeletonWarrior;
				case EDungeonObjectType.Spider:
					return EResearchType.Spider;
				case EDungeonObjectType.Cobra:
					return EResearchType.Cobra;
				case EDungeonObjectType.Kobold:
					return EResearchType.Kobold;
				case EDungeonObjectType.Shaman:
					return EResearchType.Shaman;
				case EDungeonObjectType.Orc:
					return EResearchType.Orc;
				case EDungeonObjectType.Succubus:
					return EResearchType.Succubus;
				case EDungeonObjectType.Imp:
					return EResearchType.Imp;
				case EDungeonObjectType.HumanHeroMonster:
					return EResearchType.HumanHeroMonster;
				// Tutorial monsters deliberately share Unknown without an error log, unlike truly
				// unmapped types below.
				case EDungeonObjectType.TutorialSkeletonWarrior:
				case EDungeonObjectType.TutorialHumanHeroMonster:
					return EResearchType.Unknown;
				default:
					Debug.LogError("No conversion to research type for monster " + monsterType);
					return EResearchType.Unknown;
			}
		}

		/// <summary>
		/// Unknown here means "not a monster" to callers, which then fall back to the skill
		/// mapping.
		/// </summary>
		public static EDungeonObjectType ResearchTypeToMonster(EResearchType researchType)
		{
			switch (researchType)
			{	
				case EResearchType.SkeletonWarrior:
					return EDungeonObjectType.SkeletonWarrior;
				case EResearchType.Spider:
					return EDungeonObjectType.Spider;
				case EResearchType.Cobra:
					return EDungeonObjectType.Cobra;
				case EResearchType.Kobold:
					return EDungeonObjectType.Kobold;
				case EResearchType.Shaman:
					return EDungeonObjectType.Shaman;
				case EResearchType.Orc:
					return EDungeonObjectType.Orc;
				case EResearchType.Succubus:
					return EDungeonObjectType.Succubus;
				case EResearchType.Imp:
					return EDungeonObjectType.Imp;
				case EResearchType.HumanHeroMonster:
					return EDungeonObjectType.HumanHeroMonster;
				default:
					return EDungeonObjectType.Unknown;
			}
		}

		/// <summary>
		/// Initializes the static fields from xml.
		/// </summary>
		private void init()
		{
			revision++;
			cachedRoot = null;
			// rooms.xml is the base dictionary and monsters.xml and heroes.xml are appended into
			// it, so all three share one EDungeonObjectType key space.
			roomsDict = SerializationUtils.DeserializeXmlFile<ObjectsDict>("Configs/rooms.xml");
			roomsDict.Append(SerializationUtils.DeserializeXmlFile<ObjectsDict>("Configs/monsters.xml"));
			roomsDict.Append(SerializationUtils.DeserializeXmlFile<ObjectsDict>("Configs/heroes.xml"));
			skillsDict = SerializationUtils.DeserializeXmlFile<SkillsDict>("Configs/skills.xml");
			effectsDict = SerializationUtils.DeserializeXmlFile<EffectsDict>("Configs/effects.xml");
		}

		/// <summary>
		/// Gets the information for the dungeon object.
		/// </summary>
		/// <returns>The object information.</returns>
		/// <param name="type">Type.</param>
		public BaseInfo GetObjectInfo(EDungeonObjectType type)
		{
			return roomsDict.ContainsKey(type) ? roomsDict[type] : null;
		}

		/// <summary>
		/// Monster mapping is tried first: research type Spider maps to EDungeonObjectType.Spider
		/// and reads roomsDict; PowerStrike maps to Unknown there, then to CharacterPowerStrike and
		/// reads skillsDict; a type matching neither yields null.
		/// </summary>
		public BaseInfo GetObjectInfo(EResearchType type)
		{
			var monsterType = ResearchTypeToMonster(type);
			if (monsterType != EDungeonObjectType.Unknown)
			{
				return roomsDict.ContainsKey(monsterType) ? roomsDict[monsterType] : null;
			}
			var skillType = ResearchTypeToSkill(type);
			if (skillType != ESkillType.None)
			{
				return skillsDict.ContainsKey(skillType) ? skillsDict[skillType] : null;
			}
			return null;
		}

		/// <summary>
		/// Gets the skill information.
		/// </summary>
		/// <returns>The skill information.</returns>
		/// <param name="type">Type.</param>
		public SkillInfo GetSkillInfo(ESkillType type)
		{
			// No ContainsKey check is made here, unlike GetObjectInfo, so the result for a missing
			// key is whatever the dictionary indexer does.
			return skillsDict[type];
		}

		/// <summary>
		/// Gets the effect information.
		/// </summary>
		/// <returns>The effect information.</returns>
		/// <param name="type">Type.</param>
		public EffectInfo GetEffectInfo(EEffectType type)
		{
			return effectsDict[type];
		}

		/// <summary>
		/// Return maximum levels count for dungeon object
		/// </summary>
		/// <param name="type">Type.</param>
		public byte GetUpgradeLevelsCount(EDungeonObjectType type)
		{
			// Upgrade count is levels minus one, since the first level needs no upgrade:
			// LevelsCount 3 gives 2; a type absent from the dictionary gives 0.
			return roomsDict.ContainsKey(type) ? (byte)(roomsDict[type].LevelsCount - 1) : (byte)0;
		}

		/// <summary>
		/// Return maximum levels count for skill
		/// </summary>
		/// <param name="type">Type.</param>
		public byte GetUpgradeLevelsCount(ESkillType type)
		{
			return (byte)(skillsDict[type].LevelsCount - 1);
		}

		/// <summary>
		/// Return maximum levels count for research type
		/// </summary>
		/// <param name="type">Type.</param>
		public byte GetUpgradeLevelsCount (EResearchType type)
		{
			// Same precedence as GetObjectInfo: monster mapping first, then skill, then 0 for a
			// research type matching neither.
			if (ResearchTypeToMonster(type) != EDungeonObjectType.Unknown)
			{
				return GetUpgradeLevelsCount(ResearchTypeToMonster(type));
			}
			if (ResearchTypeToSkill(type) != ESkillType.None)
			{
				return GetUpgradeLevelsCount(ResearchTypeToSkill(type));
			}
			return 0;
		}

		public ObjectInfo Root
		{
			get
			{
				// Looked up once and cached until the next reload clears cachedRoot.
				if (cachedRoot == null)
				{
					cachedRoot = roomsDict[EDungeonObjectType.Root] as ObjectInfo;
				}
				return cachedRoot;
			}
		}

		public ObjectInfo Corridor
		{
			// Not cached, so each access performs a fresh dictionary lookup.
			get { return roomsDict[EDungeonObjectType.Corridor] as ObjectInfo; }
		}

	}
}
