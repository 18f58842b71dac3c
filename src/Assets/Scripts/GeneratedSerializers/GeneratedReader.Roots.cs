/*
 * Reads XML documents into game data and configuration objects, using the XmlSerializationReader
 * base class. Each ReadRoot method moves to the first content node and requires an element with
 * one fixed local name in the empty namespace. It then hands off to a matching ReadObject method,
 * with nullability and xsi:type checking both turned on. The ReadObject methods shown here take
 * three approaches: one lets an IXmlSerializable object read itself, one picks a concrete reader
 * from xsi:type, and one builds an object and sends every attribute and child it meets to
 * UnknownNode. All of them move the base class's shared Reader cursor, so where one call leaves it
 * is where the next call starts.
 */
namespace Mono.GeneratedSerializers.Literal {
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	
	public partial class GeneratedReader : XmlSerializationReader {
		
		/// <summary>
		/// Looked up once by reflection, when the type is initialized: the static, non-public
		/// XmlConvert.FromBinHexString overload that takes exactly one string. The BindingFlags
		/// limit the search to static non-public methods, and the Type array selects the
		/// single-string signature among any overloads. Every FromBinHexString call reuses this
		/// cached MethodInfo, so the lookup cost is paid once.
		/// </summary>
		static readonly System.Reflection.MethodInfo fromBinHexStringMethod = typeof(XmlConvert).GetMethod("FromBinHexString", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null, new Type[] {typeof(string)}, null);
		
		/// <summary>
		/// Converts BinHex text to bytes by invoking the cached method with the input as its only
		/// argument and casting the returned object to byte[]. A null input returns null before any
		/// reflection call. Because the call goes through MethodInfo.Invoke, an exception thrown
		/// inside the target reaches the caller wrapped in a TargetInvocationException, not as its
		/// original type.
		/// </summary>
		static byte[] FromBinHexString(string input) {
			return input == null ? null : (byte[]) fromBinHexStringMethod.Invoke(null, new object[] {input});
		}
		
		/// <summary>
		/// Every ReadRoot method has this shape: skip to content, check the root element's local
		/// name and namespace, then delegate. This one accepts only &lt;behaviorTrees&gt; with no
		/// namespace. For example, a first element &lt;behaviorTrees xmlns="x"&gt; is rejected
		/// because its NamespaceURI is x.
		/// </summary>
		public object ReadRoot_BehaviorTreesDictionary() {
			// MoveToContent skips the XML declaration, whitespace, comments and processing
			// instructions, so the name test sees the first real element. Without it, a leading
			// comment would fail the name check.
			Reader.MoveToContent();
			// Both the local name and the namespace must match, and the comparison is
			// case-sensitive, so <BehaviorTrees> fails. The test only inspects the current node
			// and consumes nothing.
			if ((Reader.LocalName != "behaviorTrees") || (Reader.NamespaceURI != @"")) {
				// The wrong root is raised as an exception built from the current node; null is
				// never returned for it.
				throw CreateUnknownNodeException();
			}
			// The result is typed as object, so callers cast it to the dictionary type themselves.
			return ReadObject_BehaviorTreesDictionary(true, true);
		}
		
