// Stand-in for the game server's farm listener: logs the player in and sends the account (resources, character,
// research levels, equipment, bot dungeons, quests, the daily reward due, the leaderboard, the battle log, then the
// dungeon's objects parent first, network initialised, the tutorial flag), and records what the client then does
// into the account by running the game's own state code on the server's copy of each object: building, moving,
// upgrades, productions, research, removal, the hero's level and items.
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
using RPCMode = UnityEngine.RPCMode;

namespace MelroLor.Server
{
	class FarmService : PortService
	{
		// each player's network views, and the key of the object each shows
		readonly Dictionary<Player, Dictionary<NetworkView, int>> views = new Dictionary<Player, Dictionary<NetworkView, int>>();
		// ends the character's upgrade on time
		Timer characterTimer;

		public FarmService(GameServer game) : base(game, "Farm")
		{
		}

		UserContext Context
		{
			get { return Account.Context; }
		}

		protected override void OnRpc(Player player, GlobalRpc rpc, NetIncomingMessage message)
		{
			Account.CatchUp();
			global::Net net = player.Net;
			switch (rpc)
			{
				case GlobalRpc.UserInitialization:
					UserInitialization(player, message);
					Login(player);
					break;
				case GlobalRpc.BuildRoom:
					Build(player, message);
					break;
				case GlobalRpc.UpdatePositions:
					UpdatePositions(message);
					break;
				case GlobalRpc.StartUpgradePlayerCharacter:
					StartCharacterUpgrade(BoolSerializer.Deserialize(message));
					SendCharacter(net);
					SendCharacterWhenUpgraded(player);
					break;
				case GlobalRpc.FinishNowUpgradePlayerCharacter:
					FinishCharacterUpgradeNow();
					SendCharacter(net);
					break;
				case GlobalRpc.CancelUpgradePlayerCharacter:
					CancelCharacterUpgrade();
					SendCharacter(net);
					break;
				case GlobalRpc.GoToRaid:
					GoToRaid(net, message);
					break;
				case GlobalRpc.FinishTutorial:
					Account.UserName = StringSerializer.Deserialize(message);
					Context.UserName = Account.UserName;
					Account.IsNew = false;
					break;
				case GlobalRpc.ResetUserData:
					Account.Reset();
					break;
				case GlobalRpc.ClaimReward:
					ClaimReward(net, StringSerializer.Deserialize(message));
					break;
				case GlobalRpc.AddPremiumCurrency:
					GlobalRpcApi.SendPurchaseCurrencyFailed(net, "the stand-in server checks no receipts");
					break;
				case GlobalRpc.WearItem:
					Equipment.Wear(Context, IntSerializer.Deserialize(message));
					break;
				case GlobalRpc.UndressItem:
					Equipment.Undress(Context, IntSerializer.Deserialize(message));
					break;
				case GlobalRpc.DestroyEquipItem:
					Equipment.Destroy(Context, IntSerializer.Deserialize(message));
					GlobalRpcApi.SendUpdateResources(net, Context.Resources);
					break;
				case GlobalRpc.MoveSurplusItem:
					Equipment.MoveSurplus(Context, IntSerializer.Deserialize(message));
					break;
				case GlobalRpc.UnlockInventorySlot:
					Equipment.UnlockSlot(Context);
					GlobalRpcApi.SendUpdateResources(net, Context.Resources);
					break;
				case GlobalRpc.InputTimedOut:
					break;
				default:
					Log(player + " sent " + rpc + ", which the farm does not serve");
					break;
			}
		}

		void Login(Player player)
		{
			global::Net net = player.Net;
			SendPlayerState(player);
			net.RPC((byte)GlobalRpc.UpdateEquipment, new ObjectArraySerializer<EquipItem>(new List<EquipItem>(Context.PlayerCharacter.InventoryManager.EquipItems.Values)));
			GlobalRpcApi.SendUpdateBotDungeonsInfo(net, Context.BotDungeons);
			SendQuests(net);
			// paid on the server now, after the resources went: the client adds it itself when it is claimed
			GlobalRpcApi.SendDailyReward(net, Account.TakeDailyReward());
			GlobalRpcApi.SendLeaderboardList(net, Account.Leaderboard());
			foreach (BattleLogEntry entry in Account.BattleLog)
				GlobalRpcApi.SendAddBattleLogItem(net, entry);
			views[player] = new Dictionary<NetworkView, int>();
			foreach (GridObjectState state in Account.ParentFirst(Context))
				Show(player, (DungeonObjectState)state);
			GlobalRpcApi.SendNetworkInitialized(net);
			GlobalRpcApi.SendStartTutorial(net, Account.IsNew);
		}

