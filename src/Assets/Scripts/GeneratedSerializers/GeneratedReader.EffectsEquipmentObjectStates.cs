/*
 * Builds game data objects from XML by moving the XmlReader cursor, base.Reader, of the
 * XmlSerializationReader base class. The data covers daily levels, effect definitions and their
 * level variants, modifiers, dungeon and grid object states, shapes and a laboratory state. Most
 * object readers follow one sequence: honour xsi:nil when allowed, check or dispatch on xsi:type,
 * create the instance, copy the known attributes, then loop over child elements until the end tag.
 * Base-type readers hand off to subtype readers when xsi:type names a subtype, and nested values
 * come from calls to sibling readers. The four dictionary readers pass the whole element to the
 * type's own IXmlSerializable implementation. All readers share the one cursor and rely on each
 * call leaving it just past the element it consumed.
 */
namespace Mono.GeneratedSerializers.Literal
{
    public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader
    {
        /// <summary>
        /// Reads a DailyLevel. When checked and present, the xsi:type must be the unqualified name
        /// "Level". Only the PremiumReward attribute is mapped, and every child node is reported as
        /// unknown and passed over.
        /// </summary>
        public MelroLor.DailyLevel ReadObject_Level2(bool isNullable, bool checkType)
        {
            MelroLor.DailyLevel a = null;
            // When the caller allows null and the element carries xsi:nil="true", ReadNull
            // consumes the element and null comes back before any instance is created. With
            // isNullable false, a nil marker is not looked for at all.
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                // GetXsiType yields null when the element has no xsi:type attribute. In that case
                // the declared type is assumed and no check is made.
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    // Any other xsi:type, including "Level" in a non-empty namespace, stops the
                    // read with an exception instead of returning a partial object.
                    if ((((typeName.Name != "Level") || (typeName.Namespace != string.Empty))))
                    {
                        // CreateUnknownTypeException builds an exception that carries the rejected
                        // qualified name. It is thrown here, not returned.
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            // Passing true lets Activator use a non-public parameterless constructor, so the type
            // need not expose a public one. Fields not found in the XML keep whatever that
            // constructor sets.
            a = ((MelroLor.DailyLevel)(System.Activator.CreateInstance(typeof(MelroLor.DailyLevel), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "PremiumReward") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // Parsing uses the invariant culture, so "1500" reads as 1500 under any
                    // machine locale. Text such as "1.5" or "abc" throws FormatException, and a
                    // value beyond the Int32 range throws OverflowException; either aborts the
                    // whole read.
                    a.PremiumReward = System.Int32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                {
                    // Namespace declarations such as xmlns:xsi also appear as attributes. They are
                    // skipped silently instead of being reported as unknown.
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    // Any other attribute goes to the serializer's unknown-node handling and is
                    // not stored on the object.
                    base.UnknownNode(((object)(a)));
                }
            }
            // After the attribute loop the cursor sits on the last attribute. It must return to
            // the element so that IsEmptyElement and ReadStartElement test the element itself.
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            // A self-closing element such as <Level PremiumReward="5"/> has no content or end tag.
            // Skip consumes it and the object built from attributes alone is returned, bypassing
            // the end-tag handling below.
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            // ReadStartElement steps inside the element. MoveToContent then skips whitespace,
            // comments and processing instructions, so the loop only sees elements, text or the
            // closing tag.
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // The loop ends only at this element's end tag. Each pass must consume or skip the
            // current node, otherwise MoveToContent would stay on it and the loop would never
            // advance.
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                // Level maps no child elements, so both branches hand every element and text node
                // to unknown-node handling, which passes over it.
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    base.UnknownNode(((object)(a)));
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            // Consumes the closing tag so the caller's cursor lands on whatever follows this
            // element.
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads an effects dictionary that must sit in an element named exactly "Effects" with no
        /// namespace. Any other element name throws. A non-element node, such as an end tag reached
        /// when no element remains, is reported and yields null.
        /// </summary>
        public MelroLor.EffectsDict ReadObject_EffectsDict(bool isNullable, bool checkType)
        {
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
            {
                if (((base.Reader.LocalName == "Effects") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // ReadSerializable gives the element to the dictionary's
                    // IXmlSerializable.ReadXml, so the layout of the entries is decided by that
                    // type, not here.
                    return ((MelroLor.EffectsDict)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)(((MelroLor.EffectsDict)(System.Activator.CreateInstance(typeof(MelroLor.EffectsDict), true))))))));
                }
                // Here the node is an element but has the wrong name. Throwing instead of skipping
                // means a misnamed dictionary stops the whole deserialization.
                throw base.CreateUnknownNodeException();
            }
            else
            {
                // Reached when MoveToContent stops on something other than an element. The node is
                // reported with no owning object and null is returned.
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Reads an EffectInfo. The TypeName attribute is copied as raw text, and the first
        /// "levels" child element fills LevelInfoList through ReadObject_EffectLevelInfoList.
        /// </summary>
        public MelroLor.EffectInfo ReadObject_EffectInfo(bool isNullable, bool checkType)
        {
            MelroLor.EffectInfo a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "EffectInfo") || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.EffectInfo)(System.Activator.CreateInstance(typeof(MelroLor.EffectInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "TypeName") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // The attribute text is stored exactly as read, with no parsing or trimming.
                    a.TypeName = base.Reader.Value;
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // Records whether "levels" has been taken. A second "levels" child fails this flag
            // test and goes to unknown-node handling, so the first one wins.
            bool levelInfoList = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "levels") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (levelInfoList == false))))
                    {
                        levelInfoList = true;
                        a.LevelInfoList = this.ReadObject_EffectLevelInfoList(false, true);
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Polymorphic entry point for effect levels. An xsi:type of "SpeedEffectLevel" or
        /// "DoTEffectLevel" is routed to that subtype's reader. "EffectLevel" or no xsi:type builds
        /// the base EffectBaseLevelInfo, and any other name throws.
        /// </summary>
        public MelroLor.EffectBaseLevelInfo ReadObject_EffectLevel(bool isNullable, bool checkType)
        {
            MelroLor.EffectBaseLevelInfo a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name == "SpeedEffectLevel") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        // The same flags are passed on, so the subtype reader repeats the xsi:type
                        // check, which passes because the name just matched. For example,
                        // xsi:type="SpeedEffectLevel" with Duration="2" and SpeedMultiplier="0.5"
                        // yields a SpeedEffectLevel holding 2 and 0.5, not the base type.
                        return this.ReadObject_SpeedEffectLevel(isNullable, checkType);
                    }
                    if ((((typeName.Name == "DoTEffectLevel") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_DoTEffectLevel(isNullable, checkType);
                    }
                    if ((((typeName.Name != "EffectLevel") || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            // Reached for xsi:type "EffectLevel", for no xsi:type, or when checkType is false.
            // With checkType false, xsi:type is never inspected, so a subtype element is read as
            // the base type and its extra attributes such as Tick become unknown nodes.
            a = ((MelroLor.EffectBaseLevelInfo)(System.Activator.CreateInstance(typeof(MelroLor.EffectBaseLevelInfo), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "Duration") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // XmlConvert.ToSingle uses XML Schema float syntax regardless of locale. "2.5"
                    // gives 2.5f, "INF" gives positive infinity, and "2,5" throws FormatException.
                    a.Duration = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    base.UnknownNode(((object)(a)));
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a DamageOverTimeEffectLevel, accepting only xsi:type "DoTEffectLevel" or none.
        /// Duration and Tick are read as XML floats and DamagePerTick as an invariant-culture
        /// integer. Child elements are not mapped.
        /// </summary>
        public MelroLor.DamageOverTimeEffectLevel ReadObject_DoTEffectLevel(bool isNullable, bool checkType)
        {
            MelroLor.DamageOverTimeEffectLevel a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "DoTEffectLevel") 
                                || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.DamageOverTimeEffectLevel)(System.Activator.CreateInstance(typeof(MelroLor.DamageOverTimeEffectLevel), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "Duration") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.Duration = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "Tick") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // Tick is parsed with the same locale-independent float rules as Duration.
                    a.Tick = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "DamagePerTick") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // DamagePerTick="12" gives 12. A fractional value such as "12.5" throws
                    // FormatException instead of being rounded.
                    a.DamagePerTick = System.Int32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    base.UnknownNode(((object)(a)));
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a SpeedEffectLevel, accepting only xsi:type "SpeedEffectLevel" or none. Duration
        /// and SpeedMultiplier are parsed as XML floats, and child elements are reported as
        /// unknown.
        /// </summary>
        public MelroLor.SpeedEffectLevel ReadObject_SpeedEffectLevel(bool isNullable, bool checkType)
        {
            MelroLor.SpeedEffectLevel a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "SpeedEffectLevel") 
                                || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.SpeedEffectLevel)(System.Activator.CreateInstance(typeof(MelroLor.SpeedEffectLevel), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "Duration") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.Duration = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "SpeedMultiplier") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // SpeedMultiplier="0.75" stores 0.75f. No range check is applied here, so zero
                    // or negative multipliers are stored as given.
                    a.SpeedMultiplier = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    base.UnknownNode(((object)(a)));
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Same pattern as the effects dictionary, but the element must be named "EquipmentSets"
        /// with no namespace. The dictionary type reads its own content.
        /// </summary>
        public MelroLor.EquipSetsDict ReadObject_EquipSetsDict(bool isNullable, bool checkType)
        {
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
            {
                if (((base.Reader.LocalName == "EquipmentSets") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // As with the other dictionaries, a non-public parameterless constructor is
                    // allowed, and ReadXml on the new instance does the work.
                    return ((MelroLor.EquipSetsDict)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)(((MelroLor.EquipSetsDict)(System.Activator.CreateInstance(typeof(MelroLor.EquipSetsDict), true))))))));
                }
                throw base.CreateUnknownNodeException();
            }
            else
            {
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Equipment dictionary reader. The local name must match "Equipment" exactly, so an
        /// "EquipmentSets" element reaching this reader throws instead of being accepted.
        /// </summary>
        public MelroLor.EquipDict ReadObject_EquipDict(bool isNullable, bool checkType)
        {
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
            {
                if (((base.Reader.LocalName == "Equipment") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    return ((MelroLor.EquipDict)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)(((MelroLor.EquipDict)(System.Activator.CreateInstance(typeof(MelroLor.EquipDict), true))))))));
                }
                throw base.CreateUnknownNodeException();
            }
            else
            {
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Modifiers dictionary reader. Here the element name "ModifiersDict" is the same as the
        /// type name.
        /// </summary>
        public MelroLor.ModifiersDict ReadObject_ModifiersDict(bool isNullable, bool checkType)
        {
            base.Reader.MoveToContent();
            if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
            {
                if (((base.Reader.LocalName == "ModifiersDict") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    return ((MelroLor.ModifiersDict)(this.ReadSerializable(((System.Xml.Serialization.IXmlSerializable)(((MelroLor.ModifiersDict)(System.Activator.CreateInstance(typeof(MelroLor.ModifiersDict), true))))))));
                }
                throw base.CreateUnknownNodeException();
            }
            else
            {
                base.UnknownNode(null);
                return null;
            }
        }
        
        /// <summary>
        /// Reads a Modifier whose only mapped data is the Magnitude attribute. Without that
        /// attribute, Magnitude keeps the value the constructor gave it.
        /// </summary>
        public MelroLor.Modifier ReadObject_Modifier(bool isNullable, bool checkType)
        {
            MelroLor.Modifier a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "Modifier") || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.Modifier)(System.Activator.CreateInstance(typeof(MelroLor.Modifier), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "Magnitude") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // Int32.Parse accepts a leading sign, so Magnitude="-3" gives -3 and "+3"
                    // gives 3. Whitespace-free decimal digits are expected.
                    a.Magnitude = System.Int32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    base.UnknownNode(((object)(a)));
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a DungeonObjectState and dispatches on xsi:type to nine subtype readers, Room
        /// through Monster. "DungeonObject" or no xsi:type builds the base state, and any other
        /// name throws. The base state takes kind, prefab and type attributes plus ShapeOfObject
        /// and ObjectLevel child elements.
        /// </summary>
        public MelroLor.DungeonObjectState ReadObject_DungeonObject(bool isNullable, bool checkType)
        {
            MelroLor.DungeonObjectState a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name == "Room") && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Room(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Laboratory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Laboratory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Obstacle") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Obstacle(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Collectable") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Collectable(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Factory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Factory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Generator") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Generator(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Storage") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Storage(isNullable, checkType);
                    }
                    if ((((typeName.Name == "SkillFactory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_SkillFactory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Monster") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Monster(isNullable, checkType);
                    }
                    if ((((typeName.Name != "DungeonObject") 
                                || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            // Reached for the base name, for no xsi:type, or when checkType is false. In the last
            // case a Room element is read as a plain DungeonObjectState, and any attribute this
            // reader doesn't map goes to unknown-node handling.
            a = ((MelroLor.DungeonObjectState)(System.Activator.CreateInstance(typeof(MelroLor.DungeonObjectState), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "kind") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // kind and type pass through enum lookup helpers. The mapping from attribute
                    // text to enum value lives in GetEnumValue_EObjectKind and
                    // GetEnumValue_EDungeonObjectType.
                    a.ObjectKind = this.GetEnumValue_EObjectKind(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "prefab") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.PrefabId = base.Reader.Value;
                }
                else if (((base.Reader.LocalName == "type") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.ObjectType = this.GetEnumValue_EDungeonObjectType(base.Reader.Value);
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // One flag per child so each is taken at most once. A repeated ShapeOfObject or
            // ObjectLevel is reported as unknown and the first value stays.
            bool shapeOfObject = false;
            bool objectLevel = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "ShapeOfObject") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (shapeOfObject == false))))
                    {
                        shapeOfObject = true;
                        // ShapeOfObject is read with isNullable false, so xsi:nil is not looked
                        // for. checkType is true, so any xsi:type on it must be "shape" or the
                        // read throws.
                        a.ShapeOfObject = this.ReadObject_shape(false, true);
                    }
                    else if (((((base.Reader.LocalName == "ObjectLevel") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (objectLevel == false))))
                    {
                        objectLevel = true;
                        // ReadElementString returns the text content and moves past the end tag in
                        // one step. The loop's MoveToContent then lands on the next sibling.
                        string elemStr = base.Reader.ReadElementString();
                        // Byte.Parse keeps the level within 0 to 255. "7" gives 7, while "256" and
                        // "-1" both throw OverflowException.
                        a.ObjectLevel = System.Byte.Parse(elemStr, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            // Consumes the closing tag. Together with the self-closing Skip path, this leaves the
            // cursor after the element in both cases.
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Top of the grid object hierarchy. xsi:type "DungeonObject" goes to
        /// ReadObject_DungeonObject, while the nine DungeonObject subtypes go straight to their own
        /// readers instead of through it. "GridObject" or no xsi:type yields a GridObjectState, and
        /// anything else throws.
        /// </summary>
        public MelroLor.GridObjectState ReadObject_GridObject(bool isNullable, bool checkType)
        {
            MelroLor.GridObjectState a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name == "DungeonObject") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        // The subtype reader gets checkType again. For "DungeonObject" it matches
                        // none of its subtypes and builds the DungeonObjectState base.
                        return this.ReadObject_DungeonObject(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Room") && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Room(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Laboratory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Laboratory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Obstacle") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Obstacle(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Collectable") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Collectable(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Factory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Factory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Generator") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Generator(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Storage") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Storage(isNullable, checkType);
                    }
                    if ((((typeName.Name == "SkillFactory") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_SkillFactory(isNullable, checkType);
                    }
                    if ((((typeName.Name == "Monster") 
                                && (typeName.Namespace == string.Empty))))
                    {
                        return this.ReadObject_Monster(isNullable, checkType);
                    }
                    if ((((typeName.Name != "GridObject") 
                                || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            // Reached for xsi:type "GridObject", for no xsi:type, or when checkType is false.
            a = ((MelroLor.GridObjectState)(System.Activator.CreateInstance(typeof(MelroLor.GridObjectState), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                // Only kind and prefab are mapped at this level. A type attribute on a plain
                // GridObject element is reported as unknown because this reader doesn't map it.
                if (((base.Reader.LocalName == "kind") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.ObjectKind = this.GetEnumValue_EObjectKind(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "prefab") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.PrefabId = base.Reader.Value;
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // Only ShapeOfObject is a known child here. ObjectLevel on a plain GridObject element
            // is reported as unknown, as is a second ShapeOfObject.
            bool shapeOfObject = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "ShapeOfObject") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (shapeOfObject == false))))
                    {
                        shapeOfObject = true;
                        a.ShapeOfObject = this.ReadObject_shape(false, true);
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a ValuePair&lt;int&gt; of GridObjectState, checked against xsi:type
        /// "ValuePairOfInt32". It maps no attributes and takes its two coordinates from child
        /// elements x and y.
        /// </summary>
        public MelroLor.GridObjectState.ValuePair<int> ReadObject_ValuePairOfInt32(bool isNullable, bool checkType)
        {
            MelroLor.GridObjectState.ValuePair<int> a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "ValuePairOfInt32") 
                                || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.GridObjectState.ValuePair<int>)(System.Activator.CreateInstance(typeof(MelroLor.GridObjectState.ValuePair<int>), true)));
            base.Reader.MoveToElement();
            // With no attribute mapping, every non-namespace attribute is reported as unknown.
            while (base.Reader.MoveToNextAttribute())
            {
                if ((base.IsXmlnsAttribute(base.Reader.Name)))
                {
                    continue;
                }
                base.UnknownNode(((object)(a)));
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // Each flag admits one x and one y in either order. For example, <y>-2</y><x>3</x>
            // gives x = 3 and y = -2, while a second <x> is reported as unknown. A missing child
            // leaves that field at its constructed value.
            bool x = false;
            bool y = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "y") && (base.Reader.NamespaceURI == string.Empty)) 
                                && (y == false))))
                    {
                        y = true;
                        string elemStr = base.Reader.ReadElementString();
                        a.y = System.Int32.Parse(elemStr, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (((((base.Reader.LocalName == "x") && (base.Reader.NamespaceURI == string.Empty)) 
                                && (x == false))))
                    {
                        x = true;
                        string elemStr = base.Reader.ReadElementString();
                        a.x = System.Int32.Parse(elemStr, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a Shape. Its geometry comes from the category, width, height, x and y attributes.
        /// Its "shape" child elements are read by calling this same method, so shapes can nest to
        /// any depth and are collected into Zones.
        /// </summary>
        public MelroLor.GridObjectState.Shape ReadObject_shape(bool isNullable, bool checkType)
        {
            MelroLor.GridObjectState.Shape a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "shape") || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.GridObjectState.Shape)(System.Activator.CreateInstance(typeof(MelroLor.GridObjectState.Shape), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "category") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.CategoryMask = this.GetEnumValue_EShape(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "width") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    // Width and Height are unsigned: "4" gives 4, while "-1" throws
                    // OverflowException. The x and y below are signed and accept negative offsets.
                    a.Width = System.UInt32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else if (((base.Reader.LocalName == "height") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.Height = System.UInt32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else if (((base.Reader.LocalName == "x") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.X = System.Int32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else if (((base.Reader.LocalName == "y") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.Y = System.Int32.Parse(base.Reader.Value, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            // This flag is never set to true in the loop, so every "shape" child passes the test
            // and is appended. The once-only flags in the other readers behave differently.
            bool shape = false;
            MelroLor.GridObjectState.Shape[] shape_0 = null;
            int shape_1 = 0;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "shape") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (shape == false))))
                    {
                        // EnsureArrayIndex returns an array with room at index shape_1, allocating
                        // a larger copy when needed. The returned reference must be kept because
                        // it may be a new array.
                        shape_0 = ((MelroLor.GridObjectState.Shape[])(this.EnsureArrayIndex(shape_0, shape_1, typeof(MelroLor.GridObjectState.Shape))));
                        // Each nested item is read with checkType true, so a nested element whose
                        // xsi:type is not "shape" throws. Its own children are gathered into its
                        // own Zones.
                        shape_0[shape_1] = this.ReadObject_shape(false, true);
                        shape_1 = (shape_1 + 1);
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            // ShrinkArray trims the buffer to the shape_1 items actually read; three nested shape
            // children leave Zones with length 3. Zones is assigned once, after the loop.
            shape_0 = ((MelroLor.GridObjectState.Shape[])(this.ShrinkArray(shape_0, shape_1, typeof(MelroLor.GridObjectState.Shape), true)));
            a.Zones = shape_0;
            base.ReadEndElement();
            return a;
        }
        
        /// <summary>
        /// Reads a standalone array of Shape from "shape" child elements. It calls ReadNull
        /// whatever isNullable says, so an element marked xsi:nil="true" gives a null array.
        /// </summary>
        public MelroLor.GridObjectState.Shape[] ReadObject_ArrayOfShape(bool isNullable, bool checkType)
        {
            MelroLor.GridObjectState.Shape[] a = null;
            if ((base.ReadNull() == false))
            {
                // The array is allocated before the empty-element test. A self-closing element
                // therefore produces a zero-length array rather than null, which keeps it distinct
                // from the nil case.
                a = ((MelroLor.GridObjectState.Shape[])(this.EnsureArrayIndex(a, 0, typeof(MelroLor.GridObjectState.Shape))));
                if (base.Reader.IsEmptyElement)
                {
                    base.Reader.Skip();
                    // ShrinkArray with a count of zero returns a zero-length array of Shape.
                    a = ((MelroLor.GridObjectState.Shape[])(this.ShrinkArray(a, 0, typeof(MelroLor.GridObjectState.Shape), false)));
                }
                else
                {
                    int q = 0;
                    base.Reader.ReadStartElement();
                    base.Reader.MoveToContent();
                    while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
                    {
                        if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                        {
                            if (((base.Reader.LocalName == "shape") && (base.Reader.NamespaceURI == string.Empty)))
                            {
                                a = ((MelroLor.GridObjectState.Shape[])(this.EnsureArrayIndex(a, q, typeof(MelroLor.GridObjectState.Shape))));
                                // Items are read with isNullable true, so <shape xsi:nil="true"/>
                                // becomes a null entry that still takes a slot. For example, three
                                // items with a nil middle one give [shape, null, shape].
                                a[q] = this.ReadObject_shape(true, true);
                                q = (q + 1);
                            }
                            else
                            {
                                // Elements other than "shape" are reported with no owning object,
                                // because the array has none, and are passed over.
                                base.UnknownNode(null);
                            }
                        }
                        else
                        {
                            base.UnknownNode(null);
                        }
                        base.Reader.MoveToContent();
                    }
                    base.ReadEndElement();
                    // Trims to the q entries read; two shape items give an array of length 2.
                    a = ((MelroLor.GridObjectState.Shape[])(this.ShrinkArray(a, q, typeof(MelroLor.GridObjectState.Shape), false)));
                }
            }
            return a;
        }

        /// <summary>
        /// Reads a LaboratoryState, accepting only xsi:type "Laboratory" or none. It maps the same
        /// kind, prefab and type attributes and the same ShapeOfObject and ObjectLevel children as
        /// the dungeon object reader. A ResearchProcess child is read in addition, through
        /// ReadObject_LastingProcess.
        /// </summary>
        public MelroLor.LaboratoryState ReadObject_Laboratory(bool isNullable, bool checkType)
        {
            MelroLor.LaboratoryState a = null;
            if (isNullable && base.ReadNull())
            {
                return null;
            }
            if (checkType)
            {
                System.Xml.XmlQualifiedName typeName = base.GetXsiType();
                if (typeName != (System.Xml.XmlQualifiedName)null)
                {
                    if ((((typeName.Name != "Laboratory") || (typeName.Namespace != string.Empty))))
                    {
                        throw base.CreateUnknownTypeException(typeName);
                    }
                }
            }
            a = ((MelroLor.LaboratoryState)(System.Activator.CreateInstance(typeof(MelroLor.LaboratoryState), true)));
            base.Reader.MoveToElement();
            while (base.Reader.MoveToNextAttribute())
            {
                if (((base.Reader.LocalName == "kind") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.ObjectKind = this.GetEnumValue_EObjectKind(base.Reader.Value);
                }
                else if (((base.Reader.LocalName == "prefab") 
                            && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.PrefabId = base.Reader.Value;
                }
                else if (((base.Reader.LocalName == "type") && (base.Reader.NamespaceURI == string.Empty)))
                {
                    a.ObjectType = this.GetEnumValue_EDungeonObjectType(base.Reader.Value);
                }
                else
                {
                    if ((base.IsXmlnsAttribute(base.Reader.Name)))
                    {
                        continue;
                    }
                    base.UnknownNode(((object)(a)));
                }
            }
            base.Reader.MoveToElement();
            base.Reader.MoveToElement();
            if (base.Reader.IsEmptyElement)
            {
                base.Reader.Skip();
                return a;
            }
            base.Reader.ReadStartElement();
            base.Reader.MoveToContent();
            bool shapeOfObject = false;
            bool objectLevel = false;
            // A third once-only flag: a second ResearchProcess child is reported as unknown and
            // the first one is kept.
            bool researchProcess = false;
            while ((base.Reader.NodeType != System.Xml.XmlNodeType.EndElement))
            {
                if ((base.Reader.NodeType == System.Xml.XmlNodeType.Element))
                {
                    if (((((base.Reader.LocalName == "ShapeOfObject") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (shapeOfObject == false))))
                    {
                        shapeOfObject = true;
                        a.ShapeOfObject = this.ReadObject_shape(false, true);
                    }
                    else if (((((base.Reader.LocalName == "ObjectLevel") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (objectLevel == false))))
                    {
                        objectLevel = true;
                        string elemStr = base.Reader.ReadElementString();
                        // Same 0 to 255 Byte range as the dungeon object level; "300" throws
                        // OverflowException.
                        a.ObjectLevel = System.Byte.Parse(elemStr, ((System.IFormatProvider)(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (((((base.Reader.LocalName == "ResearchProcess") 
                                && (base.Reader.NamespaceURI == string.Empty)) 
                                && (researchProcess == false))))
                    {
                        researchProcess = true;
                        a.ResearchProcess = this.ReadObject_LastingProcess(false, true);
                    }
                    else
                    {
                        base.UnknownNode(((object)(a)));
                    }
                }
                else
                {
                    base.UnknownNode(((object)(a)));
                }
                base.Reader.MoveToContent();
            }
            base.ReadEndElement();
            return a;
        }
    }
}
