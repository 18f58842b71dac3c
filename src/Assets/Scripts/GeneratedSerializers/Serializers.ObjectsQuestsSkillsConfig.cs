/*
 * Pairs each of a set of game and application data roots with one call on GeneratedWriter and one
 * on GeneratedReader, using one small sealed class per root. Every class overrides the same two
 * protected members of BaseXmlSerializer. Serialize casts the writer it is given to
 * GeneratedWriter and passes the object to that root's WriteRoot_ method. Deserialize casts the
 * reader to GeneratedReader and returns what that root's ReadRoot_ method builds. The classes
 * declare no fields, so all per-call state lives in the writer or reader the caller supplies, and
 * the class chosen, not the object passed, fixes which root is handled.
 */
using System.Xml.Serialization;


namespace Mono.GeneratedSerializers.Literal {
  /// <summary>
  /// Handles the RoomGeneratorState root even though the class name says only Generator. When
  /// tracing a format, search by the WriteRoot_/ReadRoot_ names rather than by the class name.
  /// </summary>
  public sealed class GeneratorSerializer : BaseXmlSerializer {

    /// <summary>
    /// Takes no arguments and sets nothing. Because the class declares no fields, every instance
    /// behaves the same and holds nothing between calls.
    /// </summary>
    public GeneratorSerializer()
    {
    }

    /// <summary>
    /// The cast to GeneratedWriter throws InvalidCastException if any other XmlSerializationWriter
    /// arrives here, so this override works only with that writer type. obj is passed on untyped,
    /// and this method does no type check of its own.
    /// </summary>
    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomGeneratorState(obj);
    }
    