		void SendQuests(global::Net net)
		{
			net.RPC((byte)GlobalRpc.UpdateQuests, new StringDictionarySerializer(Account.QuestProgress()));
			net.RPC((byte)GlobalRpc.UpdateTLQuests, new StringListSerializer(Account.TimeLimitedQuestList()));
		}

		// Instantiates the object's prefab (the path the client builds it from) and sends its state as RPC 0.
		void Show(Player player, DungeonObjectState state)
		{
			NetworkView view = server.Instantiate(player, state.ObjectInfo.ObjectPrefabPath, 0, state.ShapeOfObject.UnityCenter, Quaternion.identity);
			views[player][view] = state.ObjectKey;
			ObjectsRpcApi.SendInstantiationFinished(view, RPCMode.Server, state);
		}

		// A new object where the client placed it, its building started as the game starts an upgrade; the state
		// carries the client's mock key so the client swaps its mock for it.
		void Build(Player player, NetIncomingMessage message)
		{
			EDungeonObjectType type = (EDungeonObjectType)ByteSerializer.Deserialize(message);
			int x = IntSerializer.Deserialize(message);
			int y = IntSerializer.Deserialize(message);
			bool usePremium = BoolSerializer.Deserialize(message);
			int mockKey = IntSerializer.Deserialize(message);

			DungeonObjectState state = Account.NewState(type, Context.Registry.GenerateUniqueNetworkId(), Context);
			// with gold allowed, what blocks the building is finished now first, as the client's FinishBuildMode does
			IEnumerable<DungeonObjectState> blocking = usePremium ? Context.BuildManager.GetBlockingObjects(state) : null;
			if (blocking != null)
			{
				foreach (DungeonObjectState blocker in new List<DungeonObjectState>(blocking))
					FinishUpgradeNow(blocker);
			}
			state.MoveToPoint(x, y);
			state.ObjectLevel = 0;
			Account.Place(state);
			if (state.CanUpgrade(usePremium, true))
				state.StartUpgrade(usePremium, true);
			else
				Log("built " + state.ObjectStringKey + " cannot start its construction yet");

			state.MockObjectKey = mockKey;
			Show(player, state);
			state.MockObjectKey = 0;
			GlobalRpcApi.SendUpdateResources(player.Net, Context.Resources);
			Account.CountForQuests(type.ToString());
			Account.CountForQuests(state.ObjectKind.ToString());
			SendQuests(player.Net);
		}

		// N times (key, x, y), no count. Rooms (and what they hold) move first, then monsters to their own cells and
		// into the room they now stand in.
		void UpdatePositions(NetIncomingMessage message)
		{
			List<ObjectCoordinatesInfo> coordinates = new List<ObjectCoordinatesInfo>();
			while (Wire.Remaining(message) >= 12)
			{
				ObjectCoordinatesInfo info = new ObjectCoordinatesInfo();
				info.OnDeserialize(message);
				coordinates.Add(info);
			}
			List<DungeonObjectState> monsters = new List<DungeonObjectState>();
			foreach (ObjectCoordinatesInfo info in coordinates)
			{
				GridObjectState state;
				if (!Context.Registry.TryGetValue(info.ObjectKey, out state) || !(state is DungeonObjectState))
					continue;
				if (state.ObjectKind == EObjectKind.Monster)
					monsters.Add((DungeonObjectState)state);
				else
					state.MoveToPoint(info.X, info.Y);
			}
			foreach (ObjectCoordinatesInfo info in coordinates)
			{
				GridObjectState state;
				if (Context.Registry.TryGetValue(info.ObjectKey, out state) && state.ObjectKind == EObjectKind.Monster)
					state.MoveToPoint(info.X, info.Y);
			}
			foreach (DungeonObjectState monster in monsters)
				Account.Place(monster);
		}

