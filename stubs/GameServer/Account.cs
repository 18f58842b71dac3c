// Stand-in for the game server's account store: the one player's account (dungeon, resources, character, research
// levels, equipment, quests, daily reward, battle log) and the bot dungeons to raid, read from a plain XML file at start and kept in memory
// as the game's own state objects (UserContext, the dungeon object states, BotInfo).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Lidgren.Network;
using PNet;

namespace MelroLor.Server
{
	public class Account
	{
		// what an account starts with when there is no account file, and after a reset: rooms within a corridor's reach
		// of each other, the hatchery and guard room where the tutorial summons and places its first monster, the potion
		// it brews, the quests it claims, the experience its hero's level-up takes (heroes.xml Xp of level 1), the Power
		// Strike researched and the one potion of it that the skill button of its raid takes
		const string NewAccountXml =
			"<account name=\"\" new=\"true\">" +
			"<character type=\"Warrior\" level=\"1\"/><research><level type=\"PowerStrike\" value=\"1\"/></research>" +
			"<resources><resource type=\"Paper\" value=\"300\" max=\"1000\"/><resource type=\"Paint\" value=\"300\" max=\"1000\"/>" +
			"<resource type=\"Gold\" value=\"50\" max=\"100000\"/><resource type=\"PowerStrike\" value=\"1\" max=\"10\"/>" +
			"<resource type=\"SelfHeal\" value=\"0\" max=\"10\"/><resource type=\"Whirlwind\" value=\"0\" max=\"10\"/>" +
			"<resource type=\"PoisonStrike\" value=\"0\" max=\"10\"/><resource type=\"Sprint\" value=\"0\" max=\"10\"/>" +
			"<resource type=\"ShieldBash\" value=\"0\" max=\"10\"/><resource type=\"Medals\" value=\"0\" max=\"100000\"/>" +
			"<resource type=\"XP\" value=\"30\"/></resources>" +
			"<dungeon><object key=\"1\" type=\"Entrance\" x=\"-2\" y=\"-9\" level=\"0\"/>" +
			"<object key=\"2\" type=\"Castle\" x=\"-3\" y=\"-3\" level=\"1\"/>" +
			"<object key=\"3\" type=\"MonsterFactory\" x=\"-8\" y=\"-1\" level=\"1\"/>" +
			"<object key=\"4\" type=\"GuardRoom1\" x=\"4\" y=\"-8\" level=\"1\"/></dungeon>" +
			"<quests><quest key=\"BuildGoldMine\" progress=\"0\"/><quest key=\"SummonMonster\" progress=\"0\"/>" +
			"<quest key=\"WinRaid\" progress=\"0\"/></quests>" +
			"</account>";

		// the opponent a new account's search finds (the tutorial's raid, which RaidTutorial steps through): behind the
		// entrance the gold mine a skeleton guards, behind it the castle with the boss; neither a bot on the map nor on the
		// leaderboard
		const string TutorialDungeonXml =
			"<bot name=\"Evil Hero\" gold=\"100\" essence=\"0\"><character type=\"Warrior\" level=\"0\"/>" +
			"<resources><resource type=\"Paper\" value=\"100\"/></resources>" +
			"<dungeon><object key=\"1\" type=\"Entrance\" x=\"-2\" y=\"-14\" level=\"0\"/>" +
			"<object key=\"2\" type=\"PaperGenerator\" x=\"-1\" y=\"-8\" level=\"1\"/>" +
			"<object key=\"3\" type=\"Castle\" x=\"4\" y=\"-10\" level=\"1\"/>" +
			"<object key=\"4\" type=\"TutorialSkeletonWarrior\" x=\"0\" y=\"-7\"/>" +
			"<object key=\"5\" type=\"TutorialHumanHeroMonster\" x=\"6\" y=\"-8\"/></dungeon></bot>";

