/*
 * Turns XML elements and attributes into configuration objects, reminder settings, effect-level
 * lists and enum values, one public ReadObject_ method per type. Each method reads from the shared
 * Reader cursor, starting on the element for its type, and returns with the cursor just past that
 * element. Callers therefore drive the methods in document order. Complex readers create the
 * target object, scan attributes, return early on an empty element, then loop over child elements
 * until the closing tag. Dictionary-typed members are handed to the type's own IXmlSerializable
 * logic through ReadSerializable, and list members are filled by calling the child readers. Text
 * values are parsed with the invariant culture, so "1.5" parses the same on every machine locale.
 */
namespace Mono.GeneratedSerializers.Literal {

    using System.Xml.Serialization;

    public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {

        /// <summary>
        /// Builds an ApplicationConfig from an element whose values are all child elements, with no
        /// attributes. The children may come in any order. Fields with no matching child keep the
        /// values the constructor gave them.
        /// </summary>
        public MelroLor.ApplicationConfig ReadObject_ApplicationConfig(bool isNullable, bool checkType) {
            global::MelroLor.ApplicationConfig o = null;
            // With isNullable set, an element marked xsi:nil="true" yields null, and none of the
            // steps below run.
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                // GetXsiType returns null when the element has no xsi:type attribute, so an
                // untyped element passes this check. Only an explicit type other than
                // "ApplicationConfig" in the empty namespace is rejected.
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "ApplicationConfig" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            // The object is created before the children are read, so every field set below lands
            // on this instance.
            o = new global::MelroLor.ApplicationConfig();
            Reader.MoveToElement();
            // Namespace declarations are skipped silently. Any other attribute goes to the base
            // class's unknown-node handling, because this type takes no attributes.
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            // A self-closing <ApplicationConfig/> has no end tag for ReadEndElement to consume, so
            // Skip moves past it and the object comes back with constructor defaults.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            // Consumes the start tag so the loop below begins on the first child node.
            Reader.ReadStartElement();
            // MoveToContent skips whitespace, comments and processing instructions, so the loop
            // only sees elements, text or the closing tag.
            Reader.MoveToContent();
            // Holds one flag per member, so each member is read at most once. A second <name>
            // element, for example, fails the !paramsRead[0] test and falls through to
            // UnknownNode. The indexes are tied to members, not to the order of the tests below.
            bool[] paramsRead = new bool[9];
            // Runs until the closing tag of this element; the child readers leave the cursor after
            // each child they consume.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ReadElementString reads the text of a simple element and moves past its end
                    // tag. It fails on a child that holds nested elements.
                    if (Reader.LocalName == "protocolVersion" && Reader.NamespaceURI == "" && !paramsRead[5]) {
                        paramsRead[5] = true;
                        string s = Reader.ReadElementString();
                        o.ProtocolVersion = s;
                    }
                    else if (Reader.LocalName == "name" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        paramsRead[0] = true;
                        string s = Reader.ReadElementString();
                        o.Name = s;
                    }
                    else if (Reader.LocalName == "Networks" && Reader.NamespaceURI == "" && !paramsRead[8]) {
                        paramsRead[8] = true;
                        // The Networks child is not parsed here: ReadSerializable hands it to a
                        // fresh NetConfigDictionary, whose own IXmlSerializable reading decides
                        // how the entries are read.
                        o.Networks = (global::MelroLor.NetConfigDictionary)ReadSerializable((System.Xml.Serialization.IXmlSerializable)new global::MelroLor.NetConfigDictionary());
                    }
                    else if (Reader.LocalName == "touchTimeout" && Reader.NamespaceURI == "" && !paramsRead[1]) {
                        paramsRead[1] = true;
                        string s = Reader.ReadElementString();
                        // XmlConvert.ToSingle uses the XML number format rather than the current
                        // culture, so "0.75" parses the same everywhere. A comma decimal such as
                        // "0,75" throws.
                        o.TouchTimeout = System.Xml.XmlConvert.ToSingle(s);
                    }
                    else if (Reader.LocalName == "facebookAppId" && Reader.NamespaceURI == "" && !paramsRead[6]) {
                        paramsRead[6] = true;
                        string s = Reader.ReadElementString();
                        o.FacebookAppId = s;
                    }
                    else if (Reader.LocalName == "flurryAppKeyAndroid" && Reader.NamespaceURI == "" && !paramsRead[7]) {
                        paramsRead[7] = true;
                        string s = Reader.ReadElementString();
                        o.FlurryAppKeyAndroid = s;
                    }
                    else if (Reader.LocalName == "flurryAppKey" && Reader.NamespaceURI == "" && !paramsRead[4]) {
                        paramsRead[4] = true;
                        string s = Reader.ReadElementString();
                        o.FlurryAppKey = s;
                    }
                    else if (Reader.LocalName == "commitId" && Reader.NamespaceURI == "" && !paramsRead[3]) {
                        paramsRead[3] = true;
                        string s = Reader.ReadElementString();
                        o.CommitId = s;
                    }
                    else if (Reader.LocalName == "cameraFollowTimeout" && Reader.NamespaceURI == "" && !paramsRead[2]) {
                        paramsRead[2] = true;
                        string s = Reader.ReadElementString();
                        // Parsed as a whole 64-bit number: "3000" works, but "2.5" or an empty
                        // element throws a FormatException, and a value beyond the Int64 range
                        // throws an OverflowException.
                        o.CameraFollowTimeout = global::System.Int64.Parse(s, global::System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else {
                        // An unexpected element name, or a duplicate of an already-read member,
                        // goes to the base class's unknown-node handling, which raises the
                        // serializer's unknown-element event and moves past the element.
                        UnknownNode((object)o);
                    }
                }
                else {
                    // Text or CDATA sitting directly inside the element is not part of the config
                    // and is passed on the same way.
                    UnknownNode((object)o);
                }
                // Re-skips whitespace after each child so the loop condition sees the next real
                // node.
                Reader.MoveToContent();
            }
            // Consumes </ApplicationConfig>, leaving the cursor on whatever follows.
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Reads a standalone Networks element into a NetConfigDictionary. isNullable and checkType
        /// are not consulted here: there is no nil or xsi:type check.
        /// </summary>
        public MelroLor.NetConfigDictionary ReadObject_Networks(bool isNullable, bool checkType) {
            object o = null;
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                // The dictionary fills itself through ReadSerializable, as in ApplicationConfig,
                // so both paths parse Networks the same way.
                if (Reader.LocalName == "Networks" && Reader.NamespaceURI == "") {
                    o = (global::MelroLor.NetConfigDictionary)ReadSerializable((System.Xml.Serialization.IXmlSerializable)new global::MelroLor.NetConfigDictionary());
                }
                else
                    throw CreateUnknownNodeException();
            }
            else
                UnknownNode(null);
            // A misnamed element throws. A non-element node is passed to unknown-node handling,
            // and o stays null, so null is returned.
            return (global::MelroLor.NetConfigDictionary)o;
        }

        /// <summary>
        /// Builds a ClientNetConfig entirely from attributes such as &lt;Network ip="..."
        /// port="..." /&gt;, checked against the xsi:type name "Network" rather than the class
        /// name. Child content is never mapped to a field.
        /// </summary>
        public MelroLor.ClientNetConfig ReadObject_Network(bool isNullable, bool checkType) {
            global::MelroLor.ClientNetConfig o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "Network" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            o = new global::MelroLor.ClientNetConfig();
            Reader.MoveToElement();
            // Attributes may appear in any order. A repeated attribute cannot occur in well-formed
            // XML, so no read-once flags are needed here.
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == "ip" && Reader.NamespaceURI == "") {
                    o.Ip = Reader.Value;
                }
                else if (Reader.LocalName == "port" && Reader.NamespaceURI == "") {
                    // port and bindPort must be plain integers in the Int32 range. "8080" works,
                    // while "80.0" or "" throws a FormatException and stops the read.
                    o.Port = global::System.Int32.Parse(Reader.Value, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (Reader.LocalName == "bindPort" && Reader.NamespaceURI == "") {
                    o.BindPort = global::System.Int32.Parse(Reader.Value, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (Reader.LocalName == "appId" && Reader.NamespaceURI == "") {
                    o.AppId = Reader.Value;
                }
                else {
                // Attributes that match no field are checked last: namespace declarations are
                // ignored, and everything else is reported as unknown.
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            // The usual form is a self-closing element, which returns here after the attributes
            // have been read.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // If the element has a body, every child node is reported as unknown and skipped. This
            // lets a body be present without failing the read.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    UnknownNode((object)o);
                }
                else {
                    UnknownNode((object)o);
                }
                Reader.MoveToContent();
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Reads a RemindersConfig whose only mapped content is one Reminders child element.
        /// </summary>
        public MelroLor.RemindersConfig ReadObject_RemindersConfig(bool isNullable, bool checkType) {
            global::MelroLor.RemindersConfig o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "RemindersConfig" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            o = new global::MelroLor.RemindersConfig();
            Reader.MoveToElement();
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // A single flag, so only the first <Reminders> child is read. Any later one is passed
            // to UnknownNode and leaves the first dictionary in place.
            bool[] paramsRead = new bool[1];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == "Reminders" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        paramsRead[0] = true;
                        // The RemindersDictionary parses its own content through IXmlSerializable.
                        // This reader only routes the element to it.
                        o.Reminders = (global::MelroLor.RemindersDictionary)ReadSerializable((System.Xml.Serialization.IXmlSerializable)new global::MelroLor.RemindersDictionary());
                    }
                    else {
                        UnknownNode((object)o);
                    }
                }
                else {
                    UnknownNode((object)o);
                }
                Reader.MoveToContent();
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Reads a standalone Reminders element. Like ReadObject_Networks, it ignores both flags,
        /// throws on a wrong element name, and returns null when the cursor is not on an element.
        /// </summary>
        public MelroLor.RemindersDictionary ReadObject_Reminders(bool isNullable, bool checkType) {
            object o = null;
            Reader.MoveToContent();
            if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                if (Reader.LocalName == "Reminders" && Reader.NamespaceURI == "") {
                    o = (global::MelroLor.RemindersDictionary)ReadSerializable((System.Xml.Serialization.IXmlSerializable)new global::MelroLor.RemindersDictionary());
                }
                else
                    throw CreateUnknownNodeException();
            }
            else
                UnknownNode(null);
            return (global::MelroLor.RemindersDictionary)o;
        }

        /// <summary>
        /// Builds a ReminderInfo from three attributes. Any child elements are reported as unknown.
        /// </summary>
        public MelroLor.ReminderInfo ReadObject_ReminderInfo(bool isNullable, bool checkType) {
            global::MelroLor.ReminderInfo o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "ReminderInfo" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            o = new global::MelroLor.ReminderInfo();
            Reader.MoveToElement();
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == "cooldownHours" && Reader.NamespaceURI == "") {
                    // cooldownHours and maxLevel are parsed as Byte, so they must be whole numbers
                    // from 0 to 255. For example, "24" works, "300" throws an OverflowException
                    // and "-1" throws too.
                    o.cooldownHours = global::System.Byte.Parse(Reader.Value, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (Reader.LocalName == "maxLevel" && Reader.NamespaceURI == "") {
                    o.maxLevel = global::System.Byte.Parse(Reader.Value, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (Reader.LocalName == "message" && Reader.NamespaceURI == "") {
                    // message is taken as the raw attribute value, after the XML parser has
                    // expanded entities such as &amp;.
                    o.message = Reader.Value;
                }
                else {
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // Content inside <ReminderInfo>...</ReminderInfo> is skipped child by child through
            // unknown-node handling; only the attributes carry data.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    UnknownNode((object)o);
                }
                else {
                    UnknownNode((object)o);
                }
                Reader.MoveToContent();
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Enum readers expect the value as element text, for example
        /// &lt;ETargetType&gt;Home&lt;/ETargetType&gt;. isNullable and checkType are not used.
        /// </summary>
        public MelroLor.ETargetType ReadObject_ETargetType(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.ETargetType enumResult = GetEnumValue_ETargetType((string)Reader.ReadString());
            // The end tag is consumed unless the reader has run out of input, in which case
            // NodeType is None and there is nothing left to consume.
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// Maps the exact, case-sensitive text to a member. "home" or " Home" with a space falls to
        /// default and throws an unknown-constant exception naming the value and the enum type.
        /// </summary>
        private MelroLor.ETargetType GetEnumValue_ETargetType(string xmlName) {
            switch (xmlName) {
                case "Home": return global::MelroLor.ETargetType.Home;
                case "Player": return global::MelroLor.ETargetType.Player;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.ETargetType));
            }
        }

        /// <summary>
        /// Reads an EMonsterSkillTarget the same way: start tag, text, then end tag when one
        /// remains.
        /// </summary>
        public MelroLor.EMonsterSkillTarget ReadObject_EMonsterSkillTarget(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.EMonsterSkillTarget enumResult = GetEnumValue_EMonsterSkillTarget((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// Accepts only Self, Player and Monster. Any other text throws, which ends the whole
        /// deserialization.
        /// </summary>
        private MelroLor.EMonsterSkillTarget GetEnumValue_EMonsterSkillTarget(string xmlName) {
            switch (xmlName) {
                case "Self": return global::MelroLor.EMonsterSkillTarget.Self;
                case "Player": return global::MelroLor.EMonsterSkillTarget.Player;
                case "Monster": return global::MelroLor.EMonsterSkillTarget.Monster;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.EMonsterSkillTarget));
            }
        }

        /// <summary>
        /// Same text-element pattern for ESkillTargetPriority.
        /// </summary>
        public MelroLor.ESkillTargetPriority ReadObject_ESkillTargetPriority(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.ESkillTargetPriority enumResult = GetEnumValue_ESkillTargetPriority((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// Only Weakest and Nearest are accepted; the match is exact and case-sensitive.
        /// </summary>
        private MelroLor.ESkillTargetPriority GetEnumValue_ESkillTargetPriority(string xmlName) {
            switch (xmlName) {
                case "Weakest": return global::MelroLor.ESkillTargetPriority.Weakest;
                case "Nearest": return global::MelroLor.ESkillTargetPriority.Nearest;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.ESkillTargetPriority));
            }
        }

        /// <summary>
        /// Same text-element pattern for EBehaviorSkillType.
        /// </summary>
        public MelroLor.EBehaviorSkillType ReadObject_EBehaviorSkillType(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.EBehaviorSkillType enumResult = GetEnumValue_EBehaviorSkillType((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// "None" is a real member name here and is matched like any other, so empty text does not
        /// map to it and instead throws.
        /// </summary>
        private MelroLor.EBehaviorSkillType GetEnumValue_EBehaviorSkillType(string xmlName) {
            switch (xmlName) {
                case "None": return global::MelroLor.EBehaviorSkillType.None;
                case "Basic": return global::MelroLor.EBehaviorSkillType.Basic;
                case "Advanced": return global::MelroLor.EBehaviorSkillType.Advanced;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.EBehaviorSkillType));
            }
        }

        /// <summary>
        /// Fills the LevelList of an EffectLevelInfoList with a mix of level entries. The element
        /// name of each child picks which typed reader builds it.
        /// </summary>
        public MelroLor.EffectLevelInfoList ReadObject_EffectLevelInfoList(bool isNullable, bool checkType) {
            global::MelroLor.EffectLevelInfoList o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "EffectLevelInfoList" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            o = new global::MelroLor.EffectLevelInfoList();
            Reader.MoveToElement();
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            // Even a self-closing element leaves the list non-null, so callers can iterate
            // LevelList without a null check.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                if ((object)((global::MelroLor.EffectLevelInfoList)o).LevelList == null) ((global::MelroLor.EffectLevelInfoList)o).LevelList = new System.Collections.Generic.List<global::MelroLor.EffectBaseLevelInfo>();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            bool[] paramsRead = new bool[1];
            // A list created by the constructor is reused and appended to; a new one is made only
            // if none exists.
            System.Collections.Generic.List<global::MelroLor.EffectBaseLevelInfo> levelList = ((global::MelroLor.EffectLevelInfoList)o).LevelList;
            if ((object)levelList == null) {
                levelList = new System.Collections.Generic.List<global::MelroLor.EffectBaseLevelInfo>();
                ((global::MelroLor.EffectLevelInfoList)o).LevelList = levelList;
            }
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // paramsRead[0] is never set in this loop, so the test always passes and
                    // repeated children are all added in document order. For example, three
                    // children give a list of three entries, whatever their mix of names.
                    if (Reader.LocalName == "SpeedEffectLevel" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        // The child readers are called with isNullable false and checkType true,
                        // so a nil marker is not recognised, but an xsi:type that differs from the
                        // child's own type name throws.
                        levelList.Add((global::MelroLor.EffectBaseLevelInfo)ReadObject_SpeedEffectLevel(false, true));
                    }
                    else if (Reader.LocalName == "EffectLevel" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        levelList.Add(ReadObject_EffectLevel(false, true));
                    }
                    else if (Reader.LocalName == "DoTEffectLevel" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        levelList.Add((global::MelroLor.EffectBaseLevelInfo)ReadObject_DoTEffectLevel(false, true));
                    }
                    else {
                        // Child elements with any other name are reported and skipped. They add
                        // nothing to the list.
                        UnknownNode((object)o);
                    }
                }
                else {
                    UnknownNode((object)o);
                }
                Reader.MoveToContent();
            }
            if ((object)((global::MelroLor.EffectLevelInfoList)o).LevelList == null) ((global::MelroLor.EffectLevelInfoList)o).LevelList = new System.Collections.Generic.List<global::MelroLor.EffectBaseLevelInfo>();
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Same text-element pattern for EObjectKind.
        /// </summary>
        public MelroLor.EObjectKind ReadObject_EObjectKind(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.EObjectKind enumResult = GetEnumValue_EObjectKind((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// The text must match a member name exactly; Unknown is an ordinary named value here, not
        /// a fallback for unrecognised text.
        /// </summary>
        private MelroLor.EObjectKind GetEnumValue_EObjectKind(string xmlName) {
            switch (xmlName) {
                case "Unknown": return global::MelroLor.EObjectKind.Unknown;
                case "Root": return global::MelroLor.EObjectKind.Root;
                case "Room": return global::MelroLor.EObjectKind.Room;
                case "Corridor": return global::MelroLor.EObjectKind.Corridor;
                case "Obstacle": return global::MelroLor.EObjectKind.Obstacle;
                case "Monster": return global::MelroLor.EObjectKind.Monster;
                case "Door": return global::MelroLor.EObjectKind.Door;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.EObjectKind));
            }
        }

        /// <summary>
        /// Same text-element pattern for EDungeonObjectType.
        /// </summary>
        public MelroLor.EDungeonObjectType ReadObject_EDungeonObjectType(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.EDungeonObjectType enumResult = GetEnumValue_EDungeonObjectType((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// Each XML name maps to the member with the same spelling. Names outside this list throw
        /// instead of becoming Unknown.
        /// </summary>
        private MelroLor.EDungeonObjectType GetEnumValue_EDungeonObjectType(string xmlName) {
            switch (xmlName) {
                case "Unknown": return global::MelroLor.EDungeonObjectType.Unknown;
                case "Castle": return global::MelroLor.EDungeonObjectType.Castle;
                case "PaintGenerator": return global::MelroLor.EDungeonObjectType.PaintGenerator;
                case "PaperGenerator": return global::MelroLor.EDungeonObjectType.PaperGenerator;
                case "PaintStorage": return global::MelroLor.EDungeonObjectType.PaintStorage;
                case "PaperStorage": return global::MelroLor.EDungeonObjectType.PaperStorage;
                case "Entrance": return global::MelroLor.EDungeonObjectType.Entrance;
                case "MonsterFactory": return global::MelroLor.EDungeonObjectType.MonsterFactory;
                case "SkillFactory": return global::MelroLor.EDungeonObjectType.SkillFactory;
                case "Laboratory": return global::MelroLor.EDungeonObjectType.Laboratory;
                case "GuardRoom1": return global::MelroLor.EDungeonObjectType.GuardRoom1;
                case "GuardRoom2": return global::MelroLor.EDungeonObjectType.GuardRoom2;
                case "GuardRoom3": return global::MelroLor.EDungeonObjectType.GuardRoom3;
                case "GuardRoom4": return global::MelroLor.EDungeonObjectType.GuardRoom4;
                case "GuardRoom5": return global::MelroLor.EDungeonObjectType.GuardRoom5;
                case "GuardRoom6": return global::MelroLor.EDungeonObjectType.GuardRoom6;
                case "AppleTree": return global::MelroLor.EDungeonObjectType.AppleTree;
                case "Lake": return global::MelroLor.EDungeonObjectType.Lake;
                case "Ruins": return global::MelroLor.EDungeonObjectType.Ruins;
                case "Swamp": return global::MelroLor.EDungeonObjectType.Swamp;
                case "Waterfall": return global::MelroLor.EDungeonObjectType.Waterfall;
                case "Cobra": return global::MelroLor.EDungeonObjectType.Cobra;
                case "Crab": return global::MelroLor.EDungeonObjectType.Crab;
                case "Kobold": return global::MelroLor.EDungeonObjectType.Kobold;
                case "Reserved": return global::MelroLor.EDungeonObjectType.Reserved;
                case "Orc": return global::MelroLor.EDungeonObjectType.Orc;
                case "Shaman": return global::MelroLor.EDungeonObjectType.Shaman;
                case "SkeletonWarrior": return global::MelroLor.EDungeonObjectType.SkeletonWarrior;
                case "Spider": return global::MelroLor.EDungeonObjectType.Spider;
                case "Succubus": return global::MelroLor.EDungeonObjectType.Succubus;
                case "Imp": return global::MelroLor.EDungeonObjectType.Imp;
                case "HumanHeroMonster": return global::MelroLor.EDungeonObjectType.HumanHeroMonster;
                case "TutorialSkeletonWarrior": return global::MelroLor.EDungeonObjectType.TutorialSkeletonWarrior;
                case "TutorialHumanHeroMonster": return global::MelroLor.EDungeonObjectType.TutorialHumanHeroMonster;
                case "Warrior": return global::MelroLor.EDungeonObjectType.Warrior;
                case "Door": return global::MelroLor.EDungeonObjectType.Door;
                case "Root": return global::MelroLor.EDungeonObjectType.Root;
                case "Corridor": return global::MelroLor.EDungeonObjectType.Corridor;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.EDungeonObjectType));
            }
        }

        /// <summary>
        /// Reads an EShape from element text that may name several members at once.
        /// </summary>
        public MelroLor.GridObjectState.EShape ReadObject_EShape(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.GridObjectState.EShape enumResult = GetEnumValue_EShape((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }

        /// <summary>
        /// Treats the text as a space-separated flag list and combines the members with bitwise OR.
        /// For example, "Room Door" gives Room | Door, and "Room  Room" gives Room, because OR-ing
        /// the same flag twice has no effect.
        /// </summary>
        private MelroLor.GridObjectState.EShape GetEnumValue_EShape(string xmlName) {
            xmlName = xmlName.Trim();
            // Blank or all-whitespace text means no flags and returns None without calling the
            // switch.
            if (xmlName.Length == 0) return global::MelroLor.GridObjectState.EShape.None;
            global::MelroLor.GridObjectState.EShape enumValue = global::MelroLor.GridObjectState.EShape.None;
            // Split with a null separator breaks on any whitespace character, including tabs and
            // newlines.
            string[] values = xmlName.Split((char[])null);
            for (int w__ = 0; w__ < values.Length; w__++) {
                string value = values[w__];
                // Consecutive separators leave empty entries, which are skipped so they do not
                // reach the switch and throw.
                if (value == string.Empty) continue;
                // Starts from None and ORs in each token. If any token is unknown, the switch
                // throws and the partly combined value is discarded.
                enumValue |= GetEnumValue_EShape_Switch(value);
            }
            return enumValue;
        }

        /// <summary>
        /// Matches one token exactly. "All" is returned as its own member value, whatever bits that
        /// member holds.
        /// </summary>
        private MelroLor.GridObjectState.EShape GetEnumValue_EShape_Switch(string xmlName) {
            switch (xmlName) {
                case "None": return global::MelroLor.GridObjectState.EShape.None;
                case "Room": return global::MelroLor.GridObjectState.EShape.Room;
                case "Door": return global::MelroLor.GridObjectState.EShape.Door;
                case "Obstacle": return global::MelroLor.GridObjectState.EShape.Obstacle;
                case "Monster": return global::MelroLor.GridObjectState.EShape.Monster;
                case "Trap": return global::MelroLor.GridObjectState.EShape.Trap;
                case "Corridor": return global::MelroLor.GridObjectState.EShape.Corridor;
                case "RoomMonsterCell": return global::MelroLor.GridObjectState.EShape.RoomMonsterCell;
                case "RoomInnerSpace": return global::MelroLor.GridObjectState.EShape.RoomInnerSpace;
                case "LootableRoomShape": return global::MelroLor.GridObjectState.EShape.LootableRoomShape;
                case "LootableRoomEntrance": return global::MelroLor.GridObjectState.EShape.LootableRoomEntrance;
                case "All": return global::MelroLor.GridObjectState.EShape.All;
                default: throw CreateUnknownConstantException(xmlName, typeof(global::MelroLor.GridObjectState.EShape));
            }
        }

        /// <summary>
        /// Reads a LastingProcess whose only mapped child is ItemDuration. Other children are
        /// reported as unknown.
        /// </summary>
        public MelroLor.LastingProcess ReadObject_LastingProcess(bool isNullable, bool checkType) {
            global::MelroLor.LastingProcess o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "LastingProcess" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            o = new global::MelroLor.LastingProcess();
            Reader.MoveToElement();
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                }
                else
                UnknownNode((object)o);
            }
            Reader.MoveToElement();
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            bool[] paramsRead = new bool[1];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == "ItemDuration" && Reader.NamespaceURI == "" && !paramsRead[0]) {
                        paramsRead[0] = true;
                        string s = Reader.ReadElementString();
                        // UInt32.Parse accepts only non-negative whole numbers up to 4294967295:
                        // "-5" or "1.5" throws.
                        o.ItemDuration = global::System.UInt32.Parse(s, global::System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else {
                        UnknownNode((object)o);
                    }
                }
                else {
                    UnknownNode((object)o);
                }
                Reader.MoveToContent();
            }
            ReadEndElement();
            return o;
        }

        /// <summary>
        /// Handles nil and the xsi:type check for LimitedValueOfInt32 elements; the type name must
        /// be "LimitedValueOfInt32" in the empty namespace.
        /// </summary>
        public MelroLor.LimitedValue<int> ReadObject_LimitedValueOfInt32(bool isNullable, bool checkType) {
            global::MelroLor.LimitedValue<int> o = null;
            if (isNullable && ReadNull())
                return null;
            if (checkType) {
                System.Xml.XmlQualifiedName t = GetXsiType();
                if (t != null) {
                    if (t.Name != "LimitedValueOfInt32" || t.Namespace != "") 
                        throw CreateUnknownTypeException(t);
                }
            }
            return o;
        }

        /// <summary>
        /// Reads an ESkillType using the same text-element pattern as the other enum readers,
        /// mapping the text through GetEnumValue_ESkillType.
        /// </summary>
        public MelroLor.ESkillType ReadObject_ESkillType(bool isNullable, bool checkType) {
			Reader.ReadStartElement();
			global::MelroLor.ESkillType enumResult = GetEnumValue_ESkillType((string)Reader.ReadString());
            if (Reader.NodeType != System.Xml.XmlNodeType.None)
                Reader.ReadEndElement();
			return enumResult;
        }
    }
}