		protected override void OnObjectRpc(Player player, NetworkView view, ObjectsRpc rpc, NetIncomingMessage message)
		{
			Dictionary<NetworkView, int> shown;
			int key;
			GridObjectState state;
			Account.CatchUp();
			if (!views.TryGetValue(player, out shown) || !shown.TryGetValue(view, out key) || !Context.Registry.TryGetValue(key, out state))
			{
				Log(player + " sent " + rpc + " to an object the account no longer holds");
				return;
			}
			DungeonObjectState dungeonObject = state as DungeonObjectState;
			switch (rpc)
			{
				case ObjectsRpc.StartUpgrade:
					dungeonObject.StartUpgrade(BoolSerializer.Deserialize(message));
					break;
				case ObjectsRpc.FinishNowUpgrade:
					FinishUpgradeNow(dungeonObject);
					break;
				case ObjectsRpc.StartProduction:
				{
					ESkillType skill = (ESkillType)ByteSerializer.Deserialize(message);
					uint amount = UIntSerializer.Deserialize(message);
					bool usePremium = BoolSerializer.Deserialize(message);
					((RoomSkillFactoryState)state).AddProduction(skill, amount, usePremium);
					break;
				}
				case ObjectsRpc.BoostProduction:
					BoostProduction((RoomFactoryState)state);
					break;
				case ObjectsRpc.FinishNowProduction:
					FinishProductionNow(state);
					break;
				case ObjectsRpc.CancelProduction:
					if (state is RoomSkillFactoryState)
					{
						ESkillType skill = (ESkillType)ByteSerializer.Deserialize(message);
						((RoomSkillFactoryState)state).CancelProduction(skill, UIntSerializer.Deserialize(message));
					}
					else if (((RoomFactoryState)state).ProductionProcess != null)
					{
						((RoomFactoryState)state).CancelProduction();
					}
					break;
				case ObjectsRpc.CollectProduct:
					((RoomCollectableState)state).Collect();
					break;
				case ObjectsRpc.RemoveObject:
					dungeonObject.Remove();
					shown.Remove(view);
					break;
				case ObjectsRpc.StartResearch:
				{
					LaboratoryState laboratory = (LaboratoryState)state;
					EResearchType type = (EResearchType)ByteSerializer.Deserialize(message);
					bool usePremium = BoolSerializer.Deserialize(message);
					WithoutAnalytics(delegate { laboratory.StartResearch(type, usePremium); });
					break;
				}
				case ObjectsRpc.FinishNowResearch:
					FinishResearchNow((LaboratoryState)state);
					break;
				case ObjectsRpc.CancelResearch:
					((LaboratoryState)state).CancelResearch();
					break;
				default:
					Log(player + " sent " + rpc + " to " + state + ", which the farm does not serve");
					break;
			}
		}

		protected override void OnDisconnected(Player player)
		{
			views.Remove(player);
		}

		public override void Stop()
		{
			lock (game.Sync)
			{
				if (characterTimer != null)
					characterTimer.Dispose();
			}
			base.Stop();
		}

		// The "finish now" actions of the game's states begin with an analytics call through the client's
		// ApplicationManager, which the server has not; these are the same steps without it: pay the gems the state
		// asks, let the process end now, and finish it the way the state finishes it in time.
		void FinishUpgradeNow(DungeonObjectState state)
		{
			int cost = state.UpgradeBoostCost();
			if (!state.IsUpgrading() || !Pay(cost))
				return;
			state.UpgradeProcess = new LastingProcess(0, 1);
			state.FinishUpgrade();
		}

		void FinishResearchNow(LaboratoryState laboratory)
		{
			int cost = laboratory.ResearchBoostCost();
			if (laboratory.IsResearchFinished() || !Pay(cost))
				return;
			laboratory.ResearchProcess = new LastingProcess(0, 1);
			laboratory.FinishResearch();
		}

		void FinishProductionNow(GridObjectState state)
		{
			RoomSkillFactoryState skillFactory = state as RoomSkillFactoryState;
			if (skillFactory != null)
			{
				int cost = skillFactory.ProductionBoostCost();
				if (skillFactory.ProductionProcess == null || !Pay(cost))
					return;
				foreach (KeyValuePair<int, int> product in skillFactory.ProductionProcess.FinishNowAllProducts())
					Context.Resources[ResourcesManager.SkillToResourceType((ESkillType)product.Key)] += product.Value;
				skillFactory.ProductionProcess = null;
				return;
			}
			RoomFactoryState factory = (RoomFactoryState)state;
			if (factory.ProductionProcess == null)
				return;
			factory.ProductionProcess.FinishNow();
			factory.MoveProductToOutput();
		}

		void BoostProduction(RoomFactoryState factory)
		{
			if (!factory.CanBoostProduction() || !Pay(factory.BoostProductionCost()))
				return;
			RoomInfo info = (RoomInfo)ObjectsConfig.Instance.GetObjectInfo(factory.ObjectType);
			factory.ProductionProcess.BoostProcess(info.ProductionBoostDuration * 1000u);
		}

		bool Pay(int gold)
		{
			LimitedValue<int> purse = Context.Resources[EResourceType.Gold];
			if (purse.CurValue < gold)
				return false;
			purse.CurValue -= gold;
			return true;
		}