		public string UserName;
		public bool IsNew;
		public UserContext Context { get; private set; }
		public readonly List<BotDungeon> Bots = new List<BotDungeon>();
		public readonly BotDungeon TutorialDungeon = BotDungeon.Load(XElement.Parse(TutorialDungeonXml));
		public readonly Dictionary<string, int> Quests = new Dictionary<string, int>();
		public readonly Dictionary<string, FarmClient.QuestData> TimeLimitedQuests = new Dictionary<string, FarmClient.QuestData>();
		public int DailyRewardLevel = -1;
		// the (UTC) day of the last daily reward: a login on a later day gets the next one
		public DateTime DailyRewardDay;
		// raids on the player's dungeon
		public readonly List<BattleLogEntry> BattleLog = new List<BattleLogEntry>();
		// the raid the farm asked for (GoToRaid), which the raid port serves next
		public RaidRequest PendingRaid;

		public static Account Load(string file)
		{
			Account account = new Account();
			if (File.Exists(file))
			{
				XElement root = XDocument.Load(file).Root;
				account.LoadPlayer(root);
				foreach (XElement bot in Elements(root, "bots", "bot"))
					account.Bots.Add(BotDungeon.Load(bot));
			}
			else
			{
				account.LoadPlayer(XElement.Parse(NewAccountXml));
			}
			account.Context.BotDungeons = new List<BotInfo>();
			foreach (BotDungeon bot in account.Bots)
				account.Context.BotDungeons.Add(bot.Info);
			return account;
		}

		// A new game (ResetUserData): the player starts over, the bots stay.
		public void Reset()
		{
			List<BotInfo> bots = Context.BotDungeons;
			Quests.Clear();
			TimeLimitedQuests.Clear();
			BattleLog.Clear();
			PendingRaid = null;
			LoadPlayer(XElement.Parse(NewAccountXml));
			Context.BotDungeons = bots;
		}

		public BotDungeon FindBot(int botId)
		{
			foreach (BotDungeon bot in Bots)
			{
				if (bot.Info.BotId == botId)
					return bot;
			}
			return null;
		}

		void LoadPlayer(XElement root)
		{
			UserName = Text(root, "name", string.Empty);
			IsNew = Text(root, "new", "false") == "true";
			Context = new UserContext();
			Context.UserName = UserName;
			LoadOwner(root, Context);
			SetXpMaximum();
			Context.PlayerCharacter.OnUpgradeFinished += SetXpMaximum;
			foreach (XElement quest in Elements(root, "quests", "quest"))
				Quests[Text(quest, "key", string.Empty)] = Number(quest, "progress", 0);
			foreach (XElement quest in Elements(root, "timeLimitedQuests", "quest"))
			{
				string key = Text(quest, "key", string.Empty);
				FarmClient.QuestData data = new FarmClient.QuestData();
				data.Progress = Number(quest, "progress", 0);
				data.EndTime = GameServer.Now + QuestSeconds(key) * 1000L;
				TimeLimitedQuests[key] = data;
			}
			XElement daily = root.Element("dailyReward");
			DailyRewardLevel = daily != null ? Number(daily, "level", -1) : -1;
			DailyRewardDay = daily != null && daily.Attribute("day") != null ? Day(Text(daily, "day", string.Empty)) : DateTime.UtcNow.Date;
			foreach (XElement entry in Elements(root, "battleLog", "entry"))
				BattleLog.Add(LoadBattleLogEntry(entry));
		}

		// The XP the hero's level takes to the next (heroes.xml Xp) is the XP maximum; the last level keeps the one before.
		void SetXpMaximum()
		{
			MonsterLevelInfo level = Context.PlayerCharacter.ObjectLevelInfo as MonsterLevelInfo;
			if (level != null)
				Context.Resources[EResourceType.XP].SetCapacity(level.Xp);
		}

