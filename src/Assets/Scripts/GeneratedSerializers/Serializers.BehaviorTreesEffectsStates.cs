/*
 * Turns a handful of game enums and two small state classes into XML, and provides the
 * XmlSerializer subclasses that route whole-document serialization through one shared writer and
 * reader. Each WriteObject_ method follows the same sequence: check that the runtime type matches
 * exactly, optionally open a wrapping element, optionally add an xsi:type attribute, write the
 * content, then close only what it opened. Enum writers get their text from a matching
 * GetEnumValue_ lookup, which either returns member names or throws. BaseXmlSerializer hands out a
 * fresh GeneratedWriter or GeneratedReader for each call. Each sealed subclass then casts that
 * object and calls one WriteRoot_ or ReadRoot_ method, so one class corresponds to one document
 * root.
 */
namespace Mono.GeneratedSerializers.Literal {
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    
    
    public partial class GeneratedWriter : XmlSerializationWriter {
        
        /// <summary>
        /// Writes one EShape as element text. When writeWrappingElem is false, the caller has
        /// already opened the element and only the text goes out, so the flag must match what the
        /// caller did or the tags come out doubled or unbalanced. isNullable is not read here,
        /// because an enum value cannot be null.
        /// </summary>
        private void WriteObject_EShape(global::MelroLor.GridObjectState.EShape ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            // The runtime type must be exactly EShape; any other type goes to
            // CreateUnknownTypeException below instead of being written.
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.GridObjectState.EShape))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            // The element is opened before the xsi:type step because the type attribute belongs to
            // this start tag, and XmlWriter refuses an attribute once text content has been
            // written.
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
    
            // The type name is written with an empty namespace, so the attribute carries the bare
            // name EShape.
            if (needType) WriteXsiType(@"EShape", "");
    
            // The text comes from GetEnumValue_EShape, so a value it cannot express throws at this
            // point, before any text is written.
            Writer.WriteString(GetEnumValue_EShape(ob));
    
            // Closes only an element this call opened; when the caller owns the wrapper, skipping
            // the end tag leaves that element open for the caller to close.
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// Maps EShape values to text. Exact matches are tried first, so a value equal to a single
        /// member, All included, is written as just that member's name.
        /// </summary>
        private string GetEnumValue_EShape(global::MelroLor.GridObjectState.EShape val)
        {
            switch (val)
            {
                case global::MelroLor.GridObjectState.EShape.None: return @"None";
                case global::MelroLor.GridObjectState.EShape.Room: return @"Room";
                case global::MelroLor.GridObjectState.EShape.Door: return @"Door";
                case global::MelroLor.GridObjectState.EShape.Obstacle: return @"Obstacle";
                case global::MelroLor.GridObjectState.EShape.Monster: return @"Monster";
                case global::MelroLor.GridObjectState.EShape.Trap: return @"Trap";
                case global::MelroLor.GridObjectState.EShape.Corridor: return @"Corridor";
                case global::MelroLor.GridObjectState.EShape.RoomMonsterCell: return @"RoomMonsterCell";
                case global::MelroLor.GridObjectState.EShape.RoomInnerSpace: return @"RoomInnerSpace";
                case global::MelroLor.GridObjectState.EShape.LootableRoomShape: return @"LootableRoomShape";
                case global::MelroLor.GridObjectState.EShape.LootableRoomEntrance: return @"LootableRoomEntrance";
                case global::MelroLor.GridObjectState.EShape.All: return @"All";
                // Only values that equal none of the cases above arrive here, such as combinations
                // of members or zero when no member is zero.
                default:
                    // Enum.ToString yields "0" only for a zero value that has no member name, so
                    // such a zero is written as empty text rather than being handed to FromEnum.
                    if (val.ToString() == "0")
                    {
                        return string.Empty;
                    }
                    // FromEnum splits the value into the members listed in _xmlNamesEShape and
                    // _valuesEShape and joins their names with spaces. For example, if Room and
                    // Door occupy separate bits, a value with both set is written as "Room Door".
                    // Bits that no listed member covers make FromEnum throw, and the error names
                    // the enum by its full type name.
                    return XmlSerializationWriter.FromEnum(((long)(val)), _xmlNamesEShape, _valuesEShape, typeof(global::MelroLor.GridObjectState.EShape).FullName);
            }
        }
    
