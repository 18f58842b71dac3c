// Stand-in for what the game server's farm and raid listeners share: the hail check (a protocol version other than the
// config's is refused with the "wrong_version" reason the client shows), the room change that starts the client's
// config sync, the config files themselves, the user initialisation reply and the account's purse.
using System.Collections.Generic;
using Lidgren.Network;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;
using PNet;
using PNetS;
using UnityEngine;
using NetworkView = PNetU.NetworkView;

namespace MelroLor.Server
{
	abstract class PortService
	{
		protected readonly GameServer game;
		protected readonly PNetS.Server server = new PNetS.Server();
		readonly string room;

		protected PortService(GameServer game, string room)
		{
			this.game = game;
			this.room = room;
			server.PlayerConnecting += Connecting;
			server.RpcReceived += Rpc;
			server.ObjectRpcReceived += ObjectRpc;
			server.PlayerDisconnected += Disconnected;
		}

		public int Start(int port)
		{
			int listening = server.Start(port);
			Log("listening on 127.0.0.1:" + listening);
			return listening;
		}

		public virtual void Stop()
		{
			server.Stop();
		}

		protected Account Account
		{
			get { return game.Account; }
		}

		void Connecting(Player player, NetIncomingMessage hail)
		{
			string version = Wire.Remaining(hail) > 0 ? hail.ReadString() : string.Empty;
			if (version != game.Configs.ProtocolVersion)
			{
				Log(player + " refused: protocol version " + version + ", the server's is " + game.Configs.ProtocolVersion);
				server.Refuse(player, "wrong_version" + game.Configs.ProtocolVersion);
				return;
			}
			server.Approve(player);
			server.ChangeRoom(player, room);
		}

		void Rpc(Player player, byte rpcId, NetIncomingMessage message)
		{
			lock (game.Sync)
			{
				GlobalRpc rpc = (GlobalRpc)rpcId;
				if (rpc == GlobalRpc.SendConfigFile)
				{
					StringDictionarySerializer hashes = new StringDictionarySerializer();
					hashes.OnDeserialize(message);
					List<ConfigsInfo> files = game.Configs.Differing(hashes.dictionary);
					Log(player + " config sync: " + files.Count + " file(s) to send");
					player.Net.RPC((byte)GlobalRpc.SendConfigFile, new ObjectArraySerializer<ConfigsInfo>(files));
					return;
				}
				OnRpc(player, rpc, message);
			}
		}

		void ObjectRpc(Player player, NetworkView view, byte rpcId, NetIncomingMessage message)
		{
			lock (game.Sync)
			{
				OnObjectRpc(player, view, (ObjectsRpc)rpcId, message);
			}
		}

		void Disconnected(Player player, string reason)
		{
			lock (game.Sync)
			{
				Log(player + " left: " + reason);
				OnDisconnected(player);
			}
		}

		protected abstract void OnRpc(Player player, GlobalRpc rpc, NetIncomingMessage message);
		protected abstract void OnObjectRpc(Player player, NetworkView view, ObjectsRpc rpc, NetIncomingMessage message);
		protected abstract void OnDisconnected(Player player);

		// Reads what SendUserInitialization sent (device id, tutorial running, first connection) and answers the
		// server time and the user name.
		protected void UserInitialization(Player player, NetIncomingMessage message)
		{
			string id = StringSerializer.Deserialize(message);
			bool tutorial = BoolSerializer.Deserialize(message);
			bool firstConnection = BoolSerializer.Deserialize(message);
			Log(player + " logs in as " + id + (tutorial ? ", tutorial running" : string.Empty) + (firstConnection ? ", first connection" : string.Empty));
			player.Net.RPC((byte)GlobalRpc.UserInitialization, new ShortSerializer(0), new ShortSerializer(0),
				new LongSerializer(GameServer.Now), new StringSerializer(Account.UserName));
		}

		// What the account holds of the player (as the client's own context needs it before any object).
		protected void SendPlayerState(Player player)
		{
			UserContext context = Account.Context;
			GlobalRpcApi.SendUpdateResources(player.Net, context.Resources);
			GlobalRpcApi.SendUpdateCharacterState(player.Net, context.PlayerCharacter);
			GlobalRpcApi.SendUpdateTypeLevels(player.Net, context.TypeLevels);
		}

		// Pays a search for an opponent (GoToRaid without a bot, Find next): Find next's cost in its resource, what is
		// missing in gold when the client allowed it.
		protected bool PayFindNext(bool usePremium)
		{
			ResourcesManager resources = Account.Context.Resources;
			int cost = Account.Context.GetFindNextCost();
			LimitedValue<int> resource = resources[UserContext.FIND_NEXT_RESOURCE];
			if (resource.CurValue >= cost)
			{
				resource.CurValue -= cost;
				return true;
			}
			int gold = ConversionUtils.ConvertResourceToPremium(cost - resource.CurValue);
			if (!usePremium || resources[EResourceType.Gold].CurValue < gold)
				return false;
			resources[EResourceType.Gold].CurValue -= gold;
			resource.CurValue = 0;
			return true;
		}

		protected void Log(string text)
		{
			Debug.Log("GameServer " + room + ": " + text);
		}
	}
}
