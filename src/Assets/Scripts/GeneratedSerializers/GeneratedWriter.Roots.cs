/*
 * Turns MelroLor game objects into XML through the XmlSerializationWriter base class. Each public
 * WriteRoot method starts the document, casts its untyped argument to one concrete type and passes
 * it to a private WriteObject method. It also passes the element name, which often differs from
 * the type name: Selector becomes "any" and Sequence becomes "all". A WriteObject method checks
 * the exact runtime type, opens an element, can add an xsi:type marker, writes the members and
 * closes the element. It calls other WriteObject methods for nested values. Static tables hold the
 * EShape flag names and values and a reflected hex-encoding helper.
 */
namespace Mono.GeneratedSerializers.Literal {
    public partial class GeneratedWriter : System.Xml.Serialization.XmlSerializationWriter {
        /// <summary>
        /// The namespace URI that the XML Namespaces recommendation reserves for xmlns
        /// declarations; an attribute in it declares a prefix rather than carrying data.
        /// </summary>
        const string xmlNamespace = "http://www.w3.org/2000/xmlns/";
        
        /// <summary>
        /// Holds no state of its own; the output writer and namespace state live in the
        /// XmlSerializationWriter base class.
        /// </summary>
        public GeneratedWriter() {
        }
        /// <summary>
        /// Found by reflection because XmlConvert.ToBinHexString is not public. The lookup asks for
        /// the static, non-public overload that takes exactly one byte array. The search runs once
        /// when the class is initialized, and all instances share the result.
        /// </summary>
        static System.Reflection.MethodInfo toBinHexStringMethod = typeof(System.Xml.XmlConvert).GetMethod("ToBinHexString", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null, new System.Type[] {
                    typeof(byte[])}, null);
        
        /// <summary>
        /// XML names for the EShape flags, paired by index with _valuesEShape: the name at index i
        /// stands for the value at the same index. Both arrays must keep the same length and order.
        /// Adding or moving a name without the matching change in the values array pairs names with
        /// the wrong numbers.
        /// </summary>
        static string[] _xmlNamesEShape = new string[] {
                "None",
                "Room",
                "Door",
                "Obstacle",
                "Monster",
                "Trap",
                "Corridor",
                "RoomMonsterCell",
                "RoomInnerSpace",
                "LootableRoomShape",
                "LootableRoomEntrance",
                "All"};
        
        /// <summary>
        /// Values matched to _xmlNamesEShape by index. None is 0, and each named shape is its own
        /// single bit, from 2 (Room) up to 1024 (LootableRoomEntrance). All is -1, which in two's
        /// complement has every bit set. For example, index 3 pairs "Obstacle" with 8, and the
        /// combined value 2 | 8 = 10 holds exactly the Room and Obstacle bits.
        /// </summary>
        static long[] _valuesEShape = new long[] {
                0,
                2,
                4,
                8,
                16,
                32,
                64,
                128,
                256,
                512,
                1024,
                -1};
        
        /// <summary>
        /// A null array returns null without touching reflection. Otherwise it calls the static
        /// XmlConvert method with a null target and the array as the single argument, then casts
        /// the result to string. An exception thrown inside the target arrives wrapped in
        /// TargetInvocationException, as reflected calls do.
        /// </summary>
        private static string ToBinHexString(byte[] input) {
            return ((input == null) ? null : ((string)(toBinHexStringMethod.Invoke(null, new object[] {
                        input}))));
        }
        
        /// <summary>
        /// This root makes no TopLevelElement call before writing. The dictionary is written under
        /// "behaviorTrees" with an empty namespace, through its IXmlSerializable implementation.
        /// </summary>
        public void WriteRoot_BehaviorTreesDictionary(object o) {
            // Starts the document before any element; every root begins this way, and the root
            // element must follow.
            this.WriteStartDocument();
            // A direct cast: an object of another type throws InvalidCastException right after the
            // document start. Null passes the cast and, because isNullable is true, is written as
            // a null tag.
            global::MelroLor.BehaviorTreesDictionary ob = ((global::MelroLor.BehaviorTreesDictionary)(o));
            // The three flags mean: write a null tag for null, write no xsi:type, and wrap the
            // value in its own element. Every root in this file passes these same three values.
            this.WriteObject_BehaviorTreesDictionary(ob, "behaviorTrees", "", true, false, true);
        }
        
