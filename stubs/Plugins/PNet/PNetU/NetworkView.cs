// Stand-in for PNetU's NetworkView: the component that ties a game object to its twin on the server. RPC sends an
// object RPC to the server; CallRPC runs the [Rpc(id)] method of the object's components (the most derived override).
using System;
using System.Collections.Generic;
using System.Reflection;
using Lidgren.Network;
using PNet;
using PNetC;
using UnityEngine;
using RPCMode = UnityEngine.RPCMode;

namespace PNetU
{
	public class NetworkView : MonoBehaviour
	{
		static readonly Dictionary<Type, Dictionary<byte, MethodInfo>> rpcMethods = new Dictionary<Type, Dictionary<byte, MethodInfo>>();

		global::Net net;

		public NetworkViewId viewID { get; private set; }
		public ushort owner { get; private set; }

		public event Action<NetIncomingMessage> OnDeserializeStream;

		internal void Attach(global::Net net, NetworkViewId viewId, ushort owner)
		{
			this.net = net;
			this.viewID = viewId;
			this.owner = owner;
		}

		// A view of the server half: no game object, only the link to its player.
		internal static NetworkView Detached(global::Net net, NetworkViewId viewId, ushort owner)
		{
			NetworkView view = new NetworkView();
			view.Attach(net, viewId, owner);
			return view;
		}

		// The mode is not sent: the server decides who else hears the call.
		public void RPC(byte rpcID, RPCMode mode, params INetSerializable[] args)
		{
			if (net == null)
			{
				Debug.LogWarning("PNetU: RPC " + rpcID + " on a view that is not on the network");
				return;
			}
			net.ObjectRpc(viewID, rpcID, args);
		}

		public void CallRPC(byte rpcID, NetIncomingMessage message)
		{
			foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
			{
				MethodInfo method;
				if (RpcMethodsOf(component.GetType()).TryGetValue(rpcID, out method))
				{
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, new object[] { message }, null);
					return;
				}
			}
			Debug.LogWarning("PNetU: no [Rpc(" + rpcID + ")] method on " + name);
		}

		internal void DeserializeStream(NetIncomingMessage message)
		{
			if (OnDeserializeStream != null)
				OnDeserializeStream(message);
		}

		static Dictionary<byte, MethodInfo> RpcMethodsOf(Type type)
		{
			Dictionary<byte, MethodInfo> methods;
			lock (rpcMethods)
			{
				if (rpcMethods.TryGetValue(type, out methods))
					return methods;
			}
			methods = new Dictionary<byte, MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(flags))
				{
					RpcAttribute rpc = (RpcAttribute)Attribute.GetCustomAttribute(method, typeof(RpcAttribute), true);
					if (rpc != null && !methods.ContainsKey(rpc.RpcId))
						methods.Add(rpc.RpcId, method);
				}
			}
			lock (rpcMethods)
			{
				rpcMethods[type] = methods;
			}
			return methods;
		}

		void OnDestroy()
		{
			if (net != null)
				net.NetworkViewManager.Remove(this);
		}
	}
}
