/*
 * Holds reminder settings loaded from an XML file: a lazily created singleton whose Reminders
 * dictionary maps each EReminders key to a ReminderInfo, and each ReminderInfo stores its cooldown
 * hours, maximum level and message as XML attributes.
 */
using System.Xml;
using System.Xml.Serialization;
using MelroLor;

namespace MelroLor
{
    [GenerateSerializers]
    public class RemindersConfig
    {
        private static RemindersConfig instance;
        public static RemindersConfig Instance
        {
            get
            {
                // The file is read on the first access only; later reads return the cached object,
                // and the getter takes no lock.
                if (instance == null)
                {
                    instance = SerializationUtils.DeserializeXmlFile<RemindersConfig>("Configs/remindersConfig.xml");
                }
                return instance;
            }
        }
        
        public RemindersDictionary Reminders = new RemindersDictionary();
    }

    [XmlType("Reminders")]
    public class RemindersDictionary : SerializableDictionary<EReminders, ReminderInfo>
    {
    }

    [XmlType("ReminderInfo")]
    public class ReminderInfo
    {
        [XmlAttribute("cooldownHours")]
        public byte cooldownHours = 6;

        [XmlAttribute("maxLevel")]
        public byte maxLevel = 5;

        [XmlAttribute("message")]
        public string message = string.Empty;
    }
}