		/// <summary>
		/// Only the root name CompositeTask is checked here. Whether an object comes back depends
		/// on the xsi:type attribute read in ReadObject_CompositeTask.
		/// </summary>
		public object ReadRoot_CompositeTask() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "CompositeTask") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_CompositeTask(true, true);
		}
		
		public object ReadRoot_CallForBackup() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "callForBackup") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_callForBackup(true, true);
		}
		
		public object ReadRoot_GoToTask() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "goTo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_goTo(true, true);
		}
		
		/// <summary>
		/// The element accepted is isPlayerInAggroRadius, whatever the method name says. Documents
		/// must use the element name tested here.
		/// </summary>
		public object ReadRoot_IsCharacterInAggroRadius() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "isPlayerInAggroRadius") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_isPlayerInAggroRadius(true, true);
		}
		
		/// <summary>
		/// As above, the accepted element is isPlayerInRoom.
		/// </summary>
		public object ReadRoot_IsCharacterInRoom() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "isPlayerInRoom") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_isPlayerInRoom(true, true);
		}
		
		public object ReadRoot_SelectTargetTask() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "select") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_select(true, true);
		}
		
		public object ReadRoot_TimeoutTask() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "timeout") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_timeout(true, true);
		}
		
		public object ReadRoot_UseSkillTask() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "use") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_use(true, true);
		}
		
		/// <summary>
		/// The tree, selector and sequence roots use the element names tree, any and all. The names
		/// any and all are also the xsi:type values that ReadObject_CompositeTask dispatches on, so
		/// the same readers serve both a root document and a typed CompositeTask.
		/// </summary>
		public object ReadRoot_ObjectBehaviorTree() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "tree") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_tree(true, true);
		}
		
		public object ReadRoot_Selector() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "any") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_any(true, true);
		}
		
		public object ReadRoot_Sequence() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "all") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_all(true, true);
		}
		
		public object ReadRoot_Task() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Task") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Task(true, true);
		}
		
		public object ReadRoot_BotsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "BotLevels") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_BotLevels(true, true);
		}
		
		/// <summary>
		/// Accepts the same element name, Level, as ReadRoot_DailyLevel. The two differ only in the
		/// reader that runs (ReadObject_Level here, ReadObject_Level2 there), so the caller, not
		/// the document, decides what a &lt;Level&gt; root becomes.
		/// </summary>
		public object ReadRoot_BotLevel() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Level") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Level(true, true);
		}
		
		/// <summary>
		/// The root element is spelled ConvertationTable, and only that exact spelling passes.
		/// </summary>
		public object ReadRoot_ConvertationTable() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ConvertationTable") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ConvertationTable(true, true);
		}
		
		/// <summary>
		/// The DailyRewardsList root is the element RewardLevels, not an element named after the
		/// list type.
		/// </summary>
		public object ReadRoot_DailyRewardsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "RewardLevels") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_RewardLevels(true, true);
		}
		
		/// <summary>
		/// A &lt;Level&gt; root passes here too; ReadObject_Level2 decides the shape of the result.
		/// </summary>
		public object ReadRoot_DailyLevel() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Level") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Level2(true, true);
		}
		
		public object ReadRoot_EffectsDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Effects") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_EffectsDict(true, true);
		}
		
		public object ReadRoot_EffectInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "EffectInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_EffectInfo(true, true);
		}
		
		public object ReadRoot_EffectBaseLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "EffectLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_EffectLevel(true, true);
		}
		
		public object ReadRoot_DamageOverTimeEffectLevel() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "DoTEffectLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_DoTEffectLevel(true, true);
		}
		
		public object ReadRoot_SpeedEffectLevel() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SpeedEffectLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SpeedEffectLevel(true, true);
		}
		
		public object ReadRoot_EquipSetsDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "EquipmentSets") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_EquipSetsDict(true, true);
		}
		
		public object ReadRoot_EquipDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Equipment") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_EquipDict(true, true);
		}
		
		public object ReadRoot_ModifiersDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ModifiersDict") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ModifiersDict(true, true);
		}
		
		public object ReadRoot_Modifier() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Modifier") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Modifier(true, true);
		}
		
		/// <summary>
		/// Shares the element name DungeonObject with ReadRoot_DungeonObjectToBuild; the two are
		/// told apart only by which method the caller invokes.
		/// </summary>
		public object ReadRoot_DungeonObjectState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "DungeonObject") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_DungeonObject(true, true);
		}
		
		public object ReadRoot_GridObjectState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "GridObject") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_GridObject(true, true);
		}
		
		/// <summary>
		/// The root is the element ValuePairOfInt32.
		/// </summary>
		public object ReadRoot_GridObjectStateValuePairInt32() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ValuePairOfInt32") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ValuePairOfInt32(true, true);
		}
		
		/// <summary>
		/// Accepts a single &lt;shape&gt; element; ReadRoot_GridObjectStateShape1 below accepts the
		/// &lt;ArrayOfShape&gt; wrapper instead.
		/// </summary>
		public object ReadRoot_GridObjectStateShape() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "shape") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_shape(true, true);
		}
		
		public object ReadRoot_GridObjectStateShape1() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ArrayOfShape") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ArrayOfShape(true, true);
		}
		
		public object ReadRoot_LaboratoryState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Laboratory") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Laboratory(true, true);
		}
		
		public object ReadRoot_ObstacleState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Obstacle") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Obstacle(true, true);
		}
		
		public object ReadRoot_RoomCollectableState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Collectable") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Collectable(true, true);
		}
		
		public object ReadRoot_RoomFactoryState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Factory") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Factory(true, true);
		}
		
		public object ReadRoot_RoomGeneratorState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Generator") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Generator(true, true);
		}
		
		public object ReadRoot_RoomSkillFactoryState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SkillFactory") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillFactory(true, true);
		}
		
		public object ReadRoot_RoomState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Room") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Room(true, true);
		}
		
		public object ReadRoot_RoomStorageState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Storage") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Storage(true, true);
		}
		
		public object ReadRoot_BasicMonsterState() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Monster") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Monster(true, true);
		}
		
		public object ReadRoot_ObjectToBuild() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Object") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Object(true, true);
		}
		
		/// <summary>
		/// A &lt;DungeonObject&gt; root reaching this method goes to ReadObject_DungeonObject3
		/// rather than ReadObject_DungeonObject.
		/// </summary>
		public object ReadRoot_DungeonObjectToBuild() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "DungeonObject") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_DungeonObject3(true, true);
		}
		
		public object ReadRoot_SkillToBuild() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Skill") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Skill(true, true);
		}
		
		/// <summary>
		/// The BuildLevelsList root is a bare &lt;item&gt; element, not an element named after the
		/// list.
		/// </summary>
		public object ReadRoot_BuildLevelsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "item") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_item(true, true);
		}
		
		/// <summary>
		/// The root element is ObjectLists, not the type's own name.
		/// </summary>
		public object ReadRoot_BuildTypesBuildTypesSerializable() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ObjectLists") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_BuildTypesSerializable(true, true);
		}
		
		public object ReadRoot_MonsterInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "MonsterInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MonsterInfo(true, true);
		}
		
		public object ReadRoot_MonsterLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "MonsterLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MonsterLevel(true, true);
		}
		
		public object ReadRoot_CharacterLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "CharacterLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_CharacterLevel(true, true);
		}
		
		public object ReadRoot_MonsterSkillLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "MonsterSkillLevelInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MonsterSkillLevelInfo(true, true);
		}
		
		public object ReadRoot_ObjectsDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "dungeonObjects") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ObjectsDict(true, true);
		}
		
		public object ReadRoot_BaseInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "BaseInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_BaseInfo(true, true);
		}
		
		public object ReadRoot_ObjectInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ObjectInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ObjectInfo(true, true);
		}
		
		/// <summary>
		/// The element name is lowercase levels, so &lt;Levels&gt; fails the check.
		/// </summary>
		public object ReadRoot_ObjectLevelInfoList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "levels") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_levels(true, true);
		}
		
		public object ReadRoot_ObjectBaseLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Basic") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Basic(true, true);
		}
		
		public object ReadRoot_BreweryInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "BreweryInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_BreweryInfo(true, true);
		}
		
		public object ReadRoot_LootableInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "LootableInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_LootableInfo(true, true);
		}
		
		public object ReadRoot_RoomInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "RoomInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_RoomInfo(true, true);
		}
		
		public object ReadRoot_RoomGeneratorLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "GeneratorLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_GeneratorLevel(true, true);
		}
		
		public object ReadRoot_RoomCollectableLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "CollectableLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_CollectableLevel(true, true);
		}
		
		public object ReadRoot_RoomStorageLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "StorageLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_StorageLevel(true, true);
		}
		
		/// <summary>
		/// The AvailabilityList root is the lowercase element instances.
		/// </summary>
		public object ReadRoot_AvailabilityList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "instances") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_instances(true, true);
		}
		
		public object ReadRoot_AvailabilityInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Available") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Available(true, true);
		}
		
		public object ReadRoot_ProductsDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Products") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ProductsDict(true, true);
		}
		
		public object ReadRoot_ProductInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ProductInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ProductInfo(true, true);
		}
		
		public object ReadRoot_QuestsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Quests") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Quests(true, true);
		}
		
		public object ReadRoot_TimeLimitedQuests() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "TimeLimitedQuests") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_TimeLimitedQuests(true, true);
		}
		
		public object ReadRoot_QuestInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "QuestInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_QuestInfo(true, true);
		}
		
		public object ReadRoot_TimeLimitedQuestInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "TimeLimitedQuestInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_TimeLimitedQuestInfo(true, true);
		}
		
		public object ReadRoot_ParametersInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "parameters") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_parameters(true, true);
		}
		
		public object ReadRoot_MedalInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "MedalInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MedalInfo(true, true);
		}
		
		public object ReadRoot_MatchingInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "MatchingInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MatchingInfo(true, true);
		}
		
		public object ReadRoot_MedalsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Medals") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_MedalsList(true, true);
		}
		
		public object ReadRoot_StarInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "StarInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_StarInfo(true, true);
		}
		
		/// <summary>
		/// A &lt;Stars&gt; root is read by ReadObject_ArrayOfStarInfo, while a single
		/// &lt;StarInfo&gt; root goes through ReadRoot_StarInfo above.
		/// </summary>
		public object ReadRoot_StarsList() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Stars") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ArrayOfStarInfo(true, true);
		}
		
		public object ReadRoot_SkillsDict() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Skills") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillsDict(true, true);
		}
		
		public object ReadRoot_SkillInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SkillInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillInfo(true, true);
		}
		
		public object ReadRoot_SkillBaseLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SkillLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillLevel(true, true);
		}
		
		public object ReadRoot_SkillTargetRequiredInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SkillTargetRequired") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillTargetRequired(true, true);
		}
		
		public object ReadRoot_SkillDamageLevelInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "SkillDamageLevel") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_SkillDamageLevel(true, true);
		}
		
		public object ReadRoot_ApplicationConfig() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ApplicationConfig") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ApplicationConfig(true, true);
		}
		
		/// <summary>
		/// Networks and Network differ by one letter: Networks yields the dictionary and Network a
		/// single client config. A mistyped root name ends in the exception rather than in the
		/// other reader.
		/// </summary>
		public object ReadRoot_NetConfigDictionary() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Networks") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Networks(true, true);
		}
		
		public object ReadRoot_ClientNetConfig() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Network") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Network(true, true);
		}
		
		public object ReadRoot_RemindersConfig() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "RemindersConfig") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_RemindersConfig(true, true);
		}
		
		/// <summary>
		/// The RemindersDictionary root is the element Reminders; a single entry uses ReminderInfo
		/// below.
		/// </summary>
		public object ReadRoot_RemindersDictionary() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "Reminders") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_Reminders(true, true);
		}
		
		public object ReadRoot_ReminderInfo() {
			Reader.MoveToContent();
			if ((Reader.LocalName != "ReminderInfo") || (Reader.NamespaceURI != @"")) {
				throw CreateUnknownNodeException();
			}
			return ReadObject_ReminderInfo(true, true);
		}
		
		/// <summary>
		/// Lets the dictionary read itself. When the current node is the &lt;behaviorTrees&gt;
		/// element, a new instance is created and passed to ReadSerializable, which hands the
		/// element to the object's IXmlSerializable.ReadXml. An element with any other name throws.
		/// A non-element node is reported through UnknownNode(null), and null is returned.
		/// </summary>
		public MelroLor.BehaviorTreesDictionary ReadObject_BehaviorTreesDictionary(bool isNullable, bool checkType) {
			MelroLor.BehaviorTreesDictionary result = null;
			
			// At end of input NodeType is None, so the non-element branch runs.
			Reader.MoveToContent();
			if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
				if (Reader.LocalName == "behaviorTrees" && Reader.NamespaceURI == @"") {
					// CreateInstance with nonPublic set to true also finds a non-public
					// parameterless constructor, so the type need not expose a public one. The
					// instance starts empty and is filled only by its own ReadXml.
					result = (MelroLor.BehaviorTreesDictionary)ReadSerializable((System.Xml.Serialization.IXmlSerializable)Activator.CreateInstance(typeof(MelroLor.BehaviorTreesDictionary), true));
				}
				else {
					throw CreateUnknownNodeException();
				}
			}
			else {
				// Passing null as the target means no object receives the unknown node, and result
				// stays null.
				UnknownNode(null);
			}
			return result;
		}
		
		/// <summary>
		/// Picks a concrete reader from xsi:type. For example, &lt;CompositeTask xsi:type="all"&gt;
		/// calls ReadObject_all with the same flags and returns its object, and xsi:type="foo"
		/// throws from CreateUnknownTypeException. With no xsi:type, or with
		/// xsi:type="CompositeTask", result stays null and null is returned without constructing
		/// anything.
		/// </summary>
		public MelroLor.BehaviorTree.CompositeTask ReadObject_CompositeTask(bool isNullable, bool checkType) {
			MelroLor.BehaviorTree.CompositeTask result = null;
			// ReadNull handles xsi:nil="true". It is checked only when the caller allows null, and
			// then the method returns null at once.
			if (isNullable && ReadNull()) return null;
			
			// With checkType false the xsi:type attribute is never read, and the method returns
			// null.
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				// This empty branch is the no-xsi:type case; it falls through to return the
				// still-null result.
				if (t == null) {
				}
				else if (t.Name == @"any" && t.Namespace == @"") {
					// The flags are passed on unchanged, and the derived reader's object becomes
					// this method's result.
					return ReadObject_any(isNullable, checkType);
				}
				else if (t.Name == @"all" && t.Namespace == @"") {
					return ReadObject_all(isNullable, checkType);
				}
				else if (t.Name != @"CompositeTask" || t.Namespace != @"") {
					throw CreateUnknownTypeException(t);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Builds a CallForBackup that takes no data from XML. The object is constructed first;
		/// then each attribute is either skipped as a namespace declaration or sent to UnknownNode,
		/// and each child node is sent to UnknownNode. For example, &lt;callForBackup
		/// a="1"&gt;&lt;x/&gt;&lt;/callForBackup&gt; reports a and x to UnknownNode and returns an
		/// object holding only its constructor's values.
		/// </summary>
		public MelroLor.CallForBackup ReadObject_callForBackup(bool isNullable, bool checkType) {
			MelroLor.CallForBackup result = null;
			// An xsi:nil element returns null before any object exists, but only when nullability
			// is allowed.
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t == null) {
				}
				else if (t.Name != @"callForBackup" || t.Namespace != @"") {
					throw CreateUnknownTypeException(t);
				}
			}
			
			// The object is created before attributes are read so that UnknownNode can be told
			// which object the unexpected input belongs to.
			result = (MelroLor.CallForBackup)Activator.CreateInstance(typeof(MelroLor.CallForBackup), true);
			
			// Repositions on the element itself so that MoveToNextAttribute starts at the first
			// attribute.
			Reader.MoveToElement();
			
			while (Reader.MoveToNextAttribute()) {
				// xmlns and xmlns:prefix declarations only bind namespaces, so they are passed
				// over without a report.
				if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					// No attribute maps to a member, so every other attribute goes to UnknownNode
					// with the new object.
					UnknownNode(result);
				}
			}
			
			// Iterating attributes leaves the reader on the last attribute. It must return to the
			// element before IsEmptyElement, which only describes the element node.
			Reader.MoveToElement();
			Reader.MoveToElement();
			// A self-closing <callForBackup/> has no separate end tag, so Skip consumes it whole
			// and the object is returned as constructed.
			if (Reader.IsEmptyElement) {
				Reader.Skip();
				return result;
			}
			
			// Moves inside the element. MoveToContent then lands on the first child, or directly
			// on the end tag when there are only whitespace or comments.
			Reader.ReadStartElement();
			Reader.MoveToContent();
			
			// Runs until this element's end tag. The reader advances only inside UnknownNode and
			// MoveToContent, so the loop relies on UnknownNode consuming each node it is given.
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					// Child elements carry no mapped data either. Both branches report to
					// UnknownNode, so text content is handled the same way as an unexpected
					// element.
					UnknownNode(result);
				}
				else {
					UnknownNode(result);
				}
				Reader.MoveToContent();
			}
			
			// The base class's ReadEndElement consumes the closing tag, leaving the reader on the
			// node after it for the caller.
			ReadEndElement();
			return result;
		}
	}
}