        public void WriteRoot_CompositeTask(object o) {
            this.WriteStartDocument();
            global::MelroLor.BehaviorTree.CompositeTask ob = ((global::MelroLor.BehaviorTree.CompositeTask)(o));
            // The CompositeTask root and most others call TopLevelElement here, after the cast and
            // before the element. The dictionary and table roots (BehaviorTreesDictionary,
            // ConvertationTable, EffectsDict, EquipSetsDict, EquipDict, ModifiersDict,
            // BuildTypesSerializable, ObjectsDict, ProductsDict, SkillsDict, NetConfigDictionary,
            // RemindersDictionary) skip it and go straight to their WriteObject call.
            this.TopLevelElement();
            this.WriteObject_CompositeTask(ob, "CompositeTask", "", true, false, true);
        }
        
        public void WriteRoot_CallForBackup(object o) {
            this.WriteStartDocument();
            global::MelroLor.CallForBackup ob = ((global::MelroLor.CallForBackup)(o));
            this.TopLevelElement();
            // The element name "callForBackup" is the same one WriteObject_CompositeTask uses for
            // a CallForBackup child, so a root and a nested instance look alike.
            this.WriteObject_callForBackup(ob, "callForBackup", "", true, false, true);
        }
        
        public void WriteRoot_GoToTask(object o) {
            this.WriteStartDocument();
            global::MelroLor.GoToTask ob = ((global::MelroLor.GoToTask)(o));
            this.TopLevelElement();
            this.WriteObject_goTo(ob, "goTo", "", true, false, true);
        }
        
        /// <summary>
        /// The type is IsCharacterInAggroRadius but the element is "isPlayerInAggroRadius".
        /// CompositeTask children use the same name, so renaming one without the other makes the
        /// root and child forms differ.
        /// </summary>
        public void WriteRoot_IsCharacterInAggroRadius(object o) {
            this.WriteStartDocument();
            global::MelroLor.IsCharacterInAggroRadius ob = ((global::MelroLor.IsCharacterInAggroRadius)(o));
            this.TopLevelElement();
            this.WriteObject_isPlayerInAggroRadius(ob, "isPlayerInAggroRadius", "", true, false, true);
        }
        
        public void WriteRoot_IsCharacterInRoom(object o) {
            this.WriteStartDocument();
            global::MelroLor.IsCharacterInRoom ob = ((global::MelroLor.IsCharacterInRoom)(o));
            this.TopLevelElement();
            // As with the aggro radius check, IsCharacterInRoom is written as "isPlayerInRoom"
            // both here and as a CompositeTask child.
            this.WriteObject_isPlayerInRoom(ob, "isPlayerInRoom", "", true, false, true);
        }
        
        public void WriteRoot_SelectTargetTask(object o) {
            this.WriteStartDocument();
            global::MelroLor.SelectTargetTask ob = ((global::MelroLor.SelectTargetTask)(o));
            this.TopLevelElement();
            this.WriteObject_select(ob, "select", "", true, false, true);
        }
        
        public void WriteRoot_TimeoutTask(object o) {
            this.WriteStartDocument();
            global::MelroLor.BehaviorTree.TimeoutTask ob = ((global::MelroLor.BehaviorTree.TimeoutTask)(o));
            this.TopLevelElement();
            // TimeoutTask is written as "timeout", GoToTask as "goTo", SelectTargetTask as
            // "select" and UseSkillTask as "use". All four names match the child names in
            // WriteObject_CompositeTask.
            this.WriteObject_timeout(ob, "timeout", "", true, false, true);
        }
        
        public void WriteRoot_UseSkillTask(object o) {
            this.WriteStartDocument();
            global::MelroLor.UseSkillTask ob = ((global::MelroLor.UseSkillTask)(o));
            this.TopLevelElement();
            this.WriteObject_use(ob, "use", "", true, false, true);
        }
        
        public void WriteRoot_ObjectBehaviorTree(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectBehaviorTree ob = ((global::MelroLor.ObjectBehaviorTree)(o));
            this.TopLevelElement();
            // ObjectBehaviorTree goes under the short element name "tree".
            this.WriteObject_tree(ob, "tree", "", true, false, true);
        }

        public void WriteRoot_Selector(object o) {
            this.WriteStartDocument();
            global::MelroLor.BehaviorTree.Selector ob = ((global::MelroLor.BehaviorTree.Selector)(o));
            this.TopLevelElement();
            // Selector is written as "any" and Sequence, in the next method, as "all".
            // WriteObject_CompositeTask uses the same two names for nested children.
            this.WriteObject_any(ob, "any", "", true, false, true);
        }
        
        public void WriteRoot_Sequence(object o) {
            this.WriteStartDocument();
            global::MelroLor.BehaviorTree.Sequence ob = ((global::MelroLor.BehaviorTree.Sequence)(o));
            this.TopLevelElement();
            this.WriteObject_all(ob, "all", "", true, false, true);
        }
        
