/*
 * A piecewise-linear lookup from a resource amount to a premium price, stored in XML as a sequence
 * of data elements with resource and premium attributes. ConvertToPremium binary-searches the keys
 * for the two points around the input and interpolates between them, rounding up.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MelroLor
{
    using UnityEngine;

    [GenerateSerializers]

    public class ConvertationTable : IXmlSerializable
    {
        [XmlIgnore]
        private readonly List<KeyValuePair<float, float>> convertationTable = new List<KeyValuePair<float, float>>();

        const string DATA = "data";
        const string PREMIUM = "premium";
        const string RESOURCE = "resource";

        public ConvertationTable()
        {
        }

        public int ConvertToPremium(int resources)
        {
            // Amounts below the first key get the first price truncated by the cast, not rounded
            // up.
            if (resources < convertationTable[0].Key)
            {
                return (int)convertationTable[0].Value;
            }

            int lowBorder = 0;
            int upBorder = convertationTable.Count - 1;

            // Example with keys 0, 10, 100 and prices 1, 5, 50 for an input of 40: low=0 and up=2,
            // mid=1 has key 10 < 40 so low=1, and the loop ends with up-low=1.
            while ((upBorder - lowBorder) > 1)
            {
                int mid = (upBorder + lowBorder) / 2;

                if (convertationTable[mid].Key < resources)
                {
                    lowBorder = mid;
                }
                else if (convertationTable[mid].Key > resources)
                {
                    upBorder = mid;
                }
                else if (convertationTable[mid].Key == resources)
                {
                    // An exact hit on a middle key returns its price rounded up. A hit on the
                    // first or last key falls through to interpolation, which gives that key's
                    // price.
                    return (int)Math.Ceiling(convertationTable[mid].Value);
                }
            }

            // Because up only moves when a key exceeds the input, amounts beyond the last key end
            // between the last two points and are extrapolated along that segment.
            return getValue(lowBorder, upBorder, resources);
        }

        int getValue(int low, int up, int resources)
        {
            KeyValuePair<float, float> lowValue = convertationTable[low];
            KeyValuePair<float, float> upValue = convertationTable[up];
            // Continuing the example: 5 + (40-0... rather 40-10)/(100-10) * (50-5) = 5 + 30/90*45
            // = 20, and Ceiling keeps it at 20. The division is done in float because the keys are
            // floats.
            float retVal = lowValue.Value + (resources - lowValue.Key) / (upValue.Key - lowValue.Key) * (upValue.Value - lowValue.Value);
            return (int)Math.Ceiling(retVal);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            convertationTable.Clear();
            // Reads nodes for as long as they are named data and stops at the first node that is
            // not.
            while (reader.Read() && (DATA == reader.Name))
            {             
                // float.Parse here and ToString in WriteXml both use the current culture's number
                // format.
                float resource = float.Parse(reader.GetAttribute(RESOURCE));
                float premium = float.Parse(reader.GetAttribute(PREMIUM));
                convertationTable.Add(new KeyValuePair<float, float>(resource, premium));
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (KeyValuePair<float, float> element in convertationTable)
            {
                writer.WriteStartElement(DATA);
                writer.WriteAttributeString(RESOURCE, element.Key.ToString());
                writer.WriteAttributeString(PREMIUM, element.Value.ToString());
                writer.WriteEndElement();
            }
        }
    }
}
