/*
 * Reads monster, level, skill and object definitions from XML into the MelroLor model types by
 * walking the shared base Reader cursor. The two roots, ObjectLists and dungeonObjects, are handed
 * to the target type's own IXmlSerializable code. Each other ReadObject_ method follows the same
 * sequence: honour xsi:nil when allowed, check xsi:type, either delegate to a derived type's
 * reader or build its own object, copy recognised attributes into properties, then read recognised
 * child elements. BaseInfo, ObjectInfo and MonsterLevel readers dispatch on xsi:type, and BaseInfo
 * can delegate to ObjectInfo, which can delegate to MonsterInfo. Every reader expects the cursor
 * on its element's start tag and leaves it just past that element's end.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Mono.GeneratedSerializers.Literal {
    public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Reads a BuildTypesSerializable whose root element is ObjectLists. The element's content
        /// is parsed by the type's own ReadXml rather than here, so the layout inside ObjectLists
        /// is defined by that type.
        /// </summary>
        public MelroLor.BuildTypes.BuildTypesSerializable ReadObject_BuildTypesSerializable(bool isNullable, bool checkType) {
            // MoveToContent steps over the XML declaration, whitespace, comments and processing
            // instructions, so the checks below see the first real node of the input.
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // The name match is exact and case-sensitive and needs the empty namespace, so a
                // root such as objectLists, or ObjectLists with a default xmlns, fails this test.
                if (((base.Reader.LocalName == @"ObjectLists")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))) {
                    // Passing true to CreateInstance lets a non-public parameterless constructor
                    // be used. ReadSerializable gives the reader to that instance's ReadXml, which
                    // has to consume the whole ObjectLists element.
                    return ((MelroLor.BuildTypes.BuildTypesSerializable)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)((MelroLor.BuildTypes.BuildTypesSerializable)(System.Activator.CreateInstance(typeof(MelroLor.BuildTypes.BuildTypesSerializable), true)))))));
                }
                else {
                    // Any other root element name stops the read with an exception and no partial
                    // result.
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                // If no element is reached, for example at the end of the input, the node is
                // reported to UnknownNode and null is returned, so callers must be ready for a
                // null result.
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Reads one MonsterInfo element. Attributes fill the scalar properties, and child elements
        /// fill DefaultState, Shape and LevelInfoList. The BaseInfo and ObjectInfo readers also
        /// call this method when an element carries xsi:type="MonsterInfo", passing on their own
        /// flags.
        /// </summary>
        public MelroLor.MonsterInfo ReadObject_MonsterInfo(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.MonsterInfo o = null;
            // With isNullable true, ReadNull consumes an element marked xsi:nil="true" and null is
            // returned. With isNullable false the nil marker is not checked, and the element is
            // read as an ordinary object.
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            // GetXsiType gives null when there is no xsi:type attribute, and the element is then
            // read as MonsterInfo. Any xsi:type other than MonsterInfo in the empty namespace
            // throws, because no derived type is dispatched from here.
            if (checkType) {
                xsiType = this.GetXsiType();
                if ((xsiType == null)) {
                }
                else if ((((xsiType.Name != @"MonsterInfo")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            // The object is created before any attribute is read, so each attribute missing from
            // the XML keeps the value the constructor gave it.
            o = ((MelroLor.MonsterInfo)(System.Activator.CreateInstance(typeof(MelroLor.MonsterInfo), true)));
            // MoveToElement puts the cursor back on the element, so the attribute walk starts at
            // the first attribute and does not resume from one left current by the xsi checks.
            base.Reader.MoveToElement();
            // Attributes can appear in any order. Each one is matched by local name in the empty
            // namespace, and `continue` moves on to the next attribute once a match is stored.
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"ObjectName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // String attributes are stored exactly as written, so ObjectName="" gives an
                    // empty string, not null.
                    o.ObjectName = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"Description")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Description = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"FullDescription")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.FullDescription = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeResource")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    string tmp = base.Reader.Value;
                    // The raw text is mapped to an EResourceType by GetEnumValue_EResourceType, so
                    // which spellings are accepted and what happens on an unknown value depend on
                    // that method.
                    o.UpgradeResource = this.GetEnumValue_EResourceType(tmp);
                    continue;
                }
                if ((((base.Reader.LocalName == @"ObjectPrefabPath")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.ObjectPrefabPath = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"IconSpriteName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.IconSpriteName = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"MonsterSize")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // UInt32.Parse with the invariant culture turns "12" into 12. It throws
                    // OverflowException for "-1" or "4294967296" and FormatException for "1.5",
                    // and the exception aborts the whole read.
                    o.MonsterSize = System.UInt32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"Behavior")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Behavior = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"SkillIcon")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.SkillIcon = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"AggroRadius")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // XmlConvert.ToSingle uses the XML Schema float format whatever the machine
                    // culture: "7.5" gives 7.5f and "INF" gives positive infinity, while "7,5"
                    // throws FormatException.
                    o.AggroRadius = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                if ((((base.Reader.LocalName == @"ShredCoeff")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // ShredCoeff uses the same float format as AggroRadius, and no range is
                    // enforced, so a negative value is stored as given.
                    o.ShredCoeff = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                // Namespace declarations such as xmlns:xsi are skipped without being reported.
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                // Any other attribute goes to UnknownNode with the partly built object, which
                // raises the serializer's unknown-attribute event rather than failing the read.
                base.UnknownNode(((object)(o)));
            }
            // The attribute walk leaves the cursor on the last attribute. Returning to the element
            // makes IsEmptyElement describe the element itself, and the second call leaves the
            // position unchanged.
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // For a self-closing element such as <MonsterInfo ObjectName="a"/>, Skip moves past
            // it, and DefaultState, Shape and LevelInfoList keep their constructor values.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                return o;
            }
            // ReadStartElement consumes the start tag, and MoveToContent skips leading whitespace
            // and comments, so the loop begins on the first child or on the end tag.
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // Each flag guards one target property, so only the first matching child for that
            // property is read and later ones fall to UnknownNode.
            bool levelInfoListFound = false;
            // One flag is shared by all eleven state element names, Collectable through
            // SkillFactory. For children Generator, shape, Storage in that order, Generator sets
            // DefaultState, shape sets Shape, and Storage is passed to UnknownNode.
            bool defaultStateFound = false;
            bool shapeFound = false;
            // The loop ends at MonsterInfo's own end tag. Each branch has to move the cursor past
            // the node it handles, which the child readers and UnknownNode do, or the loop would
            // never advance.
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((((((base.Reader.LocalName == @"Collectable")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        // Child readers are called with isNullable false and checkType true, so
                        // xsi:nil on a state element is ignored while an unexpected xsi:type
                        // throws.
                        o.DefaultState = this.ReadObject_Collectable(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Generator")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Generator(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Storage")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Storage(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Laboratory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Laboratory(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"shape")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(shapeFound))
                                    && true))) {
                        shapeFound = true;
                        // Shape has its own flag, so one shape element is accepted whether or not
                        // a state element came before it.
                        o.Shape = this.ReadObject_shape(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Factory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Factory(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Room")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Room(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Obstacle")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Obstacle(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"levels")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(levelInfoListFound))
                                    && true))) {
                        levelInfoListFound = true;
                        // The levels child is read by ReadObject_levels into LevelInfoList. A
                        // second levels element is sent to UnknownNode and does not replace the
                        // first.
                        o.LevelInfoList = this.ReadObject_levels(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"DungeonObject")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_DungeonObject(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Monster")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Monster(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"SkillFactory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_SkillFactory(false, true);
                    }
                    else {
                        // Unrecognised element names, and repeats of names already consumed, are
                        // skipped through UnknownNode and leave o unchanged.
                        base.UnknownNode(((object)(o)));
                    }
                }
                else {
                    // Non-element content that MoveToContent stops on, such as text or CDATA
                    // between children, is also passed to UnknownNode so the loop keeps advancing.
                    base.UnknownNode(((object)(o)));
                }
                // After each child, MoveToContent skips whitespace and comments, so the loop test
                // sees the next child or the end tag.
                base.Reader.MoveToContent();
            }
            // ReadEndElement consumes MonsterInfo's end tag and leaves the cursor on the following
            // node for the caller.
            base.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a MonsterLevelInfo whose attributes hold per-level numbers and whose MonsterSkill
        /// children fill List. The declared return type is MonsterLevelInfo, but an element with
        /// xsi:type="CharacterLevel" yields a CharacterLevelInfo instance.
        /// </summary>
        public MelroLor.MonsterLevelInfo ReadObject_MonsterLevel(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.MonsterLevelInfo o = null;
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            if (checkType) {
                xsiType = this.GetXsiType();
                if ((xsiType == null)) {
                }
                else if (((((xsiType.Name == @"CharacterLevel")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    // The whole element is handed to ReadObject_CharacterLevel, which checks
                    // xsi:type again. This return compiles only because CharacterLevelInfo is
                    // assignable to MonsterLevelInfo.
                    return this.ReadObject_CharacterLevel(isNullable, checkType);
                }
                else if ((((xsiType.Name != @"MonsterLevel")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            // Attributes missing from the XML keep the constructor's values. List may also be set
            // by the constructor, and that list is reused further down.
            o = ((MelroLor.MonsterLevelInfo)(System.Activator.CreateInstance(typeof(MelroLor.MonsterLevelInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"RequiredObjectLevel")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // Int32.Parse with the invariant culture accepts a sign and surrounding
                    // whitespace, so " -5 " gives -5, while "2147483648" throws OverflowException.
                    o.RequiredObjectLevel = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"LaboratoryUpgradeCost")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.LaboratoryUpgradeCost = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"LaboratoryUpgradeDuration")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // The durations are unsigned, so "0" is accepted and "-1" throws
                    // OverflowException and ends the read.
                    o.LaboratoryUpgradeDuration = System.UInt32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeCost")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.UpgradeCost = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeDuration")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.UpgradeDuration = System.UInt32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"Hp")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // Hp is a signed Int32, so zero and negative values are stored as written with
                    // no range check.
                    o.Hp = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"XpAmount")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.XpAmount = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"VisualLevel")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.VisualLevel = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"Xp")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Xp = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"MovementSpeed")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // MovementSpeed uses the XML Schema float format, so "2.5" is read as 2.5f in
                    // every culture.
                    o.MovementSpeed = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                if ((((base.Reader.LocalName == @"MinLvlDrop")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // Byte.Parse limits the value to 0–255, and "256" throws OverflowException.
                    // MinLvlDrop and MaxLvlDrop are parsed separately, and nothing here compares
                    // them.
                    o.MinLvlDrop = System.Byte.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"MaxLvlDrop")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.MaxLvlDrop = System.Byte.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"DropChance")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // DropChance is stored as given, so "0.25" gives 0.25f and "1.5" is kept as
                    // 1.5f with no clamping.
                    o.DropChance = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                // Namespace declarations are skipped. Any other unmatched attribute is reported
                // through UnknownNode.
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                base.UnknownNode(((object)(o)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // For a self-closing level element the method still returns a non-null, empty List, so
            // callers can enumerate List without a null check.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                if ((o.List == null)) {
                    o.List = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
                }
                return o;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            bool listFound = false;
            // The constructor's list is reused if there is one. Otherwise a new list is attached
            // to o before the children are read, so each item added below lands directly in
            // o.List.
            System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo> list_ = o.List;
            if ((list_ == null)) {
                list_ = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
                o.List = list_;
            }
            int whileIterations = 0;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    // Every MonsterSkill child is appended in document order, so three
                    // MonsterSkill elements give a List of Count 3. Any other element name is
                    // skipped through UnknownNode.
                    if ((((((base.Reader.LocalName == @"MonsterSkill")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(listFound))
                                    && true))) {
                        if ((list_ == null)) {
                            list_ = ((System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>)(System.Activator.CreateInstance(typeof(System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>), true)));
                        }
                        // Each skill entry is read with isNullable false, so a MonsterSkill marked
                        // xsi:nil is still read as an object, never stored as null.
                        list_.Add(this.ReadObject_MonsterSkillLevelInfo(false, true));
                        whileIterations = (whileIterations + 1);
                    }
                    else {
                        base.UnknownNode(((object)(o)));
                    }
                }
                else {
                    base.UnknownNode(((object)(o)));
                }
                base.Reader.MoveToContent();
            }
            if ((o.List == null)) {
                o.List = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
            }
            // The end tag of the level element is consumed, and the returned object always carries
            // a non-null List.
            base.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a CharacterLevelInfo with the same attributes and MonsterSkill children as
        /// ReadObject_MonsterLevel, plus FindNextCost. Only a missing xsi:type or
        /// xsi:type="CharacterLevel" is accepted, and there is no further dispatch.
        /// </summary>
        public MelroLor.CharacterLevelInfo ReadObject_CharacterLevel(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.CharacterLevelInfo o = null;
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            if (checkType) {
                xsiType = this.GetXsiType();
                if ((xsiType == null)) {
                }
                else if ((((xsiType.Name != @"CharacterLevel")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            // Properties without a matching attribute keep the constructor's values.
            o = ((MelroLor.CharacterLevelInfo)(System.Activator.CreateInstance(typeof(MelroLor.CharacterLevelInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"RequiredObjectLevel")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // The integer attributes use invariant Int32 parsing, so "10" gives 10 and
                    // "1e3" throws FormatException.
                    o.RequiredObjectLevel = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"LaboratoryUpgradeCost")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.LaboratoryUpgradeCost = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"LaboratoryUpgradeDuration")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // The durations are unsigned, so negative text throws OverflowException.
                    o.LaboratoryUpgradeDuration = System.UInt32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeCost")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.UpgradeCost = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeDuration")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.UpgradeDuration = System.UInt32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"Hp")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Hp = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"XpAmount")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.XpAmount = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"VisualLevel")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.VisualLevel = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"Xp")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Xp = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"MovementSpeed")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.MovementSpeed = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                if ((((base.Reader.LocalName == @"MinLvlDrop")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // Byte range 0–255 applies to both drop levels. For example, MinLvlDrop="3"
                    // and MaxLvlDrop="1" are both stored without any ordering check.
                    o.MinLvlDrop = System.Byte.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"MaxLvlDrop")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.MaxLvlDrop = System.Byte.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if ((((base.Reader.LocalName == @"DropChance")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.DropChance = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                    continue;
                }
                if ((((base.Reader.LocalName == @"FindNextCost")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // FindNextCost is the only attribute not read by ReadObject_MonsterLevel. It
                    // is an Int32 parsed the same way as the other costs.
                    o.FindNextCost = System.Int32.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                // Namespace declarations are skipped. Any other unmatched attribute is reported
                // through UnknownNode.
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                base.UnknownNode(((object)(o)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // A self-closing element still returns with an empty, non-null List.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                if ((o.List == null)) {
                    o.List = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
                }
                return o;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            bool listFound = false;
            // The list is set up on o before the children are read, so appended entries go
            // directly into o.List.
            System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo> list_ = o.List;
            if ((list_ == null)) {
                list_ = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
                o.List = list_;
            }
            int whileIterations = 0;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    // MonsterSkill children are appended in order, and other element names are
                    // skipped through UnknownNode.
                    if ((((((base.Reader.LocalName == @"MonsterSkill")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(listFound))
                                    && true))) {
                        if ((list_ == null)) {
                            list_ = ((System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>)(System.Activator.CreateInstance(typeof(System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>), true)));
                        }
                        list_.Add(this.ReadObject_MonsterSkillLevelInfo(false, true));
                        whileIterations = (whileIterations + 1);
                    }
                    else {
                        base.UnknownNode(((object)(o)));
                    }
                }
                else {
                    base.UnknownNode(((object)(o)));
                }
                base.Reader.MoveToContent();
            }
            if ((o.List == null)) {
                o.List = new System.Collections.Generic.List<MelroLor.MonsterSkillLevelInfo>();
            }
            // Consumes the end tag and returns, with List guaranteed non-null.
            base.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a MonsterSkillLevelInfo from its SkillType and SkillLevel attributes. It is
        /// reached from the level readers, one call per MonsterSkill element.
        /// </summary>
        public MelroLor.MonsterSkillLevelInfo ReadObject_MonsterSkillLevelInfo(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.MonsterSkillLevelInfo o = null;
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            if (checkType) {
                xsiType = this.GetXsiType();
                if ((xsiType == null)) {
                }
                else if ((((xsiType.Name != @"MonsterSkillLevelInfo")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            o = ((MelroLor.MonsterSkillLevelInfo)(System.Activator.CreateInstance(typeof(MelroLor.MonsterSkillLevelInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"SkillType")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    string tmp = base.Reader.Value;
                    // GetEnumValue_ESkillType turns the attribute text into the enum value, so the
                    // accepted spellings are set by that method.
                    o.SkillType = this.GetEnumValue_ESkillType(tmp);
                    continue;
                }
                if ((((base.Reader.LocalName == @"SkillLevel")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    // SkillLevel is a byte, so "3" gives 3 and "300" throws OverflowException.
                    o.SkillLevel = System.Byte.Parse(base.Reader.Value, ((System.Globalization.CultureInfo)(System.Globalization.CultureInfo.InvariantCulture)));
                    continue;
                }
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                base.UnknownNode(((object)(o)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // A self-closing skill element is the expected form. Skip moves past it and the object
            // is returned with its attributes set.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                return o;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // No child element is recognised. Any content inside a skill element is passed to
            // UnknownNode and skipped, so only the attributes affect the result.
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    base.UnknownNode(((object)(o)));
                }
                else {
                    base.UnknownNode(((object)(o)));
                }
                base.Reader.MoveToContent();
            }
            // Consumes the end tag so the calling level reader can continue with the next sibling.
            base.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads the dungeonObjects root into an ObjectsDict through that type's IXmlSerializable
        /// ReadXml. It behaves like the ObjectLists reader: another root name throws, and no
        /// element returns null.
        /// </summary>
        public MelroLor.ObjectsDict ReadObject_ObjectsDict(bool isNullable, bool checkType) {
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((base.Reader.LocalName == @"dungeonObjects")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))) {
                    // The instance may have a non-public constructor. Its ReadXml must consume the
                    // entire dungeonObjects element.
                    return ((MelroLor.ObjectsDict)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)((MelroLor.ObjectsDict)(System.Activator.CreateInstance(typeof(MelroLor.ObjectsDict), true)))))));
                }
                else {
                    throw base.CreateUnknownNodeException();
                }
            }
            else {
                // When no element is found, the node is reported and null is returned.
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Reads a BaseInfo, or any of six derived types chosen by xsi:type. Without xsi:type, it
        /// reads six attributes and an optional levels child. The declared return type is BaseInfo,
        /// so each derived reader's result must be assignable to it.
        /// </summary>
        public MelroLor.BaseInfo ReadObject_BaseInfo(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.BaseInfo o = null;
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            if (checkType) {
                xsiType = this.GetXsiType();
                // Dispatch examples: xsi:type="RoomInfo" goes to ReadObject_RoomInfo,
                // xsi:type="MonsterInfo" goes straight to ReadObject_MonsterInfo, and
                // xsi:type="BaseInfo" or no xsi:type falls through to be read here.
                if ((xsiType == null)) {
                }
                else if (((((xsiType.Name == @"ObjectInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_ObjectInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"MonsterInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_MonsterInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"RoomInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_RoomInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"BreweryInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_BreweryInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"LootableInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_LootableInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"SkillInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_SkillInfo(isNullable, checkType);
                }
                else if ((((xsiType.Name != @"BaseInfo")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            // A plain BaseInfo has no DefaultState or Shape children. Properties not set by
            // attributes keep the constructor's values.
            o = ((MelroLor.BaseInfo)(System.Activator.CreateInstance(typeof(MelroLor.BaseInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"ObjectName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.ObjectName = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"Description")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Description = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"FullDescription")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.FullDescription = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeResource")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    string tmp = base.Reader.Value;
                    // The UpgradeResource text is mapped by GetEnumValue_EResourceType, the same
                    // as in the derived readers.
                    o.UpgradeResource = this.GetEnumValue_EResourceType(tmp);
                    continue;
                }
                if ((((base.Reader.LocalName == @"ObjectPrefabPath")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.ObjectPrefabPath = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"IconSpriteName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.IconSpriteName = base.Reader.Value;
                    continue;
                }
                // Namespace declarations are skipped. Any other attribute, including those only
                // derived types read, goes to UnknownNode.
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                base.UnknownNode(((object)(o)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // A self-closing element returns with LevelInfoList left as the constructor set it.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                return o;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // The flag lets only the first levels child be read. A second levels child, and every
            // other element, is skipped through UnknownNode.
            bool listFound = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((((((base.Reader.LocalName == @"levels")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(listFound))
                                    && true))) {
                        listFound = true;
                        // ReadObject_levels reads the nested level list into LevelInfoList.
                        o.LevelInfoList = this.ReadObject_levels(false, true);
                    }
                    else {
                        base.UnknownNode(((object)(o)));
                    }
                }
                else {
                    base.UnknownNode(((object)(o)));
                }
                // MoveToContent skips whitespace between children before the loop checks for the
                // end tag.
                base.Reader.MoveToContent();
            }
            // Consumes the end tag and returns the plain BaseInfo.
            base.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads an ObjectInfo with the same six attributes as BaseInfo and the same child handling
        /// as MonsterInfo. It dispatches four derived xsi:type names: MonsterInfo, RoomInfo,
        /// BreweryInfo and LootableInfo.
        /// </summary>
        public MelroLor.ObjectInfo ReadObject_ObjectInfo(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType;
            MelroLor.ObjectInfo o = null;
            if ((((isNullable && this.ReadNull()))
                        && true)) {
                return null;
            }
            if (checkType) {
                xsiType = this.GetXsiType();
                // SkillInfo is not among the types accepted here, so xsi:type="SkillInfo" on an
                // ObjectInfo element throws, even though the BaseInfo reader accepts it.
                if ((xsiType == null)) {
                }
                else if (((((xsiType.Name == @"MonsterInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_MonsterInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"RoomInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_RoomInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"BreweryInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_BreweryInfo(isNullable, checkType);
                }
                else if (((((xsiType.Name == @"LootableInfo")
                                && (xsiType.Namespace == global::System.String.Empty))
                                && true))) {
                    return this.ReadObject_LootableInfo(isNullable, checkType);
                }
                else if ((((xsiType.Name != @"ObjectInfo")
                            || (xsiType.Namespace != global::System.String.Empty))
                            && true)) {
                    throw base.CreateUnknownTypeException(xsiType);
                }
            }
            // Created before the attributes are read, so absent attributes keep the constructor's
            // values.
            o = ((MelroLor.ObjectInfo)(System.Activator.CreateInstance(typeof(MelroLor.ObjectInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute()) {
                if ((((base.Reader.LocalName == @"ObjectName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.ObjectName = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"Description")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.Description = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"FullDescription")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.FullDescription = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"UpgradeResource")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    string tmp = base.Reader.Value;
                    o.UpgradeResource = this.GetEnumValue_EResourceType(tmp);
                    continue;
                }
                if ((((base.Reader.LocalName == @"ObjectPrefabPath")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.ObjectPrefabPath = base.Reader.Value;
                    continue;
                }
                if ((((base.Reader.LocalName == @"IconSpriteName")
                            && (base.Reader.NamespaceURI == global::System.String.Empty))
                            && true)) {
                    o.IconSpriteName = base.Reader.Value;
                    continue;
                }
                // Namespace declarations are skipped. Monster-only attributes such as MonsterSize
                // are reported through UnknownNode here.
                if (base.IsXmlnsAttribute(base.Reader.Name)) {
                    continue;
                }
                base.UnknownNode(((object)(o)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // A self-closing element leaves DefaultState, Shape and LevelInfoList as the
            // constructor set them.
            if (base.Reader.IsEmptyElement) {
                base.Reader.Skip();
                return o;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // The three flags work as in MonsterInfo. Shape and levels are each read once, and all
            // the state element names share one flag.
            bool levelInfoListFound = false;
            // Only the first of the eleven state element names sets DefaultState. For example,
            // Room followed by Obstacle reads Room and skips Obstacle.
            bool defaultStateFound = false;
            bool shapeFound = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if ((((((base.Reader.LocalName == @"Collectable")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        // State readers get isNullable false and checkType true, so xsi:nil is not
                        // honoured on them and a mismatched xsi:type throws.
                        o.DefaultState = this.ReadObject_Collectable(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Generator")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Generator(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Storage")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Storage(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Laboratory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Laboratory(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"shape")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(shapeFound))
                                    && true))) {
                        shapeFound = true;
                        // The shape child is independent of the state flag and is read at most
                        // once.
                        o.Shape = this.ReadObject_shape(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Factory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Factory(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Room")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Room(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Obstacle")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Obstacle(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"levels")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(levelInfoListFound))
                                    && true))) {
                        levelInfoListFound = true;
                        // The first levels child fills LevelInfoList, and any later one is
                        // skipped.
                        o.LevelInfoList = this.ReadObject_levels(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"DungeonObject")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_DungeonObject(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"Monster")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_Monster(false, true);
                    }
                    else if ((((((base.Reader.LocalName == @"SkillFactory")
                                    && (base.Reader.NamespaceURI == global::System.String.Empty))
                                    && !(defaultStateFound))
                                    && true))) {
                        defaultStateFound = true;
                        o.DefaultState = this.ReadObject_SkillFactory(false, true);
                    }
                    else {
                        // Unknown element names, and repeated state, shape or levels elements, are
                        // skipped through UnknownNode.
                        base.UnknownNode(((object)(o)));
                    }
                }
                else {
                    // Non-element content inside ObjectInfo is handed to UnknownNode so the cursor
                    // keeps moving.
                    base.UnknownNode(((object)(o)));
                }
                base.Reader.MoveToContent();
            }
            // Consumes ObjectInfo's end tag, leaving the cursor on the next sibling for the
            // caller.
            base.ReadEndElement();
            return o;
        }
    }
}
