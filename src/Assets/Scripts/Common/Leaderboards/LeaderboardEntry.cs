/*
 * One leaderboard row that writes and reads itself on Lidgren messages through the PNet serializer
 * Instance objects. It uses the fixed order rank, level, name, medals, player flag.
 */
using Lidgren.Network;
using PNet;

namespace MelroLor
{
    public class LeaderboardEntry : INetSerializable
    {
        public long Rank;
        public byte Level;
        public string Name;
        public int Medals;
        public bool IsPlayer;

        public virtual void OnSerialize(NetOutgoingMessage message)
        {
            LongSerializer.Instance.Update(Rank).OnSerialize(message);
            ByteSerializer.Instance.Update(Level).OnSerialize(message);
            StringSerializer.Instance.Update(Name).OnSerialize(message);
            IntSerializer.Instance.Update(Medals).OnSerialize(message);
            BoolSerializer.Instance.Update(IsPlayer).OnSerialize(message);
        }

        /// <summary>
        /// Reads the fields back in exactly the order OnSerialize writes them. Reordering either
        /// side would shift every later value.
        /// </summary>
        public virtual void OnDeserialize(NetIncomingMessage message)
        {
            var sRank = LongSerializer.Instance;
            sRank.OnDeserialize(message);
            Rank = sRank.Value;

            var sLevel = ByteSerializer.Instance;
            sLevel.OnDeserialize(message);
            Level = sLevel.Value;

            var sName = StringSerializer.Instance;
            sName.OnDeserialize(message);
            Name = sName.Value;

            var sMedals = IntSerializer.Instance;
            sMedals.OnDeserialize(message);
            Medals = sMedals.Value;

            var sIsPlayer = BoolSerializer.Instance;
            sIsPlayer.OnDeserialize(message);
            IsPlayer = sIsPlayer.Value;
        }

        public virtual int AllocSize
        {
            // Sums the fixed sizes of the long, int, byte and bool serializers. The name's size
            // comes from a StringSerializer built over Name, because a string has no fixed size.
            get { return LongSerializer.Instance.AllocSize + IntSerializer.Instance.AllocSize + ByteSerializer.Instance.AllocSize + BoolSerializer.Instance.AllocSize + new StringSerializer(Name).AllocSize; }
        }
    }
}