        /// <summary>
        /// Writes a LastingProcess with a single child, ItemDuration. Unlike the enum writers, it
        /// handles null: a null object becomes an xsi:nil element when isNullable is true and
        /// produces no output at all otherwise, so a caller that needs the element present must
        /// pass isNullable.
        /// </summary>
        private void WriteObject_LastingProcess(global::MelroLor.LastingProcess ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            if ((object)(ob) == null)
            {
                if ((isNullable)) WriteNullTagLiteral(element, namesp);
                return;
            }
            global::System.Type a = ob.GetType();
            // The check compares exact types, so an instance of a class derived from
            // LastingProcess is rejected through CreateUnknownTypeException rather than being
            // written as its base type.
            if ((object)(a) == (object)(typeof(global::MelroLor.LastingProcess))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"LastingProcess", "");
    
        
            {
                // The child is written with an empty namespace and formatted with the invariant
                // culture, so the text does not depend on the machine's locale; a fractional
                // value, for instance, always uses a dot as its separator.
                WriteElementString(@"ItemDuration", "", ob.ItemDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// Writes a LimitedValue&lt;Int32&gt; as three children in a fixed order: maxValue,
        /// MaxValue, then CurValue. Null handling, the exact-type check and the wrapping flag work
        /// as in WriteObject_LastingProcess.
        /// </summary>
        private void WriteObject_LimitedValueOfInt32(global::MelroLor.LimitedValue<System.Int32> ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            if ((object)(ob) == null)
            {
                if ((isNullable)) WriteNullTagLiteral(element, namesp);
                return;
            }
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.LimitedValue<System.Int32>))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"LimitedValueOfInt32", "");
    
        
            {
                // XML names are case-sensitive, so maxValue here and MaxValue below become two
                // separate child elements, each taken from its own member of the object.
                WriteElementString(@"maxValue", "", ob.maxValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        
        
            {
                WriteElementString(@"MaxValue", "", ob.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        
        
            {
                // With MaxValue 10 and CurValue 7, the last two children come out as
                // <MaxValue>10</MaxValue> and <CurValue>7</CurValue>. Invariant formatting keeps
                // negative numbers written with a plain minus sign whatever the current culture
                // is.
                WriteElementString(@"CurValue", "", ob.CurValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// Writes one ESkillType as element text using the same steps as WriteObject_EShape: open
        /// the element if asked, add xsi:type if asked, write the text, close only what was opened.
        /// </summary>
        private void WriteObject_ESkillType(global::MelroLor.ESkillType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.ESkillType))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"ESkillType", "");
    
            // Any value outside the listed members makes GetEnumValue_ESkillType throw, so an
            // unnamed skill value stops serialization here instead of being written as a number.
            Writer.WriteString(GetEnumValue_ESkillType(ob));
    
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// Unlike the EShape lookup, this one has no combination handling: a value must equal
        /// exactly one member, and that member's name is the text written.
        /// </summary>
        private string GetEnumValue_ESkillType(global::MelroLor.ESkillType val)
        {
            switch (val)
            {
                case global::MelroLor.ESkillType.None: return @"None";
                case global::MelroLor.ESkillType.CharacterInteraction: return @"CharacterInteraction";
                case global::MelroLor.ESkillType.CharacterMeleeDefault: return @"CharacterMeleeDefault";
                case global::MelroLor.ESkillType.CharacterPowerStrike: return @"CharacterPowerStrike";
                case global::MelroLor.ESkillType.CharacterWhirlwind: return @"CharacterWhirlwind";
                case global::MelroLor.ESkillType.CharacterRangedDefault: return @"CharacterRangedDefault";
                case global::MelroLor.ESkillType.CharacterSelfHeal: return @"CharacterSelfHeal";
                case global::MelroLor.ESkillType.CharacterPoisonStrike: return @"CharacterPoisonStrike";
                case global::MelroLor.ESkillType.CharacterShieldBash: return @"CharacterShieldBash";
                case global::MelroLor.ESkillType.CharacterSprint: return @"CharacterSprint";
                case global::MelroLor.ESkillType.SkeletonWarriorDefault: return @"SkeletonWarriorDefault";
                case global::MelroLor.ESkillType.SkeletonWarriorPowerAttack: return @"SkeletonWarriorPowerAttack";
                case global::MelroLor.ESkillType.KoboldRangedDefault: return @"KoboldRangedDefault";
                case global::MelroLor.ESkillType.KoboldSpellAttack: return @"KoboldSpellAttack";
                case global::MelroLor.ESkillType.OrcMeleeDefault: return @"OrcMeleeDefault";
                case global::MelroLor.ESkillType.OrcShamanRangedDefault: return @"OrcShamanRangedDefault";
                case global::MelroLor.ESkillType.OrcShamanHeal: return @"OrcShamanHeal";
                case global::MelroLor.ESkillType.SpiderMeleeDefault: return @"SpiderMeleeDefault";
                case global::MelroLor.ESkillType.SpiderSlowingDownAttack: return @"SpiderSlowingDownAttack";
                case global::MelroLor.ESkillType.HermitCrabMeleeDefault: return @"HermitCrabMeleeDefault";
                case global::MelroLor.ESkillType.SuccubusRangedDefault: return @"SuccubusRangedDefault";
                case global::MelroLor.ESkillType.CobraMeleeDefault: return @"CobraMeleeDefault";
                case global::MelroLor.ESkillType.CobraSpellAttack: return @"CobraSpellAttack";
                case global::MelroLor.ESkillType.ImpRangeDefault: return @"ImpRangeDefault";
                case global::MelroLor.ESkillType.ImpSpellAttack: return @"ImpSpellAttack";
                case global::MelroLor.ESkillType.EvilCharacterDefault: return @"EvilCharacterDefault";
                case global::MelroLor.ESkillType.EvilCharacterPowerAttack: return @"EvilCharacterPowerAttack";
                case global::MelroLor.ESkillType.TutorialSkeletonWarriorDefault: return @"TutorialSkeletonWarriorDefault";
                case global::MelroLor.ESkillType.TutorialSkeletonWarriorPowerAttack: return @"TutorialSkeletonWarriorPowerAttack";
                // The exception carries the numeric value as invariant-culture text plus the
                // enum's full type name; for example, (ESkillType)99, if no member has that value,
                // is reported as "99".
                default: throw CreateInvalidEnumValueException(((System.Int64)(val)).ToString(System.Globalization.CultureInfo.InvariantCulture), typeof(global::MelroLor.ESkillType).FullName);
            }
        }
    
        /// <summary>
        /// Writes one EResourceType as element text with the same open, type-attribute, text and
        /// close steps as the other enum writers; the xsi:type name used is EResourceType.
        /// </summary>
        private void WriteObject_EResourceType(global::MelroLor.EResourceType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.EResourceType))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"EResourceType", "");
    
            Writer.WriteString(GetEnumValue_EResourceType(ob));
    
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// An exact-match lookup that writes each member's own name. Unknown is an ordinary member
        /// here, not a fallback, so values with no member still go to the throwing default rather
        /// than being written as "Unknown".
        /// </summary>
        private string GetEnumValue_EResourceType(global::MelroLor.EResourceType val)
        {
            switch (val)
            {
                case global::MelroLor.EResourceType.Paper: return @"Paper";
                case global::MelroLor.EResourceType.Paint: return @"Paint";
                case global::MelroLor.EResourceType.Gold: return @"Gold";
                case global::MelroLor.EResourceType.HP: return @"HP";
                case global::MelroLor.EResourceType.Monsters: return @"Monsters";
                case global::MelroLor.EResourceType.SkillSlots: return @"SkillSlots";
                case global::MelroLor.EResourceType.PowerStrike: return @"PowerStrike";
                case global::MelroLor.EResourceType.SelfHeal: return @"SelfHeal";
                case global::MelroLor.EResourceType.Whirlwind: return @"Whirlwind";
                case global::MelroLor.EResourceType.PoisonStrike: return @"PoisonStrike";
                case global::MelroLor.EResourceType.Sprint: return @"Sprint";
                case global::MelroLor.EResourceType.ShieldBash: return @"ShieldBash";
                case global::MelroLor.EResourceType.Medals: return @"Medals";
                case global::MelroLor.EResourceType.RaidWin: return @"RaidWin";
                case global::MelroLor.EResourceType.RaidLose: return @"RaidLose";
                case global::MelroLor.EResourceType.DefenceWin: return @"DefenceWin";
                case global::MelroLor.EResourceType.DefenceLose: return @"DefenceLose";
                case global::MelroLor.EResourceType.XP: return @"XP";
                case global::MelroLor.EResourceType.Slots: return @"Slots";
                case global::MelroLor.EResourceType.Unknown: return @"Unknown";
                default: throw CreateInvalidEnumValueException(((System.Int64)(val)).ToString(System.Globalization.CultureInfo.InvariantCulture), typeof(global::MelroLor.EResourceType).FullName);
            }
        }
    
        /// <summary>
        /// Writes one ECharacterSkillTargetType value. Only the three members Enemy, Self and Area
        /// can be written, because the lookup below throws for anything else.
        /// </summary>
        private void WriteObject_ECharacterSkillTargetType(global::MelroLor.ECharacterSkillTargetType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.ECharacterSkillTargetType))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"ECharacterSkillTargetType", "");
    
            // Text is produced before the end tag, so a thrown lookup leaves no partial value
            // inside the element.
            Writer.WriteString(GetEnumValue_ECharacterSkillTargetType(ob));
    
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        private string GetEnumValue_ECharacterSkillTargetType(global::MelroLor.ECharacterSkillTargetType val)
        {
            switch (val)
            {
                case global::MelroLor.ECharacterSkillTargetType.Enemy: return @"Enemy";
                case global::MelroLor.ECharacterSkillTargetType.Self: return @"Self";
                case global::MelroLor.ECharacterSkillTargetType.Area: return @"Area";
                default: throw CreateInvalidEnumValueException(((System.Int64)(val)).ToString(System.Globalization.CultureInfo.InvariantCulture), typeof(global::MelroLor.ECharacterSkillTargetType).FullName);
            }
        }
    
        /// <summary>
        /// Writes one EEffectType as element text, following the same wrapping and xsi:type rules
        /// as the other enum writers in this class.
        /// </summary>
        private void WriteObject_EEffectType(global::MelroLor.EEffectType ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) { 
            global::System.Type a = ob.GetType();
            if ((object)(a) == (object)(typeof(global::MelroLor.EEffectType))) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
    
            if (writeWrappingElem)
            {
                WriteStartElement(element, namesp, ob);
            }
        
            if (needType) WriteXsiType(@"EEffectType", "");
    
            Writer.WriteString(GetEnumValue_EEffectType(ob));
    
            if (writeWrappingElem)
            {
                WriteEndElement(ob);
            }
        }
    
        /// <summary>
        /// Lookup for EEffectType. None is written as the text "None" like any other member, so
        /// this lookup never yields an empty element; a value with no member throws.
        /// </summary>
        private string GetEnumValue_EEffectType(global::MelroLor.EEffectType val)
        {
            switch (val)
            {
                case global::MelroLor.EEffectType.None: return @"None";
                case global::MelroLor.EEffectType.Stun: return @"Stun";
                case global::MelroLor.EEffectType.CharacterPoison: return @"CharacterPoison";
                case global::MelroLor.EEffectType.Sprint: return @"Sprint";
                case global::MelroLor.EEffectType.Slowdown: return @"Slowdown";
                case global::MelroLor.EEffectType.MonsterPoison: return @"MonsterPoison";
                case global::MelroLor.EEffectType.Combustion: return @"Combustion";
                case global::MelroLor.EEffectType.Burning: return @"Burning";
                default: throw CreateInvalidEnumValueException(((System.Int64)(val)).ToString(System.Globalization.CultureInfo.InvariantCulture), typeof(global::MelroLor.EEffectType).FullName);
            }
        }
    
        /// <summary>
        /// XmlSerializationWriter requires this override. It is left empty, so this writer
        /// registers no type callbacks.
        /// </summary>
        protected override void InitCallbacks() {
        }
    }
    
