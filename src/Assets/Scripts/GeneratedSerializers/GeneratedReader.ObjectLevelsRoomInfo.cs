/*
 * Turns XML describing rooms, object levels and their settings into MelroLor objects, reading one
 * element per call through the reader held by the base class. Every reader follows the same steps:
 * honour xsi:nil when allowed, check or redirect on xsi:type, build the object, copy known
 * attributes, then walk child elements until the closing tag. ReadObject_RoomInfo hands off to the
 * BreweryInfo and LootableInfo readers, and ReadObject_Basic hands off to the per-kind level
 * readers, so a caller can get a subtype instance. The info readers call ReadObject_levels for
 * their level list, and it calls the level readers, so data flows from the outer info element down
 * to each level entry. The methods share only the reader cursor: each starts on its element's
 * start tag and must finish just past its end tag, which the calling loops depend on.
 */
namespace Mono.GeneratedSerializers.Literal {
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

	public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {
		
		/// <summary>
		/// Reads a levels element into an ObjectLevelInfoList whose List holds one entry per
		/// recognised child, in document order. With isNullable false, as the info readers pass,
		/// xsi:nil is not consulted. With checkType true, any xsi:type other than levels in the
		/// empty namespace throws. For example &lt;levels&gt;&lt;SkillLevel/&gt;&lt;Basic
		/// Hp="5"/&gt;&lt;/levels&gt; yields a list of two: the SkillLevel reader's result followed
		/// by an ObjectBaseLevelInfo with Hp 5.
		/// </summary>
		public MelroLor.ObjectLevelInfoList ReadObject_levels(bool isNullable, bool checkType) {
			MelroLor.ObjectLevelInfoList o = null;
			// ReadNull is only asked when the caller allows null; it detects an xsi:nil element,
			// and the early return gives the caller null instead of an empty list.
			if (isNullable && base.ReadNull()) return null;
			if (checkType) {
				// GetXsiType returns null when the element carries no xsi:type, so a missing type
				// attribute is accepted and only a conflicting one is rejected.
				System.Xml.XmlQualifiedName t = base.GetXsiType();
				if (t != null) {
					if (t.Name != "levels" || t.Namespace != @"")
						throw base.CreateUnknownTypeException(t);
				}
			}
			// The object exists before attributes are read so that UnknownNode can be given it as
			// the owner of any stray attribute or child.
			o = new global::MelroLor.ObjectLevelInfoList();
			
			base.Reader.MoveToElement();
			// The levels element defines no attributes of its own: namespace declarations are
			// passed over silently and every other attribute goes to UnknownNode.
			while (base.Reader.MoveToNextAttribute()) {
				if (IsXmlnsAttribute(base.Reader.Name)) {
				}
				else {
					UnknownNode((object)o);
				}
			}
			// Returns the cursor from the last attribute to the element node, since IsEmptyElement
			// and ReadStartElement must be asked there.
			base.Reader.MoveToElement();
			base.Reader.MoveToElement();
			// A self-closing <levels/> has no end tag to read, so Skip moves past it and the
			// method returns at once.
			if (base.Reader.IsEmptyElement) {
				base.Reader.Skip();
				// Callers get a non-null List even for an empty element, so code reading
				// LevelInfoList.List after a levels element was present need not test it for null.
				if ((object)(o.List) == null) o.@List = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
				return o;
			}
			// Consumes the start tag; MoveToContent then skips whitespace, comments and processing
			// instructions so the loop sees the first child element or the end tag.
			base.Reader.ReadStartElement();
			base.Reader.MoveToContent();
			bool readerChoiceIdentifier_List = false;
			// Reuses a List the object may already hold, so entries are appended to it rather than
			// replacing it; a new list is made and stored on the object only when none exists.
			global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo> levelList = (global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>)o.@List;
			if ((object)(levelList) == null) { levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>(); o.@List = (global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>)levelList;}
			int whileIterations1 = 0;
			// Loops until the matching end tag. Each branch must leave the cursor after the node
			// it handled: the ReadObject_ calls consume their whole element, UnknownNode is relied
			// on for everything else, and MoveToContent at the bottom skips whitespace before the
			// next test.
			while (base.Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (base.Reader.NodeType == System.Xml.XmlNodeType.Element) {
					// Each child element name picks the reader for one level kind. Names are
					// matched exactly and only in the empty namespace, so a prefixed or misspelt
					// element falls through to UnknownNode. Nullable is false and type checking
					// on, so a child may still carry an xsi:type its reader accepts.
					if (base.Reader.LocalName == @"CharacterLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						// The cast lets each kind's result be stored in the list of
						// ObjectBaseLevelInfo, so entries of different kinds share one list in the
						// order they appear.
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_CharacterLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"StorageLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_StorageLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"SkillLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_SkillLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"SkillTargetRequired" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_SkillTargetRequired(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"SkillDamageLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_SkillDamageLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"GeneratorLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_GeneratorLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"CollectableLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_CollectableLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"MonsterLevel" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						levelList.Add((global::MelroLor.ObjectBaseLevelInfo)ReadObject_MonsterLevel(false, true));
						whileIterations1++;
					}
					else if (base.Reader.LocalName == @"Basic" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_List) {
						if ((object)(levelList) == null) levelList = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
						// ReadObject_Basic already returns ObjectBaseLevelInfo, and may hand back
						// a subtype level when the Basic element carries an xsi:type naming one.
						levelList.Add(ReadObject_Basic(false, true));
						whileIterations1++;
					}
					else {
						// Unrecognised child elements are handed to UnknownNode and add nothing to
						// the list.
						UnknownNode((object)o);
					}
				}
				else {
					// Text or other non-element content directly inside levels is also passed to
					// UnknownNode rather than stored.
					UnknownNode((object)o);
				}
				base.Reader.MoveToContent();
			}
			// Repeats the non-null guarantee for the list once all children are read.
			if ((object)(o.List) == null) o.@List = new global::System.Collections.Generic.List<global::MelroLor.ObjectBaseLevelInfo>();
			// ReadEndElement consumes </levels>, leaving the cursor on the parent's next node for
			// the calling loop.
			base.ReadEndElement();
			return o;
		}
		
		/// <summary>
		/// Reads a level entry as the base ObjectBaseLevelInfo, or forwards to a subtype reader
		/// chosen by xsi:type, passing isNullable and checkType through unchanged. For example
		/// &lt;Basic xsi:type="MonsterLevel"/&gt; returns ReadObject_MonsterLevel's result, while
		/// &lt;Basic RequiredObjectLevel="3" Hp="120"/&gt; returns a base instance with
		/// RequiredObjectLevel 3 and Hp 120.
		/// </summary>
		public global::MelroLor.ObjectBaseLevelInfo ReadObject_Basic(bool isNullable, bool checkType) {
			global::MelroLor.ObjectBaseLevelInfo o = null;
			if (isNullable && base.ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = base.GetXsiType();
				if (t != null) {
					// Eight xsi:type names are forwarded before any object is built. Their order
					// does not matter because each test matches one exact name; any name other
					// than these eight and Basic throws at the final test.
					if (t.Name == "SkillLevel" && t.Namespace == @"") return ReadObject_SkillLevel(isNullable, checkType);
					if (t.Name == "SkillTargetRequired" && t.Namespace == @"") return ReadObject_SkillTargetRequired(isNullable, checkType);
					if (t.Name == "SkillDamageLevel" && t.Namespace == @"") return ReadObject_SkillDamageLevel(isNullable, checkType);
					if (t.Name == "MonsterLevel" && t.Namespace == @"") return ReadObject_MonsterLevel(isNullable, checkType);
					if (t.Name == "CharacterLevel" && t.Namespace == @"") return ReadObject_CharacterLevel(isNullable, checkType);
					if (t.Name == "StorageLevel" && t.Namespace == @"") return ReadObject_StorageLevel(isNullable, checkType);
					if (t.Name == "CollectableLevel" && t.Namespace == @"") return ReadObject_CollectableLevel(isNullable, checkType);
					if (t.Name == "GeneratorLevel" && t.Namespace == @"") return ReadObject_GeneratorLevel(isNullable, checkType);
					if (t.Name != "Basic" || t.Namespace != @"")
						throw base.CreateUnknownTypeException(t);
				}
			}
			// Built only after the xsi:type check has ruled out every subtype level kind.
			o = new global::MelroLor.ObjectBaseLevelInfo();
			
			base.Reader.MoveToElement();
			while (base.Reader.MoveToNextAttribute()) {
				if (base.Reader.LocalName == @"RequiredObjectLevel"&& base.Reader.NamespaceURI == @"") {
					// Integer attributes use Int32.Parse with the invariant culture, which allows
					// surrounding whitespace and a leading sign but no group separators: "120" and
					// " -5 " parse, "1,000" throws FormatException, and values above 2147483647
					// throw OverflowException.
					o.@RequiredObjectLevel = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"LaboratoryUpgradeCost"&& base.Reader.NamespaceURI == @"") {
					o.@LaboratoryUpgradeCost = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"LaboratoryUpgradeDuration"&& base.Reader.NamespaceURI == @"") {
					// Durations are parsed as UInt32, so a negative value such as "-1" throws
					// OverflowException, while values up to 4294967295 are accepted.
					o.@LaboratoryUpgradeDuration = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"UpgradeCost"&& base.Reader.NamespaceURI == @"") {
					o.@UpgradeCost = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"UpgradeDuration"&& base.Reader.NamespaceURI == @"") {
					o.@UpgradeDuration = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"Hp"&& base.Reader.NamespaceURI == @"") {
					o.@Hp = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"XpAmount"&& base.Reader.NamespaceURI == @"") {
					o.@XpAmount = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"VisualLevel"&& base.Reader.NamespaceURI == @"") {
					o.@VisualLevel = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else {
					// Attributes with no matching field: namespace declarations are ignored, and
					// any other attribute goes to UnknownNode.
					if (IsXmlnsAttribute(base.Reader.Name)) {
					}
					else {
						UnknownNode((object)o);
					}
				}
			}
			base.Reader.MoveToElement();
			base.Reader.MoveToElement();
			// A self-closing element is skipped and the object returned with only its attribute
			// values set.
			if (base.Reader.IsEmptyElement) {
				base.Reader.Skip();
				return o;
			}
			base.Reader.ReadStartElement();
			base.Reader.MoveToContent();
			// Child content carries no data for a base level: element children and other nodes
			// alike go to UnknownNode, and reading stops at the element's own end tag.
			while (base.Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (base.Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode((object)o);
				}
				else {
					UnknownNode((object)o);
				}
				base.Reader.MoveToContent();
			}
			// Consumes the end tag so the calling loop resumes on the next sibling.
			base.ReadEndElement();
			return o;
		}
		
		/// <summary>
		/// Reads a BreweryInfo: the eight attributes shared with RoomInfo plus
		/// LowPotionsMessagePercent, then the same child set as ReadObject_RoomInfo. It is reached
		/// directly or through ReadObject_RoomInfo when xsi:type is BreweryInfo, and any other
		/// xsi:type throws, so it never forwards further.
		/// </summary>
		public global::MelroLor.BreweryInfo ReadObject_BreweryInfo(bool isNullable, bool checkType) {
			global::MelroLor.BreweryInfo o = null;
			if (isNullable && base.ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = base.GetXsiType();
				if (t != null) {
					if (t.Name != "BreweryInfo" || t.Namespace != @"")
						throw base.CreateUnknownTypeException(t);
				}
			}
			o = new global::MelroLor.BreweryInfo();
			
			base.Reader.MoveToElement();
			while (base.Reader.MoveToNextAttribute()) {
				if (base.Reader.LocalName == @"ObjectName"&& base.Reader.NamespaceURI == @"") {
					// String attributes are copied as read; an attribute that is absent leaves its
					// field untouched.
					o.@ObjectName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"Description"&& base.Reader.NamespaceURI == @"") {
					o.@Description = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"FullDescription"&& base.Reader.NamespaceURI == @"") {
					o.@FullDescription = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"UpgradeResource"&& base.Reader.NamespaceURI == @"") {
					o.@UpgradeResource = (global::MelroLor.EResourceType)GetEnumValue_EResourceType(base.Reader.Value);
				}
				else if (base.Reader.LocalName == @"ObjectPrefabPath"&& base.Reader.NamespaceURI == @"") {
					o.@ObjectPrefabPath = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"IconSpriteName"&& base.Reader.NamespaceURI == @"") {
					o.@IconSpriteName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"ProductionBoostDuration"&& base.Reader.NamespaceURI == @"") {
					// Unsigned like the level durations, so a negative boost duration is rejected
					// by the parse.
					o.@ProductionBoostDuration = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"ProductionBoostRatio"&& base.Reader.NamespaceURI == @"") {
					// XmlConvert.ToSingle follows XML Schema float rules instead of the current
					// culture, so "1.5" reads as 1.5 on any locale, "INF" and "NaN" are accepted,
					// and "1,5" throws FormatException.
					o.@ProductionBoostRatio = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
				}
				else if (base.Reader.LocalName == @"LowPotionsMessagePercent"&& base.Reader.NamespaceURI == @"") {
					// Parsed as UInt32, so a negative percent throws; no upper bound is applied
					// here, so "150" is stored as 150.
					o.@LowPotionsMessagePercent = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else {
					if (IsXmlnsAttribute(base.Reader.Name)) {
					}
					else {
						UnknownNode((object)o);
					}
				}
			}
			base.Reader.MoveToElement();
			base.Reader.MoveToElement();
			if (base.Reader.IsEmptyElement) {
				base.Reader.Skip();
				return o;
			}
			base.Reader.ReadStartElement();
			base.Reader.MoveToContent();
			// One flag per target property records whether it has been filled. DefaultState is
			// shared by many element names, so only the first state element counts: with <Room/>
			// followed by <Monster/>, DefaultState comes from the Room reader and Monster goes to
			// UnknownNode. levels, instances and shape likewise take only their first occurrence.
			bool readerChoiceIdentifier_LevelInfoList = false;
			bool readerChoiceIdentifier_AvailabilityList = false;
			bool readerChoiceIdentifier_Shape = false;
			bool readerChoiceIdentifier_DefaultState = false;
			// Children may appear in any order, since each pass tests every name against the
			// current element; the loop ends at the element's own end tag.
			while (base.Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (base.Reader.NodeType == System.Xml.XmlNodeType.Element) {
					// Each state element calls its own reader with nullable false and type
					// checking on, and its result becomes DefaultState.
					if (base.Reader.LocalName == @"DungeonObject" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_DungeonObject(false, true);
					}
					else if (base.Reader.LocalName == @"Collectable" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Collectable(false, true);
					}
					else if (base.Reader.LocalName == @"Laboratory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Laboratory(false, true);
					}
					else if (base.Reader.LocalName == @"Storage" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Storage(false, true);
					}
					else if (base.Reader.LocalName == @"levels" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_LevelInfoList) {
						readerChoiceIdentifier_LevelInfoList = true;
						o.@LevelInfoList = ReadObject_levels(false, true);
					}
					else if (base.Reader.LocalName == @"Generator" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Generator(false, true);
					}
					else if (base.Reader.LocalName == @"Obstacle" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Obstacle(false, true);
					}
					else if (base.Reader.LocalName == @"instances" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_AvailabilityList) {
						readerChoiceIdentifier_AvailabilityList = true;
						o.@AvailabilityList = ReadObject_instances(false, true);
					}
					else if (base.Reader.LocalName == @"Monster" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Monster(false, true);
					}
					else if (base.Reader.LocalName == @"Factory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Factory(false, true);
					}
					else if (base.Reader.LocalName == @"shape" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_Shape) {
						readerChoiceIdentifier_Shape = true;
						o.@Shape = ReadObject_shape(false, true);
					}
					else if (base.Reader.LocalName == @"SkillFactory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_SkillFactory(false, true);
					}
					else if (base.Reader.LocalName == @"Room" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Room(false, true);
					}
					else {
						// Unmatched names, repeats of an already filled property, and names in any
						// other namespace all end up here.
						UnknownNode((object)o);
					}
				}
				else {
					UnknownNode((object)o);
				}
				base.Reader.MoveToContent();
			}
			// Any child property whose element never appeared keeps whatever value the object held
			// before reading; unlike ReadObject_levels, nothing here substitutes an empty list.
			base.ReadEndElement();
			return o;
		}
		
		/// <summary>
		/// Reads a LootableInfo: the eight attributes shared with RoomInfo plus LootPercent, then
		/// the same children as the other info readers. An xsi:type other than LootableInfo throws,
		/// so it never forwards.
		/// </summary>
		public global::MelroLor.LootableInfo ReadObject_LootableInfo(bool isNullable, bool checkType) {
			global::MelroLor.LootableInfo o = null;
			if (isNullable && base.ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = base.GetXsiType();
				if (t != null) {
					if (t.Name != "LootableInfo" || t.Namespace != @"")
						throw base.CreateUnknownTypeException(t);
				}
			}
			o = new global::MelroLor.LootableInfo();
			
			base.Reader.MoveToElement();
			while (base.Reader.MoveToNextAttribute()) {
				if (base.Reader.LocalName == @"ObjectName"&& base.Reader.NamespaceURI == @"") {
					o.@ObjectName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"Description"&& base.Reader.NamespaceURI == @"") {
					o.@Description = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"FullDescription"&& base.Reader.NamespaceURI == @"") {
					o.@FullDescription = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"UpgradeResource"&& base.Reader.NamespaceURI == @"") {
					o.@UpgradeResource = (global::MelroLor.EResourceType)GetEnumValue_EResourceType(base.Reader.Value);
				}
				else if (base.Reader.LocalName == @"ObjectPrefabPath"&& base.Reader.NamespaceURI == @"") {
					o.@ObjectPrefabPath = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"IconSpriteName"&& base.Reader.NamespaceURI == @"") {
					o.@IconSpriteName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"ProductionBoostDuration"&& base.Reader.NamespaceURI == @"") {
					o.@ProductionBoostDuration = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"ProductionBoostRatio"&& base.Reader.NamespaceURI == @"") {
					o.@ProductionBoostRatio = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
				}
				else if (base.Reader.LocalName == @"LootPercent"&& base.Reader.NamespaceURI == @"") {
					// LootPercent is a signed Int32, so "-10" is accepted; no range check is made
					// here.
					o.@LootPercent = Int32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else {
					if (IsXmlnsAttribute(base.Reader.Name)) {
					}
					else {
						UnknownNode((object)o);
					}
				}
			}
			base.Reader.MoveToElement();
			base.Reader.MoveToElement();
			if (base.Reader.IsEmptyElement) {
				base.Reader.Skip();
				return o;
			}
			base.Reader.ReadStartElement();
			base.Reader.MoveToContent();
			// Same first-wins rule for DefaultState, levels, instances and shape as in
			// ReadObject_BreweryInfo.
			bool readerChoiceIdentifier_LevelInfoList = false;
			bool readerChoiceIdentifier_AvailabilityList = false;
			bool readerChoiceIdentifier_Shape = false;
			bool readerChoiceIdentifier_DefaultState = false;
			while (base.Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (base.Reader.NodeType == System.Xml.XmlNodeType.Element) {
					if (base.Reader.LocalName == @"DungeonObject" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_DungeonObject(false, true);
					}
					else if (base.Reader.LocalName == @"Collectable" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Collectable(false, true);
					}
					else if (base.Reader.LocalName == @"Laboratory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Laboratory(false, true);
					}
					else if (base.Reader.LocalName == @"Storage" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Storage(false, true);
					}
					else if (base.Reader.LocalName == @"levels" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_LevelInfoList) {
						readerChoiceIdentifier_LevelInfoList = true;
						o.@LevelInfoList = ReadObject_levels(false, true);
					}
					else if (base.Reader.LocalName == @"Generator" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Generator(false, true);
					}
					else if (base.Reader.LocalName == @"Obstacle" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Obstacle(false, true);
					}
					else if (base.Reader.LocalName == @"instances" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_AvailabilityList) {
						readerChoiceIdentifier_AvailabilityList = true;
						o.@AvailabilityList = ReadObject_instances(false, true);
					}
					else if (base.Reader.LocalName == @"Monster" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Monster(false, true);
					}
					else if (base.Reader.LocalName == @"Factory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Factory(false, true);
					}
					else if (base.Reader.LocalName == @"shape" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_Shape) {
						readerChoiceIdentifier_Shape = true;
						o.@Shape = ReadObject_shape(false, true);
					}
					else if (base.Reader.LocalName == @"SkillFactory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_SkillFactory(false, true);
					}
					else if (base.Reader.LocalName == @"Room" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Room(false, true);
					}
					else {
						UnknownNode((object)o);
					}
				}
				else {
					UnknownNode((object)o);
				}
				base.Reader.MoveToContent();
			}
			base.ReadEndElement();
			return o;
		}
		
		/// <summary>
		/// Reads the general RoomInfo and serves as the entry for its two subtypes: an xsi:type of
		/// BreweryInfo or LootableInfo returns that reader's result, RoomInfo or no xsi:type builds
		/// a RoomInfo here, and any other name throws. Arguments pass through unchanged, so a
		/// nullable caller keeps that behaviour in the subtype reader.
		/// </summary>
		public global::MelroLor.RoomInfo ReadObject_RoomInfo(bool isNullable, bool checkType) {
			global::MelroLor.RoomInfo o = null;
			if (isNullable && base.ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = base.GetXsiType();
				if (t != null) {
					// Forwarding happens before construction, so the subtype reader starts on the
					// same unread element, attributes included.
					if (t.Name == "BreweryInfo" && t.Namespace == @"") return ReadObject_BreweryInfo(isNullable, checkType);
					if (t.Name == "LootableInfo" && t.Namespace == @"") return ReadObject_LootableInfo(isNullable, checkType);
					if (t.Name != "RoomInfo" || t.Namespace != @"")
						throw base.CreateUnknownTypeException(t);
				}
			}
			o = new global::MelroLor.RoomInfo();
			
			base.Reader.MoveToElement();
			// RoomInfo accepts only the eight attributes shared by all three info readers;
			// LowPotionsMessagePercent or LootPercent on a plain RoomInfo matches no field here
			// and goes to UnknownNode.
			while (base.Reader.MoveToNextAttribute()) {
				if (base.Reader.LocalName == @"ObjectName"&& base.Reader.NamespaceURI == @"") {
					o.@ObjectName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"Description"&& base.Reader.NamespaceURI == @"") {
					o.@Description = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"FullDescription"&& base.Reader.NamespaceURI == @"") {
					o.@FullDescription = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"UpgradeResource"&& base.Reader.NamespaceURI == @"") {
					o.@UpgradeResource = (global::MelroLor.EResourceType)GetEnumValue_EResourceType(base.Reader.Value);
				}
				else if (base.Reader.LocalName == @"ObjectPrefabPath"&& base.Reader.NamespaceURI == @"") {
					o.@ObjectPrefabPath = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"IconSpriteName"&& base.Reader.NamespaceURI == @"") {
					o.@IconSpriteName = base.Reader.Value;
				}
				else if (base.Reader.LocalName == @"ProductionBoostDuration"&& base.Reader.NamespaceURI == @"") {
					o.@ProductionBoostDuration = UInt32.Parse(base.Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (base.Reader.LocalName == @"ProductionBoostRatio"&& base.Reader.NamespaceURI == @"") {
					o.@ProductionBoostRatio = System.Xml.XmlConvert.ToSingle(base.Reader.Value);
				}
				else {
					if (IsXmlnsAttribute(base.Reader.Name)) {
					}
					else {
						UnknownNode((object)o);
					}
				}
			}
			base.Reader.MoveToElement();
			base.Reader.MoveToElement();
			// An attribute-only <RoomInfo/> returns here, leaving DefaultState, LevelInfoList,
			// AvailabilityList and Shape untouched.
			if (base.Reader.IsEmptyElement) {
				base.Reader.Skip();
				return o;
			}
			base.Reader.ReadStartElement();
			base.Reader.MoveToContent();
			bool readerChoiceIdentifier_LevelInfoList = false;
			bool readerChoiceIdentifier_AvailabilityList = false;
			bool readerChoiceIdentifier_Shape = false;
			// For example, children <shape/><levels/><Storage/><Room/> fill Shape, LevelInfoList
			// and DefaultState from Storage; the Room element arrives after DefaultState is set
			// and goes to UnknownNode.
			bool readerChoiceIdentifier_DefaultState = false;
			while (base.Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (base.Reader.NodeType == System.Xml.XmlNodeType.Element) {
					if (base.Reader.LocalName == @"DungeonObject" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_DungeonObject(false, true);
					}
					else if (base.Reader.LocalName == @"Collectable" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Collectable(false, true);
					}
					else if (base.Reader.LocalName == @"Laboratory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Laboratory(false, true);
					}
					else if (base.Reader.LocalName == @"Storage" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Storage(false, true);
					}
					else if (base.Reader.LocalName == @"levels" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_LevelInfoList) {
						readerChoiceIdentifier_LevelInfoList = true;
						o.@LevelInfoList = ReadObject_levels(false, true);
					}
					else if (base.Reader.LocalName == @"Generator" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Generator(false, true);
					}
					else if (base.Reader.LocalName == @"Obstacle" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Obstacle(false, true);
					}
					else if (base.Reader.LocalName == @"instances" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_AvailabilityList) {
						readerChoiceIdentifier_AvailabilityList = true;
						o.@AvailabilityList = ReadObject_instances(false, true);
					}
					else if (base.Reader.LocalName == @"Monster" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Monster(false, true);
					}
					else if (base.Reader.LocalName == @"Factory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Factory(false, true);
					}
					else if (base.Reader.LocalName == @"shape" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_Shape) {
						readerChoiceIdentifier_Shape = true;
						o.@Shape = ReadObject_shape(false, true);
					}
					else if (base.Reader.LocalName == @"SkillFactory" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_SkillFactory(false, true);
					}
					else if (base.Reader.LocalName == @"Room" && base.Reader.NamespaceURI == @"" && !readerChoiceIdentifier_DefaultState) {
						readerChoiceIdentifier_DefaultState = true;
						o.@DefaultState = ReadObject_Room(false, true);
					}
					else {
						UnknownNode((object)o);
					}
				}
				else {
					UnknownNode((object)o);
				}
				base.Reader.MoveToContent();
			}
			// Consumes the closing tag so the caller's own loop continues with the next sibling.
			base.ReadEndElement();
			return o;
		}
	}
}
