// Stand-in for PNetU's Net: the client side of PNet in the game. Connect opens the static Peer's link; a hidden pump
// object's Update then turns what arrived into these events, instantiations and view calls on the game's thread.
using System;
using Lidgren.Network;
using PNet;
using PNetC;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PNetU
{
	public static class Net
	{
		public static event Action OnConnectedToServer;
		public static event Action<string> OnFailedToConnect;
		public static event Action<string> OnDisconnectedFromServer;
		public static event Action<string> OnRoomChange;
		public static event Action<byte, NetIncomingMessage> ProcessRPC;
		public static Action<NetOutgoingMessage> WriteHailMessage;

		static NetPump pump;

		public static global::Net Peer { get { return global::Net.Peer; } }
		public static ushort PlayerId { get { return Peer.PlayerId; } }

		// one way, in seconds: half the measured round trip (0 before the first measure)
		public static float Latency
		{
			get
			{
				NetConnection connection = Peer.Connection;
				return connection == null ? 0f : connection.AverageRoundtripTime / 2f;
			}
		}

		public static void Connect(ClientConfiguration configuration)
		{
			Disconnect();
			if (pump == null)
			{
				GameObject go = new GameObject("PNetU");
				go.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(go);
				pump = go.AddComponent<NetPump>();
			}
			NetOutgoingMessage hail = global::Net.CreateMessage(MsgType.Hail);
			if (WriteHailMessage != null)
				WriteHailMessage(hail);
			Peer.Connect(configuration.Ip, configuration.Port, hail);
		}

		public static void Disconnect()
		{
			Peer.Close(MsgType.Disconnect, "disconnecting");
		}

		public static void FinishedRoomChange()
		{
			Peer.Send(global::Net.CreateMessage(MsgType.RoomChangeFinished), null);
		}

		internal static void Pump()
		{
			global::Net peer = Peer;
			NetConnection connection = peer.Connection;
			if (connection == null)
				return;
			connection.Heartbeat();
			NetIncomingMessage message;
			while (peer.Connection == connection && peer.Received.TryDequeue(out message))
				Handle(peer, message);
		}

		static void Handle(global::Net peer, NetIncomingMessage message)
		{
			if (message.MessageType == NetIncomingMessageType.StatusChanged)
			{
				message.ReadByte();
				bool wasConnected = peer.Status == NetConnectionStatus.Connected;
				Ended(peer, wasConnected ? MsgType.Disconnect : MsgType.Refused, message.ReadString());
				return;
			}
			MsgType type = (MsgType)message.ReadByte();
			NetworkView view;
			switch (type)
			{
				case MsgType.Approved:
					peer.PlayerId = message.ReadUInt16();
					peer.Status = NetConnectionStatus.Connected;
					if (OnConnectedToServer != null)
						OnConnectedToServer();
					break;
				case MsgType.Refused:
				case MsgType.Disconnect:
					Ended(peer, type, message.ReadString());
					break;
				case MsgType.ChangeRoom:
					string room = message.ReadString();
					if (OnRoomChange != null)
						OnRoomChange(room);
					break;
				case MsgType.Rpc:
					byte rpcId = message.ReadByte();
					if (ProcessRPC != null)
						ProcessRPC(rpcId, message);
					break;
				case MsgType.Instantiate:
					Instantiate(peer, message);
					break;
				case MsgType.ObjectRpc:
					if (FindView(peer, message, out view))
						view.CallRPC(message.ReadByte(), message);
					break;
				case MsgType.Stream:
					if (FindView(peer, message, out view))
						view.DeserializeStream(message);
					break;
				case MsgType.Remove:
					if (FindView(peer, message, out view))
					{
						peer.NetworkViewManager.Remove(view);
						Object.Destroy(view.gameObject);
					}
					break;
				default:
					Debug.LogWarning("PNetU: unknown message " + type);
					break;
			}
		}

		// Refused: the link ended before the server approved it; Disconnect: after.
		static void Ended(global::Net peer, MsgType type, string reason)
		{
			NetConnection connection = peer.Connection;
			peer.Connection = null;
			peer.Status = NetConnectionStatus.Disconnected;
			connection.Disconnect(reason);
			Action<string> handler = type == MsgType.Refused ? OnFailedToConnect : OnDisconnectedFromServer;
			if (handler != null)
				handler(reason);
		}

		static bool FindView(global::Net peer, NetIncomingMessage message, out NetworkView view)
		{
			NetworkViewId viewId = new NetworkViewId();
			viewId.OnDeserialize(message);
			if (peer.NetworkViewManager.Find(viewId, out view))
				return true;
			Debug.LogWarning("PNetU: no network view with id " + viewId.guid);
			return false;
		}

		static void Instantiate(global::Net peer, NetIncomingMessage message)
		{
			string path = message.ReadString();
			NetworkViewId viewId = new NetworkViewId();
			viewId.OnDeserialize(message);
			ushort owner = message.ReadUInt16();
			Vector3 position = new Vector3(message.ReadFloat(), message.ReadFloat(), message.ReadFloat());
			Quaternion rotation = new Quaternion(message.ReadFloat(), message.ReadFloat(), message.ReadFloat(), message.ReadFloat());
			GameObject prefab = Resources.Load<GameObject>(path);
			if (prefab == null)
			{
				Debug.LogError("PNetU: cannot instantiate " + path + ", no such resource");
				return;
			}
			GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
			NetworkView view = go.AddComponent<NetworkView>();
			view.Attach(peer, viewId, owner);
			peer.NetworkViewManager.Add(view);
			foreach (NetBehaviour behaviour in go.GetComponents<NetBehaviour>())
				behaviour.FinishCreating();
		}
	}

	// The hidden object that pumps Net from the frame loop.
	internal class NetPump : MonoBehaviour
	{
		void Update()
		{
			Net.Pump();
		}
	}
}
