/*
 * XML dictionary with root element Products, mapping string ids to ProductInfo and giving its base
 * the MelroLor. namespace prefix.
 */
namespace MelroLor
{
    [System.Xml.Serialization.XmlRootAttribute("Products")]
    public class ProductsDict : SerializableDictionary<string, ProductInfo>
    {
        protected override string ClassAutodetectionNamespace
        {
            get
            {
                return "MelroLor.";
            }
        }
    }
}
