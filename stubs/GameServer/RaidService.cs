// Stand-in for the game server's raid listener: shows the dungeon the farm asked for (a bot dungeon, one's own for a
// test, or a bot dungeon as the opponent found), instantiates its rooms, corridors, doors, monsters and the hero with
// their RPC-0 state once the client is ready, starts the timers, and answers commit attack, find next, surrender and
// exit. The client's own code runs the raid; the raid ends when the client surrenders or exits, or the time is up.
using System.Collections.Generic;
using System.Threading;
using Lidgren.Network;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;
using PNet;
using PNetS;
using UnityEngine;
using NetworkView = PNetU.NetworkView;

namespace MelroLor.Server
{
	class RaidSession
	{
		public readonly Player Player;
		public readonly RaidRequest Request;
		// the dungeon raided: a bot's, or null for one's own (a test)
		public BotDungeon Bot;
		public RaidContext Context;
		public readonly List<RaidObject> Objects = new List<RaidObject>();
		public readonly List<NetworkView> Views = new List<NetworkView>();
		// the client sends NetworkInitialized twice: ready for the objects, then done setting them up
		public int NetworkInitializedCount;
		public long RaidStart;
		public Timer Timer;
		public bool Finished;
		public bool SentToFarm;

		public RaidSession(Player player, RaidRequest request)
		{
			Player = player;
			Request = request;
		}

		// a bot dungeon the player chose (as against a test, or an opponent searched for)
		public bool IsBotRaid
		{
			get { return !Request.SelfTest && Bot != null && Bot.Info.BotId == Request.BotId; }
		}

		public void StopTimer()
		{
			if (Timer != null)
				Timer.Dispose();
			Timer = null;
		}
	}

	class RaidService : PortService
	{
		readonly Dictionary<Player, RaidSession> sessions = new Dictionary<Player, RaidSession>();

		public RaidService(GameServer game) : base(game, "Raid")
		{
		}

		protected override void OnRpc(Player player, GlobalRpc rpc, NetIncomingMessage message)
		{
			if (rpc == GlobalRpc.UserInitialization)
			{
				UserInitialization(player, message);
				Begin(player);
				return;
			}
			RaidSession session;
			if (!sessions.TryGetValue(player, out session))
			{
				Log(player + " sent " + rpc + " before logging in");
				return;
			}
			switch (rpc)
			{
				case GlobalRpc.NetworkInitialized:
					NetworkInitialized(session);
					break;
				case GlobalRpc.CommitAttack:
					if (session.RaidStart == 0 && !session.Finished)
						StartRaid(session);
					break;
				case GlobalRpc.RaidSurrender:
					Finish(session);
					break;
				case GlobalRpc.GoToFarm:
					Finish(session);
					if (!session.SentToFarm)
					{
						session.SentToFarm = true;
						GlobalRpcApi.SendGoToFarm(player.Net);
					}
					break;
				case GlobalRpc.FindNextEnemy:
					FindNext(session, BoolSerializer.Deserialize(message));
					break;
				case GlobalRpc.FindNextResume:
					NextOpponent(session);
					break;
				case GlobalRpc.JumpOutFinished:
				case GlobalRpc.InputTimedOut:
					break;
				default:
					Log(player + " sent " + rpc + ", which the raid does not serve");
					break;
			}
		}

		// The hero's inputs (user input, target, skill, acceleration): the client runs the raid itself.
		protected override void OnObjectRpc(Player player, NetworkView view, ObjectsRpc rpc, NetIncomingMessage message)
		{
		}

		public override void Stop()
		{
			lock (game.Sync)
			{
				foreach (RaidSession session in sessions.Values)
					session.StopTimer();
			}
			base.Stop();
		}

		protected override void OnDisconnected(Player player)
		{
			RaidSession session;
			if (sessions.TryGetValue(player, out session))
				session.StopTimer();
			sessions.Remove(player);
		}

		void Begin(Player player)
		{
			RaidRequest request = Account.PendingRaid;
			Account.PendingRaid = null;
			if (request == null)
			{
				// no GoToRaid came through the farm listener (a raid-only server): the first bot dungeon
				request = new RaidRequest();
				request.BotId = Account.Bots.Count > 0 ? Account.Bots[0].Info.BotId : -1;
				request.SelfTest = Account.Bots.Count == 0;
			}
			RaidSession session = new RaidSession(player, request);
			if (!request.SelfTest)
			{
				session.Bot = Account.FindBot(request.BotId);
				if (session.Bot == null && Account.Bots.Count > 0)
					session.Bot = Account.Bots[0];
			}
			sessions[player] = session;
			ShowDungeon(session);
		}

