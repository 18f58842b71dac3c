/*
 * One product entry read by XmlSerializer, with each field stored as an XML attribute. SpriteName,
 * Type and Currency keep their initial values when their attribute is missing, and Amount defaults
 * to zero.
 */
using System.Xml.Serialization;

namespace MelroLor
{
    [System.Xml.Serialization.XmlTypeAttribute ("ProductInfo")]
    public class ProductInfo
    {
        [System.Xml.Serialization.XmlAttributeAttribute]
        public string Name;

        [System.Xml.Serialization.XmlAttributeAttribute]
        public string Description;

        [System.Xml.Serialization.XmlAttributeAttribute]
        public string SpriteName = "sprite_name";

        [System.Xml.Serialization.XmlAttributeAttribute]
        public string Type = "Consumable";

        [System.Xml.Serialization.XmlAttributeAttribute]
        public string Currency = "Premium";

        [System.Xml.Serialization.XmlAttributeAttribute]
        public int Amount;
    }
}