        public void WriteRoot_Task(object o) {
            this.WriteStartDocument();
            global::MelroLor.BehaviorTree.Task ob = ((global::MelroLor.BehaviorTree.Task)(o));
            this.TopLevelElement();
            // Task is written as "Task". A child whose runtime type is exactly Task is not among
            // the types WriteObject_CompositeTask accepts for its children.
            this.WriteObject_Task(ob, "Task", "", true, false, true);
        }
        
        public void WriteRoot_BotsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.BotsList ob = ((global::MelroLor.BotsList)(o));
            this.TopLevelElement();
            // BotsList goes under "BotLevels", the name its writer method carries.
            this.WriteObject_BotLevels(ob, "BotLevels", "", true, false, true);
        }
        
        public void WriteRoot_BotLevel(object o) {
            this.WriteStartDocument();
            global::MelroLor.BotLevel ob = ((global::MelroLor.BotLevel)(o));
            this.TopLevelElement();
            // BotLevel and DailyLevel both use the element name "Level". They differ only in the
            // writer that fills them: WriteObject_Level here and WriteObject_Level4 for
            // DailyLevel. With needType false, the tag alone does not show which type a "Level"
            // element holds.
            this.WriteObject_Level(ob, "Level", "", true, false, true);
        }
        
        public void WriteRoot_ConvertationTable(object o) {
            this.WriteStartDocument();
            global::MelroLor.ConvertationTable ob = ((global::MelroLor.ConvertationTable)(o));
            // ConvertationTable is a root with no TopLevelElement call.
            this.WriteObject_ConvertationTable(ob, "ConvertationTable", "", true, false, true);
        }
        
