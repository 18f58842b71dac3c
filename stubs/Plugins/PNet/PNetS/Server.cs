// Stand-in for PNetS's Server, the server half a stand-in game server needs: listens on 127.0.0.1, raises an event per
// message received (one at a time, on the connections' threads) and sends the PNet messages the client understands.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lidgren.Network;
using PNet;
using PNetC;
using UnityEngine;
using NetworkView = PNetU.NetworkView;

namespace PNetS
{
	public class Server
	{
		readonly object sync = new object();
		readonly List<Player> players = new List<Player>();
		TcpListener listener;
		ushort lastPlayerId;
		ushort lastViewId;

		// the hail message, positioned after its kind: approve or refuse the player
		public event Action<Player, NetIncomingMessage> PlayerConnecting;
		public event Action<Player> RoomChangeFinished;
		public event Action<Player, byte, NetIncomingMessage> RpcReceived;
		public event Action<Player, NetworkView, byte, NetIncomingMessage> ObjectRpcReceived;
		public event Action<Player, string> PlayerDisconnected;

		// Returns the port listened on (useful when port is 0).
		public int Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread thread = new Thread(AcceptLoop);
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			listener.Stop();
			lock (sync)
			{
				foreach (Player player in players.ToArray())
					Disconnect(player, "disconnecting");
			}
		}

		public void Approve(Player player)
		{
			NetOutgoingMessage message = global::Net.CreateMessage(MsgType.Approved);
			message.Write(player.Id);
			player.Net.Status = NetConnectionStatus.Connected;
			player.Net.Send(message, null);
		}

		public void Refuse(Player player, string reason)
		{
			player.Net.Close(MsgType.Refused, reason);
		}

		public void Disconnect(Player player, string reason)
		{
			player.Net.Close(MsgType.Disconnect, reason);
		}

		public void ChangeRoom(Player player, string room)
		{
			NetOutgoingMessage message = global::Net.CreateMessage(MsgType.ChangeRoom);
			message.Write(room);
			player.Net.Send(message, null);
		}

		public void RPC(Player player, byte rpcId, params INetSerializable[] args)
		{
			player.Net.RPC(rpcId, args);
		}

		// The client loads the resource, instantiates it and gives it a NetworkView with the new id. The view returned
		// here sends object RPCs to that client (view.RPC or the ObjectsRpcApi senders).
		public NetworkView Instantiate(Player player, string resourcePath, ushort owner, Vector3 position, Quaternion rotation)
		{
			NetworkView view;
			lock (sync)
			{
				view = NetworkView.Detached(player.Net, new NetworkViewId(++lastViewId), owner);
				player.Net.NetworkViewManager.Add(view);
			}
			NetOutgoingMessage message = global::Net.CreateMessage(MsgType.Instantiate);
			message.Write(resourcePath);
			view.viewID.OnSerialize(message);
			message.Write(owner);
			message.Write(position.x);
			message.Write(position.y);
			message.Write(position.z);
			message.Write(rotation.x);
			message.Write(rotation.y);
			message.Write(rotation.z);
			message.Write(rotation.w);
			player.Net.Send(message, null);
			return view;
		}

		// Raises the view's OnDeserializeStream on the client.
		public void Stream(Player player, NetworkView view, params INetSerializable[] args)
		{
			NetOutgoingMessage message = global::Net.CreateMessage(MsgType.Stream);
			view.viewID.OnSerialize(message);
			player.Net.Send(message, args);
		}

		// Destroys the view's object on the client.
		public void Remove(Player player, NetworkView view)
		{
			lock (sync)
			{
				player.Net.NetworkViewManager.Remove(view);
			}
			NetOutgoingMessage message = global::Net.CreateMessage(MsgType.Remove);
			view.viewID.OnSerialize(message);
			player.Net.Send(message, null);
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient tcp;
				try
				{
					tcp = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (InvalidOperationException)
				{
					return;
				}
				lock (sync)
				{
					Player player = new Player(++lastPlayerId);
					players.Add(player);
					player.Net.Status = NetConnectionStatus.InitiatedConnect;
					player.Net.Connection = NetConnection.Accept(tcp, delegate(NetIncomingMessage message) { Receive(player, message); });
				}
			}
		}

		void Receive(Player player, NetIncomingMessage message)
		{
			lock (sync)
			{
				try
				{
					Dispatch(player, message);
				}
				catch (Exception e)
				{
					Debug.LogError("PNetS: " + player + ": " + e);
				}
			}
		}

		void Dispatch(Player player, NetIncomingMessage message)
		{
			if (message.MessageType == NetIncomingMessageType.StatusChanged)
			{
				message.ReadByte();
				string reason = message.ReadString();
				player.Net.Connection = null;
				player.Net.Status = NetConnectionStatus.Disconnected;
				players.Remove(player);
				if (!player.Gone && PlayerDisconnected != null)
					PlayerDisconnected(player, reason);
				player.Gone = true;
				return;
			}
			MsgType type = (MsgType)message.ReadByte();
			switch (type)
			{
				case MsgType.Hail:
					if (PlayerConnecting != null)
						PlayerConnecting(player, message);
					break;
				case MsgType.RoomChangeFinished:
					if (RoomChangeFinished != null)
						RoomChangeFinished(player);
					break;
				case MsgType.Disconnect:
					string reason = message.ReadString();
					NetConnection connection = player.Net.Connection;
					if (connection != null)
						connection.Disconnect(reason);
					break;
				case MsgType.Rpc:
					byte rpcId = message.ReadByte();
					if (RpcReceived != null)
						RpcReceived(player, rpcId, message);
					break;
				case MsgType.ObjectRpc:
					NetworkViewId viewId = new NetworkViewId();
					viewId.OnDeserialize(message);
					byte objectRpcId = message.ReadByte();
					NetworkView view;
					if (!player.Net.NetworkViewManager.Find(viewId, out view))
						Debug.LogWarning("PNetS: " + player + " called RPC " + objectRpcId + " on unknown view " + viewId.guid);
					else if (ObjectRpcReceived != null)
						ObjectRpcReceived(player, view, objectRpcId, message);
					break;
				default:
					Debug.LogWarning("PNetS: " + player + " sent unknown message " + type);
					break;
			}
		}
	}
}
