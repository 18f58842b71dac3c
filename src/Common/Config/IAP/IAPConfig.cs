/*
 * Singleton, created in a static field initializer, that holds the product table read from an XML
 * config file. It reloads the table whenever ConfigFilesManager raises OnConfigUpdated, and
 * GetProductInfo looks entries up by product id.
 */
using UnityEngine;

namespace MelroLor
{
    public class IAPConfig
    {
        private ProductsDict productsConfig;

        private static IAPConfig instance = new IAPConfig();
        public static IAPConfig Instance
        {
            get { return instance; }
        }

        private IAPConfig()
        {
            init();
            ConfigFilesManager.OnConfigUpdated += () => { init();};
        }

        private void init()
        {
            productsConfig = SerializationUtils.DeserializeXmlFile<ProductsDict>("Configs/productsAndroid.xml");
        }

        public ProductInfo GetProductInfo(string id)
        {
            return productsConfig[id];
        }
    }
}
