/*
 * Turns skill, star, application, network and reminder configuration objects into XML through the
 * XmlSerializationWriter base class, with one private writer per type and one lookup per enum that
 * maps a value to its member name. Most class writers follow the same order: return early on null
 * (writing an xsi:nil tag only when isNullable is set), reject unknown runtime types, open the
 * wrapping element if asked, add xsi:type if asked, write attributes or child elements, then close
 * the element. Container writers call an item writer for each entry. The skill-level writers
 * dispatch on the exact runtime type, so a derived level is written by its own method with its
 * type marked. Dictionary members go to WriteSerializable, so their own IXmlSerializable code
 * decides their XML.
 */
namespace Mono.GeneratedSerializers.Literal {
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Globalization;
    
    
    public partial class GeneratedWriter : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Writes one StarInfo as an element carrying a single threshold attribute.
        /// WriteObject_ArrayOfStarInfo calls it for each list entry with isNullable true and
        /// writeWrappingElem true, so null entries still produce an element.
        /// </summary>
        private void WriteObject_StarInfo(MelroLor.StarInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            // The check compares exact types rather than using "is", so a subclass of StarInfo is
            // not accepted here and falls through to the exception below.
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.StarInfo))) {
            }
            else {
                // CreateUnknownTypeException only builds the exception; the throw stops
                // serialization before any element is opened, so no half-written element is left
                // behind by this method.
                throw this.CreateUnknownTypeException(ob);
			}
            // When writeWrappingElem is false the caller has already opened the element, and this
            // method only adds attributes into it; the start and end calls are gated by the same
            // flag so they always pair up.
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            // xsi:type is needed only when the declared type at the call site differs from the
            // written type, so a reader can pick the right class; the name is given with an empty
            // namespace.
            if ((needType == true)) {
                this.WriteXsiType("StarInfo", string.Empty);
            }
            // Invariant culture keeps the digits locale-independent, so the attribute text is the
            // same on every machine, with no culture-specific group or decimal separators.
            this.WriteAttribute("threshold", string.Empty, ob.Threshold.ToString(CultureInfo.InvariantCulture));
            // Closing here matches the start written above under the same flag; attributes must
            // all be written before this point because an XML writer cannot add attributes once
            // content or the end tag has been written.
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a StarsList as one element whose children are StarInfo elements, in index order.
        /// The list itself is written without its own attributes; all data lives in the children.
        /// </summary>
        private void WriteObject_ArrayOfStarInfo(MelroLor.StarsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.StarsList))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("ArrayOfStarInfo", string.Empty);
            }
            // The count is read once before the loop, so the loop bound stays fixed at the length
            // seen at entry.
            int ci_n0 = ob.Count;
            int n_n0;
            for (n_n0 = 0; (n_n0 < ci_n0); n_n0 = (n_n0 + 1)) {
                    // Each entry is cast to StarInfo and written with isNullable true, so a null
                    // entry becomes an empty xsi:nil StarInfo element and keeps its position.
                    // Example: entries [a, null, b] give three StarInfo children, the second one
                    // nil.
                    WriteObject_StarInfo(((MelroLor.StarInfo)(ob[n_n0])), "StarInfo", string.Empty, true, false, true);
            }
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Hands a SkillsDict to its own IXmlSerializable implementation instead of writing members
        /// here; only the null case is handled in this method.
        /// </summary>
        private void WriteObject_SkillsDict(MelroLor.SkillsDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            // The cast requires SkillsDict to implement IXmlSerializable, otherwise it throws at
            // runtime. The last argument, true, asks WriteSerializable to wrap the dictionary's
            // own output in the named element.
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        
        /// <summary>
        /// Writes one SkillInfo: all scalar fields as attributes on the skill element, followed by
        /// a single levels child holding the per-level data.
        /// </summary>
        private void WriteObject_SkillInfo(MelroLor.SkillInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.SkillInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("SkillInfo", string.Empty);
            }
            // String attributes are passed through unchanged; the base writer escapes XML special
            // characters such as < or & in the value.
            this.WriteAttribute("ObjectName", string.Empty, ob.ObjectName);
            this.WriteAttribute("Description", string.Empty, ob.Description);
            this.WriteAttribute("FullDescription", string.Empty, ob.FullDescription);
            // Enum fields go through a GetEnumValue lookup that turns the value into its member
            // name; the lookup for EResourceType is defined elsewhere in this partial class.
            this.WriteAttribute("UpgradeResource", string.Empty, this.GetEnumValue_EResourceType(ob.UpgradeResource));
            this.WriteAttribute("ObjectPrefabPath", string.Empty, ob.ObjectPrefabPath);
            this.WriteAttribute("IconSpriteName", string.Empty, ob.IconSpriteName);
            this.WriteAttribute("TypeName", string.Empty, ob.TypeName);
            this.WriteAttribute("Sound", string.Empty, ob.Sound);
            // XmlConvert formats floating-point values in XML Schema form, so infinity is written
            // as INF rather than a culture-specific symbol, which a schema-aware reader can parse
            // back.
            this.WriteAttribute("SoundDelay", string.Empty, System.Xml.XmlConvert.ToString(ob.SoundDelay));
            this.WriteAttribute("SlotCost", string.Empty, ob.SlotCost.ToString(CultureInfo.InvariantCulture));
            // Booleans are written as lowercase "true" or "false" to match xs:boolean;
            // bool.ToString would give "True" or "False" instead.
            this.WriteAttribute("CanBeUsedInMotion", string.Empty, ((ob.CanBeUsedInMotion ? "true" : "false")));
            this.WriteAttribute("Target", string.Empty, this.GetEnumValue_ECharacterSkillTargetType(ob.Target));
            this.WriteAttribute("AttackAccelerator", string.Empty, System.Xml.XmlConvert.ToString(ob.AttackAccelerator));
            // The levels child is written after every attribute, because attributes cannot follow
            // child content. It is passed isNullable false, so a null LevelInfoList produces no
            // levels element at all.
            WriteObject_levels(ob.LevelInfoList, "levels", string.Empty, false, false, true);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a SkillBaseLevelInfo, or forwards to the writer for its actual derived type.
        /// Three level types form a chain here: SkillTargetRequiredInfo adds SkillDistance, and
        /// SkillDamageLevelInfo adds damage and effect fields on top of that.
        /// </summary>
        private void WriteObject_SkillLevel(MelroLor.SkillBaseLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            // The exact runtime type chooses the path: only a plain SkillBaseLevelInfo continues
            // in this method, while the known subclasses are sent to their own writers.
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.SkillBaseLevelInfo))) {
            }
            else {
                if ((type == typeof(MelroLor.SkillTargetRequiredInfo))) {
                    // needType is forced to true when forwarding, so the derived element carries
                    // xsi:type "SkillTargetRequired" and a reader expecting a base level can still
                    // build the derived object.
                    WriteObject_SkillTargetRequired(((MelroLor.SkillTargetRequiredInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // SkillDamageLevelInfo is checked here directly, not reached through the
                // SkillTargetRequired branch, because that branch matches only the exact type
                // SkillTargetRequiredInfo.
                if ((type == typeof(MelroLor.SkillDamageLevelInfo))) {
                    WriteObject_SkillDamageLevel(((MelroLor.SkillDamageLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // Any other subclass of SkillBaseLevelInfo has no writer and stops serialization
                // with this exception.
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("SkillLevel", string.Empty);
            }
            // The base-level attributes come first in a fixed order; the derived writers repeat
            // the same list in the same order and then add their own fields.
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("CoolDown", string.Empty, System.Xml.XmlConvert.ToString(ob.CoolDown));
            this.WriteAttribute("AnimationTime", string.Empty, System.Xml.XmlConvert.ToString(ob.AnimationTime));
            this.WriteAttribute("SkillApplyingTime", string.Empty, System.Xml.XmlConvert.ToString(ob.SkillApplyingTime));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a SkillTargetRequiredInfo: the base level attributes plus SkillDistance, or
        /// forwards a SkillDamageLevelInfo, which derives from it, to its own writer.
        /// </summary>
        private void WriteObject_SkillTargetRequired(MelroLor.SkillTargetRequiredInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            // As in WriteObject_SkillLevel, only the exact type continues here; this lets the
            // method also be called directly with a declared SkillTargetRequiredInfo that is
            // really a damage level.
            if ((type == typeof(MelroLor.SkillTargetRequiredInfo))) {
            }
            else {
                // Forwarding forces needType to true, so the element is marked with xsi:type
                // "SkillDamageLevel".
                if ((type == typeof(MelroLor.SkillDamageLevelInfo))) {
                    WriteObject_SkillDamageLevel(((MelroLor.SkillDamageLevelInfo)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("SkillTargetRequired", string.Empty);
            }
            // These eleven attributes are the same as in WriteObject_SkillLevel, written in the
            // same order, since this type carries all of the base level fields.
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("CoolDown", string.Empty, System.Xml.XmlConvert.ToString(ob.CoolDown));
            this.WriteAttribute("AnimationTime", string.Empty, System.Xml.XmlConvert.ToString(ob.AnimationTime));
            this.WriteAttribute("SkillApplyingTime", string.Empty, System.Xml.XmlConvert.ToString(ob.SkillApplyingTime));
            // SkillDistance is the one attribute added on top of the base level fields.
            this.WriteAttribute("SkillDistance", string.Empty, System.Xml.XmlConvert.ToString(ob.SkillDistance));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a SkillDamageLevelInfo: all base level attributes, SkillDistance, then Damage,
        /// EffectType and EffectLevel. It accepts only the exact type, so anything derived from it
        /// throws.
        /// </summary>
        private void WriteObject_SkillDamageLevel(MelroLor.SkillDamageLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.SkillDamageLevelInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("SkillDamageLevel", string.Empty);
            }
            // The first twelve attributes match WriteObject_SkillTargetRequired in name and order,
            // so a reader sees the same layout for shared fields whichever level type it meets.
            this.WriteAttribute("RequiredObjectLevel", string.Empty, ob.RequiredObjectLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeCost", string.Empty, ob.LaboratoryUpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("LaboratoryUpgradeDuration", string.Empty, ob.LaboratoryUpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeCost", string.Empty, ob.UpgradeCost.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("UpgradeDuration", string.Empty, ob.UpgradeDuration.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("Hp", string.Empty, ob.Hp.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("XpAmount", string.Empty, ob.XpAmount.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("VisualLevel", string.Empty, ob.VisualLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("CoolDown", string.Empty, System.Xml.XmlConvert.ToString(ob.CoolDown));
            this.WriteAttribute("AnimationTime", string.Empty, System.Xml.XmlConvert.ToString(ob.AnimationTime));
            this.WriteAttribute("SkillApplyingTime", string.Empty, System.Xml.XmlConvert.ToString(ob.SkillApplyingTime));
            this.WriteAttribute("SkillDistance", string.Empty, System.Xml.XmlConvert.ToString(ob.SkillDistance));
            this.WriteAttribute("Damage", string.Empty, ob.Damage.ToString(CultureInfo.InvariantCulture));
            // EffectType is written as its member name through GetEnumValue_EEffectType, which is
            // defined elsewhere in this partial class.
            this.WriteAttribute("EffectType", string.Empty, this.GetEnumValue_EEffectType(ob.EffectType));
            this.WriteAttribute("EffectLevel", string.Empty, ob.EffectLevel.ToString(CultureInfo.InvariantCulture));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes an ApplicationConfig as an element with one child element per setting, then a
        /// Networks child produced by the network dictionary itself. Unlike the skill writers, its
        /// scalar values go into child elements, not attributes.
        /// </summary>
        private void WriteObject_ApplicationConfig(MelroLor.ApplicationConfig ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ApplicationConfig))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("ApplicationConfig", string.Empty);
            }
            // WriteElementString writes the value as the text of a named child element in the
            // empty namespace, in the order listed here, which is the order a reader will meet
            // them.
            this.WriteElementString("name", string.Empty, ob.Name);
            // TouchTimeout uses XmlConvert while CameraFollowTimeout uses invariant ToString; both
            // give text independent of the machine's locale.
            this.WriteElementString("touchTimeout", string.Empty, System.Xml.XmlConvert.ToString(ob.TouchTimeout));
            this.WriteElementString("cameraFollowTimeout", string.Empty, ob.CameraFollowTimeout.ToString(CultureInfo.InvariantCulture));
            this.WriteElementString("protocolVersion", string.Empty, ob.ProtocolVersion);
            this.WriteElementString("commitId", string.Empty, ob.CommitId);
            this.WriteElementString("flurryAppKey", string.Empty, ob.FlurryAppKey);
            this.WriteElementString("flurryAppKeyAndroid", string.Empty, ob.FlurryAppKeyAndroid);
            this.WriteElementString("facebookAppId", string.Empty, ob.FacebookAppId);
            // Networks is written through its own IXmlSerializable code in a Networks element,
            // with isNullable false, so no xsi:nil marker is written for it.
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob.Networks)), "Networks", string.Empty, false);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Hands a NetConfigDictionary to its own IXmlSerializable implementation, wrapped in the
        /// given element; only the null case is handled in this method.
        /// </summary>
        private void WriteObject_Networks(MelroLor.NetConfigDictionary ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        
        /// <summary>
        /// Writes one ClientNetConfig as an element with ip, port, bindPort and appId attributes;
        /// it accepts only the exact ClientNetConfig type.
        /// </summary>
        private void WriteObject_Network(MelroLor.ClientNetConfig ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ClientNetConfig))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("Network", string.Empty);
            }
            // Ip and AppId are strings written as they are; Port and BindPort are numbers
            // formatted with the invariant culture so they contain only digits and a possible
            // sign.
            this.WriteAttribute("ip", string.Empty, ob.Ip);
            this.WriteAttribute("port", string.Empty, ob.Port.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("bindPort", string.Empty, ob.BindPort.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("appId", string.Empty, ob.AppId);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes a RemindersConfig element whose only content is a Reminders child produced by the
        /// reminders dictionary itself.
        /// </summary>
        private void WriteObject_RemindersConfig(MelroLor.RemindersConfig ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.RemindersConfig))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("RemindersConfig", string.Empty);
            }
            // The Reminders child is written with isNullable false, so no xsi:nil marker is
            // written for it.
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob.Reminders)), "Reminders", string.Empty, false);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Hands a RemindersDictionary to its own IXmlSerializable implementation, wrapped in the
        /// given element; only the null case is handled in this method.
        /// </summary>
        private void WriteObject_Reminders(MelroLor.RemindersDictionary ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        
        /// <summary>
        /// Writes one ReminderInfo as an element carrying cooldownHours, maxLevel and message
        /// attributes, with no child content.
        /// </summary>
        private void WriteObject_ReminderInfo(MelroLor.ReminderInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ReminderInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("ReminderInfo", string.Empty);
            }
            // The numeric fields use invariant formatting, so for example a cooldown of 12 is
            // written as the text 12 regardless of locale.
            this.WriteAttribute("cooldownHours", string.Empty, ob.cooldownHours.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("maxLevel", string.Empty, ob.maxLevel.ToString(CultureInfo.InvariantCulture));
            this.WriteAttribute("message", string.Empty, ob.message);
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes an ETargetType value as element text. An enum is a value type and cannot be null,
        /// so unlike the class writers there is no null branch.
        /// </summary>
        private void WriteObject_ETargetType(MelroLor.ETargetType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ETargetType))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("ETargetType", string.Empty);
            }
            // The text is the member name from GetEnumValue_ETargetType, written directly to the
            // underlying XmlWriter between the start and end tags.
            this.Writer.WriteString(this.GetEnumValue_ETargetType(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Maps each named ETargetType member to its name; the text is used both by the element
        /// writer above and wherever an attribute holds this enum.
        /// </summary>
        private string GetEnumValue_ETargetType(MelroLor.ETargetType val) {
            if ((val == MelroLor.ETargetType.Home)) {
                return "Home";
            }
            else if ((val == MelroLor.ETargetType.Player)) {
                return "Player";
            }
            else {
                // A value with no named member, such as one cast from an integer, is reported with
                // its numeric value as text; for example (ETargetType)7 gives "7" in the exception
                // message.
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.ETargetType).FullName);
			}
        }
        
        /// <summary>
        /// Writes an EMonsterSkillTarget value as element text through
        /// GetEnumValue_EMonsterSkillTarget, following the same start, type, text, end order as the
        /// other enum writers.
        /// </summary>
        private void WriteObject_EMonsterSkillTarget(MelroLor.EMonsterSkillTarget ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.EMonsterSkillTarget))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("EMonsterSkillTarget", string.Empty);
            }
            this.Writer.WriteString(this.GetEnumValue_EMonsterSkillTarget(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Returns "Self", "Player" or "Monster" for the matching member; any other numeric value
        /// throws through CreateInvalidEnumValueException.
        /// </summary>
        private string GetEnumValue_EMonsterSkillTarget(MelroLor.EMonsterSkillTarget val) {
            if ((val == MelroLor.EMonsterSkillTarget.Self)) {
                return "Self";
            }
            else if ((val == MelroLor.EMonsterSkillTarget.Player)) {
                return "Player";
            }
            else if ((val == MelroLor.EMonsterSkillTarget.Monster)) {
                return "Monster";
            }
            else {
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.EMonsterSkillTarget).FullName);
			}
        }
        
        /// <summary>
        /// Writes an ESkillTargetPriority value as element text, using the name lookup below.
        /// </summary>
        private void WriteObject_ESkillTargetPriority(MelroLor.ESkillTargetPriority ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.ESkillTargetPriority))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("ESkillTargetPriority", string.Empty);
            }
            this.Writer.WriteString(this.GetEnumValue_ESkillTargetPriority(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Returns "Weakest" or "Nearest"; any value outside these two members throws with its
        /// numeric value in the message.
        /// </summary>
        private string GetEnumValue_ESkillTargetPriority(MelroLor.ESkillTargetPriority val) {
            if ((val == MelroLor.ESkillTargetPriority.Weakest)) {
                return "Weakest";
            }
            else if ((val == MelroLor.ESkillTargetPriority.Nearest)) {
                return "Nearest";
            }
            else {
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.ESkillTargetPriority).FullName);
			}
        }
        
        /// <summary>
        /// Writes an EBehaviorSkillType value as element text, using the name lookup below.
        /// </summary>
        private void WriteObject_EBehaviorSkillType(MelroLor.EBehaviorSkillType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.EBehaviorSkillType))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("EBehaviorSkillType", string.Empty);
            }
            this.Writer.WriteString(this.GetEnumValue_EBehaviorSkillType(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Returns "None", "Basic" or "Advanced"; other values throw. None is a named member here,
        /// so it is written as the text None rather than being skipped.
        /// </summary>
        private string GetEnumValue_EBehaviorSkillType(MelroLor.EBehaviorSkillType val) {
            if ((val == MelroLor.EBehaviorSkillType.None)) {
                return "None";
            }
            else if ((val == MelroLor.EBehaviorSkillType.Basic)) {
                return "Basic";
            }
            else if ((val == MelroLor.EBehaviorSkillType.Advanced)) {
                return "Advanced";
            }
            else {
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.EBehaviorSkillType).FullName);
			}
        }
        
        /// <summary>
        /// Writes an EffectLevelInfoList as one element whose children are level elements named
        /// after each entry's runtime type. The element name, not xsi:type, tells a reader which
        /// level class each child is.
        /// </summary>
        private void WriteObject_EffectLevelInfoList(MelroLor.EffectLevelInfoList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if ((ob == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.EffectLevelInfoList))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("EffectLevelInfoList", string.Empty);
            }
            // A null LevelList is allowed and yields an element with no children, rather than a
            // nil marker.
            if ((ob.LevelList != null)) {
                int ci_n0 = ob.LevelList.Count;
                int n_n0;
                for (n_n0 = 0; (n_n0 < ci_n0); n_n0 = (n_n0 + 1)) {
                        // Null entries are skipped without any element, so positions shift.
                        // Example: entries [a, null, b] give two child elements, unlike the
                        // StarInfo list, which keeps a nil element for each null.
                        if ((ob.LevelList[n_n0] == null)) {
                            continue;
                        }
                        // The match is on exact type, and each branch picks both the writer and
                        // the element name, so the same list can mix SpeedEffectLevel,
                        // DoTEffectLevel and EffectLevel children.
                        if ((ob.LevelList[n_n0].GetType() == typeof(MelroLor.SpeedEffectLevel))) {
                            WriteObject_SpeedEffectLevel(((MelroLor.SpeedEffectLevel)(ob.LevelList[n_n0])), "SpeedEffectLevel", string.Empty, false, false, true);
                        }
                        else if ((ob.LevelList[n_n0].GetType() == typeof(MelroLor.DamageOverTimeEffectLevel))) {
                            WriteObject_DoTEffectLevel(((MelroLor.DamageOverTimeEffectLevel)(ob.LevelList[n_n0])), "DoTEffectLevel", string.Empty, false, false, true);
                        }
                        else if ((ob.LevelList[n_n0].GetType() == typeof(MelroLor.EffectBaseLevelInfo))) {
                            WriteObject_EffectLevel(((MelroLor.EffectBaseLevelInfo)(ob.LevelList[n_n0])), "EffectLevel", string.Empty, false, false, true);
                        }
                        else {
                            // An entry of any other type, including a subclass of one of the
                            // three, stops serialization with this exception.
                            throw this.CreateUnknownTypeException(ob.LevelList[n_n0]);
						}
                }
            }
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Writes an EObjectKind value as element text, using the name lookup below.
        /// </summary>
        private void WriteObject_EObjectKind(MelroLor.EObjectKind ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.EObjectKind))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("EObjectKind", string.Empty);
            }
            this.Writer.WriteString(this.GetEnumValue_EObjectKind(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Returns the member name for each of the seven EObjectKind members, from Unknown through
        /// Door; any other numeric value throws with that value in the message.
        /// </summary>
        private string GetEnumValue_EObjectKind(MelroLor.EObjectKind val) {
            if ((val == MelroLor.EObjectKind.Unknown)) {
                return "Unknown";
            }
            else if ((val == MelroLor.EObjectKind.Root)) {
                return "Root";
            }
            else if ((val == MelroLor.EObjectKind.Room)) {
                return "Room";
            }
            else if ((val == MelroLor.EObjectKind.Corridor)) {
                return "Corridor";
            }
            else if ((val == MelroLor.EObjectKind.Obstacle)) {
                return "Obstacle";
            }
            else if ((val == MelroLor.EObjectKind.Monster)) {
                return "Monster";
            }
            else if ((val == MelroLor.EObjectKind.Door)) {
                return "Door";
            }
            else {
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.EObjectKind).FullName);
			}
        }
        
        /// <summary>
        /// Writes an EDungeonObjectType value as element text, using the name lookup below.
        /// </summary>
        private void WriteObject_EDungeonObjectType(MelroLor.EDungeonObjectType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            System.Type type = ob.GetType();
            if ((type == typeof(MelroLor.EDungeonObjectType))) {
            }
            else {
                throw this.CreateUnknownTypeException(ob);
			}
            if ((writeWrappingElem == true)) {
                this.WriteStartElement(element, namesp, ob);
            }
            if ((needType == true)) {
                this.WriteXsiType("EDungeonObjectType", string.Empty);
            }
            this.Writer.WriteString(this.GetEnumValue_EDungeonObjectType(ob));
            if ((writeWrappingElem == true)) {
                this.WriteEndElement(ob);
            }
        }
        
        /// <summary>
        /// Tests the members one by one and returns the first name that matches. If two members
        /// share a numeric value, the name of the earlier branch is the one written. Adding a
        /// member to the enum without adding a branch here makes that value throw when written.
        /// </summary>
        private string GetEnumValue_EDungeonObjectType(MelroLor.EDungeonObjectType val) {
            if ((val == MelroLor.EDungeonObjectType.Unknown)) {
                return "Unknown";
            }
            else if ((val == MelroLor.EDungeonObjectType.Castle)) {
                return "Castle";
            }
            else if ((val == MelroLor.EDungeonObjectType.PaintGenerator)) {
                return "PaintGenerator";
            }
            else if ((val == MelroLor.EDungeonObjectType.PaperGenerator)) {
                return "PaperGenerator";
            }
            else if ((val == MelroLor.EDungeonObjectType.PaintStorage)) {
                return "PaintStorage";
            }
            else if ((val == MelroLor.EDungeonObjectType.PaperStorage)) {
                return "PaperStorage";
            }
            else if ((val == MelroLor.EDungeonObjectType.Entrance)) {
                return "Entrance";
            }
            else if ((val == MelroLor.EDungeonObjectType.MonsterFactory)) {
                return "MonsterFactory";
            }
            else if ((val == MelroLor.EDungeonObjectType.SkillFactory)) {
                return "SkillFactory";
            }
            else if ((val == MelroLor.EDungeonObjectType.Laboratory)) {
                return "Laboratory";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom1)) {
                return "GuardRoom1";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom2)) {
                return "GuardRoom2";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom3)) {
                return "GuardRoom3";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom4)) {
                return "GuardRoom4";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom5)) {
                return "GuardRoom5";
            }
            else if ((val == MelroLor.EDungeonObjectType.GuardRoom6)) {
                return "GuardRoom6";
            }
            else if ((val == MelroLor.EDungeonObjectType.AppleTree)) {
                return "AppleTree";
            }
            else if ((val == MelroLor.EDungeonObjectType.Lake)) {
                return "Lake";
            }
            else if ((val == MelroLor.EDungeonObjectType.Ruins)) {
                return "Ruins";
            }
            else if ((val == MelroLor.EDungeonObjectType.Swamp)) {
                return "Swamp";
            }
            else if ((val == MelroLor.EDungeonObjectType.Waterfall)) {
                return "Waterfall";
            }
            else if ((val == MelroLor.EDungeonObjectType.Cobra)) {
                return "Cobra";
            }
            else if ((val == MelroLor.EDungeonObjectType.Crab)) {
                return "Crab";
            }
            else if ((val == MelroLor.EDungeonObjectType.Kobold)) {
                return "Kobold";
            }
            else if ((val == MelroLor.EDungeonObjectType.Reserved)) {
                return "Reserved";
            }
            else if ((val == MelroLor.EDungeonObjectType.Orc)) {
                return "Orc";
            }
            else if ((val == MelroLor.EDungeonObjectType.Shaman)) {
                return "Shaman";
            }
            else if ((val == MelroLor.EDungeonObjectType.SkeletonWarrior)) {
                return "SkeletonWarrior";
            }
            else if ((val == MelroLor.EDungeonObjectType.Spider)) {
                return "Spider";
            }
            else if ((val == MelroLor.EDungeonObjectType.Succubus)) {
                return "Succubus";
            }
            else if ((val == MelroLor.EDungeonObjectType.Imp)) {
                return "Imp";
            }
            else if ((val == MelroLor.EDungeonObjectType.HumanHeroMonster)) {
                return "HumanHeroMonster";
            }
            else if ((val == MelroLor.EDungeonObjectType.TutorialSkeletonWarrior)) {
                return "TutorialSkeletonWarrior";
            }
            else if ((val == MelroLor.EDungeonObjectType.TutorialHumanHeroMonster)) {
                return "TutorialHumanHeroMonster";
            }
            else if ((val == MelroLor.EDungeonObjectType.Warrior)) {
                return "Warrior";
            }
            else if ((val == MelroLor.EDungeonObjectType.Door)) {
                return "Door";
            }
            else if ((val == MelroLor.EDungeonObjectType.Root)) {
                return "Root";
            }
            else if ((val == MelroLor.EDungeonObjectType.Corridor)) {
                return "Corridor";
            }
            else {
                // Reached only when the value equals none of the listed members; the exception
                // carries the numeric value as text and the enum's full type name.
                throw this.CreateInvalidEnumValueException(((long)(val)).ToString(), typeof(MelroLor.EDungeonObjectType).FullName);
			}
        }
    }
}
