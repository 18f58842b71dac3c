// Stand-in for PNet's RpcAttribute: marks a component method as the receiver of an object RPC id
// (PNetU.NetworkView.CallRPC finds it, overrides included).
using System;

namespace PNet
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class RpcAttribute : Attribute
    {
        public RpcAttribute(byte rpcId)
        {
            RpcId = rpcId;
        }

        public byte RpcId { get; private set; }
    }
}
