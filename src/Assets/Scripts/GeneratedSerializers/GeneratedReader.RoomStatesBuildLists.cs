/*
 * Turns XML elements into obstacle, room, monster and build-list objects, with one reader method
 * per element type, all sharing the base reader's Reader cursor. Each method can return null for
 * an xsi:nil element. It then checks or dispatches on xsi:type, creates the instance, copies the
 * known attributes and walks the child elements up to the closing tag. Readers for base types hand
 * the element to a subtype's reader when xsi:type names that subtype, so the returned object can
 * be more derived than the declared return type. Each method starts with Reader on its start
 * element and leaves it just past the matching end tag, so calls can be chained by the caller.
 * Nested shapes, limited values and enum text are handled by the class's ReadObject_shape,
 * ReadObject_LimitedValueOfInt32 and GetEnumValue_ helpers.
 */
namespace Mono.GeneratedSerializers.Literal {
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Globalization;

    public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {
        /// <summary>
        /// Reads one Obstacle element into a new ObstacleState. With isNullable set, an xsi:nil
        /// element yields null. With checkType set, an xsi:type naming anything other than Obstacle
        /// in the empty namespace throws instead of being ignored.
        /// </summary>
        public global::MelroLor.ObstacleState ReadObject_Obstacle(bool isNullable, bool checkType) {
            global::MelroLor.ObstacleState o = null;
            // ReadNull is consulted only when isNullable is true. With it false, an element marked
            // xsi:nil is not turned into null here.
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                // A missing xsi:type gives null and the element is read as an Obstacle. Only a
                // present type with a different name or namespace fails.
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name != @"Obstacle" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // Passing true lets CreateInstance use a non-public parameterless constructor, so the
            // state type does not need a public one.
            o = (global::MelroLor.ObstacleState)System.Activator.CreateInstance(typeof(global::MelroLor.ObstacleState), true)
            ; 
            // Attributes are scanned from the element itself. Each one is matched on local name
            // plus an empty namespace, so a kind attribute in some other namespace does not set
            // ObjectKind.
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     // The kind text goes through GetEnumValue_EObjectKind and is cast to the
                     // enum. Because every match continues the loop, the order of attributes in
                     // the XML does not matter.
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                // Namespace declarations are passed over without a report. Any other unmatched
                // attribute goes to UnknownNode, and the related property keeps its constructor
                // value.
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            // Brings the reader back from the last attribute to the element node, because
            // IsEmptyElement below only describes the element itself.
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // A self-closing <Obstacle/> has no children and no end tag, so Skip consumes it and
            // the object carries only what its attributes set.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            // ReadStartElement consumes the start tag. MoveToContent then passes whitespace,
            // comments and processing instructions, so the loop test sees the first child or the
            // end tag.
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // Holds one flag per known child: slot 0 for ShapeOfObject and slot 2 for ObjectLevel.
            // Once a flag is set, a repeated element of that name no longer matches and falls to
            // UnknownNode, so the first occurrence wins.
            bool[] __fixups = new bool[3];
            // Runs until the parent's end tag. Every branch either reads its node or passes it to
            // UnknownNode, which is what moves the reader forward on each pass.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         // The nested reader gets isNullable false, so xsi:nil is not honoured for
                         // the shape, and checkType true, so the shape's own xsi:type rule
                         // applies.
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         // ReadElementString returns the element's text content and moves past its
                         // end tag.
                         string levelText = Reader.ReadElementString(); 
                        // The text must fit an unsigned byte in invariant format. "7" gives 7 and
                        // " +12 " gives 12, since surrounding whitespace and a leading sign are
                        // allowed. "256" or "-1" throws OverflowException and "x" throws
                        // FormatException, which ends the whole read.
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
                    }
                else {
                         UnknownNode((object)o); 
                         }
                }
                else {
                     // Text, CDATA or other non-element content between children also goes to
                     // UnknownNode rather than being kept.
                     UnknownNode((object)o); 
                    }
                // Skips ignorable nodes again after each child, so the loop condition once more
                // sees either an element or the parent's end tag.
                Reader.MoveToContent(); 
            }
            // Consumes the closing tag, leaving the reader on whatever follows for the caller to
            // handle.
            ReadEndElement(); 
            return o; 
        }
        
        /// <summary>
        /// Reads a Collectable element into a RoomCollectableState: the same attributes and shape
        /// and level children as an obstacle, plus an OutputContainer child. With checkType set, an
        /// xsi:type of Factory or Generator hands the element to that reader, and its more derived
        /// result is returned.
        /// </summary>
        public global::MelroLor.RoomCollectableState ReadObject_Collectable(bool isNullable, bool checkType) {
            global::MelroLor.RoomCollectableState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // The same flags are forwarded. The target repeats the nil and type checks on
                    // the same element and accepts it, because the type name now matches its own.
                    if (t.Name == @"Factory" && t.Namespace == @"") { return ReadObject_Factory(isNullable, checkType); }
                    if (t.Name == @"Generator" && t.Namespace == @"") { return ReadObject_Generator(isNullable, checkType); }
                    // A present type that is neither a known subtype nor Collectable throws, so an
                    // unrelated type such as Monster cannot be read through this method.
                    if (t.Name != @"Collectable" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // Only reached for a plain Collectable or an element without xsi:type. Subtype
            // elements have already returned above.
            o = (global::MelroLor.RoomCollectableState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomCollectableState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // As with obstacles, an empty element ends here with OutputContainer left at whatever
            // the constructor set.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // Four slots here: slot 3 guards OutputContainer, in addition to the shape and level
            // slots used by every reader with children.
            bool[] __fixups = new bool[4];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        // Same byte rule as elsewhere: a level of 255 is accepted, and 256 aborts
                        // the read with an overflow.
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
                    }
                    else if (Reader.LocalName == @"OutputContainer" && Reader.NamespaceURI == @"" && !__fixups[3]) {
                        __fixups[3] = true; 
                         // OutputContainer is read by ReadObject_LimitedValueOfInt32 with nil
                         // handling off and type checking on.
                         o.OutputContainer = ReadObject_LimitedValueOfInt32(false, true); 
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
            // Consumes </Collectable>, or the closing tag of whatever element name the caller
            // matched, since the name is not checked here.
            ReadEndElement(); 
            return o; 
        }
        
        /// <summary>
        /// Reads a Factory element into a RoomFactoryState, with the same attribute and child
        /// handling as the Collectable reader. An xsi:type of Generator goes to the Generator
        /// reader; any name other than Factory throws.
        /// </summary>
        public global::MelroLor.RoomFactoryState ReadObject_Factory(bool isNullable, bool checkType) {
            global::MelroLor.RoomFactoryState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // For example, a Collectable element with xsi:type Generator reaches the
                    // Generator reader directly from the Collectable reader, without passing
                    // through this one.
                    if (t.Name == @"Generator" && t.Namespace == @"") { return ReadObject_Generator(isNullable, checkType); }
                    if (t.Name != @"Factory" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // A Factory without a subtype is built here. Its three attributes are copied in the
            // loop that follows.
            o = (global::MelroLor.RoomFactoryState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomFactoryState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // Self-closing Factory elements return after Skip with no shape, level or container
            // read.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // A second OutputContainer child fails the slot 3 test and goes to UnknownNode, so it
            // never replaces the first container.
            bool[] __fixups = new bool[4];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
                    }
                    else if (Reader.LocalName == @"OutputContainer" && Reader.NamespaceURI == @"" && !__fixups[3]) {
                        __fixups[3] = true; 
                         // The container object is whatever ReadObject_LimitedValueOfInt32 returns
                         // for this child element.
                         o.OutputContainer = ReadObject_LimitedValueOfInt32(false, true); 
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
            // The end tag is consumed only after every child has been read or reported.
            ReadEndElement(); 
            return o; 
        }
        
        /// <summary>
        /// Reads a Generator element into a RoomGeneratorState. No subtype dispatch happens here,
        /// so with checkType set, xsi:type may only name Generator itself.
        /// </summary>
        public global::MelroLor.RoomGeneratorState ReadObject_Generator(bool isNullable, bool checkType) {
            global::MelroLor.RoomGeneratorState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // Both the name and the empty namespace must match. A Generator type in any
                    // other namespace throws.
                    if (t.Name != @"Generator" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // Built the same way as its base types, through a possibly non-public constructor.
            o = (global::MelroLor.RoomGeneratorState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomGeneratorState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // An empty Generator element returns with only its attribute values set.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // The same four slots as Collectable and Factory, because Generator also accepts an
            // OutputContainer child.
            bool[] __fixups = new bool[4];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
                    }
                    else if (Reader.LocalName == @"OutputContainer" && Reader.NamespaceURI == @"" && !__fixups[3]) {
                        __fixups[3] = true; 
                         // Only the first OutputContainer is kept, like the other two container
                         // readers.
                         o.OutputContainer = ReadObject_LimitedValueOfInt32(false, true); 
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
            // Returns the fully read object after its end tag has been consumed.
            return o; 
        }
        
        /// <summary>
        /// Reads a SkillFactory element into a RoomSkillFactoryState. It accepts no
        /// OutputContainer, so that child goes to UnknownNode here.
        /// </summary>
        public global::MelroLor.RoomSkillFactoryState ReadObject_SkillFactory(bool isNullable, bool checkType) {
            global::MelroLor.RoomSkillFactoryState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // No subtype is recognised, so checkType accepts only SkillFactory in the
                    // empty namespace.
                    if (t.Name != @"SkillFactory" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // The Storage and Room readers also reach this method when xsi:type names
            // SkillFactory.
            o = (global::MelroLor.RoomSkillFactoryState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomSkillFactoryState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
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
            
            // Three slots, as for obstacles: shape in slot 0 and level in slot 2.
            bool[] __fixups = new bool[3];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        // An ObjectLevel of "03" parses to 3, since leading zeros are accepted.
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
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
            // The reader now sits after </SkillFactory>, ready for the caller's next sibling.
            return o; 
        }
        
        /// <summary>
        /// Reads a Room element. With checkType set, xsi:type may select any of six subtype
        /// readers; only a missing type or Room itself is read as a plain RoomState.
        /// </summary>
        public global::MelroLor.RoomState ReadObject_Room(bool isNullable, bool checkType) {
            global::MelroLor.RoomState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // Each subtype is tested by its own exact name, and each name maps to exactly
                    // one reader. Generator is therefore reached directly rather than by way of
                    // Collectable and Factory, and the order of these tests does not change which
                    // reader runs.
                    if (t.Name == @"Laboratory" && t.Namespace == @"") { return ReadObject_Laboratory(isNullable, checkType); }
                    if (t.Name == @"Collectable" && t.Namespace == @"") { return ReadObject_Collectable(isNullable, checkType); }
                    if (t.Name == @"Factory" && t.Namespace == @"") { return ReadObject_Factory(isNullable, checkType); }
                    if (t.Name == @"Generator" && t.Namespace == @"") { return ReadObject_Generator(isNullable, checkType); }
                    if (t.Name == @"Storage" && t.Namespace == @"") { return ReadObject_Storage(isNullable, checkType); }
                    if (t.Name == @"SkillFactory" && t.Namespace == @"") { return ReadObject_SkillFactory(isNullable, checkType); }
                    // A type outside this list, such as Obstacle or Monster, throws, even though
                    // those elements share the same attributes.
                    if (t.Name != @"Room" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // Only a plain room is created here; it gets the shared attributes and the shape and
            // level children.
            o = (global::MelroLor.RoomState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // A self-closing Room returns with just kind, prefab and type applied.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // No OutputContainer slot exists here, so a plain Room treats that child as unknown.
            bool[] __fixups = new bool[3];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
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
            // Returns a RoomState, or a subtype instance through one of the early returns above.
            return o; 
        }
        
        /// <summary>
        /// Reads a Storage element into a RoomStorageState. An xsi:type of SkillFactory is handed
        /// to the SkillFactory reader, and any other name than Storage throws.
        /// </summary>
        public global::MelroLor.RoomStorageState ReadObject_Storage(bool isNullable, bool checkType) {
            global::MelroLor.RoomStorageState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    // So a Room element with xsi:type SkillFactory and a Storage element with the
                    // same type both end in the SkillFactory reader.
                    if (t.Name == @"SkillFactory" && t.Namespace == @"") { return ReadObject_SkillFactory(isNullable, checkType); }
                    if (t.Name != @"Storage" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            // A Storage has no extra children beyond shape and level, as shown by its three slots
            // below.
            o = (global::MelroLor.RoomStorageState)System.Activator.CreateInstance(typeof(global::MelroLor.RoomStorageState), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // Empty Storage elements end here after Skip.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            bool[] __fixups = new bool[3];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        // The level parse throws on anything outside 0 to 255, ending the read of
                        // the whole document.
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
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
        /// Reads a Monster element into a BasicMonsterState with the same kind, prefab and type
        /// attributes and the same shape and level children as rooms and obstacles. It accepts no
        /// subtype.
        /// </summary>
        public global::MelroLor.BasicMonsterState ReadObject_Monster(bool isNullable, bool checkType) {
            global::MelroLor.BasicMonsterState o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name != @"Monster" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            o = (global::MelroLor.BasicMonsterState)System.Activator.CreateInstance(typeof(global::MelroLor.BasicMonsterState), true)
            ; 
            Reader.MoveToElement(); 
            // Attributes are matched in whatever order they appear, and unknown ones are reported
            // without stopping the read.
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"kind" && Reader.NamespaceURI == @"") {
                     o.ObjectKind = (global::MelroLor.EObjectKind)GetEnumValue_EObjectKind(Reader.Value); 
                    continue; 
                }
                if (Reader.LocalName == @"prefab" && Reader.NamespaceURI == @"") {
                     o.PrefabId = Reader.Value; 
                    continue; 
                }
                if (Reader.LocalName == @"type" && Reader.NamespaceURI == @"") {
                     o.ObjectType = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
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
            
            bool[] __fixups = new bool[3];
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (Reader.LocalName == @"ShapeOfObject" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                        __fixups[0] = true; 
                         // Children may come in any order: ObjectLevel before ShapeOfObject is
                         // read the same way.
                         o.ShapeOfObject = ReadObject_shape(false, true); 
                    }
                    else if (Reader.LocalName == @"ObjectLevel" && Reader.NamespaceURI == @"" && !__fixups[2]) {
                        __fixups[2] = true; 
                         string levelText = Reader.ReadElementString(); 
                        o.ObjectLevel = System.Byte.Parse(levelText, System.Globalization.CultureInfo.InvariantCulture); 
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
            // Returns the monster after its end tag has been consumed.
            return o; 
        }
        
        /// <summary>
        /// Reads an Object element into an ObjectToBuild, which has no attributes or children of
        /// its own. With checkType set, xsi:type DungeonObject or Skill sends the element to the
        /// matching reader.
        /// </summary>
        public global::MelroLor.ObjectToBuild ReadObject_Object(bool isNullable, bool checkType) {
            global::MelroLor.ObjectToBuild o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name == @"DungeonObject" && t.Namespace == @"") { return ReadObject_DungeonObject3(isNullable, checkType); }
                    if (t.Name == @"Skill" && t.Namespace == @"") { return ReadObject_Skill(isNullable, checkType); }
                    if (t.Name != @"Object" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            o = (global::MelroLor.ObjectToBuild)System.Activator.CreateInstance(typeof(global::MelroLor.ObjectToBuild), true)
            ; 
            Reader.MoveToElement(); 
            // Only namespace declarations pass quietly. Every other attribute goes to UnknownNode
            // and sets nothing.
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            if (Reader.IsEmptyElement) { 
                // An empty Object element gives a bare ObjectToBuild.
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // Every child node is unknown for this base type, so the loop only drains the content
            // up to the end tag.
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
        /// Reads a DungeonObject element into a DungeonObjectToBuild. Its only data is the id
        /// attribute, parsed as an EDungeonObjectType.
        /// </summary>
        public global::MelroLor.DungeonObjectToBuild ReadObject_DungeonObject3(bool isNullable, bool checkType) {
            global::MelroLor.DungeonObjectToBuild o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name != @"DungeonObject" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            o = (global::MelroLor.DungeonObjectToBuild)System.Activator.CreateInstance(typeof(global::MelroLor.DungeonObjectToBuild), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"id" && Reader.NamespaceURI == @"") {
                     // The attribute is named id but fills the Type property. What happens with
                     // text that matches no enum member depends on
                     // GetEnumValue_EDungeonObjectType.
                     o.Type = (global::MelroLor.EDungeonObjectType)GetEnumValue_EDungeonObjectType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // The usual form is a self-closing element, which returns here after Skip.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // Any children are reported and passed over, since this type reads none.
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
        /// Reads a Skill element into a SkillToBuild. Its id attribute is parsed as an ESkillType
        /// rather than a dungeon object type, and every child node is unknown.
        /// </summary>
        public global::MelroLor.SkillToBuild ReadObject_Skill(bool isNullable, bool checkType) {
            global::MelroLor.SkillToBuild o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name != @"Skill" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            o = (global::MelroLor.SkillToBuild)System.Activator.CreateInstance(typeof(global::MelroLor.SkillToBuild), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (Reader.LocalName == @"id" && Reader.NamespaceURI == @"") {
                     // Same pattern as DungeonObject, but with the skill enum converter.
                     o.Type = (global::MelroLor.ESkillType)GetEnumValue_ESkillType(Reader.Value); 
                    continue; 
                }
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // A self-closing Skill, the common form for an id-only element, ends here.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                     UnknownNode((object)o); 
                }
                else {
                     UnknownNode((object)o); 
                    }
                // Keeps the drain loop moving past ignorable nodes until </Skill>.
                Reader.MoveToContent(); 
            }
            ReadEndElement(); 
            return o; 
        }
        
        /// <summary>
        /// Reads an item element into a BuildLevelsList whose ObjectsList gathers the Object and
        /// Skill children in document order. ObjectsList is non-null on both return paths, even for
        /// an empty item.
        /// </summary>
        public global::MelroLor.BuildLevelsList ReadObject_item(bool isNullable, bool checkType) {
            global::MelroLor.BuildLevelsList o = null;
            if (isNullable && ReadNull()) return null; 

            if (checkType) 
            { 
                System.Xml.XmlQualifiedName t = GetXsiType(); 
                if (t != null) 
                {
                    if (t.Name != @"item" || t.Namespace != @"") 
                        throw CreateUnknownTypeException(t); 
                }
            }
            o = (global::MelroLor.BuildLevelsList)System.Activator.CreateInstance(typeof(global::MelroLor.BuildLevelsList), true)
            ; 
            Reader.MoveToElement(); 
            while (Reader.MoveToNextAttribute()) {
                if (IsXmlnsAttribute(Reader.Name)) {
                    continue; 
                }
                UnknownNode((object)o); 
            }
            Reader.MoveToElement(); 
            Reader.MoveToElement(); 
            // An empty <item/> still gets an empty list, so callers can iterate ObjectsList
            // without a null check.
            if (Reader.IsEmptyElement) { 
                Reader.Skip(); 
                 if ((object)(o.ObjectsList) == null) o.ObjectsList = new System.Collections.Generic.List<global::MelroLor.ObjectToBuild>();
 
                return o; 
            }
            Reader.ReadStartElement(); 
            Reader.MoveToContent(); 
            
            // Slot 0 is tested for both Object and Skill but is not set in the loop, so any number
            // of those children is accepted.
            bool[] __fixups = new bool[1];
            // A list already set by the constructor is reused and appended to. Otherwise a new one
            // is attached to the object before any child is read.
            System.Collections.Generic.List<global::MelroLor.ObjectToBuild> objectsList = (System.Collections.Generic.List<global::MelroLor.ObjectToBuild>)o.ObjectsList;
            if ((object)(objectsList) == null) {
                objectsList = new System.Collections.Generic.List<global::MelroLor.ObjectToBuild>();
                o.ObjectsList = objectsList;
            }
            // Counts the entries added: for an item holding one Object and one Skill it ends at 2.
            int objectsCount = 0; 
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                     // An element named Object is read as a DungeonObjectToBuild, not through
                     // ReadObject_Object. Because checkType is true, an Object element carrying
                     // xsi:type Skill fails that reader's type check instead of becoming a skill.
                     if (Reader.LocalName == @"Object" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                         if ((object)(objectsList) == null) objectsList = (System.Collections.Generic.List<global::MelroLor.ObjectToBuild>)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.ObjectToBuild>), true);
                        objectsList.Add((global::MelroLor.ObjectToBuild)ReadObject_DungeonObject3(false, true)); 
                        objectsCount++;
                    }
                    else if (Reader.LocalName == @"Skill" && Reader.NamespaceURI == @"" && !__fixups[0]) {
                         if ((object)(objectsList) == null) objectsList = (System.Collections.Generic.List<global::MelroLor.ObjectToBuild>)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.ObjectToBuild>), true);
                        // Skill elements become SkillToBuild entries in the same list, so mixed
                        // children keep their relative order: Object, Skill, Object yields three
                        // entries in that order.
                        objectsList.Add((global::MelroLor.ObjectToBuild)ReadObject_Skill(false, true)); 
                        objectsCount++;
                    }
                else {
                         // Any other child element, including one named Monster or Room, is
                         // reported and not added.
                         UnknownNode((object)o); 
                         }
                }
                else {
                     UnknownNode((object)o); 
                    }
                Reader.MoveToContent(); 
            }
            // Restates the non-null guarantee after the loop, before the end tag is consumed.
            if ((object)(o.ObjectsList) == null) o.ObjectsList = new System.Collections.Generic.List<global::MelroLor.ObjectToBuild>();
 
            ReadEndElement(); 
            return o; 
        }
    }
}
