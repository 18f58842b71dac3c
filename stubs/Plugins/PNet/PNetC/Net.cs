// Stand-in for PNet's peer (PNetC.Net), declared in the global namespace so that Net.Peer means it in every file, even
// where PNetC and PNetU are both imported. One end of a PNet link: the client's own (Peer) or, in PNetS, one per player.
using System.Collections.Concurrent;
using Lidgren.Network;
using PNet;
using PNetC;

public class Net
{
	public static readonly Net Peer = new Net();

	internal NetConnection Connection;
	internal ConcurrentQueue<NetIncomingMessage> Received = new ConcurrentQueue<NetIncomingMessage>();
	readonly NetworkViewManager networkViewManager = new NetworkViewManager();

	public NetConnectionStatus Status { get; internal set; }
	public ushort PlayerId { get; internal set; }
	public NetworkViewManager NetworkViewManager { get { return networkViewManager; } }

	public void RPC(byte rpcId, params INetSerializable[] args)
	{
		NetOutgoingMessage message = CreateMessage(MsgType.Rpc);
		message.Write(rpcId);
		Send(message, args);
	}

	internal static NetOutgoingMessage CreateMessage(MsgType type)
	{
		NetOutgoingMessage message = new NetOutgoingMessage();
		message.Write((byte)type);
		return message;
	}

	internal void Send(NetOutgoingMessage message, INetSerializable[] args)
	{
		if (args != null)
		{
			foreach (INetSerializable arg in args)
				arg.OnSerialize(message);
		}
		NetConnection connection = Connection;
		if (connection == null || connection.SendMessage(message) != NetSendResult.Sent)
			UnityEngine.Debug.LogWarning("PNet: message dropped, not connected");
	}

	internal void ObjectRpc(NetworkViewId viewId, byte rpcId, INetSerializable[] args)
	{
		NetOutgoingMessage message = CreateMessage(MsgType.ObjectRpc);
		viewId.OnSerialize(message);
		message.Write(rpcId);
		Send(message, args);
	}

	// Client side: opens the link and sends the hail; what arrives waits in Received for the frame loop.
	internal void Connect(string host, int port, NetOutgoingMessage hail)
	{
		ConcurrentQueue<NetIncomingMessage> queue = new ConcurrentQueue<NetIncomingMessage>();
		Received = queue;
		Status = NetConnectionStatus.InitiatedConnect;
		Connection = NetConnection.Connect(host, port, hail, queue.Enqueue);
	}

	// Sends the closing message (Refused or Disconnect) with its reason and ends the link; what is still queued is dropped.
	internal void Close(MsgType type, string reason)
	{
		NetConnection connection = Connection;
		Connection = null;
		Status = NetConnectionStatus.Disconnected;
		if (connection == null)
			return;
		NetOutgoingMessage message = CreateMessage(type);
		message.Write(reason);
		connection.SendMessage(message);
		connection.Disconnect(reason);
	}
}