		// time: when (UTC), attacker and level: the raider and his hero's level, paper and paint: the loot he took, medals:
		// what the player won or lost, stars, destroyed: the progress (%), skills and objects: the raider's skills used
		// and what he destroyed (type, amount)
		static BattleLogEntry LoadBattleLogEntry(XElement element)
		{
			BattleLogEntry entry = new BattleLogEntry();
			entry.Time = new DateTimeOffset(Day(Text(element, "time", string.Empty))).ToUnixTimeMilliseconds();
			entry.AttackerName = Text(element, "attacker", string.Empty);
			entry.AttackerLevel = (byte)Number(element, "level", 1);
			entry.DefenseResource = Number(element, "paper", 0);
			entry.AttackResource = Number(element, "paint", 0);
			entry.Medals = Number(element, "medals", 0);
			entry.Stars = (byte)Number(element, "stars", 0);
			entry.DestroyedRatio = (byte)Number(element, "destroyed", 0);
			foreach (XElement skill in Elements(element, "skills", "skill"))
				entry.Skills[Parse<ESkillType>(skill, "type")] = Number(skill, "amount", 0);
			foreach (XElement item in Elements(element, "objects", "object"))
				entry.DestroyedObjects[Parse<EDungeonObjectType>(item, "type")] = Number(item, "amount", 0);
			return entry;
		}

