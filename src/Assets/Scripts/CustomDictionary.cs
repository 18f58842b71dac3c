/*
 * Provides XML and binary serialization helpers and a dictionary that reads and writes itself as
 * XML. XML deserialization uses a serializer from the shared generated contract when it reports it
 * can handle the type, and otherwise builds an XmlSerializer. SerializableDictionary writes its
 * public fields marked with XmlAttribute as attributes of its root element, then one item element
 * per entry with a key attribute and the serialized value. Reading reverses this and also accepts
 * entries written as the bare value element.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MelroLor
{
	public static class SerializationUtils
	{
		/// <summary>
		/// Clones by round-tripping through BinaryFormatter in memory, so every object in the graph
		/// must be binary-serializable; the stream is rewound to 0 before reading back.
		/// </summary>
		public static T DeepCopy<T>(T specimen)
		{
			var memStream = new System.IO.MemoryStream();
			var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			binaryFormatter.Serialize(memStream, specimen);
			memStream.Position = 0;
			var deserializedSpecimen = (T)binaryFormatter.Deserialize(memStream);
			memStream.Dispose();
			return deserializedSpecimen;
		}

		public static T DeserializeXmlFile<T>(string file)
		{
			// The using block disposes the config reader once deserialization finishes or throws.
			using (var reader = ConfigFilesManager.GetConfigReader(file))
			{
				XmlSerializer serializer;
				if (GeneratedContractSingleton.Instance.CanSerialize(typeof(T)))
				{
					serializer = GeneratedContractSingleton.Instance.GetSerializer(typeof(T));
				}
				else
				{
					serializer = new XmlSerializer(typeof(T));
				}

				return (T)serializer.Deserialize(reader);
			}
		}
	}

	public class GeneratedContractSingleton
	{
		public GeneratedContractSingleton() {}

		/// <summary>
		/// One contract is created when the type loads and is shared by all callers through
		/// Instance.
		/// </summary>
		private static Mono.GeneratedSerializers.Literal.XmlSerializerContract instance = new Mono.GeneratedSerializers.Literal.XmlSerializerContract();
		
		public static Mono.GeneratedSerializers.Literal.XmlSerializerContract Instance
		{
			get
			{
				return instance;
			}
		}
	}
}

[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue>
    : Dictionary<TKey, TValue>, IXmlSerializable
{
	/// <summary>
	/// Enum keys are parsed by name with Enum.Parse, because Convert.ChangeType does not produce
	/// enum values.
	/// </summary>
	readonly bool isEnumKey = typeof(TKey).IsEnum;

	public SerializableDictionary() {}

	protected virtual string ClassAutodetectionNamespace { get { return string.Empty; } }

    #region IXmlSerializable Members
    public XmlSchema GetSchema() { return null; }

    public virtual void ReadXml(XmlReader reader)
    {
		var genericSerializer = new XmlSerializer(typeof(TValue));
		var serializer = MelroLor.GeneratedContractSingleton.Instance.CanSerialize(typeof(TValue)) ? MelroLor.GeneratedContractSingleton.Instance.GetSerializer(typeof(TValue)) : genericSerializer;

		// Only the first XmlAttribute on each public field counts; a missing or empty attribute
		// leaves the field's current value.
		foreach (var field in this.GetType().GetFields())
		{
			var propAttribute = field.GetCustomAttributes(typeof(XmlAttributeAttribute), true).GetEnumerator();
			var attribute = (propAttribute.MoveNext() ? propAttribute.Current : null) as XmlAttributeAttribute;
			if (attribute != null)
			{
				var name = string.IsNullOrEmpty(attribute.AttributeName) ? field.Name : attribute.AttributeName;
				var attributeValue = reader.GetAttribute(name);
				if (!string.IsNullOrEmpty(attributeValue))
				{
					field.SetValue(this, Convert.ChangeType(attributeValue, field.FieldType));
				}
			}
		}

		// Captured before Read, because after Read the reader sits on the next node.
		var isEmptyElement = reader.IsEmptyElement;

        // read the <dictionary> start tag
        reader.Read();
        if (isEmptyElement) return; // return if <dictionary />

        // read all subnodes until </dictionary> end tag
        while (reader.NodeType != XmlNodeType.EndElement)
        {
			reader.MoveToContent();
			// For example, key="04" with an int TKey becomes 4.
			var key = isEnumKey ? (TKey)Enum.Parse(typeof(TKey), reader.GetAttribute("key")) : (TKey)Convert.ChangeType(reader.GetAttribute("key"), typeof(TKey));

			// there can be two formats of entries: either "<item key="04">SOME_VALUE</item>", or the value itself in its XML form
			var isItemWrapper = !genericSerializer.CanDeserialize(reader) && reader.Name == "item";
			if (isItemWrapper)
			{
				reader.ReadStartElement();
				reader.MoveToContent();
			}

			object value;
			if (genericSerializer.CanDeserialize(reader))
			{
				value = serializer.Deserialize(reader);
			}
			else
			{
				// Otherwise the element name, prefixed with the namespace a subclass supplies, is
				// resolved as a type name.
				var nodeType = Type.GetType(ClassAutodetectionNamespace + reader.Name);
				value = MelroLor.GeneratedContractSingleton.Instance.CanSerialize(nodeType) ? MelroLor.GeneratedContractSingleton.Instance.GetSerializer(nodeType).Deserialize(reader) : new XmlSerializer(nodeType).Deserialize(reader);
			}

			if (isItemWrapper)
			{
				reader.MoveToContent();
				reader.ReadEndElement();
			}

			Add(key, (TValue)value);

			// Skips whitespace so the loop test sees the closing dictionary tag.
			reader.MoveToContent();
        }
		reader.ReadEndElement();
	}

	public virtual void WriteXml(XmlWriter writer)
    {
		var genericSerializer = new XmlSerializer(typeof(TValue));
		foreach (var field in this.GetType().GetFields())
		{
			var propAttribute = field.GetCustomAttributes(typeof(XmlAttributeAttribute), true).GetEnumerator();
			var attribute = (propAttribute.MoveNext() ? propAttribute.Current : null) as XmlAttributeAttribute;
			if (attribute != null)
			{
				var name = string.IsNullOrEmpty(attribute.AttributeName) ? field.Name : attribute.AttributeName;
				writer.WriteAttributeString(name, field.GetValue(this).ToString());
			}
		}

        // Entries are always written inside an item wrapper, which ReadXml unwraps.
        foreach (TKey key in this.Keys)
        {
            writer.WriteStartElement("item");
            writer.WriteStartAttribute("key");
            writer.WriteValue(key);
            writer.WriteEndAttribute();
            var value = this[key];
            genericSerializer.Serialize(writer, value);
            writer.WriteEndElement();
        }
    }
    #endregion
}
