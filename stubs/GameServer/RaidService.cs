// Stand-in for the game server's raid listener: shows the dungeon the farm asked for (a bot dungeon, one's own for a
// test, or a bot dungeon as the opponent found), instantiates its rooms, corridors, doors, monsters and the hero with
// their RPC-0 state once the client is ready (an opponent's once the attack is committed, after the preview the
// matching popup shows), starts the timers, and answers commit attack, find next, surrender and exit. It runs the raid
// as the client does, with the game's own states (RaidBuilder) ticked every 30 ms on the hero's inputs the client
// sends, and takes the loot, progress, stars and XP the raid ends with from that run (a monster killed there may drop an
// item, shown over it on the client); the raid ends when the client surrenders or exits, the time is up, the hero dies
// or every room is destroyed, and its gains (the items found among them, the medals won or lost against a searched
// opponent) go to the account.
using System;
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
		// the client sends NetworkInitialized twice: ready for the objects (a bot's or a test's come then, an opponent's
		// after the attack is committed), then done setting them up
		public int NetworkInitializedCount;
		public long RaidStart;
		public Timer Timer;
		public bool Finished;
		public bool SentToFarm;
		// the server's run of the raid: the hero's view (its inputs come on it), the ticks run since the start, the
		// raider's resources before it, and the loot and progress last told to the client
		public NetworkView HeroView;
		public Timer Ticker;
		public long SimulationStart;
		public long Ticks;
		public readonly Dictionary<EResourceType, int> ResourcesBefore = new Dictionary<EResourceType, int>();
		public int LootedPaper, LootedPaint, Progress;
		// the medals a raid on a searched opponent offers: won with a star or more, else lost
		public int MedalsWin, MedalsLoss;
		// the monsters found dead so far and the items they dropped
		public readonly HashSet<RaidMonsterState> Fallen = new HashSet<RaidMonsterState>();
		public readonly List<EquipItem> Drops = new List<EquipItem>();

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

		public void StopSimulation()
		{
			if (Ticker != null)
				Ticker.Dispose();
			Ticker = null;
		}

		// What the raider gained of a resource in the raid (a loss is negative).
		public int Gained(EResourceType type)
		{
			return Context.Resources[type].CurValue - ResourcesBefore[type];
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
					// the attack on an opponent: its dungeon comes now, the raid starts once the client has set it up
					if (session.Views.Count == 0 && session.NetworkInitializedCount > 0 && !session.Finished)
						SendObjects(session);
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

		// The hero's inputs (a point, a target, a skill, attack acceleration), each with its id and time: the hero of the
		// server's run takes them at that time (RaidCharacterState.ProcessInputs), as the client took them.
		protected override void OnObjectRpc(Player player, NetworkView view, ObjectsRpc rpc, NetIncomingMessage message)
		{
			RaidSession session;
			if (!sessions.TryGetValue(player, out session) || view != session.HeroView || session.Finished)
				return;
			int id = IntSerializer.Deserialize(message);
			long time = LongSerializer.Deserialize(message);
			InputData input;
			switch (rpc)
			{
				case ObjectsRpc.UserInput:
					input = new InputData(id, time, SlimMath2d.SlimVectorSerializer.Deserialize(message));
					break;
				case ObjectsRpc.TargetSelected:
					input = new InputData(id, time, IntSerializer.Deserialize(message));
					break;
				case ObjectsRpc.SkillSelected:
					input = new InputData(id, time, (ESkillType)ByteSerializer.Deserialize(message));
					break;
				case ObjectsRpc.AccelerateAttack:
					input = new InputData(id, time, BoolSerializer.Deserialize(message));
					break;
				default:
					Log(player + " sent " + rpc + " on the hero, which the raid does not serve");
					return;
			}
			session.Context.SteeringRegistry.RegisterInput(input);
		}

		public override void Stop()
		{
			lock (game.Sync)
			{
				foreach (RaidSession session in sessions.Values)
				{
					session.StopTimer();
					session.StopSimulation();
				}
			}
			base.Stop();
		}

		protected override void OnDisconnected(Player player)
		{
			RaidSession session;
			if (sessions.TryGetValue(player, out session))
			{
				session.StopTimer();
				session.StopSimulation();
			}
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
				// a new account's search is its tutorial's raid
				if (session.Bot == null && Account.IsNew)
					session.Bot = Account.TutorialDungeon;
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
			RaidBuilder.SetLoot(session.Objects, defender, session.Bot != null ? session.Bot.Info : null);
			session.NetworkInitializedCount = 0;
			session.RaidStart = 0;
			session.Finished = false;
			session.Ticks = 0;
			session.LootedPaper = session.LootedPaint = session.Progress = 0;
			session.Fallen.Clear();
			session.Drops.Clear();
			foreach (EResourceType type in Enum.GetValues(typeof(EResourceType)))
				session.ResourcesBefore[type] = session.Context.Resources[type].CurValue;
			session.MedalsWin = session.MedalsLoss = 0;
			if (session.Bot != null && !session.IsBotRaid)
				OfferMedals(session, defender.Resources[EResourceType.Medals].CurValue);

			SendPlayerState(session.Player);
			GlobalRpcApi.SendUpdateTypeLevels(net, session.Context.TypeLevels);
			GlobalRpcApi.SendShowAvailableRaidActions(net,
				RaidBuilder.Loot(session.Objects, EResourceType.Paper), RaidBuilder.Loot(session.Objects, EResourceType.Paint),
				session.MedalsWin, session.MedalsLoss, session.Request.SelfTest, session.IsBotRaid,
				session.Bot != null ? session.Bot.Name : Account.UserName,
				RaidBuilder.Monsters(session.Objects));
		}

		// The stand-in's rule: medals.xml's parameters for the raider's medals (RewardConfig), their win and loss weights
		// scaled by how far the opponent's medals are above (or below) the raider's, against the matching delta:
		// d = (opponent - raider) / matchingDelta, within -1..1; win = winWeight * (1 + d), loss = lossWeight * (1 - d),
		// rounded. A stronger opponent offers more to win and less to lose.
		void OfferMedals(RaidSession session, int opponentMedals)
		{
			int medals = Account.Context.Resources[EResourceType.Medals].CurValue;
			ParametersInfo parameters = RewardConfig.Instance.GetParametersInfo(medals);
			float d = Mathf.Clamp((opponentMedals - medals) / (float)parameters.MatchingDelta, -1f, 1f);
			session.MedalsWin = Mathf.RoundToInt(parameters.WinWeight * (1f + d));
			session.MedalsLoss = Mathf.RoundToInt(parameters.LossWeight * (1f - d));
		}

		void NetworkInitialized(RaidSession session)
		{
			session.NetworkInitializedCount++;
			if (session.NetworkInitializedCount == 1 && (session.IsBotRaid || session.Request.SelfTest))
				SendObjects(session);
			else if (session.NetworkInitializedCount == 1)
				GlobalRpcApi.SendTimerStarted(session.Player.Net, GameServer.Now + game.PreviewMilliseconds, false);
			else if (session.NetworkInitializedCount == 2 && !session.Finished)
			{
				// the client's raid runs from now (RaidClient set its registry up): so does the server's
				session.SimulationStart = GameServer.Now;
				session.Ticker = new Timer(Tick, session, 0, TimeManager.TickMilliseconds);
				StartRaid(session);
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
				if (item.State is RaidCharacterState)
					session.HeroView = view;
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

		void Tick(object state)
		{
			RaidSession session = (RaidSession)state;
			lock (game.Sync)
			{
				if (session.Ticker != null && !session.Finished)
				{
					Simulate(session);
					// the raid ends by itself, as for a surrender, once the hero is dead or every room is destroyed
					if (session.Context.SteeringRegistry.MainCharacter.IsDead || session.Progress == 100)
						Finish(session);
				}
			}
		}

		// Runs the raid's 30 ms ticks due by now, as the client's RaidManager does, the hero first taking the inputs due
		// (RaidCharacterState.ProcessInputs); then tells the client the loot and the progress reached, when they changed.
		void Simulate(RaidSession session)
		{
			SteeringRegistry registry = session.Context.SteeringRegistry;
			for (long due = (GameServer.Now - session.SimulationStart) / TimeManager.TickMilliseconds; session.Ticks < due; session.Ticks++)
			{
				registry.MainCharacter.ProcessInputs();
				registry.UpdateLogic();
			}
			for (int i = 0; i < session.Views.Count; i++)
			{
				RaidMonsterState monster = session.Objects[i].State as RaidMonsterState;
				if (monster != null && monster.IsDead && session.Fallen.Add(monster))
					Drop(session, monster, session.Views[i]);
			}
			global::Net net = session.Player.Net;
			int paper = session.Gained(EResourceType.Paper);
			int paint = session.Gained(EResourceType.Paint);
			if (paper != session.LootedPaper || paint != session.LootedPaint)
			{
				session.LootedPaper = paper;
				session.LootedPaint = paint;
				GlobalRpcApi.SendLootUpdated(net, paper, paint);
			}
			int progress = RaidBuilder.Progress(session.Context);
			if (progress != session.Progress)
			{
				session.Progress = progress;
				GlobalRpcApi.SendProgressUpdated(net, (byte)progress, (byte)RewardConfig.Instance.GetStars(progress));
			}
		}

		// A killed monster drops an item with its level's DropChance (monsters.xml): one of the items of its drop levels
		// (equipment.xml Level from MinLvlDrop to MaxLvlDrop), picked by their DropWeight. The client shows the drop over
		// the monster (its view's DropItem), the raid's end lists it.
		void Drop(RaidSession session, RaidMonsterState monster, NetworkView view)
		{
			MonsterLevelInfo level = ObjectsConfig.Instance.GetObjectInfo(monster.ObjectType).GetLevelInfo(monster.ObjectLevel) as MonsterLevelInfo;
			if (game.Random.NextDouble() >= level.DropChance)
				return;
			Dictionary<string, float> weights = EquipmentConfig.Instance.GetItemsWeights(level.MinLvlDrop, level.MaxLvlDrop);
			float total = 0f;
			foreach (float weight in weights.Values)
				total += weight;
			float roll = (float)game.Random.NextDouble() * total;
			string type = null;
			foreach (KeyValuePair<string, float> weight in weights)
			{
				type = weight.Key;
				roll -= weight.Value;
				if (roll < 0f)
					break;
			}
			if (type == null)
				return;
			int id = 0;
			foreach (int key in Account.Context.PlayerCharacter.InventoryManager.EquipItems.Keys)
				id = Math.Max(id, key);
			id += session.Drops.Count + 1;
			session.Drops.Add(Account.NewEquipItem(id, type, EEquipSlotType.Regular, Account.DefaultSetSkill(type)));
			view.RPC(Command.DropItem, RPCMode.Server);
			Log(session.Player + " raid: " + monster.ObjectType + " " + monster.ObjectKey + " dropped " + type);
		}

		// Ends the server's run of the raid and reports what it came to: the time spent, the loot, the stars of the
		// progress, the XP, the damage the hero took and the items found. What the raider gained or spent (loot, XP,
		// potions, items, medals) goes to the account, except in a test of one's own dungeon; a bot dungeon keeps its best stars, and a raid won (a star or
		// more) counts for the quests. A raid left before it started (exit from the matching popup) has nothing to report.
		void Finish(RaidSession session)
		{
			if (session.Finished)
				return;
			session.StopTimer();
			if (session.Ticker != null)
				Simulate(session);
			session.StopSimulation();
			session.Finished = true;
			if (session.RaidStart == 0)
				return;
			long spent = GameServer.Now - session.RaidStart;
			int progress = RaidBuilder.Progress(session.Context);
			int stars = RewardConfig.Instance.GetStars(progress);
			int medals = 0;
			if (!session.Request.SelfTest)
			{
				foreach (EResourceType type in session.ResourcesBefore.Keys)
					Account.Context.Resources[type].CurValue += session.Gained(type);
				LimitedValue<int> held = Account.Context.Resources[EResourceType.Medals];
				int before = held.CurValue;
				held.CurValue += stars > 0 ? session.MedalsWin : -session.MedalsLoss;
				medals = held.CurValue - before;
				foreach (EquipItem item in session.Drops)
					Equipment.Find(Account.Context, item);
				if (session.Bot != null)
					session.Bot.Info.BestStars = Math.Max(session.Bot.Info.BestStars, stars);
				if (stars > 0)
					Account.CountForQuests("Raid");
			}
			RaidCharacterState hero = session.Context.SteeringRegistry.MainCharacter;
			Log(session.Player + " raid finished: progress " + progress + "%, " + stars + " star(s), loot " + session.Gained(EResourceType.Paper)
				+ " paper " + session.Gained(EResourceType.Paint) + " paint, " + session.Gained(EResourceType.XP) + " XP, " + medals + " medal(s)");
			GlobalRpcApi.SendRaidFinished(session.Player.Net, spent, session.Gained(EResourceType.Paper), session.Gained(EResourceType.Paint),
				stars, medals, progress, session.Gained(EResourceType.XP), hero.HealthPoints - hero.HpMax, session.Drops);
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
			session.StopSimulation();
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