		static DateTime Day(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		// The first login of a later day advances the daily reward's level (dailyRewards.xml; the last level repeats) and
		// pays it; any other login has none (-1).
		public int TakeDailyReward()
		{
			DateTime today = DateTime.UtcNow.Date;
			if (DailyRewardDay >= today)
				return -1;
			DailyRewardDay = today;
			DailyRewardLevel = Math.Min(DailyRewardLevel + 1, DailyRewardsConfig.RewardLevelsCount() - 1);
			Context.Resources[EResourceType.Gold].CurValue += DailyRewardsConfig.GetRewardByLevel(DailyRewardLevel);
			return DailyRewardLevel;
		}

		// What the player did (the type or the kind of an object built, "Raid" for a raid won) counts for each quest
		// whose questObject (quests.xml, timeLimitedQuests.xml) names it.
		public void CountForQuests(string done)
		{
			foreach (string key in new List<string>(Quests.Keys))
			{
				if (QuestObject(key) == done)
					Quests[key]++;
			}
			foreach (KeyValuePair<string, FarmClient.QuestData> quest in TimeLimitedQuests)
			{
				if (QuestObject(quest.Key) == done)
					quest.Value.Progress++;
			}
		}

		static string QuestObject(string key)
		{
			QuestInfo info = QuestsConfig.Instance.GetQuestInfo(key);
			return info == null ? null : info.questObject;
		}

		// The player and the bot dungeons, most medals first, ranked from 1.
		public List<LeaderboardEntry> Leaderboard()
		{
			List<LeaderboardEntry> list = new List<LeaderboardEntry>();
			list.Add(LeaderboardEntry(UserName, Context, true));
			foreach (BotDungeon bot in Bots)
				list.Add(LeaderboardEntry(bot.Name, bot.Context, false));
			list.Sort(delegate(LeaderboardEntry a, LeaderboardEntry b) { return b.Medals.CompareTo(a.Medals); });
			for (int i = 0; i < list.Count; i++)
				list[i].Rank = i + 1;
			return list;
		}

		static LeaderboardEntry LeaderboardEntry(string name, UserContext owner, bool isPlayer)
		{
			LeaderboardEntry entry = new LeaderboardEntry();
			entry.Name = name;
			entry.Level = owner.PlayerCharacter.CharacterLevel;
			entry.Medals = owner.Resources[EResourceType.Medals].CurValue;
			entry.IsPlayer = isPlayer;
			return entry;
		}

		static long QuestSeconds(string key)
		{
			foreach (TimeLimitedQuestInfo info in QuestsConfig.Instance.TimeLimitedQuests)
			{
				if (info.key == key)
					return info.duration;
			}
			return 24 * 3600;
		}

		// The character, research levels, dungeon and resources of the player or of a bot.
		internal static void LoadOwner(XElement owner, UserContext context)
		{
			XElement character = owner.Element("character");
			if (character != null)
			{
				NetOutgoingMessage message = new NetOutgoingMessage();
				new ByteSerializer((byte)Number(character, "level", 1)).OnSerialize(message);
				new BoolSerializer(false).OnSerialize(message);
				new ByteSerializer((byte)Parse<EDungeonObjectType>(character, "type")).OnSerialize(message);
				context.PlayerCharacter.OnDeserialize(Wire.Received(message));
			}
			foreach (XElement level in Elements(owner, "research", "level"))
				context.TypeLevels[Parse<EResearchType>(level, "type")] = (byte)Number(level, "value", 0);

			GridUtils.CreateRoot(context);
			List<DungeonObjectState> loaded = new List<DungeonObjectState>();
			foreach (XElement item in Elements(owner, "dungeon", "object"))
			{
				int key = Number(item, "key", context.Registry.GenerateUniqueNetworkId());
				DungeonObjectState state = NewState(Parse<EDungeonObjectType>(item, "type"), key, context);
				state.MoveToPoint(Number(item, "x", 0), Number(item, "y", 0));
				state.ObjectLevel = (byte)Number(item, "level", 1);
				loaded.Add(state);
			}
			// rooms first: a monster goes into the room it stands in
			foreach (DungeonObjectState state in loaded)
			{
				if (state.ObjectKind != EObjectKind.Monster)
					Place(state);
			}
			foreach (DungeonObjectState state in loaded)
			{
				if (state.ObjectKind == EObjectKind.Monster)
					Place(state);
			}

			ResourcesManager resources = context.Resources;
			resources.UpdateCapacity(EResourceType.Paper);
			resources.UpdateCapacity(EResourceType.Paint);
			resources.UpdateCapacity(EResourceType.Monsters);
			resources.UpdateCapacity(EResourceType.SkillSlots);
			resources.MonstersAmount.CurValue = context.Registry.GetMonstersSize();
			foreach (XElement item in Elements(owner, "resources", "resource"))
			{
				LimitedValue<int> value = resources[Parse<EResourceType>(item, "type")];
				int current = Number(item, "value", 0);
				value.Set(current, Number(item, "max", value.MaxValue > 0 ? value.MaxValue : current));
			}
			InventoryManager inventory = context.PlayerCharacter.InventoryManager;
			foreach (XElement item in Elements(owner, "equipment", "item"))
			{
				string type = Text(item, "type", string.Empty);
				EModifierType skill = item.Attribute("skill") != null ? Parse<EModifierType>(item, "skill") : DefaultSetSkill(type);
				inventory.AddEquipItem(Number(item, "id", 0), NewEquipItem(Number(item, "id", 0), type, Parse<EEquipSlotType>(item, "slot"), skill));
			}
			resources[EResourceType.Slots].CurValue = inventory.GetFilledSlots();

			// a collecting room holds what its level holds; a built generator produces from the start
			foreach (DungeonObjectState state in loaded)
			{
				RoomCollectableState collectable = state as RoomCollectableState;
				if (collectable != null)
					collectable.OutputContainer.SetCapacity(collectable.ObjectLevelInfo.OutputCapacity);
				RoomGeneratorState generator = state as RoomGeneratorState;
				if (generator != null && generator.ObjectLevel > 0)
					generator.Collect();
			}
		}

		// An item of equipment.xml as the game's EquipItem (whose id and type are set only from the wire): slot is where
		// it is (worn in its SlotType, Regular = the inventory, Surplus), setSkill the skill its set's bonus goes to.
		public static EquipItem NewEquipItem(int id, string type, EEquipSlotType slot, EModifierType setSkill)
		{
			NetOutgoingMessage message = new NetOutgoingMessage();
			new IntSerializer(id).OnSerialize(message);
			new StringSerializer(type).OnSerialize(message);
			new ByteSerializer((byte)slot).OnSerialize(message);
			new ByteSerializer((byte)setSkill).OnSerialize(message);
			EquipItem item = new EquipItem();
			item.OnDeserialize(Wire.Received(message));
			return item;
		}

		// the first modifier of the item's set (equipmentSets.xml)
		public static EModifierType DefaultSetSkill(string type)
		{
			EquipItemInfo info = EquipmentConfig.Instance.GetItemInfo(type);
			foreach (EModifierType skill in EquipmentConfig.Instance.GetSetInfo(info.SetKey).Modifiers.Keys)
				return skill;
			return EModifierType.None;
		}

		// The game's state class for each kind of dungeon object (the same one the client's component creates).
		public static DungeonObjectState NewState(EDungeonObjectType type, int key, UserContext context)
		{
			DungeonObjectState state;
			EObjectKind kind = EObjectKind.Room;
			switch (type)
			{
				case EDungeonObjectType.PaperGenerator:
				case EDungeonObjectType.PaintGenerator:
					state = new RoomGeneratorState(key, context);
					break;
				case EDungeonObjectType.PaperStorage:
				case EDungeonObjectType.PaintStorage:
				case EDungeonObjectType.MonsterFactory:
					state = new RoomStorageState(key, context);
					break;
				case EDungeonObjectType.SkillFactory:
					state = new RoomSkillFactoryState(key, context);
					break;
				case EDungeonObjectType.Laboratory:
					state = new LaboratoryState(key, context);
					break;
				case EDungeonObjectType.Castle:
				case EDungeonObjectType.Entrance:
				case EDungeonObjectType.GuardRoom1:
				case EDungeonObjectType.GuardRoom2:
				case EDungeonObjectType.GuardRoom3:
				case EDungeonObjectType.GuardRoom4:
				case EDungeonObjectType.GuardRoom5:
				case EDungeonObjectType.GuardRoom6:
					state = new RoomState(key, context);
					break;
				case EDungeonObjectType.AppleTree:
				case EDungeonObjectType.Lake:
				case EDungeonObjectType.Ruins:
				case EDungeonObjectType.Swamp:
				case EDungeonObjectType.Waterfall:
					state = new ObstacleState(key, context);
					kind = EObjectKind.Obstacle;
					break;
				case EDungeonObjectType.Cobra:
				case EDungeonObjectType.Crab:
				case EDungeonObjectType.Kobold:
				case EDungeonObjectType.Orc:
				case EDungeonObjectType.Shaman:
				case EDungeonObjectType.SkeletonWarrior:
				case EDungeonObjectType.Spider:
				case EDungeonObjectType.Succubus:
				case EDungeonObjectType.Imp:
				case EDungeonObjectType.HumanHeroMonster:
				case EDungeonObjectType.TutorialSkeletonWarrior:
				case EDungeonObjectType.TutorialHumanHeroMonster:
					state = new BasicMonsterState(key, context);
					kind = EObjectKind.Monster;
					break;
				default:
					throw new ArgumentException("Not a dungeon object one can build: " + type);
			}
			state.ObjectKind = kind;
			state.ObjectType = type;
			return state;
		}

		// Hangs a new object in the tree: rooms and obstacles under the root, a monster in its room (or the root).
		public static void Place(DungeonObjectState state)
		{
			GridObjectState root = state.Context.Registry.Root;
			if (state.ObjectKind == EObjectKind.Monster)
				state.ReconsiderHierarchy();
			if (state.Parent == null)
				root.NestObject(state);
		}

		// The dungeon's objects, each after its parent (the order the client can nest them in).
		public static List<GridObjectState> ParentFirst(UserContext context)
		{
			List<GridObjectState> order = new List<GridObjectState>();
			Queue<GridObjectState> queue = new Queue<GridObjectState>(context.Registry.Root.ChildObjects);
			while (queue.Count > 0)
			{
				GridObjectState state = queue.Dequeue();
				if (state is DungeonObjectState)
				{
					order.Add(state);
					foreach (GridObjectState child in state.ChildObjects)
						queue.Enqueue(child);
				}
			}
			return order;
		}

		// Ends what has run out in the meantime, the way the client's objects do in their Update: upgrades (an
		// obstacle's removal among them), research, brewed potions, the character's level up.
		public void CatchUp()
		{
			foreach (GridObjectState state in new List<GridObjectState>(Context.Registry.Values))
			{
				DungeonObjectState dungeonObject = state as DungeonObjectState;
				if (dungeonObject != null && dungeonObject.IsUpgradeFinished())
					dungeonObject.FinishUpgrade();
				LaboratoryState laboratory = state as LaboratoryState;
				if (laboratory != null && laboratory.ResearchProcess != null && laboratory.IsResearchFinished())
					laboratory.FinishResearch();
				RoomSkillFactoryState skillFactory = state as RoomSkillFactoryState;
				if (skillFactory != null)
					skillFactory.Update();
			}
			Context.PlayerCharacter.UpdateLogic();
		}

		public Dictionary<string, string> QuestProgress()
		{
			Dictionary<string, string> progress = new Dictionary<string, string>();
			foreach (KeyValuePair<string, int> quest in Quests)
				progress.Add(quest.Key, quest.Value.ToString(CultureInfo.InvariantCulture));
			return progress;
		}

		// key, progress, end time: three entries a quest
		public List<string> TimeLimitedQuestList()
		{
			List<string> list = new List<string>();
			foreach (KeyValuePair<string, FarmClient.QuestData> quest in TimeLimitedQuests)
			{
				list.Add(quest.Key);
				list.Add(quest.Value.Progress.ToString(CultureInfo.InvariantCulture));
				list.Add(quest.Value.EndTime.ToString(CultureInfo.InvariantCulture));
			}
			return list;
		}

		internal static IEnumerable<XElement> Elements(XElement owner, string list, string item)
		{
			XElement container = owner.Element(list);
			return container == null ? new XElement[0] : container.Elements(item);
		}

		internal static string Text(XElement element, string attribute, string fallback)
		{
			XAttribute value = element.Attribute(attribute);
			return value == null ? fallback : value.Value;
		}

		internal static int Number(XElement element, string attribute, int fallback)
		{
			XAttribute value = element.Attribute(attribute);
			return value == null ? fallback : int.Parse(value.Value, CultureInfo.InvariantCulture);
		}

		static T Parse<T>(XElement element, string attribute)
		{
			return (T)Enum.Parse(typeof(T), Text(element, attribute, string.Empty));
		}
	}