    /// <summary>
    /// Shared base for the root serializers below. XmlSerializer's public Serialize and Deserialize
    /// ask it for a writer or reader and then call the protected overloads, so each subclass only
    /// has to choose which root method to call on the object it gets back.
    /// </summary>
    public class BaseXmlSerializer : System.Xml.Serialization.XmlSerializer {
        
        /// <summary>
        /// A new GeneratedReader is created per call, so no reader state carries over from one
        /// deserialization to the next.
        /// </summary>
        protected override XmlSerializationReader CreateReader() {
            return new GeneratedReader();
        }
        
        /// <summary>
        /// The subclasses cast this writer to GeneratedWriter, which succeeds because it is created
        /// here; a writer of another type passed straight to the protected Serialize would fail
        /// that cast.
        /// </summary>
        protected override XmlSerializationWriter CreateWriter() {
            return new GeneratedWriter();
        }
        
        /// <summary>
        /// Reports true for every reader without looking at it, so callers cannot use this check to
        /// choose among the subclasses below by root element.
        /// </summary>
        public override bool CanDeserialize(System.Xml.XmlReader xmlReader) {
            return true;
        }
    }
    
    /// <summary>
    /// Each subclass must pair the write and read of the same root so that a document it writes can
    /// be read back by the same class; here the root is BehaviorTreesDictionary.
    /// </summary>
    public sealed class behaviorTreesSerializer : BaseXmlSerializer {
        
