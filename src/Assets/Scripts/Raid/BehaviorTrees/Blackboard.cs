/*
 * Holds the state shared by all tasks of one behavior tree: the chosen target, the aggro flags and
 * the last position the monster was sent toward. Only the target and the aggro state are
 * synchronized over the network; CurrTargetPos is not written.
 */
using Lidgren.Network;
using PNet;
using SlimMath2d;

namespace MelroLor
{
    public class Blackboard
    {
        private RaidContext context;
        public RaidObjectState SelectedTarget;
        public EAgroState AgroState;
        public Vector2 CurrTargetPos = new Vector2();

        public Blackboard(RaidContext raidContext)
        {
            context = raidContext;
        }

        /// <summary>
        /// Writes a presence flag, then the target's ObjectKey only when a target exists, then
        /// AgroState as one byte. The reader checks the flag to know whether a key follows.
        /// </summary>
        public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            ASerializable<BoolSerializer, bool>.Instance.Update(SelectedTarget != null).OnSerialize(message);
            if (SelectedTarget != null)
                ASerializable<IntSerializer, int>.Instance.Update(SelectedTarget.ObjectKey).OnSerialize(message);
            ASerializable<ByteSerializer, byte>.Instance.Update((byte)AgroState).OnSerialize(message);
        }

        public virtual void OnDeserializeOngoingData(ref NetIncomingMessage message)
        {
            ASerializable<BoolSerializer, bool>.Instance.OnDeserialize(message);
            bool needToReadTarget = ASerializable<BoolSerializer, bool>.Instance.Value;
            SelectedTarget = null;
            if (needToReadTarget)
            {
                ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
                int targetKey = ASerializable<IntSerializer, int>.Instance.Value;
                // A key that is no longer in the steering registry, or whose object isn't a
                // RaidObjectState, leaves SelectedTarget null.
                if (context.SteeringRegistry.ContainsKey(targetKey))
                    SelectedTarget = context.SteeringRegistry[targetKey] as RaidObjectState;
            }
            ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
            AgroState = (EAgroState)ASerializable<ByteSerializer, byte>.Instance.Value;
        }
    }
}
