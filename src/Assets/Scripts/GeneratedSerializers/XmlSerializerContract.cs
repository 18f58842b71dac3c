/*
 * Answers the framework's XmlSerializer lookups for this program's XML data types from one fixed
 * table. The constructor builds the table, pairing each listed Type with a single serializer
 * instance; CanSerialize and GetSerializer then only read it, so a new type can be supported only
 * by adding a line to the constructor. Matching is by exact Type, with no walk up the inheritance
 * chain, so only a type listed here is found. A null type yields false or null rather than an
 * exception.
 */
namespace Mono.GeneratedSerializers.Literal {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    // The contract half of the Mono-generated serializers: maps each type to its generated serializer.
    public class XmlSerializerContract : XmlSerializerImplementation {

        /// <summary>
        /// Keyed by System.Type with default equality, so each closed generic and each array type
        /// is its own key. The reference is readonly and the constructor is the only code that adds
        /// entries, so the set of entries is fixed once an instance exists.
        /// </summary>
        readonly Dictionary<Type, XmlSerializer> typedSerializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Builds every serializer eagerly, one per type, so constructing a contract instantiates
        /// all of them at once, even if only one is later asked for. Dictionary.Add throws
        /// ArgumentException on a repeated key, so listing a type twice makes the constructor
        /// itself fail; each type must appear exactly once.
        /// </summary>
        public XmlSerializerContract() {
            // The serializer's class name does not follow the type's name in every pair
            // (IsCharacterInAggroRadius goes to isPlayerInAggroRadiusSerializer, Selector to
            // anySerializer), so this list is the one place that ties a type to its serializer.
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTreesDictionary), new behaviorTreesSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTree.CompositeTask), new CompositeTaskSerializer());
            typedSerializers.Add(typeof(global::MelroLor.CallForBackup), new callForBackupSerializer());
            typedSerializers.Add(typeof(global::MelroLor.GoToTask), new goToSerializer());
            typedSerializers.Add(typeof(global::MelroLor.IsCharacterInAggroRadius), new isPlayerInAggroRadiusSerializer());
            typedSerializers.Add(typeof(global::MelroLor.IsCharacterInRoom), new isPlayerInRoomSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SelectTargetTask), new selectSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTree.TimeoutTask), new timeoutSerializer());
            typedSerializers.Add(typeof(global::MelroLor.UseSkillTask), new useSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectBehaviorTree), new treeSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTree.Selector), new anySerializer());
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTree.Sequence), new allSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BehaviorTree.Task), new TaskSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BotsList), new BotLevelsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BotLevel), new LevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ConvertationTable), new ConvertationTableSerializer());
            typedSerializers.Add(typeof(global::MelroLor.DailyRewardsList), new RewardLevelsSerializer());
            // LevelSerializer and LevelSerializer1 are distinct classes: BotLevel and DailyLevel
            // each get their own, so exchanging the two would attach the wrong serializer to each
            // type.
            typedSerializers.Add(typeof(global::MelroLor.DailyLevel), new LevelSerializer1());
            typedSerializers.Add(typeof(global::MelroLor.EffectsDict), new EffectsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.EffectInfo), new EffectInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.EffectBaseLevelInfo), new EffectLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.DamageOverTimeEffectLevel), new DoTEffectLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SpeedEffectLevel), new SpeedEffectLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.EquipSetsDict), new EquipmentSetsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.EquipDict), new EquipmentSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ModifiersDict), new ModifiersDictSerializer());
            typedSerializers.Add(typeof(global::MelroLor.Modifier), new ModifierSerializer());
            typedSerializers.Add(typeof(global::MelroLor.DungeonObjectState), new DungeonObjectSerializer());
            typedSerializers.Add(typeof(global::MelroLor.GridObjectState), new GridObjectSerializer());
            // Only the closed type ValuePair<int> is listed; a lookup for ValuePair with any other
            // type argument finds nothing, since each closed generic is a different Type.
            typedSerializers.Add(typeof(global::MelroLor.GridObjectState.ValuePair<int>), new ValuePairOfInt32Serializer());
            typedSerializers.Add(typeof(global::MelroLor.GridObjectState.Shape), new shapeSerializer());
            // Shape[] needs its own entry beside Shape: with exact matching, asking for the array
            // type would not find the element's serializer.
            typedSerializers.Add(typeof(global::MelroLor.GridObjectState.Shape[]), new ArrayOfShapeSerializer());
            typedSerializers.Add(typeof(global::MelroLor.LaboratoryState), new LaboratorySerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObstacleState), new ObstacleSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomCollectableState), new CollectableSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomFactoryState), new FactorySerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomGeneratorState), new GeneratorSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomSkillFactoryState), new SkillFactorySerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomState), new RoomSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomStorageState), new StorageSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BasicMonsterState), new MonsterSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectToBuild), new ObjectSerializer());
            // DungeonObjectToBuild gets DungeonObjectSerializer1, a different class from the
            // DungeonObjectSerializer given to DungeonObjectState earlier in the list.
            typedSerializers.Add(typeof(global::MelroLor.DungeonObjectToBuild), new DungeonObjectSerializer1());
            typedSerializers.Add(typeof(global::MelroLor.SkillToBuild), new SkillSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BuildLevelsList), new itemSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BuildTypes.BuildTypesSerializable), new ObjectListsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MonsterInfo), new MonsterInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MonsterLevelInfo), new MonsterLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.CharacterLevelInfo), new CharacterLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MonsterSkillLevelInfo), new MonsterSkillLevelInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectsDict), new dungeonObjectsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BaseInfo), new BaseInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectInfo), new ObjectInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectLevelInfoList), new levelsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ObjectBaseLevelInfo), new BasicSerializer());
            typedSerializers.Add(typeof(global::MelroLor.BreweryInfo), new BreweryInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.LootableInfo), new LootableInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomInfo), new RoomInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomGeneratorLevelInfo), new GeneratorLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomCollectableLevelInfo), new CollectableLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RoomStorageLevelInfo), new StorageLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.AvailabilityList), new instancesSerializer());
            typedSerializers.Add(typeof(global::MelroLor.AvailabilityInfo), new AvailableSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ProductsDict), new ProductsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ProductInfo), new ProductInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.QuestsList), new QuestsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.TimeLimitedQuests), new TimeLimitedQuestsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.QuestInfo), new QuestInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.TimeLimitedQuestInfo), new TimeLimitedQuestInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ParametersInfo), new parametersSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MedalInfo), new MedalInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MatchingInfo), new MatchingInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.MedalsList), new MedalsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.StarInfo), new StarInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.StarsList), new StarsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SkillsDict), new SkillsSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SkillInfo), new SkillInfoSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SkillBaseLevelInfo), new SkillLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SkillTargetRequiredInfo), new SkillTargetRequiredSerializer());
            typedSerializers.Add(typeof(global::MelroLor.SkillDamageLevelInfo), new SkillDamageLevelSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ApplicationConfig), new ApplicationConfigSerializer());
            typedSerializers.Add(typeof(global::MelroLor.NetConfigDictionary), new NetworksSerializer());
            typedSerializers.Add(typeof(global::MelroLor.ClientNetConfig), new NetworkSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RemindersConfig), new RemindersConfigSerializer());
            typedSerializers.Add(typeof(global::MelroLor.RemindersDictionary), new RemindersSerializer());
            // A new data type read or written through this contract needs a line of its own here;
            // its place in the list does not matter, since lookups go by key and not by order.
            typedSerializers.Add(typeof(global::MelroLor.ReminderInfo), new ReminderInfoSerializer());
        }

        /// <summary>
        /// Tells the framework whether this contract covers the type. It checks null first because
        /// Dictionary.ContainsKey throws ArgumentNullException on a null key; for example,
        /// CanSerialize(typeof(Shape)) is true, while CanSerialize(typeof(Shape[][])) is false.
        /// </summary>
        public override bool CanSerialize(Type type) {
            return type != null && typedSerializers.ContainsKey(type);
        }

        /// <summary>
        /// Returns the same stored instance on every call for a given type, so all callers share
        /// it. An unlisted or null type returns null, so a caller that skips CanSerialize must
        /// check for null.
        /// </summary>
        public override XmlSerializer GetSerializer(Type type) {
            XmlSerializer serializer;
            // The null test again guards TryGetValue, which also throws on a null key; the &&
            // short-circuits, so the lookup never runs for null.
            return (type != null && typedSerializers.TryGetValue(type, out serializer)) ? serializer : null;
        }
    }
}
