using System;
using System.Xml.Serialization;


#if !ARCADE_STANDALONE

#pragma warning disable 219
#pragma warning disable 414
namespace Mono.GeneratedSerializers.Literal {
	public partial class GeneratedReader : System.Xml.Serialization.XmlSerializationReader {
		
		public MelroLor.RoomGeneratorLevelInfo ReadObject_GeneratorLevel (bool isNullable, bool checkType)
		{
			MelroLor.RoomGeneratorLevelInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "GeneratorLevel" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.RoomGeneratorLevelInfo)Activator.CreateInstance(typeof(MelroLor.RoomGeneratorLevelInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == string.Empty) {
				o.RequiredObjectLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == string.Empty) {
				o.Hp = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == string.Empty) {
				o.XpAmount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == string.Empty) {
				o.VisualLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "OutputCapacity" && Reader.NamespaceURI == string.Empty) {
				o.OutputCapacity = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "ItemsPerHour" && Reader.NamespaceURI == string.Empty) {
				o.ItemsPerHour = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "ProductionBoostPrice" && Reader.NamespaceURI == string.Empty) {
				o.ProductionBoostPrice = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "ProductionCost" && Reader.NamespaceURI == string.Empty) {
				o.ProductionCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "ProductionCostResource" && Reader.NamespaceURI == string.Empty) {
				o.ProductionCostResource = GetEnumValue_EResourceType(Reader.Value);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		public MelroLor.RoomCollectableLevelInfo ReadObject_CollectableLevel (bool isNullable, bool checkType)
		{
			MelroLor.RoomCollectableLevelInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name == "GeneratorLevel" && t.Namespace == string.Empty)
				return ReadObject_GeneratorLevel(isNullable, checkType);
			else if (t.Name != "CollectableLevel" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.RoomCollectableLevelInfo)Activator.CreateInstance(typeof(MelroLor.RoomCollectableLevelInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == string.Empty) {
				o.RequiredObjectLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == string.Empty) {
				o.Hp = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == string.Empty) {
				o.XpAmount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == string.Empty) {
				o.VisualLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "OutputCapacity" && Reader.NamespaceURI == string.Empty) {
				o.OutputCapacity = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		public MelroLor.RoomStorageLevelInfo ReadObject_StorageLevel (bool isNullable, bool checkType)
		{
			MelroLor.RoomStorageLevelInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "StorageLevel" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.RoomStorageLevelInfo)Activator.CreateInstance(typeof(MelroLor.RoomStorageLevelInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "RequiredObjectLevel" && Reader.NamespaceURI == string.Empty) {
				o.RequiredObjectLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "LaboratoryUpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.LaboratoryUpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeCost" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeCost = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "UpgradeDuration" && Reader.NamespaceURI == string.Empty) {
				o.UpgradeDuration = UInt32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "Hp" && Reader.NamespaceURI == string.Empty) {
				o.Hp = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "XpAmount" && Reader.NamespaceURI == string.Empty) {
				o.XpAmount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "VisualLevel" && Reader.NamespaceURI == string.Empty) {
				o.VisualLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "Capacity" && Reader.NamespaceURI == string.Empty) {
				o.Capacity = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		public MelroLor.AvailabilityList ReadObject_instances (bool isNullable, bool checkType)
		{
			MelroLor.AvailabilityList o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "instances" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.AvailabilityList)Activator.CreateInstance(typeof(MelroLor.AvailabilityList), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
			Reader.MoveToElement();
			Reader.MoveToElement();
			if (Reader.IsEmptyElement) {
				Reader.Skip();
				if (o.List == null) {
					o.List = new System.Collections.Generic.List<MelroLor.AvailabilityInfo>();
				}
				return o;
			}
			Reader.ReadStartElement();
			Reader.MoveToContent();
			bool[] paramsRead = new bool[1];
			System.Collections.Generic.List<MelroLor.AvailabilityInfo> a_0 = o.List;
			if (a_0 == null) {
				a_0 = new System.Collections.Generic.List<MelroLor.AvailabilityInfo>();
			o.List = a_0;
			}
			int nextIndex_0 = 0;
			while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
			if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
			if (Reader.LocalName == "Available" && Reader.NamespaceURI == string.Empty && !paramsRead[0]) {
			if (a_0 == null) {
				a_0 = (System.Collections.Generic.List<MelroLor.AvailabilityInfo>)Activator.CreateInstance(typeof(System.Collections.Generic.List<MelroLor.AvailabilityInfo>), true);
			}
			a_0.Add(ReadObject_Available(false, true));
			nextIndex_0++;
			}
			else {
				UnknownNode (o);
			}
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			if (o.List == null) {
				o.List = new System.Collections.Generic.List<MelroLor.AvailabilityInfo>();
			}
			ReadEndElement();
			return o;
		}

		public MelroLor.AvailabilityInfo ReadObject_Available (bool isNullable, bool checkType)
		{
			MelroLor.AvailabilityInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "Available" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.AvailabilityInfo)Activator.CreateInstance(typeof(MelroLor.AvailabilityInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "AtLevel" && Reader.NamespaceURI == string.Empty) {
				o.AtLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "Count" && Reader.NamespaceURI == string.Empty) {
				o.Count = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}
		
		public MelroLor.ProductsDict ReadObject_ProductsDict (bool isNullable, bool checkType)
		{
			Reader.MoveToContent();
			if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
			if (Reader.LocalName == "Products" && Reader.NamespaceURI == string.Empty) {
			return (MelroLor.ProductsDict) ReadSerializable((System.Xml.Serialization.IXmlSerializable)Activator.CreateInstance(typeof(MelroLor.ProductsDict), true));
			}
			else {
				throw CreateUnknownNodeException();
			}}
			else {
				UnknownNode(null);
			}
			return null;
		}

		public MelroLor.ProductInfo ReadObject_ProductInfo (bool isNullable, bool checkType)
		{
			MelroLor.ProductInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "ProductInfo" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.ProductInfo)Activator.CreateInstance(typeof(MelroLor.ProductInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "SpriteName" && Reader.NamespaceURI == string.Empty) {
				o.SpriteName = Reader.Value;
			}
			else if (Reader.LocalName == "Type" && Reader.NamespaceURI == string.Empty) {
				o.Type = Reader.Value;
			}
			else if (Reader.LocalName == "Name" && Reader.NamespaceURI == string.Empty) {
				o.Name = Reader.Value;
			}
			else if (Reader.LocalName == "Description" && Reader.NamespaceURI == string.Empty) {
				o.Description = Reader.Value;
			}
			else if (Reader.LocalName == "Currency" && Reader.NamespaceURI == string.Empty) {
				o.Currency = Reader.Value;
			}
			else if (Reader.LocalName == "Amount" && Reader.NamespaceURI == string.Empty) {
				o.Amount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}
		
		public MelroLor.QuestsList ReadObject_Quests (bool isNullable, bool checkType)
		{
			MelroLor.QuestsList o = null;
			o = new MelroLor.QuestsList();
			
			if (Reader.IsEmptyElement) {
				Reader.Skip();
			}
			else {
				int whileIterations0 = 0;
				Reader.ReadStartElement();
				Reader.MoveToContent();
				while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
				if (Reader.LocalName == "QuestInfo" && Reader.NamespaceURI == string.Empty) {
					if (o == null) { throw CreateReadOnlyCollectionException("MelroLor.QuestsList"); }
					o.Add(ReadObject_QuestInfo(true, true));
					whileIterations0++;
				}
				else {
				UnknownNode (null);
				}}
				else {
					UnknownNode (null);
				}
				Reader.MoveToContent();
				}
				ReadEndElement();
			}
			
			return o;
		}

		public MelroLor.TimeLimitedQuests ReadObject_TimeLimitedQuests (bool isNullable, bool checkType)
		{
			MelroLor.TimeLimitedQuests o = null;
			o = new MelroLor.TimeLimitedQuests();
			
			if (Reader.IsEmptyElement) {
				Reader.Skip();
			}
			else {
				int whileIterations0 = 0;
				Reader.ReadStartElement();
				Reader.MoveToContent();
				while (Reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
				if (Reader.LocalName == "TimeLimitedQuestInfo" && Reader.NamespaceURI == string.Empty) {
					if (o == null) { throw CreateReadOnlyCollectionException("MelroLor.TimeLimitedQuests"); }
					o.Add(ReadObject_TimeLimitedQuestInfo(true, true));
					whileIterations0++;
				}
				else {
				UnknownNode (null);
				}}
				else {
					UnknownNode (null);
				}
				Reader.MoveToContent();
				}
				ReadEndElement();
			}
			
			return o;
		}

		public MelroLor.QuestInfo ReadObject_QuestInfo (bool isNullable, bool checkType)
		{
			MelroLor.QuestInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name == "TimeLimitedQuestInfo" && t.Namespace == string.Empty)
				return ReadObject_TimeLimitedQuestInfo(isNullable, checkType);
			else if (t.Name != "QuestInfo" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.QuestInfo)Activator.CreateInstance(typeof(MelroLor.QuestInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "key" && Reader.NamespaceURI == string.Empty) {
				o.key = Reader.Value;
			}
			else if (Reader.LocalName == "requiredLevel" && Reader.NamespaceURI == string.Empty) {
				o.requiredLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "maxLevel" && Reader.NamespaceURI == string.Empty) {
				o.maxLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "prevQuestKey" && Reader.NamespaceURI == string.Empty) {
				o.prevQuestKey = Reader.Value;
			}
			else if (Reader.LocalName == "completionCount" && Reader.NamespaceURI == string.Empty) {
				o.completionCount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "questObject" && Reader.NamespaceURI == string.Empty) {
				o.questObject = Reader.Value;
			}
			else if (Reader.LocalName == "reward" && Reader.NamespaceURI == string.Empty) {
				o.reward = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "rewardResType" && Reader.NamespaceURI == string.Empty) {
				o.rewardResType = GetEnumValue_EResourceType(Reader.Value);
			}
			else if (Reader.LocalName == "title" && Reader.NamespaceURI == string.Empty) {
				o.title = Reader.Value;
			}
			else if (Reader.LocalName == "body" && Reader.NamespaceURI == string.Empty) {
				o.body = Reader.Value;
			}
			else if (Reader.LocalName == "typeName" && Reader.NamespaceURI == string.Empty) {
				o.typeName = Reader.Value;
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}

		public MelroLor.TimeLimitedQuestInfo ReadObject_TimeLimitedQuestInfo (bool isNullable, bool checkType)
		{
			MelroLor.TimeLimitedQuestInfo o = null;
			if (isNullable && ReadNull()) return null;
			
			if (checkType) {
			System.Xml.XmlQualifiedName t = GetXsiType();
			if (t != null) {
			if (t.Name != "TimeLimitedQuestInfo" || t.Namespace != string.Empty)
				throw CreateUnknownTypeException(t);
			}} 
			o = (MelroLor.TimeLimitedQuestInfo)Activator.CreateInstance(typeof(MelroLor.TimeLimitedQuestInfo), true);
			Reader.MoveToElement();
			while (Reader.MoveToNextAttribute()) {
			if (Reader.LocalName == "key" && Reader.NamespaceURI == string.Empty) {
				o.key = Reader.Value;
			}
			else if (Reader.LocalName == "requiredLevel" && Reader.NamespaceURI == string.Empty) {
				o.requiredLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "maxLevel" && Reader.NamespaceURI == string.Empty) {
				o.maxLevel = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "prevQuestKey" && Reader.NamespaceURI == string.Empty) {
				o.prevQuestKey = Reader.Value;
			}
			else if (Reader.LocalName == "completionCount" && Reader.NamespaceURI == string.Empty) {
				o.completionCount = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "questObject" && Reader.NamespaceURI == string.Empty) {
				o.questObject = Reader.Value;
			}
			else if (Reader.LocalName == "reward" && Reader.NamespaceURI == string.Empty) {
				o.reward = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (Reader.LocalName == "rewardResType" && Reader.NamespaceURI == string.Empty) {
				o.rewardResType = GetEnumValue_EResourceType(Reader.Value);
			}
			else if (Reader.LocalName == "title" && Reader.NamespaceURI == string.Empty) {
				o.title = Reader.Value;
			}
			else if (Reader.LocalName == "body" && Reader.NamespaceURI == string.Empty) {
				o.body = Reader.Value;
			}
			else if (Reader.LocalName == "typeName" && Reader.NamespaceURI == string.Empty) {
				o.typeName = Reader.Value;
			}
			else if (Reader.LocalName == "duration" && Reader.NamespaceURI == string.Empty) {
				o.duration = Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			else if (IsXmlnsAttribute(Reader.Name)) {
			}
			else {
				UnknownNode(o);
			}}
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
			UnknownNode (o);
			}
			else {
				UnknownNode (o);
			}
			Reader.MoveToContent();
			}
			ReadEndElement();
			return o;
		}
	}
}
#pragma warning restore 219
#pragma warning restore 414
#endif
