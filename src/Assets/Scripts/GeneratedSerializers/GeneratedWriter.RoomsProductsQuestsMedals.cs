/*
 * Converts configuration objects for rooms, lootables, per-level stats, availability lists,
 * products, quests and medal tables into literal XML through the XmlSerializationWriter base
 * class. Every WriteObject_ method follows one pattern. It handles null by writing a nil element
 * or nothing, then checks the runtime type exactly, forwarding a few known derived types to their
 * own writer with needType set. Next it optionally opens the wrapping element and adds xsi:type,
 * writes scalar fields as attributes, writes nested objects and lists as child elements through
 * the other writers, and closes the element. Through three flags the caller decides whether a null
 * leaves a trace, whether xsi:type appears and whether the element's own tags are written.
 */
namespace Mono.GeneratedSerializers.Literal {
    
    
    public partial class GeneratedWriter : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Writes a LootableInfo with the same attributes as RoomInfo plus LootPercent, then the
        /// levels, one default-state child, the shape and the instances. It accepts only the exact
        /// LootableInfo type. WriteObject_RoomInfo forwards LootableInfo objects here with needType
        /// true, so such an element is marked with xsi:type LootableInfo.
        /// </summary>
        private void WriteObject_LootableInfo(MelroLor.LootableInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // A null object writes a nil element only when the caller allows nulls; otherwise
            // nothing is emitted and the element is simply absent from the output.
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // The check compares Type objects by reference, so it is exact: any subclass of
            // LootableInfo fails it and raises the base writer's unknown-type exception, because
            // this method has no derived types to forward to.
            if ((object)(type) != (object)(typeof(MelroLor.LootableInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            // The start and end tags are both guarded by writeWrappingElem, so they always come as
            // a pair. A caller passing false must have opened the enclosing element itself and
            // receives only the attributes and children.
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            // needType adds an xsi:type attribute naming the XML type LootableInfo with an empty
            // namespace, written before any other attribute.
            if (needType) {
                this.WriteXsiType("LootableInfo", "");
            }
            // All scalar values are written as attributes before any child element, because the
            // XML writer cannot add attributes to an element once child content has started. When
            // a string such as Description is null, WriteAttribute leaves that attribute out
            // rather than writing it empty.
            this.WriteAttribute("ObjectName", "", ob.ObjectName);
            this.WriteAttribute("Description", "", ob.Description);
            this.WriteAttribute("FullDescription", "", ob.FullDescription);
            // The enum is written as the text that GetEnumValue_EResourceType returns for it.
            this.WriteAttribute("UpgradeResource", "", this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", "", ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", "", ob.IconSpriteName);
            // Numbers are formatted with InvariantCulture, so the text does not vary with the
            // machine's locale; a fractional value gets a period as its decimal separator in every
            // culture.
            this.WriteAttribute("ProductionBoostDuration", "", ob.ProductionBoostDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // ProductionBoostRatio goes through XmlConvert.ToString instead, which produces the
            // XML Schema text form for the value's type, also independent of locale.
            this.WriteAttribute("ProductionBoostRatio", "", System.Xml.XmlConvert.ToString(ob.ProductionBoostRatio));
            this.WriteAttribute("LootPercent", "", ob.LootPercent.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Children are written with isNullable and needType false and with their own wrapping
            // element. A null levels list, shape or availability list therefore leaves no element
            // at all.
            this.WriteObject_levels(ob.LevelInfoList, "levels", "", false, false, true);
            // DefaultState becomes exactly one child whose element name identifies its state type.
            // The tests run top to bottom and the first match wins. If any of these types derives
            // from another in the chain, it has to be tested before its base, or it would go to
            // the base type's writer under the base element name. A state that matches none of the
            // types, or a null state, writes nothing.
            if ((ob.DefaultState is MelroLor.LaboratoryState)) {
                this.WriteObject_Laboratory(((MelroLor.LaboratoryState)(ob.DefaultState)), "Laboratory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.ObstacleState)) {
                this.WriteObject_Obstacle(((MelroLor.ObstacleState)(ob.DefaultState)), "Obstacle", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomGeneratorState)) {
                this.WriteObject_Generator(((MelroLor.RoomGeneratorState)(ob.DefaultState)), "Generator", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomSkillFactoryState)) {
                this.WriteObject_SkillFactory(((MelroLor.RoomSkillFactoryState)(ob.DefaultState)), "SkillFactory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomFactoryState)) {
                this.WriteObject_Factory(((MelroLor.RoomFactoryState)(ob.DefaultState)), "Factory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomCollectableState)) {
                this.WriteObject_Collectable(((MelroLor.RoomCollectableState)(ob.DefaultState)), "Collectable", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomStorageState)) {
                this.WriteObject_Storage(((MelroLor.RoomStorageState)(ob.DefaultState)), "Storage", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomState)) {
                this.WriteObject_Room(((MelroLor.RoomState)(ob.DefaultState)), "Room", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.BasicMonsterState)) {
                this.WriteObject_Monster(((MelroLor.BasicMonsterState)(ob.DefaultState)), "Monster", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.DungeonObjectState)) {
                this.WriteObject_DungeonObject(((MelroLor.DungeonObjectState)(ob.DefaultState)), "DungeonObject", "", false, false, true);
            }
            // The shape and availability list follow the state element, so the child order is
            // always levels, state, shape, instances.
            this.WriteObject_shape(ob.Shape, "shape", "", false, false, true);
            this.WriteObject_instances(ob.AvailabilityList, "instances", "", false, false, true);
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes the base RoomInfo type and also routes its derived types. A BreweryInfo or
        /// LootableInfo is handed to its own writer with needType forced to true, so the element
        /// gets an xsi:type naming the concrete type; any other subclass throws. For example,
        /// passing a LootableInfo produces the caller's element, typed LootableInfo, with a
        /// LootPercent attribute as well.
        /// </summary>
        private void WriteObject_RoomInfo(MelroLor.RoomInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // The exact reference comparison is what allows routing: an is-test on RoomInfo would
            // also match every subclass.
            if ((object)(type) != (object)(typeof(MelroLor.RoomInfo))) {
                if ((object)(type) == (object)(typeof(MelroLor.BreweryInfo))) {
                    // element, namesp, isNullable and writeWrappingElem pass through unchanged, so
                    // the derived writer emits the element name that the caller asked for.
                    this.WriteObject_BreweryInfo(((MelroLor.BreweryInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((object)(type) == (object)(typeof(MelroLor.LootableInfo))) {
                    this.WriteObject_LootableInfo(((MelroLor.LootableInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("RoomInfo", "");
            }
            // This is the same attribute set and order as in WriteObject_LootableInfo, minus
            // LootPercent. That method writes the inherited fields itself rather than calling this
            // one, so a field added to RoomInfo has to be written in both places.
            this.WriteAttribute("ObjectName", "", ob.ObjectName);
            this.WriteAttribute("Description", "", ob.Description);
            this.WriteAttribute("FullDescription", "", ob.FullDescription);
            this.WriteAttribute("UpgradeResource", "", this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", "", ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", "", ob.IconSpriteName);
            this.WriteAttribute("ProductionBoostDuration", "", ob.ProductionBoostDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("ProductionBoostRatio", "", System.Xml.XmlConvert.ToString(ob.ProductionBoostRatio));
            this.WriteObject_levels(ob.LevelInfoList, "levels", "", false, false, true);
            // Mirrors the state chain in WriteObject_LootableInfo, so a new state type needs a
            // branch in both methods to be written for either class.
            if ((ob.DefaultState is MelroLor.LaboratoryState)) {
                this.WriteObject_Laboratory(((MelroLor.LaboratoryState)(ob.DefaultState)), "Laboratory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.ObstacleState)) {
                this.WriteObject_Obstacle(((MelroLor.ObstacleState)(ob.DefaultState)), "Obstacle", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomGeneratorState)) {
                this.WriteObject_Generator(((MelroLor.RoomGeneratorState)(ob.DefaultState)), "Generator", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomSkillFactoryState)) {
                this.WriteObject_SkillFactory(((MelroLor.RoomSkillFactoryState)(ob.DefaultState)), "SkillFactory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomFactoryState)) {
                this.WriteObject_Factory(((MelroLor.RoomFactoryState)(ob.DefaultState)), "Factory", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomCollectableState)) {
                this.WriteObject_Collectable(((MelroLor.RoomCollectableState)(ob.DefaultState)), "Collectable", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomStorageState)) {
                this.WriteObject_Storage(((MelroLor.RoomStorageState)(ob.DefaultState)), "Storage", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.RoomState)) {
                this.WriteObject_Room(((MelroLor.RoomState)(ob.DefaultState)), "Room", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.BasicMonsterState)) {
                this.WriteObject_Monster(((MelroLor.BasicMonsterState)(ob.DefaultState)), "Monster", "", false, false, true);
            }
            else if ((ob.DefaultState is MelroLor.DungeonObjectState)) {
                this.WriteObject_DungeonObject(((MelroLor.DungeonObjectState)(ob.DefaultState)), "DungeonObject", "", false, false, true);
            }
            this.WriteObject_shape(ob.Shape, "shape", "", false, false, true);
            this.WriteObject_instances(ob.AvailabilityList, "instances", "", false, false, true);
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes one generator level: the nine attributes shared with collectable levels, followed
        /// by ItemsPerHour, ProductionBoostPrice, ProductionCost and the resource type of that
        /// cost. It accepts only the exact RoomGeneratorLevelInfo type.
        /// WriteObject_CollectableLevel forwards such objects here with needType true, which tags
        /// them with xsi:type GeneratorLevel.
        /// </summary>
        private void WriteObject_GeneratorLevel(MelroLor.RoomGeneratorLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.RoomGeneratorLevelInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                // The xsi:type value is the XML type name GeneratorLevel, not the class name
                // RoomGeneratorLevelInfo.
                this.WriteXsiType("GeneratorLevel", "");
            }
            // Every number uses InvariantCulture, and the element has attributes only, no child
            // elements.
            this.WriteAttribute("RequiredObjectLevel", "", ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", "", ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", "", ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", "", ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", "", ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", "", ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", "", ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", "", ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("OutputCapacity", "", ob.OutputCapacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("ItemsPerHour", "", ob.ItemsPerHour.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("ProductionBoostPrice", "", ob.ProductionBoostPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("ProductionCost", "", ob.ProductionCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The cost resource is written as the text that GetEnumValue_EResourceType returns for
            // the enum value.
            this.WriteAttribute("ProductionCostResource", "", this.GetEnumValue_EResourceType(ob.ProductionCostResource));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a collectable level and routes RoomGeneratorLevelInfo, the one derived type it
        /// accepts, to WriteObject_GeneratorLevel. A generator level passed here with needType
        /// false still gets xsi:type GeneratorLevel, because the forward sets needType to true, so
        /// the output records the concrete type.
        /// </summary>
        private void WriteObject_CollectableLevel(MelroLor.RoomCollectableLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.RoomCollectableLevelInfo))) {
                if ((object)(type) == (object)(typeof(MelroLor.RoomGeneratorLevelInfo))) {
                    this.WriteObject_GeneratorLevel(((MelroLor.RoomGeneratorLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("CollectableLevel", "");
            }
            // These nine attributes match the first nine written by WriteObject_GeneratorLevel,
            // which writes them itself, so a change to the shared fields has to be made in both
            // methods.
            this.WriteAttribute("RequiredObjectLevel", "", ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", "", ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", "", ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", "", ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", "", ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", "", ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", "", ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", "", ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("OutputCapacity", "", ob.OutputCapacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a storage level: the eight common level attributes, then Capacity where other
        /// level kinds write OutputCapacity. It accepts only the exact RoomStorageLevelInfo type
        /// and forwards nothing.
        /// </summary>
        private void WriteObject_StorageLevel(MelroLor.RoomStorageLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.RoomStorageLevelInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("StorageLevel", "");
            }
            this.WriteAttribute("RequiredObjectLevel", "", ob.RequiredObjectLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", "", ob.LaboratoryUpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", "", ob.LaboratoryUpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", "", ob.UpgradeCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", "", ob.UpgradeDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", "", ob.Hp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", "", ob.XpAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", "", ob.VisualLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Capacity", "", ob.Capacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes an AvailabilityList as one element holding an Available child for each entry in
        /// List, in list order. A null List leaves the wrapping element empty. Null entries are
        /// skipped, because each entry is written with isNullable false. For a List of three
        /// entries, index runs 0, 1 and 2, and three Available elements appear.
        /// </summary>
        private void WriteObject_instances(MelroLor.AvailabilityList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.AvailabilityList))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("instances", "");
            }
            // List can be null even when the object is not, so it is checked before Count is read.
            if ((ob.List != null)) {
                int index = 0;
                for (
                ; (index < ob.List.Count); 
                ) {
                    // Each entry uses the fixed element name Available with no xsi:type, since
                    // needType is false.
                    this.WriteObject_Available(ob.List[index], "Available", "", false, false, true);
                    index = (index + 1);
                }
            }
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes one availability entry as an Available element with two attributes, AtLevel and
        /// Count, and no children.
        /// </summary>
        private void WriteObject_Available(MelroLor.AvailabilityInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.AvailabilityInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("Available", "");
            }
            this.WriteAttribute("AtLevel", "", ob.AtLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("Count", "", ob.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Delegates a ProductsDict entirely to its own IXmlSerializable implementation through
        /// WriteSerializable, so that class defines the content and layout. Unlike the other
        /// writers there is no exact-type check, and needType and writeWrappingElem are ignored.
        /// The final true asks WriteSerializable to wrap the output in the element named by element
        /// and namesp.
        /// </summary>
        private void WriteObject_ProductsDict(MelroLor.ProductsDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        
        /// <summary>
        /// Writes a product entry with five string attributes and the numeric Amount. Any string
        /// attribute that is null is left out of the element rather than written empty.
        /// </summary>
        private void WriteObject_ProductInfo(MelroLor.ProductInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.ProductInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("ProductInfo", "");
            }
            this.WriteAttribute("SpriteName", "", ob.SpriteName);
            this.WriteAttribute("Type", "", ob.Type);
            this.WriteAttribute("Name", "", ob.Name);
            this.WriteAttribute("Description", "", ob.Description);
            this.WriteAttribute("Currency", "", ob.Currency);
            this.WriteAttribute("Amount", "", ob.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a QuestsList by indexing it from 0 to Count - 1, with one QuestInfo child per
        /// entry in order. Entries are written with isNullable true, so a null quest still produces
        /// a nil QuestInfo element and entry positions are kept; in the Available list, by
        /// contrast, null entries vanish. An entry whose runtime type is TimeLimitedQuestInfo is
        /// forwarded by WriteObject_QuestInfo and carries xsi:type TimeLimitedQuestInfo under the
        /// QuestInfo element name.
        /// </summary>
        private void WriteObject_Quests(MelroLor.QuestsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.QuestsList))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("Quests", "");
            }
            // An empty list yields an empty Quests element, or nothing at all when
            // writeWrappingElem is false.
            int index = 0;
            for (
            ; (index < ob.Count); 
            ) {
                this.WriteObject_QuestInfo(ob[index], "QuestInfo", "", true, false, true);
                index = (index + 1);
            }
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Follows the pattern of WriteObject_Quests, but each entry goes straight to
        /// WriteObject_TimeLimitedQuestInfo under the element name TimeLimitedQuestInfo. Entries
        /// are passed with needType false, so no xsi:type is added to them; null entries become nil
        /// elements.
        /// </summary>
        private void WriteObject_TimeLimitedQuests(MelroLor.TimeLimitedQuests ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.TimeLimitedQuests))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("TimeLimitedQuests", "");
            }
            int index = 0;
            for (
            ; (index < ob.Count); 
            ) {
                this.WriteObject_TimeLimitedQuestInfo(ob[index], "TimeLimitedQuestInfo", "", true, false, true);
                index = (index + 1);
            }
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a quest as eleven attributes and no children. A TimeLimitedQuestInfo is passed on
        /// to its own writer with needType true, which adds the duration attribute and an xsi:type,
        /// so the concrete type is visible in the output.
        /// </summary>
        private void WriteObject_QuestInfo(MelroLor.QuestInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.QuestInfo))) {
                if ((object)(type) == (object)(typeof(MelroLor.TimeLimitedQuestInfo))) {
                    this.WriteObject_TimeLimitedQuestInfo(((MelroLor.TimeLimitedQuestInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("QuestInfo", "");
            }
            // The attribute names are string literals. Renaming a field leaves the XML name
            // unchanged, while editing a literal changes the written format.
            this.WriteAttribute("key", "", ob.key);
            this.WriteAttribute("requiredLevel", "", ob.requiredLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("maxLevel", "", ob.maxLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // A null prevQuestKey, like any other null string here, leaves that attribute out
            // entirely.
            this.WriteAttribute("prevQuestKey", "", ob.prevQuestKey);
            this.WriteAttribute("completionCount", "", ob.completionCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("questObject", "", ob.questObject);
            this.WriteAttribute("reward", "", ob.reward.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("rewardResType", "", this.GetEnumValue_EResourceType(ob.rewardResType));
            this.WriteAttribute("title", "", ob.title);
            this.WriteAttribute("body", "", ob.body);
            this.WriteAttribute("typeName", "", ob.typeName);
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Repeats the eleven QuestInfo attributes in the same order and appends duration. The
        /// shared attributes are written here rather than by calling WriteObject_QuestInfo, so the
        /// two attribute lists have to be kept in step.
        /// </summary>
        private void WriteObject_TimeLimitedQuestInfo(MelroLor.TimeLimitedQuestInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.TimeLimitedQuestInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("TimeLimitedQuestInfo", "");
            }
            this.WriteAttribute("key", "", ob.key);
            this.WriteAttribute("requiredLevel", "", ob.requiredLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("maxLevel", "", ob.maxLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("prevQuestKey", "", ob.prevQuestKey);
            this.WriteAttribute("completionCount", "", ob.completionCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("questObject", "", ob.questObject);
            this.WriteAttribute("reward", "", ob.reward.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("rewardResType", "", this.GetEnumValue_EResourceType(ob.rewardResType));
            this.WriteAttribute("title", "", ob.title);
            this.WriteAttribute("body", "", ob.body);
            this.WriteAttribute("typeName", "", ob.typeName);
            // duration comes last, so the first eleven attributes of a time-limited quest line up
            // with those of a plain quest.
            this.WriteAttribute("duration", "", ob.duration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a ParametersInfo as three attributes whose XML names, winWeight, lossWeight and
        /// matchingDelta, are lower camel case versions of the properties they come from.
        /// </summary>
        private void WriteObject_parameters(MelroLor.ParametersInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.ParametersInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("parameters", "");
            }
            this.WriteAttribute("winWeight", "", ob.WinWeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("lossWeight", "", ob.LossWeight.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("matchingDelta", "", ob.MatchingDelta.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes one medal: its minScore attribute, then a parameters child produced by
        /// WriteObject_parameters. A null Parameters omits that child, because it is written with
        /// isNullable false.
        /// </summary>
        private void WriteObject_MedalInfo(MelroLor.MedalInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.MedalInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("MedalInfo", "");
            }
            // minScore is written before the child element, because attributes cannot follow child
            // content.
            this.WriteAttribute("minScore", "", ob.MinScore.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteObject_parameters(ob.Parameters, "parameters", "", false, false, true);
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a MatchingInfo as three attributes. The XML names lowestTier and highestTier come
        /// from LowestTierOffset and HighestTierOffset, so the written names drop the Offset
        /// suffix.
        /// </summary>
        private void WriteObject_MatchingInfo(MelroLor.MatchingInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.MatchingInfo))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("MatchingInfo", "");
            }
            this.WriteAttribute("diff", "", ob.Diff.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("lowestTier", "", ob.LowestTierOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            this.WriteAttribute("highestTier", "", ob.HighestTierOffset.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes the medal table: the MatchingInfo child first, then one MedalInfo element per
        /// array slot in index order. A null MatchingInfo, a null array or a null slot is simply
        /// left out. For an array of length 4 with slot 2 null, the output holds MatchingInfo
        /// followed by three MedalInfo elements, from slots 0, 1 and 3.
        /// </summary>
        private void WriteObject_MedalsList(MelroLor.MedalsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((object)(type) != (object)(typeof(MelroLor.MedalsList))) {
                throw this.CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ob);
            }
            if (needType) {
                this.WriteXsiType("MedalsList", "");
            }
            this.WriteObject_MatchingInfo(ob.MatchingInfo, "MatchingInfo", "", false, false, true);
            // The array is null-checked before Length is read, so a missing array writes no
            // MedalInfo elements instead of throwing.
            if ((ob.MedalsInfoArray != null)) {
                int index = 0;
                for (
                ; (index < ob.MedalsInfoArray.Length); 
                ) {
                    this.WriteObject_MedalInfo(ob.MedalsInfoArray[index], "MedalInfo", "", false, false, true);
                    index = (index + 1);
                }
            }
            if (writeWrappingElem) {
                this.WriteEndElement(ob);
            }
        }
    }
}
