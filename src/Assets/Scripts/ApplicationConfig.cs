/*
 * Loads application settings, including named client network endpoints, from an XML file and keeps
 * them in one shared instance. The XmlElement and XmlAttribute attributes map each field to its
 * element or attribute name in the file. The field initializers supply the values used when the
 * file leaves an entry out. A network entry converts implicitly to a PNetC ClientConfiguration, so
 * it can be passed straight to client code.
 */
using System.Xml.Serialization;
using PNetC;

namespace MelroLor {
    [GenerateSerializers]
    public class ApplicationConfig {
        [XmlElement("name")]
        public string Name = string.Empty;
        [XmlElement("touchTimeout")]
        public float TouchTimeout = 300f;
        [XmlElement("cameraFollowTimeout")]
        public long CameraFollowTimeout = 5000L;
        [XmlElement("protocolVersion")]
        public string ProtocolVersion = "0";
        [XmlElement("commitId")]
        public string CommitId = "0";

        [XmlElement("flurryAppKey")]
        public string FlurryAppKey = string.Empty;
        [XmlElement("flurryAppKeyAndroid")]
        public string FlurryAppKeyAndroid = string.Empty;

        [XmlElement ("facebookAppId")]
        public string FacebookAppId = string.Empty;

        public NetConfigDictionary Networks = new NetConfigDictionary ();

        /// <summary>
        /// The file is read the first time Instance is accessed, and that result is reused
        /// afterwards; nothing here reloads it.
        /// </summary>
        private static ApplicationConfig instance;
        public static ApplicationConfig Instance {
            get {
                if (instance == null) {
                    instance = SerializationUtils.DeserializeXmlFile<ApplicationConfig> ("Configs/applicationConfigs.xml");
                }

                return instance;
            }
        }
    }

    [XmlType ("Networks")]
    public class NetConfigDictionary : SerializableDictionary<string, ClientNetConfig> {
    }

    [XmlType("Network")]
    public class ClientNetConfig {
        public const string FARM_SERVER_CONFIG = "Farm";
        public const string RAID_SERVER_CONFIG = "Raid";

        [XmlAttribute("bindPort")]
        public int BindPort = 0;
        [XmlAttribute ("ip")]
        public string Ip = "127.0.0.1";
        [XmlAttribute ("port")]
        public int Port = 14000;
        [XmlAttribute ("appId")]
        public string AppId = "PNet";

        public static implicit operator ClientConfiguration (ClientNetConfig config) {
            return new ClientConfiguration (config.Ip, config.Port, config.BindPort, config.AppId);
        }
    }
}