        /// <summary>
        /// The writer arrives from CreateWriter on the public path, so the cast holds; obj must be
        /// something WriteRoot_BehaviorTreesDictionary accepts.
        /// </summary>
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_BehaviorTreesDictionary(obj);
        }
        
        /// <summary>
        /// Returns whatever ReadRoot_BehaviorTreesDictionary builds; callers cast the object result
        /// themselves.
        /// </summary>
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_BehaviorTreesDictionary();
        }
    }
    
    /// <summary>
    /// Handles the CompositeTask root on both the write and read sides.
    /// </summary>
    public sealed class CompositeTaskSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_CompositeTask(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_CompositeTask();
        }
    }
    
    /// <summary>
    /// Handles the CallForBackup root on both sides.
    /// </summary>
    public sealed class callForBackupSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_CallForBackup(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_CallForBackup();
        }
    }
    
    /// <summary>
    /// The class name and the root differ: this one writes and reads the GoToTask root.
    /// </summary>
    public sealed class goToSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_GoToTask(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_GoToTask();
        }
    }
    
    /// <summary>
    /// Despite the name, the root handled here is IsCharacterInAggroRadius on both sides.
    /// </summary>
    public sealed class isPlayerInAggroRadiusSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_IsCharacterInAggroRadius(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_IsCharacterInAggroRadius();
        }
    }
    
    /// <summary>
    /// Despite the name, the root handled here is IsCharacterInRoom on both sides.
    /// </summary>
    public sealed class isPlayerInRoomSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_IsCharacterInRoom(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_IsCharacterInRoom();
        }
    }
    
    /// <summary>
    /// Handles the SelectTargetTask root.
    /// </summary>
    public sealed class selectSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_SelectTargetTask(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_SelectTargetTask();
        }
    }
    
    /// <summary>
    /// Handles the TimeoutTask root.
    /// </summary>
    public sealed class timeoutSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_TimeoutTask(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_TimeoutTask();
        }
    }
    
    /// <summary>
    /// Handles the UseSkillTask root.
    /// </summary>
    public sealed class useSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_UseSkillTask(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_UseSkillTask();
        }
    }
    
    /// <summary>
    /// Handles the ObjectBehaviorTree root.
    /// </summary>
    public sealed class treeSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_ObjectBehaviorTree(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_ObjectBehaviorTree();
        }
    }
    
    /// <summary>
    /// The class name does not name its root: this one writes and reads Selector.
    /// </summary>
    public sealed class anySerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_Selector(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_Selector();
        }
    }
    
    /// <summary>
    /// The class name does not name its root: this one writes and reads Sequence.
    /// </summary>
    public sealed class allSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_Sequence(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_Sequence();
        }
    }
    
    /// <summary>
    /// Handles the Task root.
    /// </summary>
    public sealed class TaskSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_Task(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_Task();
        }
    }
    
    /// <summary>
    /// Handles the BotsList root.
    /// </summary>
    public sealed class BotLevelsSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_BotsList(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_BotsList();
        }
    }
    
    /// <summary>
    /// Handles the BotLevel root. It is distinct from LevelSerializer1, which handles DailyLevel,
    /// so choosing between the two depends on the root, not the similar names.
    /// </summary>
    public sealed class LevelSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_BotLevel(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_BotLevel();
        }
    }
    
    public sealed class ConvertationTableSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_ConvertationTable(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_ConvertationTable();
        }
    }
    
    /// <summary>
    /// Handles the DailyRewardsList root.
    /// </summary>
    public sealed class RewardLevelsSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_DailyRewardsList(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_DailyRewardsList();
        }
    }
    
    /// <summary>
    /// Handles the DailyLevel root; see LevelSerializer for the BotLevel counterpart.
    /// </summary>
    public sealed class LevelSerializer1 : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_DailyLevel(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_DailyLevel();
        }
    }
    
    /// <summary>
    /// Handles the EffectsDict root.
    /// </summary>
    public sealed class EffectsSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_EffectsDict(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_EffectsDict();
        }
    }
    
    public sealed class EffectInfoSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_EffectInfo(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_EffectInfo();
        }
    }
    
    /// <summary>
    /// Handles the EffectBaseLevelInfo root.
    /// </summary>
    public sealed class EffectLevelSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_EffectBaseLevelInfo(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_EffectBaseLevelInfo();
        }
    }
    
    /// <summary>
    /// Handles the DamageOverTimeEffectLevel root.
    /// </summary>
    public sealed class DoTEffectLevelSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_DamageOverTimeEffectLevel(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_DamageOverTimeEffectLevel();
        }
    }
    
    public sealed class SpeedEffectLevelSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_SpeedEffectLevel(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_SpeedEffectLevel();
        }
    }
    
    /// <summary>
    /// Handles the EquipSetsDict root; EquipmentSerializer below handles EquipDict.
    /// </summary>
    public sealed class EquipmentSetsSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_EquipSetsDict(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_EquipSetsDict();
        }
    }
    
    public sealed class EquipmentSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_EquipDict(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_EquipDict();
        }
    }
    
    /// <summary>
    /// Handles the ModifiersDict root; ModifierSerializer below handles a single Modifier.
    /// </summary>
    public sealed class ModifiersDictSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_ModifiersDict(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_ModifiersDict();
        }
    }
    
    public sealed class ModifierSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_Modifier(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_Modifier();
        }
    }
    
    /// <summary>
    /// Handles the DungeonObjectState root.
    /// </summary>
    public sealed class DungeonObjectSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_DungeonObjectState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_DungeonObjectState();
        }
    }
    
    public sealed class GridObjectSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_GridObjectState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_GridObjectState();
        }
    }
    
    /// <summary>
    /// Handles the GridObjectStateValuePairInt32 root.
    /// </summary>
    public sealed class ValuePairOfInt32Serializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_GridObjectStateValuePairInt32(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_GridObjectStateValuePairInt32();
        }
    }
    
    /// <summary>
    /// Handles the GridObjectStateShape root; ArrayOfShapeSerializer below uses differently
    /// suffixed methods.
    /// </summary>
    public sealed class shapeSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_GridObjectStateShape(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_GridObjectStateShape();
        }
    }
    
    /// <summary>
    /// Writes through WriteRoot_GridObjectStateShape0 but reads through
    /// ReadRoot_GridObjectStateShape1, so a change to either side must be checked against the
    /// other.
    /// </summary>
    public sealed class ArrayOfShapeSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_GridObjectStateShape0(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_GridObjectStateShape1();
        }
    }
    
    /// <summary>
    /// Handles the LaboratoryState root.
    /// </summary>
    public sealed class LaboratorySerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_LaboratoryState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_LaboratoryState();
        }
    }
    
    /// <summary>
    /// Handles the ObstacleState root.
    /// </summary>
    public sealed class ObstacleSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_ObstacleState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_ObstacleState();
        }
    }
    
    /// <summary>
    /// Handles the RoomCollectableState root.
    /// </summary>
    public sealed class CollectableSerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_RoomCollectableState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_RoomCollectableState();
        }
    }
    
    /// <summary>
    /// Handles the RoomFactoryState root.
    /// </summary>
    public sealed class FactorySerializer : BaseXmlSerializer {
        
        protected override void Serialize(object obj, XmlSerializationWriter writer) {
            ((GeneratedWriter)(writer)).WriteRoot_RoomFactoryState(obj);
        }
        
        protected override object Deserialize(XmlSerializationReader reader) {
            return ((GeneratedReader)(reader)).ReadRoot_RoomFactoryState();
        }
    }
}
