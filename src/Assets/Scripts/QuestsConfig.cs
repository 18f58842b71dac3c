/*
 * Quest definitions, read from two XML files into typed lists. A single shared QuestsConfig loads
 * both lists when it is first used. It reloads them whenever ConfigFilesManager reports a config
 * update. A quest is found by its key, in the regular list first and then in the time-limited
 * list.
 */
namespace MelroLor
{
    using System.Xml.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Each field is read from an XML attribute of the same name.
    /// </summary>
    [XmlType("QuestInfo")]
    public class QuestInfo
    {
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public int requiredLevel;
        [XmlAttribute]
        public int maxLevel;
        [XmlAttribute]
        public string prevQuestKey;
        [XmlAttribute]
        public int completionCount;
        [XmlAttribute]
        public string questObject;
        [XmlAttribute]
        public int reward;
        [XmlAttribute]
        public EResourceType rewardResType;
        [XmlAttribute]
        public string title;
        [XmlAttribute]
        public string body;
        [XmlAttribute]
        public string typeName;
    }

    [XmlType("TimeLimitedQuestInfo")]
    public class TimeLimitedQuestInfo : QuestInfo
    {
        /// <summary>
        /// This is the only field that time-limited quests add.
        /// </summary>
        [XmlAttribute]
        public int duration;
    }

    [XmlType("Quests")]
    public class QuestsList : List<QuestInfo>
    {}

    [XmlType("TimeLimitedQuests")]
    public class TimeLimitedQuests : List<TimeLimitedQuestInfo>
    {
        public bool ContainsQuest(string key)
        {
            // A linear search with exact, case-sensitive key comparison.
            return Find(q => q.key == key) != null;
        }
    }

    public class QuestsConfig
    {
        private static QuestsConfig instance;

        public static QuestsConfig Instance
        {
            get
            {
                // Created on first access.
                if (instance == null)
                {
                    instance = new QuestsConfig();
                }
                return instance;
            }
        }

        private QuestsList quests;
        private TimeLimitedQuests timeLimitedQuests;

        public TimeLimitedQuests TimeLimitedQuests
        {
            get { return timeLimitedQuests; }
        }

        private QuestsConfig()
        {
            init();
            // Subscribing after the first load means each later config update replaces both lists.
            ConfigFilesManager.OnConfigUpdated += () => init();
        }

        void init()
        {
            // Both lists are replaced whole, so callers holding the old TimeLimitedQuests keep
            // stale data.
            quests = SerializationUtils.DeserializeXmlFile<QuestsList>("Configs/quests.xml");
            timeLimitedQuests = SerializationUtils.DeserializeXmlFile<TimeLimitedQuests>("Configs/timeLimitedQuests.xml");
        }

        public QuestInfo GetQuestInfo(string key)
        {
            QuestInfo info = quests.Find(q => q.key == key);
            // When a key is in both lists, the regular entry wins. When it is in neither, the
            // result is null.
            return info ?? timeLimitedQuests.Find(q => q.key == key);
        }
    }
}