		// Sets the dungeon up and shows what can be had there; the client answers NetworkInitialized when ready.
		void ShowDungeon(RaidSession session)
		{
			global::Net net = session.Player.Net;
			UserContext defender = session.Bot != null ? session.Bot.Context : Account.Context;
			session.Objects.Clear();
			session.Context = RaidBuilder.Build(defender, Account.Context, session.Objects);
			session.NetworkInitializedCount = 0;
			session.RaidStart = 0;
			session.Finished = false;

			SendPlayerState(session.Player);
			GlobalRpcApi.SendShowAvailableRaidActions(net,
				session.Bot != null ? session.Bot.Info.AvailableGold : 0,
				session.Bot != null ? session.Bot.Info.AvailableEssence : 0,
				0, 0, session.Request.SelfTest, session.IsBotRaid,
				session.Bot != null ? session.Bot.Name : Account.UserName,
				RaidBuilder.Monsters(session.Objects));
		}

		void NetworkInitialized(RaidSession session)
		{
			session.NetworkInitializedCount++;
			if (session.NetworkInitializedCount == 1)
				SendObjects(session);
			else if (session.NetworkInitializedCount == 2 && !session.Finished)
			{
				if (session.IsBotRaid || session.Request.SelfTest)
					StartRaid(session);
				else
					GlobalRpcApi.SendTimerStarted(session.Player.Net, GameServer.Now + game.PreviewMilliseconds, false);
			}
		}

		// Instantiates every object, then NetworkInitialized with the count and, per object, its view id and RPC-0 state.
		void SendObjects(RaidSession session)
		{
			List<INetSerializable> data = new List<INetSerializable>();
			data.Add(new IntSerializer(session.Objects.Count));
			foreach (RaidObject item in session.Objects)
			{
				NetworkView view = server.Instantiate(session.Player, item.PrefabPath, 0, item.Position, Quaternion.identity);
				session.Views.Add(view);
				data.Add(view.viewID);
				data.Add(item.State);
				if (item.FarmState != null)
					data.Add(item.FarmState);
			}
			session.Player.Net.RPC((byte)GlobalRpc.NetworkInitialized, data.ToArray());
		}

		void StartRaid(RaidSession session)
		{
			session.RaidStart = GameServer.Now;
			GlobalRpcApi.SendTimerStarted(session.Player.Net, session.RaidStart + game.RaidMilliseconds, true);
			session.StopTimer();
			session.Timer = new Timer(TimeUp, session, game.RaidMilliseconds, Timeout.Infinite);
		}

		void TimeUp(object state)
		{
			RaidSession session = (RaidSession)state;
			lock (game.Sync)
			{
				RaidSession current;
				if (sessions.TryGetValue(session.Player, out current) && current == session)
					Finish(session);
			}
		}

		// The server does not run the raid, so it reports only the time spent; loot, stars and the rest the client saw.
		void Finish(RaidSession session)
		{
			if (session.Finished)
				return;
			session.Finished = true;
			session.StopTimer();
			long spent = session.RaidStart > 0 ? GameServer.Now - session.RaidStart : 0;
			GlobalRpcApi.SendRaidFinished(session.Player.Net, spent, 0, 0, 0, 0, 0, 0, 0, new List<EquipItem>());
		}

		// Find next is for an opponent searched for; it costs what the farm's search costs.
		void FindNext(RaidSession session, bool usePremium)
		{
			global::Net net = session.Player.Net;
			if (session.IsBotRaid || session.Request.SelfTest || session.RaidStart > 0 || session.Finished)
				return;
			if (!PayFindNext(usePremium))
			{
				GlobalRpcApi.SendShowMessageBox(net, "lack_of_resources");
				return;
			}
			GlobalRpcApi.SendUpdateResources(net, Account.Context.Resources);
			GlobalRpcApi.SendFindNextResume(net, usePremium);
		}

		// Takes the shown dungeon away, resets the client's raid context and shows the next bot dungeon.
		void NextOpponent(RaidSession session)
		{
			foreach (NetworkView view in session.Views)
				server.Remove(session.Player, view);
			session.Views.Clear();
			session.StopTimer();
			session.Player.Net.RPC((byte)GlobalRpc.ResetContext);
			if (Account.Bots.Count > 0)
			{
				int next = (Account.Bots.IndexOf(session.Bot) + 1) % Account.Bots.Count;
				session.Bot = Account.Bots[next];
			}
			ShowDungeon(session);
		}
	}
}
