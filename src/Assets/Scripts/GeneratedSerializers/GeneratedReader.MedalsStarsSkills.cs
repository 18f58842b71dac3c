/*
 * Reads an XML format into MelroLor objects as part of a partial XmlSerializationReader subclass.
 * The formats are a medals list of MedalInfo entries with optional parameters and one
 * MatchingInfo, a star list of StarInfo thresholds, a skills dictionary read through its own
 * IXmlSerializable code, and skill descriptions with typed level entries. Each element reader
 * expects the reader to be on its element's start tag and leaves it past the matching end tag, so
 * parent readers call child readers from inside their element loops. Apart from the star list and
 * the skills dictionary, every reader works in the same order. It checks xsi:nil if asked, checks
 * xsi:type if asked, creates the instance, reads the attributes, then reads the child nodes. The
 * level readers also switch on xsi:type to build a derived level class.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace Mono.GeneratedSerializers.Literal {
	public partial class GeneratedReader : XmlSerializationReader {
		/// <summary>
		/// Builds a ParametersInfo from the three integer attributes of a parameters element, and
		/// no child content is mapped. With isNullable true, an xsi:nil element yields null before
		/// anything is created. With checkType true, an xsi:type other than unqualified
		/// "parameters" throws, while a missing xsi:type is accepted.
		/// </summary>
		public MelroLor.ParametersInfo ReadObject_parameters(bool isNullable, bool checkType) {
			MelroLor.ParametersInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					// Only an unqualified type name equal to this element's type passes, so
					// xsi:type="MedalInfo" on a parameters element throws here.
					if (t.Name != "parameters" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			// The true argument lets Activator use a non-public parameterless constructor, and
			// attributes absent from the XML keep whatever that constructor sets.
			o = (MelroLor.ParametersInfo) System.Activator.CreateInstance(typeof(MelroLor.ParametersInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				// Attribute names are case-sensitive and must be unqualified. winWeight="3"
				// becomes 3, while a non-integer or out-of-int-range value makes int.Parse throw
				// and aborts the whole read.
				if (Reader.LocalName == "winWeight" && Reader.NamespaceURI == @"") {
					o.WinWeight = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "lossWeight" && Reader.NamespaceURI == @"") {
					o.LossWeight = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "matchingDelta" && Reader.NamespaceURI == @"") {
					o.MatchingDelta = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					// Namespace declarations fall into the empty branch above. Any other
					// attribute, including a namespace-qualified winWeight, goes to UnknownNode
					// instead of being mapped.
					UnknownNode(o);
				}
			}
			// Moves the reader from the last attribute back to the element itself so
			// IsEmptyElement below describes the element; the repeated call has no further effect.
			Reader.MoveToElement();
			Reader.MoveToElement();
			// A self-closing element has no end tag, so Skip moves past it and the
			// ReadStartElement and ReadEndElement pair must not run.
			if (Reader.IsEmptyElement) {
				Reader.Skip();
				return o;
			}
			Reader.ReadStartElement();
			Reader.MoveToContent();
			// No child elements are mapped, so every element, text or other node inside goes to
			// UnknownNode. That call has to move the reader past the node for this loop to end,
			// and MoveToContent then skips whitespace and comments before the end-tag test.
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			// Consumes the end tag, leaving the reader on whatever follows this element in the
			// caller's content.
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads a MedalInfo from its minScore attribute plus at most one parameters child. That
		/// child is read by ReadObject_parameters with nil handling off and xsi:type checking on.
		/// </summary>
		public MelroLor.MedalInfo ReadObject_MedalInfo(bool isNullable, bool checkType) {
			MelroLor.MedalInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "MedalInfo" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.MedalInfo) System.Activator.CreateInstance(typeof(MelroLor.MedalInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "minScore" && Reader.NamespaceURI == @"") {
					o.MinScore = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			// paramsSeen keeps only the first parameters child. A second one fails the !paramsSeen
			// test and goes to UnknownNode, so o.Parameters is never overwritten, and with no such
			// child Parameters keeps its constructed value.
			bool paramsSeen = false;
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					if (Reader.LocalName == "parameters" && Reader.NamespaceURI == @"" && !paramsSeen) {
						paramsSeen = true;
						o.Parameters = ReadObject_parameters(false, true);
					}
					else {
						UnknownNode(o);
					}
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads the diff, lowestTier and highestTier attributes of a MatchingInfo element. The XML
		/// names lowestTier and highestTier map to LowestTierOffset and HighestTierOffset, and a
		/// negative value such as lowestTier="-2" parses as an ordinary int.
		/// </summary>
		public MelroLor.MatchingInfo ReadObject_MatchingInfo(bool isNullable, bool checkType) {
			MelroLor.MatchingInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "MatchingInfo" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.MatchingInfo) System.Activator.CreateInstance(typeof(MelroLor.MatchingInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "diff" && Reader.NamespaceURI == @"") {
					o.Diff = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "lowestTier" && Reader.NamespaceURI == @"") {
					o.LowestTierOffset = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "highestTier" && Reader.NamespaceURI == @"") {
					o.HighestTierOffset = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads the medals list root, where no attributes are mapped and MedalInfo and
		/// MatchingInfo children may come in any order. MedalInfo entries are gathered into a
		/// growable buffer during the loop and stored on the object only after the end tag is
		/// reached.
		/// </summary>
		public MelroLor.MedalsList ReadObject_MedalsList(bool isNullable, bool checkType) {
			MelroLor.MedalsList o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "MedalsList" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.MedalsList) System.Activator.CreateInstance(typeof(MelroLor.MedalsList), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
				}
			}
			Reader.MoveToElement();
			Reader.MoveToElement();
			// An empty list element returns before the array is assigned, so MedalsInfoArray keeps
			// its constructed value. An element holding only a MatchingInfo child instead reaches
			// the assignment below.
			if (Reader.IsEmptyElement) {
				Reader.Skip();
				return o;
			}
			Reader.ReadStartElement();
			Reader.MoveToContent();
			bool matchingSeen = false;
			bool medalsSeen = false;
			// arr_1 is the working buffer and ct_1 the count of filled slots. EnsureArrayIndex
			// returns an array with room at index ct_1, possibly a larger copy, which is why its
			// result is reassigned before each write.
			MelroLor.MedalInfo[] arr_1 = null;
			int ct_1 = 0;
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					// Each MedalInfo child is appended in document order, read with isNullable
					// false so an xsi:nil entry is not turned into null. Three MedalInfo children,
					// even interleaved with a MatchingInfo, end with ct_1 equal to 3.
					if (Reader.LocalName == "MedalInfo" && Reader.NamespaceURI == @"" && !medalsSeen) {
						arr_1 = (MelroLor.MedalInfo[]) EnsureArrayIndex(arr_1, ct_1, typeof(MelroLor.MedalInfo)); arr_1[ct_1++] = ReadObject_MedalInfo(false, true);
					}
					else if (Reader.LocalName == "MatchingInfo" && Reader.NamespaceURI == @"" && !matchingSeen) {
						// Only the first MatchingInfo is kept; later ones go to UnknownNode.
						matchingSeen = true;
						o.MatchingInfo = ReadObject_MatchingInfo(false, true);
					}
					else {
						UnknownNode(o);
					}
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			// ShrinkArray trims the buffer to exactly ct_1 elements, so a buffer with spare
			// capacity holding 3 medals becomes a length-3 array. With no MedalInfo children arr_1
			// is still null, and because isNullable is true MedalsInfoArray is set to null rather
			// than to an empty array.
			arr_1 = (MelroLor.MedalInfo[]) ShrinkArray(arr_1, ct_1, typeof(MelroLor.MedalInfo), true);
			o.MedalsInfoArray = arr_1;
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads one StarInfo from its integer threshold attribute, and any child content goes to
		/// UnknownNode.
		/// </summary>
		public MelroLor.StarInfo ReadObject_StarInfo(bool isNullable, bool checkType) {
			MelroLor.StarInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "StarInfo" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.StarInfo) System.Activator.CreateInstance(typeof(MelroLor.StarInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "threshold" && Reader.NamespaceURI == @"") {
					o.Threshold = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads a StarsList collection without consulting isNullable or checkType, so neither
		/// xsi:nil nor xsi:type on the wrapper is looked at. A new list is always created, and an
		/// empty wrapper yields an empty list, never null.
		/// </summary>
		public MelroLor.StarsList ReadObject_ArrayOfStarInfo(bool isNullable, bool checkType) {
			MelroLor.StarsList o = null;
			o = new MelroLor.StarsList();
			if (Reader.IsEmptyElement) {
				Reader.Skip();
			}
			else {
				int ct_1 = 0;
				Reader.ReadStartElement();
				Reader.MoveToContent();
				while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
					if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
						if (Reader.LocalName == "StarInfo" && Reader.NamespaceURI == @"") {
							if (o == null) throw CreateReadOnlyCollectionException("MelroLor.StarsList");
							// Children are read with isNullable true, so a StarInfo element
							// carrying xsi:nil="true" adds a null entry to the list rather than
							// being skipped.
							o.Add(ReadObject_StarInfo(true, true));
							ct_1++;
						}
						else {
							UnknownNode(null);
						}
					}
					else {
						UnknownNode(null);
					}
					Reader.MoveToContent();
				}
				ReadEndElement();
			}
			return o;
		}

		/// <summary>
		/// Hands a Skills element to SkillsDict's own IXmlSerializable implementation. An instance
		/// is created, through a non-public constructor if needed, and ReadSerializable lets its
		/// ReadXml consume the element; isNullable and checkType are not consulted.
		/// </summary>
		public MelroLor.SkillsDict ReadObject_SkillsDict(bool isNullable, bool checkType) {
			Reader.MoveToContent();
			if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
				if (Reader.LocalName == "Skills" && Reader.NamespaceURI == @"") {
					return (MelroLor.SkillsDict) ReadSerializable(((System.Xml.Serialization.IXmlSerializable)(MelroLor.SkillsDict) System.Activator.CreateInstance(typeof(MelroLor.SkillsDict), true)));
				}
				else {
					// An element with any other name here is an error rather than a skipped node.
					throw CreateUnknownNodeException();
				}
			}
			else {
				// If MoveToContent lands on something other than an element, the node goes to
				// UnknownNode and the method returns null.
				UnknownNode(null);
			}
			return null;
		}

		/// <summary>
		/// Reads a SkillInfo whose string attributes are copied as-is, while the numeric and
		/// boolean ones are converted. The two enum attributes go through the GetEnumValue_
		/// helpers, and the only mapped child is levels, read by ReadObject_levels into
		/// LevelInfoList.
		/// </summary>
		public MelroLor.SkillInfo ReadObject_SkillInfo(bool isNullable, bool checkType) {
			MelroLor.SkillInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "SkillInfo" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.SkillInfo) System.Activator.CreateInstance(typeof(MelroLor.SkillInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "ObjectName" && Reader.NamespaceURI == @"") {
					// String attributes keep the raw text, so ObjectName="" gives an empty string
					// rather than null.
					o.ObjectName = Reader.Value;
				}
				else if (Reader.LocalName == "Description" && Reader.NamespaceURI == @"") {
					o.Description = Reader.Value;
				}
				else if (Reader.LocalName == "FullDescription" && Reader.NamespaceURI == @"") {
					o.FullDescription = Reader.Value;
				}
				else if (Reader.LocalName == "UpgradeResource" && Reader.NamespaceURI == @"") {
					o.UpgradeResource = GetEnumValue_EResourceType(Reader.Value);
				}
				else if (Reader.LocalName == "ObjectPrefabPath" && Reader.NamespaceURI == @"") {
					o.ObjectPrefabPath = Reader.Value;
				}
				else if (Reader.LocalName == "IconSpriteName" && Reader.NamespaceURI == @"") {
					o.IconSpriteName = Reader.Value;
				}
				else if (Reader.LocalName == "TypeName" && Reader.NamespaceURI == @"") {
					o.TypeName = Reader.Value;
				}
				else if (Reader.LocalName == "Sound" && Reader.NamespaceURI == @"") {
					o.Sound = Reader.Value;
				}
				else if (Reader.LocalName == "SoundDelay" && Reader.NamespaceURI == @"") {
					// XmlConvert.ToSingle uses XML Schema float syntax regardless of the current
					// culture. So "0.5" parses on any locale, "0,5" throws, and "INF" or "NaN" are
					// accepted.
					o.SoundDelay = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SlotCost" && Reader.NamespaceURI == @"") {
					o.SlotCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "CanBeUsedInMotion" && Reader.NamespaceURI == @"") {
					// XmlConvert.ToBoolean accepts only "true", "false", "1" and "0" (after
					// trimming), so text such as "True" throws a FormatException.
					o.CanBeUsedInMotion = System.Xml.XmlConvert.ToBoolean(Reader.Value);
				}
				else if (Reader.LocalName == "Target" && Reader.NamespaceURI == @"") {
					o.Target = GetEnumValue_ECharacterSkillTargetType(Reader.Value);
				}
				else if (Reader.LocalName == "AttackAccelerator" && Reader.NamespaceURI == @"") {
					o.AttackAccelerator = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			// Only the first levels child is read; repeats go to UnknownNode.
			bool levelsSeen = false;
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					if (Reader.LocalName == "levels" && Reader.NamespaceURI == @"" && !levelsSeen) {
						levelsSeen = true;
						o.LevelInfoList = ReadObject_levels(false, true);
					}
					else {
						UnknownNode(o);
					}
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Reads a level entry whose concrete class is picked from xsi:type. SkillTargetRequired
		/// and SkillDamageLevel go to their own readers, SkillLevel or no xsi:type builds a base
		/// SkillBaseLevelInfo, and any other type throws. The hand-off happens before any attribute
		/// is read, so the derived reader sees the element from its start. With checkType false the
		/// xsi:type is never read and the base class is always built.
		/// </summary>
		public MelroLor.SkillBaseLevelInfo ReadObject_SkillLevel ( bool isNullable, bool checkType )
		{
			MelroLor.SkillBaseLevelInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name == "SkillTargetRequired" && t.Namespace == @"") return ReadObject_SkillTargetRequired(isNullable, checkType);
					else if (t.Name == "SkillDamageLevel" && t.Namespace == @"") return ReadObject_SkillDamageLevel(isNullable, checkType);
					else if (t.Name != "SkillLevel" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.SkillBaseLevelInfo) System.Activator.CreateInstance(typeof(MelroLor.SkillBaseLevelInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == @"") {
					o.RequiredObjectLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == @"") {
					o.LaboratoryUpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == @"") {
					// Both duration attributes are uint, so a value such as "-1" throws an
					// OverflowException, while the int cost fields accept it.
					o.LaboratoryUpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == @"") {
					o.UpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == @"") {
					o.UpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == @"") {
					o.Hp = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == @"") {
					o.XpAmount = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == @"") {
					o.VisualLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "CoolDown" && Reader.NamespaceURI == @"") {
					o.CoolDown = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "AnimationTime" && Reader.NamespaceURI == @"") {
					o.AnimationTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SkillApplyingTime" && Reader.NamespaceURI == @"") {
					o.SkillApplyingTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// Maps the same attributes as the base level reader plus SkillDistance. An xsi:type of
		/// SkillDamageLevel is forwarded once more, so a damage level reaches its reader whichever
		/// of the two level readers is called first.
		/// </summary>
		public MelroLor.SkillTargetRequiredInfo ReadObject_SkillTargetRequired ( bool isNullable, bool checkType )
		{
			MelroLor.SkillTargetRequiredInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name == "SkillDamageLevel" && t.Namespace == @"") return ReadObject_SkillDamageLevel(isNullable, checkType);
					else if (t.Name != "SkillTargetRequired" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.SkillTargetRequiredInfo) System.Activator.CreateInstance(typeof(MelroLor.SkillTargetRequiredInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == @"") {
					o.RequiredObjectLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == @"") {
					o.LaboratoryUpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == @"") {
					o.LaboratoryUpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == @"") {
					o.UpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == @"") {
					o.UpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == @"") {
					o.Hp = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == @"") {
					o.XpAmount = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == @"") {
					o.VisualLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "CoolDown" && Reader.NamespaceURI == @"") {
					o.CoolDown = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "AnimationTime" && Reader.NamespaceURI == @"") {
					o.AnimationTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SkillApplyingTime" && Reader.NamespaceURI == @"") {
					o.SkillApplyingTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SkillDistance" && Reader.NamespaceURI == @"") {
					o.SkillDistance = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		/// <summary>
		/// The most derived level reader maps every attribute of the two level readers above plus
		/// Damage, EffectType and EffectLevel. It accepts only SkillDamageLevel or no xsi:type, so
		/// nothing is delegated further.
		/// </summary>
		public MelroLor.SkillDamageLevelInfo ReadObject_SkillDamageLevel(bool isNullable, bool checkType)
		{
			MelroLor.SkillDamageLevelInfo o = null;
			if (isNullable && ReadNull()) return null;
			if (checkType) {
				System.Xml.XmlQualifiedName t = GetXsiType();
				if (t != null) {
					if (t.Name != "SkillDamageLevel" || t.Namespace != @"") throw CreateUnknownTypeException(t);
				}
			}
			o = (MelroLor.SkillDamageLevelInfo) System.Activator.CreateInstance(typeof(MelroLor.SkillDamageLevelInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
				if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == @"") {
					o.RequiredObjectLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == @"") {
					o.LaboratoryUpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == @"") {
					o.LaboratoryUpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == @"") {
					o.UpgradeCost = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == @"") {
					o.UpgradeDuration = uint.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == @"") {
					o.Hp = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == @"") {
					o.XpAmount = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == @"") {
					o.VisualLevel = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "CoolDown" && Reader.NamespaceURI == @"") {
					o.CoolDown = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "AnimationTime" && Reader.NamespaceURI == @"") {
					o.AnimationTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SkillApplyingTime" && Reader.NamespaceURI == @"") {
					o.SkillApplyingTime = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "SkillDistance" && Reader.NamespaceURI == @"") {
					o.SkillDistance = System.Xml.XmlConvert.ToSingle(Reader.Value);
				}
				else if (Reader.LocalName == "Damage" && Reader.NamespaceURI == @"") {
					o.Damage = int.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (Reader.LocalName == "EffectType" && Reader.NamespaceURI == @"") {
					o.EffectType = GetEnumValue_EEffectType(Reader.Value);
				}
				else if (Reader.LocalName == "EffectLevel" && Reader.NamespaceURI == @"") {
					// EffectLevel is a byte, so its value must lie in 0 to 255, and "256" or "-1"
					// throws an OverflowException.
					o.EffectLevel = byte.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (IsXmlnsAttribute(Reader.Name)) {
				}
				else {
					UnknownNode(o);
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
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
					UnknownNode(o);
				}
				else {
					UnknownNode(o);
				}
				Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}
	}
}