	// A dungeon the player can raid without an opponent online: its BotInfo and its owner's state.
	public class BotDungeon
	{
		public readonly BotInfo Info = new BotInfo();
		public string Name;
		public readonly UserContext Context = new UserContext();

		internal static BotDungeon Load(XElement element)
		{
			BotDungeon bot = new BotDungeon();
			bot.Info.BotId = Account.Number(element, "id", 0);
			bot.Info.UserId = Account.Number(element, "user", 0);
			bot.Info.AvailableGold = Account.Number(element, "gold", 0);
			bot.Info.AvailableEssence = Account.Number(element, "essence", 0);
			bot.Info.BestStars = Account.Number(element, "stars", 0);
			bot.Name = Account.Text(element, "name", "Bot " + bot.Info.BotId);
			Account.LoadOwner(element, bot.Context);
			return bot;
		}
	}

	// What GoToRaid asked for: a test of one's own dungeon, a bot dungeon (BotId > 0), or else an opponent.
	public class RaidRequest
	{
		public bool SelfTest;
		public bool Premium;
		public int BotId = -1;
	}

	// Moves a value through the game's own wire format.
	static class Wire
	{
		public static NetIncomingMessage Received(NetOutgoingMessage sent)
		{
			byte[] bytes = new byte[sent.LengthBytes];
			Array.Copy(sent.Data, bytes, bytes.Length);
			return new NetIncomingMessage(bytes);
		}

		public static void Transfer(INetSerializable from, INetSerializable to)
		{
			NetOutgoingMessage message = new NetOutgoingMessage();
			from.OnSerialize(message);
			to.OnDeserialize(Received(message));
		}

		public static int Remaining(NetIncomingMessage message)
		{
			return message.LengthBytes - message.PositionInBytes;
		}
	}
}
