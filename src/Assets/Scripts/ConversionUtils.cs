/*
 * Converts process durations, resource amounts and inventory cell numbers into premium currency
 * prices, each through its own ConvertationTable read from XML. The three tables are loaded in the
 * static constructor and reloaded together when ConfigFilesManager raises OnConfigUpdated, so
 * later calls use the reloaded tables.
 */
using UnityEngine;

namespace MelroLor
{
    public static class ConversionUtils
    {
        private static ConvertationTable resourceToPremium;
        private static ConvertationTable timeToPremium;
        private static ConvertationTable inventoryToPremium;

        static ConversionUtils()
        {
            init();
            ConfigFilesManager.OnConfigUpdated += () => init();
        }

        static void init()
        {
            resourceToPremium = SerializationUtils.DeserializeXmlFile<ConvertationTable>("Configs/resourceToPremium.xml");
            timeToPremium = SerializationUtils.DeserializeXmlFile<ConvertationTable>("Configs/timeToPremium.xml");
            inventoryToPremium = SerializationUtils.DeserializeXmlFile<ConvertationTable>("Configs/inventoryToPremium.xml");
        }

        public static int ConvertTimeToPremium(int processDuration)
        {
            return timeToPremium.ConvertToPremium(processDuration);
        }

        public static int ConvertResourceToPremium(int resourceAmount)
        {
            return resourceToPremium.ConvertToPremium(resourceAmount);
        }

        public static int ConvertInventoryCellToPremium(int cellNumber)
        {
            return inventoryToPremium.ConvertToPremium(cellNumber);
        }
    }
}