		// StartResearch ends with such an analytics call, after all it changes: without the client's
		// ApplicationManager that last call fails and what came before stands.
		static void WithoutAnalytics(Action action)
		{
			try
			{
				action();
			}
			catch (NullReferenceException)
			{
				if (ApplicationManager.Instance != null)
					throw;
			}
		}

		// The character's StartUpgrade, FinishNowUpgrade and CancelUpgrade send these very RPCs from the client's peer
		// (and log analytics), so the server takes their steps on its copy of the character.
		void StartCharacterUpgrade(bool usePremium)
		{
			PlayerCharacterState character = Context.PlayerCharacter;
			if (character.IsMaxLevel() || character.IsUpgrading())
				return;
			LimitedValue<int> resource = Context.Resources[character.ObjectInfo.UpgradeResource];
			int cost = character.ObjectLevelInfo.UpgradeCost;
			if (resource.CurValue >= cost)
			{
				resource.CurValue -= cost;
			}
			else
			{
				int gold = ConversionUtils.ConvertResourceToPremium(cost - resource.CurValue);
				if (!usePremium || Context.Resources[EResourceType.Gold].CurValue <= gold)
					return;
				Context.Resources[EResourceType.Gold].CurValue -= gold;
				resource.CurValue = 0;
			}
			character.UpgradeProcess = new LastingProcess(character.ObjectLevelInfo.UpgradeDuration * 1000, 1);
		}

		// The client ends an upgrade that runs out by itself; the server's copy ends it too once its time is up (CatchUp)
		// and sends the character and the resources, the new level's XP maximum among them.
		void SendCharacterWhenUpgraded(Player player)
		{
			PlayerCharacterState character = Context.PlayerCharacter;
			if (!character.IsUpgrading())
				return;
			if (characterTimer != null)
				characterTimer.Dispose();
			characterTimer = new Timer(delegate
			{
				lock (game.Sync)
				{
					Account.CatchUp();
					if (views.ContainsKey(player))
						SendCharacter(player.Net);
				}
			}, null, character.UpgradeProcess.EndTime - TimeManager.CurrentUtcTime + 100, Timeout.Infinite);
		}

		void FinishCharacterUpgradeNow()
		{
			PlayerCharacterState character = Context.PlayerCharacter;
			int cost = character.UpgradeBoostCost();
			if (!character.IsUpgrading() || Context.Resources[EResourceType.Gold].CurValue <= cost)
				return;
			Context.Resources[EResourceType.Gold].CurValue -= cost;
			character.UpgradeProcess = new LastingProcess(0, 1);
			character.UpdateLogic();
		}

		void CancelCharacterUpgrade()
		{
			PlayerCharacterState character = Context.PlayerCharacter;
			if (!character.IsUpgrading())
				return;
			Context.Resources[character.ObjectInfo.UpgradeResource].CurValue += character.ObjectLevelInfo.UpgradeCost;
			character.UpgradeProcess = null;
		}

		void SendCharacter(global::Net net)
		{
			GlobalRpcApi.SendUpdateCharacterState(net, Context.PlayerCharacter);
			GlobalRpcApi.SendUpdateResources(net, Context.Resources);
		}

		// Remembers the raid asked for (the raid listener serves it) and sends the client on to the raid level. Looking
		// for an opponent (no bot, no self test) costs what Find next costs.
		void GoToRaid(global::Net net, NetIncomingMessage message)
		{
			RaidRequest request = new RaidRequest();
			request.SelfTest = BoolSerializer.Deserialize(message);
			request.Premium = BoolSerializer.Deserialize(message);
			request.BotId = IntSerializer.Deserialize(message);
			if (!request.SelfTest && Account.FindBot(request.BotId) == null && !PayFindNext(request.Premium))
			{
				GlobalRpcApi.SendShowMessageBox(net, "lack_of_resources");
				return;
			}
			Account.PendingRaid = request;
			GlobalRpcApi.SendUpdateResources(net, Context.Resources);
			GlobalRpcApi.SendGoToRaid(net, request.SelfTest, request.Premium, request.BotId);
		}

		// The quest's reward (quests.xml) goes to the account and the quest away, as the client takes it away.
		void ClaimReward(global::Net net, string questKey)
		{
			QuestInfo info = QuestsConfig.Instance.GetQuestInfo(questKey);
			if (info == null || (!Account.Quests.ContainsKey(questKey) && !Account.TimeLimitedQuests.ContainsKey(questKey)))
				return;
			Account.Quests.Remove(questKey);
			Account.TimeLimitedQuests.Remove(questKey);
			Context.Resources[info.rewardResType].CurValue += info.reward;
			GlobalRpcApi.SendUpdateResources(net, Context.Resources);
		}
	}
}
