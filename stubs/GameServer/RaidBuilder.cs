// Stand-in for the game server's raid set-up: a copy of the defender's dungeon (through the game's own wire format)
// in a RaidContext, its corridors as the game lays them, and the game's own raid states for its rooms, corridors,
// doors, monsters and the attacking hero, in the order the client can set them up, ready to run (SteeringRegistry.Init);
// what its storages and generators hold for the raider, and how far a raid on it got.
using System.Collections.Generic;
using UnityEngine;

namespace MelroLor.Server
{
	// One network object of the raid: the prefab the client instantiates and its RPC-0 state (the raid state, then for
	// rooms and corridors the farm state the RaidUnfoldingComponent reads after it).
	class RaidObject
	{
		public string PrefabPath;
		public Vector3 Position;
		public RaidBaseState State;
		public GridObjectState FarmState;

		public RaidObject(string prefabPath, Vector3 position, RaidBaseState state, GridObjectState farmState)
		{
			PrefabPath = prefabPath;
			Position = position;
			State = state;
			FarmState = farmState;
		}
	}

	static class RaidBuilder
	{
		public const string CorridorPrefab = "Prefabs/Raid/Corridor";
		public const string DoorPrefab = "Prefabs/Raid/Door";

		public static RaidContext Build(UserContext defender, UserContext attacker, List<RaidObject> objects)
		{
			RaidContext raid = new RaidContext();
			GridUtils.CreateRoot(raid);
			// research levels: the defender's for its monsters, the attacker's for the hero's skills (the potions)
			raid.TypeLevels = new Dictionary<EResearchType, byte>();
			foreach (KeyValuePair<EResearchType, byte> level in defender.TypeLevels)
				if (level.Key < EResearchType.MeleeDefault)
					raid.TypeLevels[level.Key] = level.Value;
			foreach (KeyValuePair<EResearchType, byte> level in attacker.TypeLevels)
				if (level.Key >= EResearchType.MeleeDefault)
					raid.TypeLevels[level.Key] = level.Value;
			Wire.Transfer(attacker.PlayerCharacter, raid.PlayerCharacter);
			Wire.Transfer(attacker.Resources, raid.Resources);
			Wire.Transfer(defender.PlayerCharacter, raid.DefenderContext.PlayerCharacter);
			Wire.Transfer(defender.Resources, raid.DefenderContext.Resources);
			// a room's farm state in a raid is a plain DungeonObjectState (what RaidRoomComponent reads), a monster keeps
			// its class (its level is its type's research level)
			foreach (GridObjectState state in Account.ParentFirst(defender))
			{
				DungeonObjectState source = (DungeonObjectState)state;
				if (source.ObjectKind == EObjectKind.Room)
					Wire.Transfer(source, new DungeonObjectState(GridObjectState.NOT_INITIALIZED, raid));
				else if (source.ObjectKind == EObjectKind.Monster)
					Wire.Transfer(source, Account.NewState(source.ObjectType, GridObjectState.NOT_INITIALIZED, raid));
			}
			GridUtils.GenerateCorridors(raid);

			int key = 0;
			List<GridObjectState> farmStates = Account.ParentFirst(raid);
			Dictionary<int, LootableObjectState> rooms = new Dictionary<int, LootableObjectState>();
			foreach (GridObjectState state in farmStates)
			{
				if (state.ObjectKind != EObjectKind.Room)
					continue;
				LootableObjectState room = new LootableObjectState(++key, state, raid);
				rooms.Add(state.ObjectKey, room);
				objects.Add(new RaidObject(PrefabPath(((DungeonObjectState)state).ObjectType), state.ShapeOfObject.UnityCenter, room, state));
			}

			List<RaidObject> doors = new List<RaidObject>();
			foreach (GridObjectState state in new List<GridObjectState>(raid.Registry.Values))
			{
				CorridorState corridor = state as CorridorState;
				if (corridor == null)
					continue;
				RaidUnfoldingState raidCorridor = new RaidUnfoldingState(++key, corridor, raid);
				objects.Add(new RaidObject(CorridorPrefab, corridor.ShapeOfObject.UnityCenter, raidCorridor, corridor));
				foreach (GridObjectState connected in corridor.ConnectedObjects)
				{
					LootableObjectState room;
					if (!rooms.TryGetValue(connected.ObjectKey, out room))
						continue;
					RaidDoorState door = new RaidDoorState(++key, corridor, connected, raid);
					door.RaidRoomKey = room.ObjectKey;
					door.RaidCorridorKey = raidCorridor.ObjectKey;
					door.HomeRoomRaidKey = room.ObjectKey;
					room.OwnedRaidObjectsKeys.Add(door.ObjectKey);
					doors.Add(new RaidObject(DoorPrefab, door.StaticObject.WorldPosition, door, null));
				}
			}
			objects.AddRange(doors);

			foreach (GridObjectState state in farmStates)
			{
				if (state.ObjectKind != EObjectKind.Monster)
					continue;
				RaidMonsterState monster = new RaidMonsterState(++key, (DungeonObjectState)state, raid);
				LootableObjectState home;
				if (state.Parent != null && rooms.TryGetValue(state.Parent.ObjectKey, out home))
				{
					monster.HomeRoomRaidKey = home.ObjectKey;
					home.OwnedRaidObjectsKeys.Add(monster.ObjectKey);
				}
				objects.Add(new RaidObject(PrefabPath(monster.ObjectType), monster.StaticObject.WorldPosition, monster, null));
			}

			// the hero comes in at the entrance, which is open from the start
			DungeonObjectState entranceRoom = raid.Registry.Entrance;
			if (entranceRoom == null)
			{
				raid.LogError("The raided dungeon has no entrance: the hero has nowhere to come in");
				return raid;
			}
			LootableObjectState entrance = rooms[entranceRoom.ObjectKey];
			entrance.UnfoldingState = EUnfoldingState.Unfolded;
			entrance.MarkPathfinderNodes(true);
			if (!entrance.HasMonsters())
				entrance.MarkBuildingNotPassable();
			// and so are the corridors at its doors, as a room's unfolding opens them (RaidDoorState.StartUnfoldProcess)
			foreach (int doorKey in entrance.OwnedRaidObjectsKeys)
			{
				RaidDoorState door = raid.SteeringRegistry[doorKey] as RaidDoorState;
				if (door != null)
				{
					door.RaidCorridorState.UnfoldingState = EUnfoldingState.Unfolded;
					door.RaidCorridorState.MarkPathfinderNodes(true);
				}
			}
			RaidCharacterState hero = new RaidCharacterState(++key, raid.PlayerCharacter, raid);
			objects.Add(new RaidObject(PrefabPath(hero.ObjectType), hero.StaticObject.WorldPosition, hero, null));
			raid.SteeringRegistry.Init();
			return raid;
		}

