/*
 * Turns the game's configuration objects (per-level stats, skill levels, object and brewery
 * definitions) into XML through the framework's XmlSerializationWriter. Scalar fields become
 * attributes and nested lists or states become child elements. Every WriteObject_ method follows
 * the same pattern: handle null, check the exact runtime type, open the element if asked, write
 * xsi:type if asked, write attributes, write children, then close the element. Writers for base
 * types forward a known subclass to its own writer with needType set to true, so the element
 * records its concrete type. The "levels" list writer instead chooses the child element name from
 * each item's type. Start and end element calls share the writer's element stack and must pair
 * within each method.
 */
namespace Mono.GeneratedSerializers.Literal {
    public partial class GeneratedWriter : System.Xml.Serialization.XmlSerializationWriter {
        /// <summary>
        /// Writes one monster level: 13 numeric attributes followed by one "MonsterSkill" child per
        /// skill. If the object is really a CharacterLevelInfo, it is forwarded to
        /// WriteObject_CharacterLevel instead.
        /// </summary>
        private void WriteObject_MonsterLevel(MelroLor.MonsterLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // When isNullable is true, a null value becomes an element marked xsi:nil. When it is
            // false, nothing at all is written, so the caller's output simply has no such element.
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // The test is exact type equality rather than "is", so a subclass never falls into the
            // base writer and loses its extra fields. The empty branch is the accepted case.
            if ((type == typeof(MelroLor.MonsterLevelInfo))) {
            }
            else {
                // The subclass is forwarded under the same element name with needType true, so the
                // element carries xsi:type "CharacterLevel" and a reader can rebuild the right
                // type.
                if ((type == typeof(MelroLor.CharacterLevelInfo))) {
                    this.WriteObject_CharacterLevel(((MelroLor.CharacterLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // Any other subclass stops serialization with an exception. The document written
                // so far is left with its elements unclosed.
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            // With writeWrappingElem false the attributes land on whatever element the caller has
            // already opened. That element must still be open at this point.
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                // The xsi:type name is the XML name "MonsterLevel" with an empty namespace, not
                // the CLR class name.
                this.WriteXsiType("MonsterLevel", string.Empty);
            }
            // Every attribute must be written before any child element. Moving these writes below
            // the skill loop would break the writer, because attributes can no longer be added
            // once content has started. Invariant culture keeps the text independent of the
            // machine's locale settings.
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Xp", string.Empty, ob.Xp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // XmlConvert writes floating values in XML Schema form, always with "." as the decimal
            // point. Infinity, for example, is written as "INF".
            this.WriteAttribute("MovementSpeed", string.Empty, System.Xml.XmlConvert.ToString(ob.MovementSpeed));
            this.WriteAttribute("MinLvlDrop", string.Empty, ob.MinLvlDrop.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("MaxLvlDrop", string.Empty, ob.MaxLvlDrop.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("DropChance", string.Empty, System.Xml.XmlConvert.ToString(ob.DropChance));
            // A null list writes nothing, and so does an empty one. Both cases give a level
            // element with attributes only.
            if ((ob.List != null)) {
                int ite = 0;
                for (ite = 0; (ite < ob.List.Count); ite = (ite + 1)) {
                    // Each skill is written as its own "MonsterSkill" element directly under the
                    // level element, with no list wrapper. isNullable is false, so a null entry is
                    // dropped silently by the callee.
                    this.WriteObject_MonsterSkillLevelInfo(ob.List[ite], "MonsterSkill", string.Empty, false, false, true);
                }
            }
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes a character level. It has the same attributes and skill children as a monster
        /// level, plus FindNextCost. No subclass is accepted here.
        /// </summary>
        private void WriteObject_CharacterLevel(MelroLor.CharacterLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.CharacterLevelInfo))) {
            }
            else {
                // Only the exact CharacterLevelInfo type is written. Any derived type throws.
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("CharacterLevel", string.Empty);
            }
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Xp", string.Empty, ob.Xp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("MovementSpeed", string.Empty, System.Xml.XmlConvert.ToString(ob.MovementSpeed));
            this.WriteAttribute("MinLvlDrop", string.Empty, ob.MinLvlDrop.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("MaxLvlDrop", string.Empty, ob.MaxLvlDrop.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("DropChance", string.Empty, System.Xml.XmlConvert.ToString(ob.DropChance));
            // FindNextCost is written last among the attributes, still ahead of the skill children
            // so the attribute-before-content order holds.
            this.WriteAttribute("FindNextCost", string.Empty, ob.FindNextCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if ((ob.List != null)) {
                int ite = 0;
                for (ite = 0; (ite < ob.List.Count); ite = (ite + 1)) {
                    this.WriteObject_MonsterSkillLevelInfo(ob.List[ite], "MonsterSkill", string.Empty, false, false, true);
                }
            }
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes one skill entry as two attributes, SkillType and SkillLevel. It never has child
        /// elements, so its output is always a single empty element.
        /// </summary>
        private void WriteObject_MonsterSkillLevelInfo(MelroLor.MonsterSkillLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.MonsterSkillLevelInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("MonsterSkillLevelInfo", string.Empty);
            }
            // GetEnumValue_ESkillType converts the enum member to the text used in the XML, rather
            // than its numeric value.
            this.WriteAttribute("SkillType", string.Empty, this.GetEnumValue_ESkillType(ob.SkillType));
            this.WriteAttribute("SkillLevel", string.Empty, ob.SkillLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// The object writes its own content through IXmlSerializable. needType and
        /// writeWrappingElem are ignored here, and the final true argument always asks
        /// WriteSerializable to emit the surrounding element.
        /// </summary>
        private void WriteObject_ObjectsDict(MelroLor.ObjectsDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((null == ob)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// Writes the shared base definition: six attributes plus a "levels" child. Six known
        /// subclasses are routed to their own writers before anything is written for the base.
        /// </summary>
        private void WriteObject_BaseInfo(MelroLor.BaseInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // The subclass tests compare exact types, so their order does not change which writer
            // is chosen. A type not listed here reaches the exception below.
            if ((type == typeof(MelroLor.BaseInfo))) {
            }
            else {
                if ((type == typeof(MelroLor.ObjectInfo))) {
                    this.WriteObject_ObjectInfo(((MelroLor.ObjectInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.MonsterInfo))) {
                    this.WriteObject_MonsterInfo(((MelroLor.MonsterInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.RoomInfo))) {
                    this.WriteObject_RoomInfo(((MelroLor.RoomInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.BreweryInfo))) {
                    this.WriteObject_BreweryInfo(((MelroLor.BreweryInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.LootableInfo))) {
                    this.WriteObject_LootableInfo(((MelroLor.LootableInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.SkillInfo))) {
                    this.WriteObject_SkillInfo(((MelroLor.SkillInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // SkillInfo and the other subclasses are recognised only if named in this list.
                // Adding a new derived definition type requires a branch here, or serializing it
                // through this method throws.
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("BaseInfo", string.Empty);
            }
            // Text fields are written as given. UpgradeResource goes through the EResourceType
            // mapping so the XML holds the enum's serialized name.
            this.WriteAttribute("ObjectName", string.Empty, ob.ObjectName);
            this.WriteAttribute("Description", string.Empty, ob.Description);
            this.WriteAttribute("FullDescription", string.Empty, ob.FullDescription);
            this.WriteAttribute("UpgradeResource", string.Empty, this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", string.Empty, ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", string.Empty, ob.IconSpriteName);
            // The level list writes its own "levels" wrapper element, because the last argument is
            // true. With isNullable false, a null LevelInfoList produces no "levels" element at
            // all.
            this.WriteObject_levels(ob.LevelInfoList, "levels", string.Empty, false, false, true);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes an object definition: the base attributes, then its levels, its default state and
        /// its shape as children. Four subclasses are forwarded to their own writers. SkillInfo is
        /// not one of them.
        /// </summary>
        private void WriteObject_ObjectInfo(MelroLor.ObjectInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ObjectInfo))) {
            }
            else {
                if ((type == typeof(MelroLor.MonsterInfo))) {
                    this.WriteObject_MonsterInfo(((MelroLor.MonsterInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.RoomInfo))) {
                    this.WriteObject_RoomInfo(((MelroLor.RoomInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.BreweryInfo))) {
                    this.WriteObject_BreweryInfo(((MelroLor.BreweryInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.LootableInfo))) {
                    this.WriteObject_LootableInfo(((MelroLor.LootableInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("ObjectInfo", string.Empty);
            }
            this.WriteAttribute("ObjectName", string.Empty, ob.ObjectName);
            this.WriteAttribute("Description", string.Empty, ob.Description);
            this.WriteAttribute("FullDescription", string.Empty, ob.FullDescription);
            this.WriteAttribute("UpgradeResource", string.Empty, this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", string.Empty, ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", string.Empty, ob.IconSpriteName);
            this.WriteObject_levels(ob.LevelInfoList, "levels", string.Empty, false, false, true);
            // Children are written in a fixed order: levels, then the default state, then shape.
            // The state is matched with "is" from top to bottom, and the first test that succeeds
            // picks both the writer and the element name. For example, an instance that passes
            // both the RoomStorageState test and the later RoomState test is written as "Storage",
            // because that test comes first. Moving a general type above a more specific one would
            // change the output.
            if ((ob.DefaultState is MelroLor.LaboratoryState)) {
                this.WriteObject_Laboratory(((MelroLor.LaboratoryState)(ob.DefaultState)), "Laboratory", string.Empty, false, false, true);
            }
            else {
                if ((ob.DefaultState is MelroLor.ObstacleState)) {
                    this.WriteObject_Obstacle(((MelroLor.ObstacleState)(ob.DefaultState)), "Obstacle", string.Empty, false, false, true);
                }
                else {
                    if ((ob.DefaultState is MelroLor.RoomGeneratorState)) {
                        this.WriteObject_Generator(((MelroLor.RoomGeneratorState)(ob.DefaultState)), "Generator", string.Empty, false, false, true);
                    }
                    else {
                        if ((ob.DefaultState is MelroLor.RoomSkillFactoryState)) {
                            this.WriteObject_SkillFactory(((MelroLor.RoomSkillFactoryState)(ob.DefaultState)), "SkillFactory", string.Empty, false, false, true);
                        }
                        else {
                            if ((ob.DefaultState is MelroLor.RoomFactoryState)) {
                                this.WriteObject_Factory(((MelroLor.RoomFactoryState)(ob.DefaultState)), "Factory", string.Empty, false, false, true);
                            }
                            else {
                                if ((ob.DefaultState is MelroLor.RoomCollectableState)) {
                                    this.WriteObject_Collectable(((MelroLor.RoomCollectableState)(ob.DefaultState)), "Collectable", string.Empty, false, false, true);
                                }
                                else {
                                    if ((ob.DefaultState is MelroLor.RoomStorageState)) {
                                        this.WriteObject_Storage(((MelroLor.RoomStorageState)(ob.DefaultState)), "Storage", string.Empty, false, false, true);
                                    }
                                    else {
                                        if ((ob.DefaultState is MelroLor.RoomState)) {
                                            this.WriteObject_Room(((MelroLor.RoomState)(ob.DefaultState)), "Room", string.Empty, false, false, true);
                                        }
                                        else {
                                            if ((ob.DefaultState is MelroLor.BasicMonsterState)) {
                                                this.WriteObject_Monster(((MelroLor.BasicMonsterState)(ob.DefaultState)), "Monster", string.Empty, false, false, true);
                                            }
                                            else {
                                                // If DefaultState is null or matches none of the ten
                                                // types, no state element is written and the shape
                                                // follows the levels directly.
                                                if ((ob.DefaultState is MelroLor.DungeonObjectState)) {
                                                    this.WriteObject_DungeonObject(((MelroLor.DungeonObjectState)(ob.DefaultState)), "DungeonObject", string.Empty, false, false, true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The shape is always attempted. When it is null, its writer emits nothing, because
            // isNullable is false.
            this.WriteObject_shape(ob.Shape, "shape", string.Empty, false, false, true);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes the "levels" wrapper and one child per level entry. Each child's element name
        /// comes from the entry's exact type, so needType is passed as false. For example, a list
        /// of [ObjectBaseLevelInfo, MonsterLevelInfo, null] yields a "levels" element containing a
        /// "Basic" child and then a "MonsterLevel" child.
        /// </summary>
        private void WriteObject_levels(MelroLor.ObjectLevelInfoList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ObjectLevelInfoList))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("levels", string.Empty);
            }
            // A null List leaves the "levels" element empty but still present, since the wrapper
            // is already open.
            if ((ob.List != null)) {
                int ite = 0;
                for (ite = 0; (ite < ob.List.Count); ite = (ite + 1)) {
                    // Null entries are skipped here before any type check. Calling GetType on them
                    // would throw, so this skip must stay ahead of the chain.
                    if ((ob.List[ite] == null)) {
                        continue;
                    }
                    // Each test uses exact type equality, so the order of the branches does not
                    // matter. The element name is fixed per type, for example "SkillDamageLevel"
                    // for SkillDamageLevelInfo.
                    if ((ob.List[ite].GetType() == typeof(MelroLor.SkillBaseLevelInfo))) {
                        this.WriteObject_SkillLevel(((MelroLor.SkillBaseLevelInfo)(ob.List[ite])), "SkillLevel", string.Empty, false, false, true);
                    }
                    else {
                        if ((ob.List[ite].GetType() == typeof(MelroLor.SkillTargetRequiredInfo))) {
                            this.WriteObject_SkillTargetRequired(((MelroLor.SkillTargetRequiredInfo)(ob.List[ite])), "SkillTargetRequired", string.Empty, false, false, true);
                        }
                        else {
                            if ((ob.List[ite].GetType() == typeof(MelroLor.SkillDamageLevelInfo))) {
                                this.WriteObject_SkillDamageLevel(((MelroLor.SkillDamageLevelInfo)(ob.List[ite])), "SkillDamageLevel", string.Empty, false, false, true);
                            }
                            else {
                                if ((ob.List[ite].GetType() == typeof(MelroLor.CharacterLevelInfo))) {
                                    this.WriteObject_CharacterLevel(((MelroLor.CharacterLevelInfo)(ob.List[ite])), "CharacterLevel", string.Empty, false, false, true);
                                }
                                else {
                                    if ((ob.List[ite].GetType() == typeof(MelroLor.MonsterLevelInfo))) {
                                        this.WriteObject_MonsterLevel(((MelroLor.MonsterLevelInfo)(ob.List[ite])), "MonsterLevel", string.Empty, false, false, true);
                                    }
                                    else {
                                        if ((ob.List[ite].GetType() == typeof(MelroLor.RoomStorageLevelInfo))) {
                                            this.WriteObject_StorageLevel(((MelroLor.RoomStorageLevelInfo)(ob.List[ite])), "StorageLevel", string.Empty, false, false, true);
                                        }
                                        else {
                                            if ((ob.List[ite].GetType() == typeof(MelroLor.RoomGeneratorLevelInfo))) {
                                                this.WriteObject_GeneratorLevel(((MelroLor.RoomGeneratorLevelInfo)(ob.List[ite])), "GeneratorLevel", string.Empty, false, false, true);
                                            }
                                            else {
                                                if ((ob.List[ite].GetType() == typeof(MelroLor.RoomCollectableLevelInfo))) {
                                                    this.WriteObject_CollectableLevel(((MelroLor.RoomCollectableLevelInfo)(ob.List[ite])), "CollectableLevel", string.Empty, false, false, true);
                                                }
                                                else {
                                                    // The plain base type is written as "Basic". The
                                                    // entry is passed without a cast because the list
                                                    // already holds that type.
                                                    if ((ob.List[ite].GetType() == typeof(MelroLor.ObjectBaseLevelInfo))) {
                                                        this.WriteObject_Basic(ob.List[ite], "Basic", string.Empty, false, false, true);
                                                    }
                                                    else {
                                                        // An entry of any other subclass aborts the whole
                                                        // write. Entries before it have already been written
                                                        // and stay in the output.
                                                        throw this.CreateUnknownTypeException(((object)(ob.List[ite])));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes the eight base level attributes. Unlike the "levels" list, which uses a different
        /// element name per type, this path keeps the caller's element name and relies on xsi:type
        /// to tell subclasses apart.
        /// </summary>
        private void WriteObject_Basic(MelroLor.ObjectBaseLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ObjectBaseLevelInfo))) {
            }
            else {
                // Each of the eight subclasses is forwarded with needType true. A subclass listed
                // in the "levels" writer but missing here would throw on this path.
                if ((type == typeof(MelroLor.SkillBaseLevelInfo))) {
                    this.WriteObject_SkillLevel(((MelroLor.SkillBaseLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.SkillTargetRequiredInfo))) {
                    this.WriteObject_SkillTargetRequired(((MelroLor.SkillTargetRequiredInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.SkillDamageLevelInfo))) {
                    this.WriteObject_SkillDamageLevel(((MelroLor.SkillDamageLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.MonsterLevelInfo))) {
                    this.WriteObject_MonsterLevel(((MelroLor.MonsterLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.CharacterLevelInfo))) {
                    this.WriteObject_CharacterLevel(((MelroLor.CharacterLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.RoomStorageLevelInfo))) {
                    this.WriteObject_StorageLevel(((MelroLor.RoomStorageLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.RoomCollectableLevelInfo))) {
                    this.WriteObject_CollectableLevel(((MelroLor.RoomCollectableLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(MelroLor.RoomGeneratorLevelInfo))) {
                    this.WriteObject_GeneratorLevel(((MelroLor.RoomGeneratorLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("Basic", string.Empty);
            }
            // Only the eight shared fields are written for the base type. The skill lists and
            // extra fields belong to the subclass writers.
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
        
        /// <summary>
        /// Writes a brewery definition. It covers the base attributes, three brewery attributes,
        /// then the levels, default state, shape and "instances" children in that order. Only the
        /// exact BreweryInfo type is accepted.
        /// </summary>
        private void WriteObject_BreweryInfo(MelroLor.BreweryInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.BreweryInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)(ob)));
            }
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ((object)(ob)));
            }
            if ((needType == true)) {
                this.WriteXsiType("BreweryInfo", string.Empty);
            }
            this.WriteAttribute("ObjectName", string.Empty, ob.ObjectName);
            this.WriteAttribute("Description", string.Empty, ob.Description);
            this.WriteAttribute("FullDescription", string.Empty, ob.FullDescription);
            this.WriteAttribute("UpgradeResource", string.Empty, this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", string.Empty, ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", string.Empty, ob.IconSpriteName);
            // The brewery attributes come after the six base attributes and before any child
            // element. ProductionBoostRatio uses XmlConvert, so it is written in schema format,
            // while the other two use invariant culture.
            this.WriteAttribute("ProductionBoostDuration", string.Empty, ob.ProductionBoostDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("ProductionBoostRatio", string.Empty, System.Xml.XmlConvert.ToString(ob.ProductionBoostRatio));
            this.WriteAttribute("LowPotionsMessagePercent", string.Empty, ob.LowPotionsMessagePercent.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteObject_levels(ob.LevelInfoList, "levels", string.Empty, false, false, true);
            // This is the same first-match state chain as in WriteObject_ObjectInfo. A null or
            // unmatched DefaultState writes nothing.
            if ((ob.DefaultState is MelroLor.LaboratoryState)) {
                this.WriteObject_Laboratory(((MelroLor.LaboratoryState)(ob.DefaultState)), "Laboratory", string.Empty, false, false, true);
            }
            else {
                if ((ob.DefaultState is MelroLor.ObstacleState)) {
                    this.WriteObject_Obstacle(((MelroLor.ObstacleState)(ob.DefaultState)), "Obstacle", string.Empty, false, false, true);
                }
                else {
                    if ((ob.DefaultState is MelroLor.RoomGeneratorState)) {
                        this.WriteObject_Generator(((MelroLor.RoomGeneratorState)(ob.DefaultState)), "Generator", string.Empty, false, false, true);
                    }
                    else {
                        if ((ob.DefaultState is MelroLor.RoomSkillFactoryState)) {
                            this.WriteObject_SkillFactory(((MelroLor.RoomSkillFactoryState)(ob.DefaultState)), "SkillFactory", string.Empty, false, false, true);
                        }
                        else {
                            if ((ob.DefaultState is MelroLor.RoomFactoryState)) {
                                this.WriteObject_Factory(((MelroLor.RoomFactoryState)(ob.DefaultState)), "Factory", string.Empty, false, false, true);
                            }
                            else {
                                if ((ob.DefaultState is MelroLor.RoomCollectableState)) {
                                    this.WriteObject_Collectable(((MelroLor.RoomCollectableState)(ob.DefaultState)), "Collectable", string.Empty, false, false, true);
                                }
                                else {
                                    if ((ob.DefaultState is MelroLor.RoomStorageState)) {
                                        this.WriteObject_Storage(((MelroLor.RoomStorageState)(ob.DefaultState)), "Storage", string.Empty, false, false, true);
                                    }
                                    else {
                                        if ((ob.DefaultState is MelroLor.RoomState)) {
                                            this.WriteObject_Room(((MelroLor.RoomState)(ob.DefaultState)), "Room", string.Empty, false, false, true);
                                        }
                                        else {
                                            if ((ob.DefaultState is MelroLor.BasicMonsterState)) {
                                                this.WriteObject_Monster(((MelroLor.BasicMonsterState)(ob.DefaultState)), "Monster", string.Empty, false, false, true);
                                            }
                                            else {
                                                if ((ob.DefaultState is MelroLor.DungeonObjectState)) {
                                                    this.WriteObject_DungeonObject(((MelroLor.DungeonObjectState)(ob.DefaultState)), "DungeonObject", string.Empty, false, false, true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.WriteObject_shape(ob.Shape, "shape", string.Empty, false, false, true);
            // AvailabilityList is written last, as an "instances" element. Its writer opens the
            // wrapper itself, and a null list adds no element.
            this.WriteObject_instances(ob.AvailabilityList, "instances", string.Empty, false, false, true);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(((object)(ob)));
            }
        }
    }
}
