/*
 * Extension methods on PNetU's NetworkView that send RPCs aimed at one networked object. Each is
 * keyed by an ObjectsRpc value cast to byte, carries the caller's RPCMode, and wraps its arguments
 * in serializers. The aliases pick PNetU's NetworkView and UnityEngine's RPCMode where both
 * namespaces are imported. Some ids are shared by overloads with different payloads, so the
 * receiver must tell those apart by what it reads. Like the global senders, these methods keep no
 * state.
 */
using PNet;
using PNetC;
using PNetU;
using UnityEngine;
using NetworkView = PNetU.NetworkView;
using RPCMode = UnityEngine.RPCMode;
using EObjectRpc = MelroLor.Rpc.ObjectsRpc;

namespace MelroLor.Rpc.Api
{
    public static class ObjectsRpcApi
    {

        /// <summary>
        /// This overload and the next one send the same InstantiationFinished id. One carries a
        /// GridObjectState and the other a RaidBaseState, so the receiver must expect the state
        /// type that fits the object.
        /// </summary>
        public static void SendInstantiationFinished(this NetworkView netView, RPCMode mode, GridObjectState state)
        {
            netView.RPC((byte)EObjectRpc.InstantiationFinished, mode, state);
        }

        public static void SendInstantiationFinished(this NetworkView netView, RPCMode mode, RaidBaseState state)
        {
            netView.RPC((byte)EObjectRpc.InstantiationFinished, mode, state);
        }

        public static void SendStartUpgrade(this NetworkView netView, RPCMode mode, bool usePremiumResources)
        {
            netView.RPC((byte) EObjectRpc.StartUpgrade, mode, new BoolSerializer(usePremiumResources));
        }

        public static void SendFinishNowUpgrade(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte) EObjectRpc.FinishNowUpgrade, mode);
        }

        public static void SendStartProduction(this NetworkView netView, RPCMode mode, byte type, uint amount, bool usePremiumResource)
        {
            // Sends the product type as a byte, the amount as a 4-byte uint, then the premium
            // flag.
            netView.RPC((byte)EObjectRpc.StartProduction, mode, new ByteSerializer(type), new UIntSerializer(amount), new BoolSerializer(usePremiumResource));
        }

        public static void SendBoostProduction(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.BoostProduction, mode);
        }

        public static void SendFinishNowProduction(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.FinishNowProduction, mode);
        }

        /// <summary>
        /// Uses the same CancelProduction id as the overload below. This one adds the type byte and
        /// amount, while the other sends nothing, so a receiver may get either form.
        /// </summary>
        public static void SendCancelProduction(this NetworkView netView, RPCMode mode, byte type, uint amount)
        {
            netView.RPC((byte) EObjectRpc.CancelProduction, mode, new ByteSerializer(type), new UIntSerializer(amount));
        }
        public static void SendCancelProduction(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.CancelProduction, mode);
        }

        public static void SendCollectProduct(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte) EObjectRpc.CollectProduct, mode);
        }

        public static void SendRemoveObject(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.RemoveObject, mode);
        }

        /// <summary>
        /// UserInput, TargetSelected, SkillSelected and AccelerateAttack all start with an int id
        /// and a long timestamp. They differ only in the last argument: a SlimMath2d vector, an
        /// object key, a skill byte or a flag.
        /// </summary>
        public static void SendUserInput(this NetworkView netView, RPCMode mode, int id, long timestamp, SlimMath2d.Vector2 slimTarget)
        {
            netView.RPC((byte)EObjectRpc.UserInput, mode, new IntSerializer(id), new LongSerializer(timestamp), new SlimMath2d.SlimVectorSerializer(slimTarget));
        }

        public static void SendTargetSelected(this NetworkView netView, RPCMode mode, int id, long timestamp, int objectKey)
        {
            netView.RPC((byte)EObjectRpc.TargetSelected, mode, new IntSerializer(id), new LongSerializer(timestamp), new IntSerializer(objectKey));
        }

        public static void SendSkillSelected(this NetworkView netView, RPCMode mode, int id, long timestamp, byte skill)
        {
            netView.RPC((byte)EObjectRpc.SkillSelected, mode, new IntSerializer(id), new LongSerializer(timestamp), new ByteSerializer(skill));
        }

        public static void SendAccelerateAttack(this NetworkView netView, RPCMode mode, int id, long timestamp, bool accelerate)
        {
            netView.RPC((byte)EObjectRpc.AccelerateAttack, mode, new IntSerializer(id), new LongSerializer(timestamp), new BoolSerializer(accelerate));
        }

        public static void SendStartResearch(this NetworkView netView, RPCMode mode, byte type, bool usePremiumResource)
        {
            netView.RPC((byte)EObjectRpc.StartResearch, mode, new ByteSerializer(type), new BoolSerializer(usePremiumResource));        
        }

        public static void SendFinishNowResearch(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.FinishNowResearch, mode);
        }

        public static void SendCancelResearch(this NetworkView netView, RPCMode mode)
        {
            netView.RPC((byte)EObjectRpc.CancelResearch, mode);
        }


    }
}