        public void WriteRoot_DailyRewardsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.DailyRewardsList ob = ((global::MelroLor.DailyRewardsList)(o));
            this.TopLevelElement();
            this.WriteObject_RewardLevels(ob, "RewardLevels", "", true, false, true);
        }
        
        public void WriteRoot_DailyLevel(object o) {
            this.WriteStartDocument();
            global::MelroLor.DailyLevel ob = ((global::MelroLor.DailyLevel)(o));
            this.TopLevelElement();
            this.WriteObject_Level4(ob, "Level", "", true, false, true);
        }
        
        public void WriteRoot_EffectsDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.EffectsDict ob = ((global::MelroLor.EffectsDict)(o));
            // EffectsDict is written under "Effects", with no TopLevelElement call.
            this.WriteObject_EffectsDict(ob, "Effects", "", true, false, true);
        }
        
        public void WriteRoot_EffectInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.EffectInfo ob = ((global::MelroLor.EffectInfo)(o));
            this.TopLevelElement();
            this.WriteObject_EffectInfo(ob, "EffectInfo", "", true, false, true);
        }
        
        public void WriteRoot_EffectBaseLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.EffectBaseLevelInfo ob = ((global::MelroLor.EffectBaseLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_EffectLevel(ob, "EffectLevel", "", true, false, true);
        }
        
        public void WriteRoot_DamageOverTimeEffectLevel(object o) {
            this.WriteStartDocument();
            global::MelroLor.DamageOverTimeEffectLevel ob = ((global::MelroLor.DamageOverTimeEffectLevel)(o));
            this.TopLevelElement();
            // DamageOverTimeEffectLevel goes under "DoTEffectLevel".
            this.WriteObject_DoTEffectLevel(ob, "DoTEffectLevel", "", true, false, true);
        }
        
        public void WriteRoot_SpeedEffectLevel(object o) {
            this.WriteStartDocument();
            global::MelroLor.SpeedEffectLevel ob = ((global::MelroLor.SpeedEffectLevel)(o));
            this.TopLevelElement();
            this.WriteObject_SpeedEffectLevel(ob, "SpeedEffectLevel", "", true, false, true);
        }
        
        public void WriteRoot_EquipSetsDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.EquipSetsDict ob = ((global::MelroLor.EquipSetsDict)(o));
            // The two equipment dictionaries are written as "EquipmentSets" and "Equipment",
            // neither with a TopLevelElement call.
            this.WriteObject_EquipSetsDict(ob, "EquipmentSets", "", true, false, true);
        }
        
        public void WriteRoot_EquipDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.EquipDict ob = ((global::MelroLor.EquipDict)(o));
            this.WriteObject_EquipDict(ob, "Equipment", "", true, false, true);
        }
        
        public void WriteRoot_ModifiersDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.ModifiersDict ob = ((global::MelroLor.ModifiersDict)(o));
            // ModifiersDict keeps its type name as the element and also skips TopLevelElement.
            this.WriteObject_ModifiersDict(ob, "ModifiersDict", "", true, false, true);
        }
        
        public void WriteRoot_Modifier(object o) {
            this.WriteStartDocument();
            global::MelroLor.Modifier ob = ((global::MelroLor.Modifier)(o));
            this.TopLevelElement();
            this.WriteObject_Modifier(ob, "Modifier", "", true, false, true);
        }
        
        public void WriteRoot_DungeonObjectState(object o) {
            this.WriteStartDocument();
            global::MelroLor.DungeonObjectState ob = ((global::MelroLor.DungeonObjectState)(o));
            this.TopLevelElement();
            this.WriteObject_DungeonObject(ob, "DungeonObject", "", true, false, true);
        }
        
        public void WriteRoot_GridObjectState(object o) {
            this.WriteStartDocument();
            global::MelroLor.GridObjectState ob = ((global::MelroLor.GridObjectState)(o));
            this.TopLevelElement();
            this.WriteObject_GridObject(ob, "GridObject", "", true, false, true);
        }
        
        public void WriteRoot_GridObjectStateValuePairInt32(object o) {
            this.WriteStartDocument();
            global::MelroLor.GridObjectState.ValuePair<int> ob = ((global::MelroLor.GridObjectState.ValuePair<int>)(o));
            this.TopLevelElement();
            // The generic ValuePair<int> is written as "ValuePairOfInt32", with the type argument
            // spelled by its CLR name Int32.
            this.WriteObject_ValuePairOfInt32(ob, "ValuePairOfInt32", "", true, false, true);
        }
        
        public void WriteRoot_GridObjectStateShape(object o) {
            this.WriteStartDocument();
            global::MelroLor.GridObjectState.Shape ob = ((global::MelroLor.GridObjectState.Shape)(o));
            this.TopLevelElement();
            // A single Shape goes under the lower-case element "shape".
            this.WriteObject_shape(ob, "shape", "", true, false, true);
        }
        
        public void WriteRoot_GridObjectStateShape0(object o) {
            this.WriteStartDocument();
            global::MelroLor.GridObjectState.Shape[] ob = ((global::MelroLor.GridObjectState.Shape[])(o));
            this.TopLevelElement();
            // Writes a whole Shape array as the root "ArrayOfShape". The 0 suffix keeps this
            // method apart from WriteRoot_GridObjectStateShape, which writes a single Shape.
            this.WriteObject_ArrayOfShape(ob, "ArrayOfShape", "", true, false, true);
        }
        
        public void WriteRoot_LaboratoryState(object o) {
            this.WriteStartDocument();
            global::MelroLor.LaboratoryState ob = ((global::MelroLor.LaboratoryState)(o));
            this.TopLevelElement();
            this.WriteObject_Laboratory(ob, "Laboratory", "", true, false, true);
        }
        
        public void WriteRoot_ObstacleState(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObstacleState ob = ((global::MelroLor.ObstacleState)(o));
            this.TopLevelElement();
            this.WriteObject_Obstacle(ob, "Obstacle", "", true, false, true);
        }
        
        public void WriteRoot_RoomCollectableState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomCollectableState ob = ((global::MelroLor.RoomCollectableState)(o));
            this.TopLevelElement();
            this.WriteObject_Collectable(ob, "Collectable", "", true, false, true);
        }
        
        public void WriteRoot_RoomFactoryState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomFactoryState ob = ((global::MelroLor.RoomFactoryState)(o));
            this.TopLevelElement();
            this.WriteObject_Factory(ob, "Factory", "", true, false, true);
        }
        
        public void WriteRoot_RoomGeneratorState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomGeneratorState ob = ((global::MelroLor.RoomGeneratorState)(o));
            this.TopLevelElement();
            this.WriteObject_Generator(ob, "Generator", "", true, false, true);
        }
        
        public void WriteRoot_RoomSkillFactoryState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomSkillFactoryState ob = ((global::MelroLor.RoomSkillFactoryState)(o));
            this.TopLevelElement();
            this.WriteObject_SkillFactory(ob, "SkillFactory", "", true, false, true);
        }
        
        public void WriteRoot_RoomState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomState ob = ((global::MelroLor.RoomState)(o));
            this.TopLevelElement();
            this.WriteObject_Room(ob, "Room", "", true, false, true);
        }
        
        public void WriteRoot_RoomStorageState(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomStorageState ob = ((global::MelroLor.RoomStorageState)(o));
            this.TopLevelElement();
            this.WriteObject_Storage(ob, "Storage", "", true, false, true);
        }
        
        public void WriteRoot_BasicMonsterState(object o) {
            this.WriteStartDocument();
            global::MelroLor.BasicMonsterState ob = ((global::MelroLor.BasicMonsterState)(o));
            this.TopLevelElement();
            this.WriteObject_Monster(ob, "Monster", "", true, false, true);
        }
        
        public void WriteRoot_ObjectToBuild(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectToBuild ob = ((global::MelroLor.ObjectToBuild)(o));
            this.TopLevelElement();
            // ObjectToBuild goes under the generic element name "Object".
            this.WriteObject_Object(ob, "Object", "", true, false, true);
        }
        
        public void WriteRoot_DungeonObjectToBuild(object o) {
            this.WriteStartDocument();
            global::MelroLor.DungeonObjectToBuild ob = ((global::MelroLor.DungeonObjectToBuild)(o));
            this.TopLevelElement();
            // DungeonObjectToBuild shares the element name "DungeonObject" with
            // DungeonObjectState. WriteObject_DungeonObject5 here and WriteObject_DungeonObject
            // above decide which fields are written.
            this.WriteObject_DungeonObject5(ob, "DungeonObject", "", true, false, true);
        }
        
        public void WriteRoot_SkillToBuild(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillToBuild ob = ((global::MelroLor.SkillToBuild)(o));
            this.TopLevelElement();
            this.WriteObject_Skill(ob, "Skill", "", true, false, true);
        }
        
        public void WriteRoot_BuildLevelsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.BuildLevelsList ob = ((global::MelroLor.BuildLevelsList)(o));
            this.TopLevelElement();
            // BuildLevelsList is written as a root named "item".
            this.WriteObject_item(ob, "item", "", true, false, true);
        }
        
        public void WriteRoot_BuildTypesBuildTypesSerializable(object o) {
            this.WriteStartDocument();
            global::MelroLor.BuildTypes.BuildTypesSerializable ob = ((global::MelroLor.BuildTypes.BuildTypesSerializable)(o));
            // BuildTypesSerializable is written as "ObjectLists", with no TopLevelElement call.
            this.WriteObject_BuildTypesSerializable(ob, "ObjectLists", "", true, false, true);
        }
        
        public void WriteRoot_MonsterInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.MonsterInfo ob = ((global::MelroLor.MonsterInfo)(o));
            this.TopLevelElement();
            this.WriteObject_MonsterInfo(ob, "MonsterInfo", "", true, false, true);
        }
        
        public void WriteRoot_MonsterLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.MonsterLevelInfo ob = ((global::MelroLor.MonsterLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_MonsterLevel(ob, "MonsterLevel", "", true, false, true);
        }
        
        public void WriteRoot_CharacterLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.CharacterLevelInfo ob = ((global::MelroLor.CharacterLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_CharacterLevel(ob, "CharacterLevel", "", true, false, true);
        }
        
        public void WriteRoot_MonsterSkillLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.MonsterSkillLevelInfo ob = ((global::MelroLor.MonsterSkillLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_MonsterSkillLevelInfo(ob, "MonsterSkillLevelInfo", "", true, false, true);
        }
        
        public void WriteRoot_ObjectsDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectsDict ob = ((global::MelroLor.ObjectsDict)(o));
            // ObjectsDict goes under "dungeonObjects", with no TopLevelElement call.
            this.WriteObject_ObjectsDict(ob, "dungeonObjects", "", true, false, true);
        }
        
        public void WriteRoot_BaseInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.BaseInfo ob = ((global::MelroLor.BaseInfo)(o));
            this.TopLevelElement();
            this.WriteObject_BaseInfo(ob, "BaseInfo", "", true, false, true);
        }
        
        public void WriteRoot_ObjectInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectInfo ob = ((global::MelroLor.ObjectInfo)(o));
            this.TopLevelElement();
            this.WriteObject_ObjectInfo(ob, "ObjectInfo", "", true, false, true);
        }
        
        public void WriteRoot_ObjectLevelInfoList(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectLevelInfoList ob = ((global::MelroLor.ObjectLevelInfoList)(o));
            this.TopLevelElement();
            // ObjectLevelInfoList is written as "levels", and ObjectBaseLevelInfo (next) as
            // "Basic".
            this.WriteObject_levels(ob, "levels", "", true, false, true);
        }
        
        public void WriteRoot_ObjectBaseLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.ObjectBaseLevelInfo ob = ((global::MelroLor.ObjectBaseLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_Basic(ob, "Basic", "", true, false, true);
        }
        
        public void WriteRoot_BreweryInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.BreweryInfo ob = ((global::MelroLor.BreweryInfo)(o));
            this.TopLevelElement();
            this.WriteObject_BreweryInfo(ob, "BreweryInfo", "", true, false, true);
        }
        
        public void WriteRoot_LootableInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.LootableInfo ob = ((global::MelroLor.LootableInfo)(o));
            this.TopLevelElement();
            this.WriteObject_LootableInfo(ob, "LootableInfo", "", true, false, true);
        }
        
        public void WriteRoot_RoomInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomInfo ob = ((global::MelroLor.RoomInfo)(o));
            this.TopLevelElement();
            this.WriteObject_RoomInfo(ob, "RoomInfo", "", true, false, true);
        }
        
        public void WriteRoot_RoomGeneratorLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomGeneratorLevelInfo ob = ((global::MelroLor.RoomGeneratorLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_GeneratorLevel(ob, "GeneratorLevel", "", true, false, true);
        }
        
        public void WriteRoot_RoomCollectableLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomCollectableLevelInfo ob = ((global::MelroLor.RoomCollectableLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_CollectableLevel(ob, "CollectableLevel", "", true, false, true);
        }
        
        public void WriteRoot_RoomStorageLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.RoomStorageLevelInfo ob = ((global::MelroLor.RoomStorageLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_StorageLevel(ob, "StorageLevel", "", true, false, true);
        }
        
        public void WriteRoot_AvailabilityList(object o) {
            this.WriteStartDocument();
            global::MelroLor.AvailabilityList ob = ((global::MelroLor.AvailabilityList)(o));
            this.TopLevelElement();
            // AvailabilityList goes under "instances" and AvailabilityInfo (next) under
            // "Available".
            this.WriteObject_instances(ob, "instances", "", true, false, true);
        }
        
        public void WriteRoot_AvailabilityInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.AvailabilityInfo ob = ((global::MelroLor.AvailabilityInfo)(o));
            this.TopLevelElement();
            this.WriteObject_Available(ob, "Available", "", true, false, true);
        }
        
        public void WriteRoot_ProductsDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.ProductsDict ob = ((global::MelroLor.ProductsDict)(o));
            // ProductsDict is written as "Products", with no TopLevelElement call.
            this.WriteObject_ProductsDict(ob, "Products", "", true, false, true);
        }
        
        public void WriteRoot_ProductInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.ProductInfo ob = ((global::MelroLor.ProductInfo)(o));
            this.TopLevelElement();
            this.WriteObject_ProductInfo(ob, "ProductInfo", "", true, false, true);
        }
        
        public void WriteRoot_QuestsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.QuestsList ob = ((global::MelroLor.QuestsList)(o));
            this.TopLevelElement();
            // QuestsList is written as "Quests", while TimeLimitedQuests keeps its type name.
            this.WriteObject_Quests(ob, "Quests", "", true, false, true);
        }
        
        public void WriteRoot_TimeLimitedQuests(object o) {
            this.WriteStartDocument();
            global::MelroLor.TimeLimitedQuests ob = ((global::MelroLor.TimeLimitedQuests)(o));
            this.TopLevelElement();
            this.WriteObject_TimeLimitedQuests(ob, "TimeLimitedQuests", "", true, false, true);
        }
        
        public void WriteRoot_QuestInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.QuestInfo ob = ((global::MelroLor.QuestInfo)(o));
            this.TopLevelElement();
            this.WriteObject_QuestInfo(ob, "QuestInfo", "", true, false, true);
        }
        
        public void WriteRoot_TimeLimitedQuestInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.TimeLimitedQuestInfo ob = ((global::MelroLor.TimeLimitedQuestInfo)(o));
            this.TopLevelElement();
            this.WriteObject_TimeLimitedQuestInfo(ob, "TimeLimitedQuestInfo", "", true, false, true);
        }
        
        public void WriteRoot_ParametersInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.ParametersInfo ob = ((global::MelroLor.ParametersInfo)(o));
            this.TopLevelElement();
            // ParametersInfo goes under the lower-case element "parameters".
            this.WriteObject_parameters(ob, "parameters", "", true, false, true);
        }
        
        public void WriteRoot_MedalInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.MedalInfo ob = ((global::MelroLor.MedalInfo)(o));
            this.TopLevelElement();
            this.WriteObject_MedalInfo(ob, "MedalInfo", "", true, false, true);
        }
        
        public void WriteRoot_MatchingInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.MatchingInfo ob = ((global::MelroLor.MatchingInfo)(o));
            this.TopLevelElement();
            this.WriteObject_MatchingInfo(ob, "MatchingInfo", "", true, false, true);
        }
        
        public void WriteRoot_MedalsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.MedalsList ob = ((global::MelroLor.MedalsList)(o));
            this.TopLevelElement();
            this.WriteObject_MedalsList(ob, "Medals", "", true, false, true);
        }
        
        public void WriteRoot_StarInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.StarInfo ob = ((global::MelroLor.StarInfo)(o));
            this.TopLevelElement();
            this.WriteObject_StarInfo(ob, "StarInfo", "", true, false, true);
        }
        
        public void WriteRoot_StarsList(object o) {
            this.WriteStartDocument();
            global::MelroLor.StarsList ob = ((global::MelroLor.StarsList)(o));
            this.TopLevelElement();
            // StarsList goes under "Stars", through the writer named for an array of StarInfo.
            this.WriteObject_ArrayOfStarInfo(ob, "Stars", "", true, false, true);
        }
        
        public void WriteRoot_SkillsDict(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillsDict ob = ((global::MelroLor.SkillsDict)(o));
            // SkillsDict is written as "Skills", with no TopLevelElement call.
            this.WriteObject_SkillsDict(ob, "Skills", "", true, false, true);
        }
        
        public void WriteRoot_SkillInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillInfo ob = ((global::MelroLor.SkillInfo)(o));
            this.TopLevelElement();
            this.WriteObject_SkillInfo(ob, "SkillInfo", "", true, false, true);
        }
        
        public void WriteRoot_SkillBaseLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillBaseLevelInfo ob = ((global::MelroLor.SkillBaseLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_SkillLevel(ob, "SkillLevel", "", true, false, true);
        }
        
        public void WriteRoot_SkillTargetRequiredInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillTargetRequiredInfo ob = ((global::MelroLor.SkillTargetRequiredInfo)(o));
            this.TopLevelElement();
            this.WriteObject_SkillTargetRequired(ob, "SkillTargetRequired", "", true, false, true);
        }
        
        public void WriteRoot_SkillDamageLevelInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.SkillDamageLevelInfo ob = ((global::MelroLor.SkillDamageLevelInfo)(o));
            this.TopLevelElement();
            this.WriteObject_SkillDamageLevel(ob, "SkillDamageLevel", "", true, false, true);
        }
        
        public void WriteRoot_ApplicationConfig(object o) {
            this.WriteStartDocument();
            global::MelroLor.ApplicationConfig ob = ((global::MelroLor.ApplicationConfig)(o));
            this.TopLevelElement();
            this.WriteObject_ApplicationConfig(ob, "ApplicationConfig", "", true, false, true);
        }
        
        public void WriteRoot_NetConfigDictionary(object o) {
            this.WriteStartDocument();
            global::MelroLor.NetConfigDictionary ob = ((global::MelroLor.NetConfigDictionary)(o));
            // NetConfigDictionary is written as "Networks" with no TopLevelElement call. Its entry
            // type ClientNetConfig is written as "Network".
            this.WriteObject_Networks(ob, "Networks", "", true, false, true);
        }
        
        public void WriteRoot_ClientNetConfig(object o) {
            this.WriteStartDocument();
            global::MelroLor.ClientNetConfig ob = ((global::MelroLor.ClientNetConfig)(o));
            this.TopLevelElement();
            this.WriteObject_Network(ob, "Network", "", true, false, true);
        }
        
        public void WriteRoot_RemindersConfig(object o) {
            this.WriteStartDocument();
            global::MelroLor.RemindersConfig ob = ((global::MelroLor.RemindersConfig)(o));
            this.TopLevelElement();
            this.WriteObject_RemindersConfig(ob, "RemindersConfig", "", true, false, true);
        }
        
        public void WriteRoot_RemindersDictionary(object o) {
            this.WriteStartDocument();
            global::MelroLor.RemindersDictionary ob = ((global::MelroLor.RemindersDictionary)(o));
            // RemindersDictionary goes under "Reminders" without TopLevelElement. ReminderInfo
            // (next) keeps its type name.
            this.WriteObject_Reminders(ob, "Reminders", "", true, false, true);
        }
        
        public void WriteRoot_ReminderInfo(object o) {
            this.WriteStartDocument();
            global::MelroLor.ReminderInfo ob = ((global::MelroLor.ReminderInfo)(o));
            this.TopLevelElement();
            this.WriteObject_ReminderInfo(ob, "ReminderInfo", "", true, false, true);
        }
        
        /// <summary>
        /// Gives the object's own IXmlSerializable code control of the element content through the
        /// base WriteSerializable. For null, it writes a null tag only when isNullable is set and
        /// otherwise writes nothing. needType and writeWrappingElem are ignored here, and the
        /// wrapping flag passed on is always true.
        /// </summary>
        void WriteObject_BehaviorTreesDictionary(global::MelroLor.BehaviorTreesDictionary ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            // The cast requires the dictionary type to implement IXmlSerializable; if it doesn't,
            // it throws InvalidCastException here.
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        
        /// <summary>
        /// Writes a CompositeTask, or forwards it to the writer for its exact subtype. The test
        /// compares GetType results instead of using 'is', so a class derived from Selector or
        /// Sequence is rejected rather than written as its base.
        /// </summary>
        void WriteObject_CompositeTask(global::MelroLor.BehaviorTree.CompositeTask ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // With isNullable, a null value is written as a null tag; without it, nothing is
            // written at all.
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // An exact CompositeTask falls through the empty branch to the element writing below.
            // The two known subtypes return early once their own writers finish.
            if ((type == typeof(global::MelroLor.BehaviorTree.CompositeTask))) {
            }
            else if ((type == typeof(global::MelroLor.BehaviorTree.Selector))) {
                // Forwarded with needType true, because the declared type is CompositeTask but the
                // object is a Selector. Element name, namespace and the other flags pass through
                // unchanged.
                this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((type == typeof(global::MelroLor.BehaviorTree.Sequence))) {
                this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                // Any other runtime type, including deeper subclasses, stops the write with the
                // base class's unknown-type exception.
                throw this.CreateUnknownTypeException(ob);
            }
            // With writeWrappingElem false, no start or end tag is written here, so the children
            // go into whatever element is open.
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                // The xsi:type names "CompositeTask" in the empty namespace. It is written only
                // when a caller asks; the roots in this file all pass false.
                this.WriteXsiType("CompositeTask", "");
            }
            // A null children list gives an element with no content, and so does an empty list.
            if ((ob.children != null)) {
                // Children are written in list order, each as its own element chosen by exact
                // runtime type. For a list [GoToTask, Sequence], the output is a "goTo" element
                // followed by an "all" element.
                for (int i = 0; (i < ob.children.Count); i = (i + 1)) {
                    // Null entries are skipped. A three-item list with a null in the middle is
                    // written as two elements, and the gap leaves no trace in the XML.
                    if ((ob.children[i] == null)) {
                        continue;
                    }
                    // Child writers get isNullable false and needType false, so children carry no
                    // null tags and no xsi:type. The element name alone identifies each child's
                    // type, which is why each accepted type has its own name.
                    if ((ob.children[i].GetType() == typeof(global::MelroLor.CallForBackup))) {
                        this.WriteObject_callForBackup(((global::MelroLor.CallForBackup)(ob.children[i])), "callForBackup", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.IsCharacterInAggroRadius))) {
                        this.WriteObject_isPlayerInAggroRadius(((global::MelroLor.IsCharacterInAggroRadius)(ob.children[i])), "isPlayerInAggroRadius", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.BehaviorTree.TimeoutTask))) {
                        this.WriteObject_timeout(((global::MelroLor.BehaviorTree.TimeoutTask)(ob.children[i])), "timeout", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.GoToTask))) {
                        this.WriteObject_goTo(((global::MelroLor.GoToTask)(ob.children[i])), "goTo", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.IsCharacterInRoom))) {
                        this.WriteObject_isPlayerInRoom(((global::MelroLor.IsCharacterInRoom)(ob.children[i])), "isPlayerInRoom", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.SelectTargetTask))) {
                        this.WriteObject_select(((global::MelroLor.SelectTargetTask)(ob.children[i])), "select", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.UseSkillTask))) {
                        this.WriteObject_use(((global::MelroLor.UseSkillTask)(ob.children[i])), "use", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.BehaviorTree.Sequence))) {
                        // Nested Sequence and Selector children go through the same writers as the
                        // "all" and "any" roots.
                        this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)(ob.children[i])), "all", "", false, false, true);
                    }
                    else if ((ob.children[i].GetType() == typeof(global::MelroLor.BehaviorTree.Selector))) {
                        this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)(ob.children[i])), "any", "", false, false, true);
                    }
                    else {
                        // A child whose exact type is not listed, such as a plain Task or
                        // CompositeTask, aborts the whole write with this exception.
                        throw this.CreateUnknownTypeException(ob.children[i]);
                    }
                }
            }
            // Closes the element only if this call opened it, so start and end tags stay paired.
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a CallForBackup as a callForBackup element with no attributes or child elements.
        /// The element's presence is the only thing recorded. Null handling matches the other
        /// WriteObject methods.
        /// </summary>
        void WriteObject_callForBackup(global::MelroLor.CallForBackup ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // Only the exact CallForBackup type is accepted. There is no subtype to forward to, so
            // any derived object throws in the next branch.
            if ((type == typeof(global::MelroLor.CallForBackup))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                // When requested, the xsi:type uses "callForBackup", the element name rather than
                // the class name.
                this.WriteXsiType("callForBackup", "");
            }
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
    }
}
