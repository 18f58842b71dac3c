/*
 * Maps bot levels to dungeon ids from an XML list, where a level is an index into the list. The
 * table is loaded in the static constructor and reloaded whenever ConfigFilesManager raises
 * OnConfigUpdated. Lookups work in both directions, level to dungeon id and dungeon id back to
 * level, and return -1 when nothing matches.
 */
namespace MelroLor
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using UnityEngine;

    [XmlType("BotLevels")]
    public class BotsList : List<BotLevel>
    {}

    [System.Serializable]
    [XmlType("Level")]
    public class BotLevel
    {
        [XmlAttribute]
        public int DungeonId;
    }

    public static class BotsConfig
    {
        private static BotsList botDungeons;

        static BotsConfig()
        {
            init();
            ConfigFilesManager.OnConfigUpdated += () => init();
        }

        static void init()
        {
            botDungeons = SerializationUtils.DeserializeXmlFile<BotsList>("Configs/bots.xml");
        }

        public static int GetDungeonByLevel(int level)
        {
            if (level < botDungeons.Count)
            {               
                // Level 0 is the first Level element in bots.xml, level 1 the second, and so on.
                return botDungeons[level].DungeonId;
            }
            else
            {
                return -1;
            }
        }

        public static int GetLevelByDungeonId(int dungeonId)
        {
            for (int i = 0; i < botDungeons.Count; i++)
            {
                if (dungeonId == botDungeons[i].DungeonId)
                {
                    // The first match wins, so if two levels share a dungeon id the lower level is
                    // returned.
                    return i;
                }
            }
            return -1;
        }

        public static int BotLevelsCount()
        {
            return botDungeons.Count;
        }
    }
}