		// The loot of the storages and generators (LootableInfo rooms of paper or paint): per resource, what the dungeon
		// has to lose split evenly among its rooms of that resource. That is the gold and essence a bot offers, or else
		// each room's LootPercent of the defender's stock.
		public static void SetLoot(List<RaidObject> objects, UserContext defender, BotInfo bot)
		{
			List<LootableObjectState> rooms = new List<LootableObjectState>();
			Dictionary<EResourceType, int> counts = new Dictionary<EResourceType, int>();
			foreach (RaidObject item in objects)
			{
				LootableObjectState room = item.State as LootableObjectState;
				EResourceType type = room != null ? DungeonObjectState.GetResourceFromDungeonType(room.FarmRoom.ObjectType) : EResourceType.Unknown;
				if ((type != EResourceType.Paper && type != EResourceType.Paint) || !(room.FarmRoom.ObjectInfo is LootableInfo))
					continue;
				rooms.Add(room);
				counts[type] = (counts.ContainsKey(type) ? counts[type] : 0) + 1;
			}
			foreach (LootableObjectState room in rooms)
			{
				EResourceType type = DungeonObjectState.GetResourceFromDungeonType(room.FarmRoom.ObjectType);
				int stock = bot == null ? defender.Resources[type].CurValue * ((LootableInfo)room.FarmRoom.ObjectInfo).LootPercent / 100
					: type == EResourceType.Paper ? bot.AvailableGold : bot.AvailableEssence;
				room.Loot[type] = stock / counts[type];
			}
		}

		// All the loot of a resource the dungeon's rooms hold.
		public static int Loot(List<RaidObject> objects, EResourceType type)
		{
			int total = 0;
			foreach (RaidObject item in objects)
			{
				LootableObjectState room = item.State as LootableObjectState;
				if (room != null && room.Loot.ContainsKey(type))
					total += room.Loot[type];
			}
			return total;
		}

		// How far the raid got: the share of the rooms one can destroy (LootableInfo rooms, those with a LootableRoomShape
		// the hero's tap can aim at, and the castle, the throne) destroyed, in percent.
		public static int Progress(RaidContext raid)
		{
			int rooms = 0;
			int destroyed = 0;
			foreach (RaidBaseState state in raid.SteeringRegistry.Values)
			{
				LootableObjectState room = state as LootableObjectState;
				if (room == null || !(room.FarmRoom.ObjectInfo is LootableInfo || room.FarmRoom.ObjectType == EDungeonObjectType.Castle))
					continue;
				rooms++;
				if (room.IsDead)
					destroyed++;
			}
			return rooms == 0 ? 0 : destroyed * 100 / rooms;
		}

		// The raid's version of a type's prefab: the config's path with Prefabs/Farm/ read as Prefabs/Raid/ (the hero's
		// path is a raid path already).
		public static string PrefabPath(EDungeonObjectType type)
		{
			const string farm = "Prefabs/Farm/";
			string path = ObjectsConfig.Instance.GetObjectInfo(type).ObjectPrefabPath;
			return path.StartsWith(farm) ? "Prefabs/Raid/" + path.Substring(farm.Length) : path;
		}

		// What ShowAvailableRaidActions tells of the defenders: per monster type, how many and their level.
		public static Dictionary<EDungeonObjectType, int[]> Monsters(List<RaidObject> objects)
		{
			Dictionary<EDungeonObjectType, int[]> monsters = new Dictionary<EDungeonObjectType, int[]>();
			foreach (RaidObject item in objects)
			{
				RaidMonsterState monster = item.State as RaidMonsterState;
				if (monster == null)
					continue;
				int[] entry;
				if (!monsters.TryGetValue(monster.ObjectType, out entry))
				{
					entry = new int[] { 0, monster.ObjectLevel };
					monsters.Add(monster.ObjectType, entry);
				}
				entry[0]++;
			}
			return monsters;
		}
	}
}