    /// <summary>
    /// Returns the result of ReadRoot_RoomGeneratorState as a plain object, so callers must cast it
    /// back. The reader cast fails the same way as the writer cast above when given a reader of
    /// another type.
    /// </summary>
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomGeneratorState();
    }
  }

  /// <summary>
  /// Serialize and Deserialize here both name the RoomSkillFactoryState root. Data written by this
  /// class can be read back by it only while those two names stay matched, so rename them together.
  /// </summary>
  public sealed class SkillFactorySerializer : BaseXmlSerializer {

    public SkillFactorySerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomSkillFactoryState(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomSkillFactoryState();
    }
  }

  /// <summary>
  /// Handles the RoomState root, which is separate from the RoomInfo root that RoomInfoSerializer
  /// handles further down. Each root has its own pair of read and write methods.
  /// </summary>
  public sealed class RoomSerializer : BaseXmlSerializer {

    public RoomSerializer()
    {
    }

    /// <summary>
    /// Same shape as every other Serialize in this namespace: one cast, one root call, and no
    /// return value. Any failure comes from the cast or from WriteRoot_RoomState itself.
    /// </summary>
    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomState(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomState();
    }
  }

  /// <summary>
  /// Handles the RoomStorageState root. The storage level data uses a different root,
  /// RoomStorageLevelInfo, handled by StorageLevelSerializer.
  /// </summary>
  public sealed class StorageSerializer : BaseXmlSerializer {

    public StorageSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomStorageState(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomStorageState();
    }
  }

  /// <summary>
  /// Handles the BasicMonsterState root, despite the broader class name.
  /// </summary>
  public sealed class MonsterSerializer : BaseXmlSerializer {

    public MonsterSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_BasicMonsterState(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_BasicMonsterState();
    }
  }

  /// <summary>
  /// Handles the ObjectToBuild root, while DungeonObjectSerializer1 below handles
  /// DungeonObjectToBuild. These are two distinct roots with distinct reader and writer methods.
  /// </summary>
  public sealed class ObjectSerializer : BaseXmlSerializer {

    public ObjectSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ObjectToBuild(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ObjectToBuild();
    }
  }

  /// <summary>
  /// The trailing 1 is part of the class name, and callers must use it exactly as written. This
  /// class handles the DungeonObjectToBuild root.
  /// </summary>
  public sealed class DungeonObjectSerializer1 : BaseXmlSerializer {

    public DungeonObjectSerializer1()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_DungeonObjectToBuild(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_DungeonObjectToBuild();
    }
  }

  /// <summary>
  /// Handles the SkillToBuild root. It is separate from SkillInfo and SkillBaseLevelInfo, which
  /// have their own serializers further down.
  /// </summary>
  public sealed class SkillSerializer : BaseXmlSerializer {

    public SkillSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillToBuild(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillToBuild();
    }
  }

  /// <summary>
  /// The lowercase class name stands as declared. Despite the word item in the name, this class
  /// handles the BuildLevelsList root.
  /// </summary>
  public sealed class itemSerializer : BaseXmlSerializer {

    public itemSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_BuildLevelsList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_BuildLevelsList();
    }
  }

  /// <summary>
  /// The repeated BuildTypes in the root method names is how those methods are named on
  /// GeneratedWriter and GeneratedReader. The two calls must keep exactly that spelling.
  /// </summary>
  public sealed class ObjectListsSerializer : BaseXmlSerializer {

    public ObjectListsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_BuildTypesBuildTypesSerializable(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      // Returns the BuildTypesBuildTypesSerializable root as an object. The caller decides what
      // type to cast it to.
      return ((GeneratedReader)reader).ReadRoot_BuildTypesBuildTypesSerializable();
    }
  }

  /// <summary>
  /// Handles the MonsterInfo root. The per-level monster data is handled by MonsterLevelSerializer
  /// and MonsterSkillLevelInfoSerializer, each with its own root.
  /// </summary>
  public sealed class MonsterInfoSerializer : BaseXmlSerializer {

    public MonsterInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MonsterInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MonsterInfo();
    }
  }

  /// <summary>
  /// Handles the MonsterLevelInfo root, next to CharacterLevelSerializer, which handles
  /// CharacterLevelInfo.
  /// </summary>
  public sealed class MonsterLevelSerializer : BaseXmlSerializer {

    public MonsterLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MonsterLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MonsterLevelInfo();
    }
  }

  public sealed class CharacterLevelSerializer : BaseXmlSerializer {

    public CharacterLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_CharacterLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_CharacterLevelInfo();
    }
  }

  /// <summary>
  /// Handles the MonsterSkillLevelInfo root. Its name matches its root more closely than most
  /// classes in this namespace.
  /// </summary>
  public sealed class MonsterSkillLevelInfoSerializer : BaseXmlSerializer {

    public MonsterSkillLevelInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MonsterSkillLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MonsterSkillLevelInfo();
    }
  }

  /// <summary>
  /// Despite the lowercase name mentioning dungeon objects, this class handles the ObjectsDict
  /// root.
  /// </summary>
  public sealed class dungeonObjectsSerializer : BaseXmlSerializer {

    public dungeonObjectsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ObjectsDict(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ObjectsDict();
    }
  }

  /// <summary>
  /// Handles the BaseInfo root. ObjectInfo, BreweryInfo, LootableInfo and RoomInfo each have their
  /// own serializer below.
  /// </summary>
  public sealed class BaseInfoSerializer : BaseXmlSerializer {

    public BaseInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_BaseInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_BaseInfo();
    }
  }

  /// <summary>
  /// Handles the ObjectInfo root, which is distinct from ObjectToBuild handled by ObjectSerializer
  /// above.
  /// </summary>
  public sealed class ObjectInfoSerializer : BaseXmlSerializer {

    public ObjectInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ObjectInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ObjectInfo();
    }
  }

  /// <summary>
  /// Handles the ObjectLevelInfoList root despite the short lowercase name. A single base level
  /// entry goes through BasicSerializer instead.
  /// </summary>
  public sealed class levelsSerializer : BaseXmlSerializer {

    public levelsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ObjectLevelInfoList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ObjectLevelInfoList();
    }
  }

  /// <summary>
  /// The class name gives no hint of its root, which is ObjectBaseLevelInfo.
  /// </summary>
  public sealed class BasicSerializer : BaseXmlSerializer {

    public BasicSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ObjectBaseLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ObjectBaseLevelInfo();
    }
  }

  /// <summary>
  /// Handles the BreweryInfo root.
  /// </summary>
  public sealed class BreweryInfoSerializer : BaseXmlSerializer {

    public BreweryInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_BreweryInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_BreweryInfo();
    }
  }

  /// <summary>
  /// Handles the LootableInfo root.
  /// </summary>
  public sealed class LootableInfoSerializer : BaseXmlSerializer {

    public LootableInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_LootableInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_LootableInfo();
    }
  }

  /// <summary>
  /// Handles the RoomInfo root. Compare RoomSerializer, which handles RoomState.
  /// </summary>
  public sealed class RoomInfoSerializer : BaseXmlSerializer {

    public RoomInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomInfo();
    }
  }

  /// <summary>
  /// Handles the RoomGeneratorLevelInfo root. GeneratorSerializer, at the top of this namespace,
  /// handles RoomGeneratorState.
  /// </summary>
  public sealed class GeneratorLevelSerializer : BaseXmlSerializer {

    public GeneratorLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomGeneratorLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomGeneratorLevelInfo();
    }
  }

  /// <summary>
  /// Handles the RoomCollectableLevelInfo root.
  /// </summary>
  public sealed class CollectableLevelSerializer : BaseXmlSerializer {

    public CollectableLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomCollectableLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomCollectableLevelInfo();
    }
  }

  /// <summary>
  /// Handles the RoomStorageLevelInfo root, the level counterpart of the RoomStorageState root used
  /// by StorageSerializer.
  /// </summary>
  public sealed class StorageLevelSerializer : BaseXmlSerializer {

    public StorageLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RoomStorageLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RoomStorageLevelInfo();
    }
  }

  /// <summary>
  /// Despite the name, this class handles the AvailabilityList root. A single entry goes through
  /// AvailableSerializer and the AvailabilityInfo root.
  /// </summary>
  public sealed class instancesSerializer : BaseXmlSerializer {

    public instancesSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_AvailabilityList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_AvailabilityList();
    }
  }

  /// <summary>
  /// Handles one AvailabilityInfo root, not the list.
  /// </summary>
  public sealed class AvailableSerializer : BaseXmlSerializer {

    public AvailableSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_AvailabilityInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_AvailabilityInfo();
    }
  }

  /// <summary>
  /// Handles the ProductsDict root. Single entries use ProductInfoSerializer.
  /// </summary>
  public sealed class ProductsSerializer : BaseXmlSerializer {

    public ProductsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ProductsDict(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ProductsDict();
    }
  }

  /// <summary>
  /// Handles the ProductInfo root.
  /// </summary>
  public sealed class ProductInfoSerializer : BaseXmlSerializer {

    public ProductInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ProductInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ProductInfo();
    }
  }

  /// <summary>
  /// Handles the QuestsList root. TimeLimitedQuests, QuestInfo and TimeLimitedQuestInfo each have
  /// their own class below.
  /// </summary>
  public sealed class QuestsSerializer : BaseXmlSerializer {

    public QuestsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_QuestsList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_QuestsList();
    }
  }

  /// <summary>
  /// Handles the TimeLimitedQuests root, separate from QuestsList.
  /// </summary>
  public sealed class TimeLimitedQuestsSerializer : BaseXmlSerializer {

    public TimeLimitedQuestsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_TimeLimitedQuests(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_TimeLimitedQuests();
    }
  }

  /// <summary>
  /// Handles one QuestInfo root.
  /// </summary>
  public sealed class QuestInfoSerializer : BaseXmlSerializer {

    public QuestInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_QuestInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_QuestInfo();
    }
  }

  /// <summary>
  /// Handles one TimeLimitedQuestInfo root.
  /// </summary>
  public sealed class TimeLimitedQuestInfoSerializer : BaseXmlSerializer {

    public TimeLimitedQuestInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_TimeLimitedQuestInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_TimeLimitedQuestInfo();
    }
  }

  /// <summary>
  /// The lowercase name stands as declared. This class handles the ParametersInfo root.
  /// </summary>
  public sealed class parametersSerializer : BaseXmlSerializer {

    public parametersSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ParametersInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ParametersInfo();
    }
  }

  /// <summary>
  /// Handles one MedalInfo root. The collection is handled by MedalsSerializer and the MedalsList
  /// root.
  /// </summary>
  public sealed class MedalInfoSerializer : BaseXmlSerializer {

    public MedalInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MedalInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MedalInfo();
    }
  }

  /// <summary>
  /// Handles the MatchingInfo root.
  /// </summary>
  public sealed class MatchingInfoSerializer : BaseXmlSerializer {

    public MatchingInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MatchingInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MatchingInfo();
    }
  }

  /// <summary>
  /// Handles the MedalsList root.
  /// </summary>
  public sealed class MedalsSerializer : BaseXmlSerializer {

    public MedalsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_MedalsList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_MedalsList();
    }
  }

  /// <summary>
  /// Handles one StarInfo root, while StarsSerializer handles the StarsList collection.
  /// </summary>
  public sealed class StarInfoSerializer : BaseXmlSerializer {

    public StarInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_StarInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_StarInfo();
    }
  }

  /// <summary>
  /// Handles the StarsList root.
  /// </summary>
  public sealed class StarsSerializer : BaseXmlSerializer {

    public StarsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_StarsList(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_StarsList();
    }
  }

  /// <summary>
  /// Handles the SkillsDict root. The single-skill and per-level roots follow in the next classes.
  /// </summary>
  public sealed class SkillsSerializer : BaseXmlSerializer {

    public SkillsSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillsDict(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillsDict();
    }
  }

  /// <summary>
  /// Handles one SkillInfo root.
  /// </summary>
  public sealed class SkillInfoSerializer : BaseXmlSerializer {

    public SkillInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillInfo();
    }
  }

  /// <summary>
  /// Handles the SkillBaseLevelInfo root, despite the shorter class name.
  /// </summary>
  public sealed class SkillLevelSerializer : BaseXmlSerializer {

    public SkillLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillBaseLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillBaseLevelInfo();
    }
  }

  /// <summary>
  /// Handles the SkillTargetRequiredInfo root.
  /// </summary>
  public sealed class SkillTargetRequiredSerializer : BaseXmlSerializer {

    public SkillTargetRequiredSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillTargetRequiredInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillTargetRequiredInfo();
    }
  }

  /// <summary>
  /// Handles the SkillDamageLevelInfo root.
  /// </summary>
  public sealed class SkillDamageLevelSerializer : BaseXmlSerializer {

    public SkillDamageLevelSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_SkillDamageLevelInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_SkillDamageLevelInfo();
    }
  }

  /// <summary>
  /// Handles the ApplicationConfig root. The network and reminder settings have their own roots in
  /// the classes that follow.
  /// </summary>
  public sealed class ApplicationConfigSerializer : BaseXmlSerializer {

    public ApplicationConfigSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ApplicationConfig(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ApplicationConfig();
    }
  }

  /// <summary>
  /// NetworksSerializer and NetworkSerializer differ by one letter but handle different roots: this
  /// one handles NetConfigDictionary, the next handles ClientNetConfig.
  /// </summary>
  public sealed class NetworksSerializer : BaseXmlSerializer {

    public NetworksSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_NetConfigDictionary(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_NetConfigDictionary();
    }
  }

  /// <summary>
  /// Handles the single ClientNetConfig root.
  /// </summary>
  public sealed class NetworkSerializer : BaseXmlSerializer {

    public NetworkSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ClientNetConfig(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_ClientNetConfig();
    }
  }

  /// <summary>
  /// Handles the RemindersConfig root, while RemindersSerializer handles RemindersDictionary. Check
  /// which root a caller needs before choosing between them.
  /// </summary>
  public sealed class RemindersConfigSerializer : BaseXmlSerializer {

    public RemindersConfigSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RemindersConfig(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RemindersConfig();
    }
  }

  /// <summary>
  /// Handles the RemindersDictionary root.
  /// </summary>
  public sealed class RemindersSerializer : BaseXmlSerializer {

    public RemindersSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_RemindersDictionary(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      return ((GeneratedReader)reader).ReadRoot_RemindersDictionary();
    }
  }

  /// <summary>
  /// Handles one ReminderInfo root.
  /// </summary>
  public sealed class ReminderInfoSerializer : BaseXmlSerializer {

    public ReminderInfoSerializer()
    {
    }

    protected override void Serialize(object obj, XmlSerializationWriter writer) {
      ((GeneratedWriter)writer).WriteRoot_ReminderInfo(obj);
    }
    
    protected override object Deserialize(XmlSerializationReader reader) {
      // Like every Deserialize in this namespace, this returns the root as an object. An
      // InvalidCastException here means the reader passed in was not a GeneratedReader.
      return ((GeneratedReader)reader).ReadRoot_ReminderInfo();
    }
  }

}
