/*
 * Sends one bot's account figures across the network as five integers: user, bot, gold, essence
 * and best stars. They go through the shared PNet integer serializer. OnSerialize writes them in a
 * fixed order and OnDeserialize reads them back in that same order, so both sides must keep the
 * fields in this sequence. AllocSize gives the buffer space the five values need.
 */
namespace MelroLor
{
    public class BotInfo : PNet.INetSerializable
    {
        #region Implement INetSerializable

        public int UserId;
        public int BotId;
        public int AvailableGold;
        public int AvailableEssence;
        public int BestStars;

        public virtual void OnSerialize(Lidgren.Network.NetOutgoingMessage message)
        {
            // Each field is loaded into the shared serializer instance and written at once, so the
            // write order here defines the wire format.
            PNet.IntSerializer.Instance.Update(UserId).OnSerialize(message);
            PNet.IntSerializer.Instance.Update(BotId).OnSerialize(message);
            PNet.IntSerializer.Instance.Update(AvailableGold).OnSerialize(message);
            PNet.IntSerializer.Instance.Update(AvailableEssence).OnSerialize(message);
            PNet.IntSerializer.Instance.Update(BestStars).OnSerialize(message);
        }

        public virtual void OnDeserialize(Lidgren.Network.NetIncomingMessage message)
        {
            // Each read fills the shared serializer's Value, which is copied out before the next
            // read overwrites it.
            PNet.IntSerializer.Instance.OnDeserialize(message);
            UserId = PNet.IntSerializer.Instance.Value;
            PNet.IntSerializer.Instance.OnDeserialize(message);
            BotId = PNet.IntSerializer.Instance.Value;
            PNet.IntSerializer.Instance.OnDeserialize(message);
            AvailableGold = PNet.IntSerializer.Instance.Value;
            PNet.IntSerializer.Instance.OnDeserialize(message);
            AvailableEssence = PNet.IntSerializer.Instance.Value;
            PNet.IntSerializer.Instance.OnDeserialize(message);
            BestStars = PNet.IntSerializer.Instance.Value;
        }

        public virtual int AllocSize
        {
            // Five integer fields, so five times the size of one serialized integer.
            get { return (PNet.IntSerializer.Instance.AllocSize * 5); }
        }
        #endregion
    }
}
