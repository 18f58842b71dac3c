/*
 * Carries one config file over the network as a file name and its bytes, which are written and
 * read through the string and byte-array serializers.
 */
using Lidgren.Network;
using PNet;

namespace MelroLor
{
    // One config file the server sends (GlobalRpc.SendConfigFile): its path under the data folder and its bytes.
    public class ConfigsInfo : INetSerializable
    {
        public string FileName;
        public byte[] FileBytes;

        public ConfigsInfo()
        {
        }

        public void OnSerialize(NetOutgoingMessage message)
        {
            // The name is written before the bytes, and OnDeserialize reads them in that same
            // order, so both methods must change together.
            StringSerializer.Instance.Update(FileName).OnSerialize(message);
            ByteArraySerializer.Instance.Update(FileBytes).OnSerialize(message);
        }

        public void OnDeserialize(NetIncomingMessage message)
        {
            FileName = StringSerializer.Deserialize(message);
            FileBytes = ByteArraySerializer.Deserialize(message);
        }

        public int AllocSize
        {
            // Matches OnSerialize by adding the sizes of both written fields.
            get { return new StringSerializer(FileName).AllocSize + new ByteArraySerializer(FileBytes).AllocSize; }
        }
    }
}
