/*
 * Builds a fresh client farm for every test, fills it with objects encoded as server messages, and
 * then checks the rules for placement, upgrades, production, research and removal. Farm has to run
 * first in each test because it resets the engine and creates the singleton components that later
 * calls reach through Instance. Add and Message turn plain values into a Lidgren message, so the
 * order of the arguments must match the order in which each OnDeserialize reads them. Later moves
 * the clock and runs a single TownManager tick, so timed processes finish only when it is called.
 */
using System;
using Lidgren.Network;
using MelroLor;
using UnityEngine;
using Xunit;
using EShape = MelroLor.GridObjectState.EShape;

public class FarmTests
{
	// The farm as the client holds it after login: the objects TownManager works with, the root, the warrior at the
	// given level, 100 paper, 100 paint, 50 gems and the entrance (4x4) at (0,0).
	static UserContext Farm(int playerLevel)
	{
		Engine.Reset();
		Scene.StartApplication(EGameState.Farm);
		// These components are created as scene objects before FarmClient.Instance is read on the
		// next lines, so the singletons exist by then.
		new GameObject("Selection Camera").AddComponent<Camera>();
		new GameObject("GridController").AddComponent<GridController>();
		new GameObject("FarmClient").AddComponent<FarmClient>();
		new GameObject("TownManager").AddComponent<TownManager>();
		UserContext context = FarmClient.Instance.Context;
		// The root must exist before any Add, because every added object names it as its parent.
		GridUtils.CreateRoot(context);
		// playerLevel is truncated to a byte, so a value above 255 would wrap.
		context.PlayerCharacter.OnDeserialize(Message((byte)playerLevel, false, (byte)EDungeonObjectType.Warrior));
		// Set takes the current value and then the capacity, so later tests that change CurValue
		// directly work against a limit of 1000.
		context.Resources[EResourceType.Paper].Set(100, 1000);
		context.Resources[EResourceType.Paint].Set(100, 1000);
		context.Resources[EResourceType.Gold].Set(50, 1000);
		Add<RoomState>(context, EDungeonObjectType.Entrance, EObjectKind.Room, 0, 0, 0);
		return context;
	}

	// An object as the server streams it: key, kind, parent (the root), x, y, level, no process, type, no mock key,
	// then zeros for what its class adds.
	static T Add<T>(UserContext context, EDungeonObjectType type, EObjectKind kind, int x, int y, int level) where T : DungeonObjectState
	{
		// CreateInstance looks for a constructor taking an int and a UserContext, so a T without
		// one fails only at run time.
		T state = (T)Activator.CreateInstance(typeof(T), -1, context);
		// The level is cast to a byte while x and y stay ints, which gives them different widths
		// in the stream.
		state.OnDeserialize(Message(context.Registry.GenerateUniqueNetworkId(), (byte)kind, int.MaxValue, x, y, (byte)level, false, (byte)type, 0));
		return state;
	}

	static NetIncomingMessage Message(params object[] values)
	{
		NetOutgoingMessage message = new NetOutgoingMessage();
		foreach (object value in values)
		{
			// Any value that is not an int or a bool is unboxed as a byte, so a boxed enum, long
			// or short throws InvalidCastException; this is why callers cast enums with (byte).
			if (value is int)
				message.Write((int)value);
			else if (value is bool)
				message.Write((bool)value);
			else
				message.Write((byte)value);
		}
		// Every message ends with the same eight zero bytes, whatever type reads it.
		message.Write(0L);
		// Lidgren's Data buffer can be longer than the written length, so only LengthBytes bytes
		// are copied and the incoming message has its exact size.
		byte[] bytes = new byte[message.LengthBytes];
		Array.Copy(message.Data, bytes, bytes.Length);
		return new NetIncomingMessage(bytes);
	}

	// Moves the game clock on and runs one logic tick of TownManager's loop.
	static void Later(int milliseconds)
	{
		// The offset is counted from the current UTC time, not added to the previous server time,
		// so consecutive calls do not add up.
		TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + milliseconds;
		TownManager.Instance.UpdateLogic();
	}

	// A drag in edit mode, as CellSnappedDraggableObject and GridController.UpdateGrid do it.
	static void Drag(UserContext context, GridObjectState state, int dx)
	{
		// The root's shape is the constraint, which is why a long drag is clamped rather than
		// rejected.
		state.TranslateWithConstraints(dx, 0, context.Registry.Root.ShapeOfObject);
		// Corridors are rebuilt after each move, so reachability always reflects the new position.
		GridUtils.GenerateCorridors(context, state);
	}

	static int Has(UserContext context, EResourceType type)
	{
		// Returns the stored amount only, not the capacity.
		return context.Resources[type].CurValue;
	}

	[Fact]
	public void ANewRoomGoesOnAFreeSpotThatACorridorJoinsToTheEntrance()
	{
		UserContext context = Farm(0);
		// The mock gets a local id rather than a network id, matching an object the client has
		// placed but the server has not yet sent.
		RoomGeneratorState mock = new RoomGeneratorState(context.Registry.GenerateUniqueLocalId(), context);
		mock.ObjectType = EDungeonObjectType.PaperGenerator;
		mock.ObjectKind = EObjectKind.Room;
		GameMap map = GridUtils.GenerateMap(context.Registry.Root, mock);
		// (2,1) overlaps the entrance; at (5,1) its left door faces the entrance's right door one cell away
		Assert.True(map.IsIntersect(mock.ShapeOfObject, 2, 1, EShape.Room | EShape.Corridor));
		Assert.False(map.IsIntersect(mock.ShapeOfObject, 5, 1, EShape.Room | EShape.Corridor));

		mock.MoveToPoint(5, 1);
		context.Registry.Root.NestObject(mock);
		// Corridors have to be generated for the nested mock before UnreachableRooms can find a
		// path to the entrance.
		GridUtils.GenerateCorridors(context, mock);
		Assert.Empty(mock.UnreachableRooms());
		Assert.True(mock.CanUpgrade());
	}

	// Destroying takes an object out of the registry whether or not it has a parent: the root is no longer found.
	[Fact]
	public void ADestroyedObjectWithoutAParentLeavesTheRegistry()
	{
		UserContext context = Farm(0);
		GridObjectState root = context.Registry.Root;
		root.Destroy();
		Assert.DoesNotContain(root, context.Registry.Values);
	}

	[Fact]
	public void EditModeEndsOnlyWhenNoRoomIsCutOffOrOverlapping()
	{
		UserContext context = Farm(0);
		RoomState room = Add<RoomState>(context, EDungeonObjectType.GuardRoom1, EObjectKind.Room, 5, 1, 1);
		GridUtils.GenerateCorridors(context);
		TownManager.Instance.SwitchToEditMode(true);

		// Starting at x 5, the drag asks for 35 and ends at 17.
		Drag(context, room, 30); // stops at the map's edge, its corridor gone
		TownManager.Instance.FinishEditing();
		Assert.Equal(17, room.ShapeOfObject.X);
		// The room that was cut off is the only wrongly placed object, so FinishEditing leaves
		// edit mode on.
		Assert.Equal(new GridObjectState[] { room }, GridUtils.WronglyPlacedObjects(context));
		Assert.True(TownManager.Instance.IsInEditMode);
		// 17 - 14 = 3 falls inside the entrance's cells 0 to 3.
		Drag(context, room, -14); // onto the entrance
		Assert.True(GridUtils.AreThereWronglyPlacedObject(context));

		// 3 + 2 = 5 puts the room back where its corridor reaches the entrance, so editing can
		// finish.
		Drag(context, room, 2);
		TownManager.Instance.FinishEditing();
		Assert.False(TownManager.Instance.IsInEditMode);
	}

	[Fact]
	public void AnUpgradeIsPaidAtOnceAndEndsOnTheFirstTickAfterItsTime()
	{
		UserContext context = Farm(2);
		RoomState room = Add<RoomState>(context, EDungeonObjectType.GuardRoom1, EObjectKind.Room, 5, 1, 1);
		Assert.True(room.CanUpgrade());
		room.StartUpgrade(); // level 1 -> 2: 20 paper, 3 s
		// The cost is taken when the upgrade starts: 100 - 20.
		Assert.Equal(80, Has(context, EResourceType.Paper));

		Later(1000);
		// The level stays at 1 while the process is still running.
		Assert.Equal(1, room.ObjectLevel);
		Later(2500);
		Assert.Equal(2, room.ObjectLevel);
		// A finished upgrade clears its process.
		Assert.Null(room.UpgradeProcess);
	}

	[Fact]
	public void FinishNowPaysGemsForTheSecondsLeftAndTheUpgradedStorageHoldsMore()
	{
		UserContext context = Farm(2);
		RoomStorageState storage = Add<RoomStorageState>(context, EDungeonObjectType.PaperStorage, EObjectKind.Room, 5, 1, 1);
		storage.StartUpgrade(); // 3 s: 2 gems; an hour: 20 gems
		storage.FinishNowUpgrade();
		// 50 - 2 gems.
		Assert.Equal(48, Has(context, EResourceType.Gold));
		Assert.Equal(2, storage.ObjectLevel);
		// The level-2 storage doubles the paper capacity from 1000 to 2000.
		Assert.Equal(2000, context.Resources[EResourceType.Paper].MaxValue);

		storage.UpgradeProcess = new LastingProcess(3600 * 1000, 1);
		// The first argument is one hour in milliseconds.
		Assert.Equal(20, storage.UpgradeBoostCost());
	}

	[Fact]
	public void ABuiltGeneratorProducesAndCollectingStopsAtTheStorageLimit()
	{
		UserContext context = Farm(0);
		RoomGeneratorState generator = Add<RoomGeneratorState>(context, EDungeonObjectType.PaperGenerator, EObjectKind.Room, 5, 1, 0);
		generator.StartUpgrade(); // built in 2 s, then a sheet every 30 s up to 200
		Later(2500);
		// Paper is left five below its limit of 1000.
		context.Resources[EResourceType.Paper].CurValue = 995;

		// 300 s at 30 s per sheet makes 10 sheets.
		Later(300 * 1000 + 500);
		generator.MoveProductToOutput();
		Assert.Equal(10, generator.OutputContainer.CurValue);
		generator.Collect();
		// Only 5 of the 10 fit (995 → 1000), and the rest stay in the output.
		Assert.Equal(1000, Has(context, EResourceType.Paper));
		Assert.Equal(5, generator.OutputContainer.CurValue);
		// Collecting is refused while the storage is full, even with 5 sheets waiting.
		Assert.False(generator.CanCollect());
	}

	[Fact]
	public void ABoostDoublesProductionForItsTimeAndCancelEmptiesTheQueue()
	{
		UserContext context = Farm(0);
		RoomGeneratorState generator = Add<RoomGeneratorState>(context, EDungeonObjectType.PaperGenerator, EObjectKind.Room, 5, 1, 1);
		generator.Collect();
		generator.BoostProduction(); // 5 gems: double speed for 10 s, so 25 s make a 30 s sheet
		// 50 - 5.
		Assert.Equal(45, Has(context, EResourceType.Gold));
		// A second boost is refused while one is active.
		Assert.False(generator.CanBoostProduction());

		Later(25 * 1000);
		generator.MoveProductToOutput();
		Assert.Equal(1, generator.OutputContainer.CurValue);
		generator.CancelProduction();
		Assert.False(generator.IsProductionInProgress());
	}

	[Fact]
	public void TheSkillFactoryQueuesPotionsRefundsHalfOnCancelAndFinishesNowForGems()
	{
		UserContext context = Farm(0);
		RoomSkillFactoryState factory = Add<RoomSkillFactoryState>(context, EDungeonObjectType.SkillFactory, EObjectKind.Room, 5, 1, 1);
		context.Resources.UpdateCapacity(EResourceType.SkillSlots);
		context.Resources[EResourceType.PowerStrike].SetCapacity(5);
		factory.AddProduction(ESkillType.CharacterPowerStrike, 3); // 5 paint, a slot and 2 s each
		// Three potions at 5 paint each: 100 - 15.
		Assert.Equal(85, Has(context, EResourceType.Paint));
		// SkillSlots counts occupied slots, one for each queued potion.
		Assert.Equal(3, Has(context, EResourceType.SkillSlots));

		Later(2500);
		Assert.Equal(1, Has(context, EResourceType.PowerStrike));
		factory.CancelProduction(ESkillType.CharacterPowerStrike, 1);
		// The refund for a 5-paint potion is 3, so half is rounded up: 85 + 3.
		Assert.Equal(88, Has(context, EResourceType.Paint));
		// Only the cancelled potion frees its slot; the finished one keeps its own.
		Assert.Equal(2, Has(context, EResourceType.SkillSlots));
		factory.FinishProductionNow();
		Assert.Equal(2, Has(context, EResourceType.PowerStrike));
		// Finishing the one remaining potion costs 2 gems.
		Assert.Equal(48, Has(context, EResourceType.Gold));
	}

	[Fact]
	public void AMonsterGoesOnACellOfABuiltRoomOneBuildAtATimeWithinCapacity()
	{
		UserContext context = Farm(0);
		Add<RoomStorageState>(context, EDungeonObjectType.MonsterFactory, EObjectKind.Room, 5, 1, 1);
		// At level 0 the guard room is still being built, so its cells do not yet accept monsters.
		RoomState guardRoom = Add<RoomState>(context, EDungeonObjectType.GuardRoom1, EObjectKind.Room, 0, 6, 0);
		// Capacity is recomputed after the factory exists, because the monster limit comes from
		// it.
		context.Resources.UpdateCapacity(EResourceType.Monsters);
		BasicMonsterState mock = new BasicMonsterState(context.Registry.GenerateUniqueLocalId(), context);
		mock.ObjectType = EDungeonObjectType.SkeletonWarrior;
		mock.ObjectKind = EObjectKind.Monster;
		mock.MoveToPoint(0, 6); // a monster cell of the guard room being built
		Assert.True(mock.IsInWrongPlace());
		guardRoom.ObjectLevel = 1;
		Assert.False(mock.IsInWrongPlace());
		// (1,7) is not a monster cell, so the monster is misplaced even though the room is built.
		mock.MoveToPoint(1, 7);
		Assert.True(mock.IsInWrongPlace());

		BasicMonsterState building = Add<BasicMonsterState>(context, EDungeonObjectType.SkeletonWarrior, EObjectKind.Monster, 2, 6, 0);
		building.UpgradeProcess = new LastingProcess(2000, 1);
		// A monster still being built blocks placing another, so only one builds at a time.
		Assert.Contains(building, context.BuildManager.GetBlockingObjects(mock));
		building.FinishNowUpgrade();
		Assert.Empty(context.BuildManager.GetBlockingObjects(mock));
		Assert.True(mock.CanUpgrade());
		context.Resources[EResourceType.Monsters].CurValue = 10;
		// With the count raised to 10 there is no room left, so CanUpgrade turns false.
		Assert.False(mock.CanUpgrade());
	}

	[Fact]
	public void LaboratoryResearchRaisesTheTypeLevelWhenDone()
	{
		UserContext context = Farm(0);
		LaboratoryState lab = Add<LaboratoryState>(context, EDungeonObjectType.Laboratory, EObjectKind.Room, 5, 1, 1);
		lab.StartResearch(EResearchType.SkeletonWarrior); // 20 paint, 2 s
		Assert.Equal(80, Has(context, EResourceType.Paint));
		// Spider stays locked until the SkeletonWarrior research is done.
		Assert.False(lab.CanResearch(EResearchType.Spider));

		Later(2500);
		Assert.Equal(1, context.GetLevel(EResearchType.SkeletonWarrior));
		Assert.True(lab.CanResearch(EResearchType.Spider));
	}

	[Fact]
	public void AShreddedMonsterGivesBackHalfItsCostAndItsPlace()
	{
		UserContext context = Farm(0);
		BasicMonsterState monster = Add<BasicMonsterState>(context, EDungeonObjectType.SkeletonWarrior, EObjectKind.Monster, 5, 1, 0);
		// One monster out of a capacity of 5.
		context.Resources[EResourceType.Monsters].Set(1, 5);
		monster.RegisterAsTemporary();
		monster.Remove();
		Assert.Equal(105, Has(context, EResourceType.Paint)); // half of 10
		Assert.Equal(0, Has(context, EResourceType.Monsters));
		Assert.DoesNotContain(monster, context.Registry.Values);
	}

	[Fact]
	public void ARemovedObstacleLeavesTheDungeonWhenItsTimeIsUp()
	{
		UserContext context = Farm(0);
		ObstacleState tree = Add<ObstacleState>(context, EDungeonObjectType.AppleTree, EObjectKind.Obstacle, 5, 1, 0);
		tree.StartUpgrade();
		// Clearing the tree costs 10 paper when it starts.
		Assert.Equal(90, Has(context, EResourceType.Paper));
		Later(2500);
		Assert.DoesNotContain(tree, context.Registry.Values);
	}

	// The client's obstacle as the server instantiates it: when the logic tick ends its removal before the object's
	// own Update sees it, the object still leaves the scene.
	[Fact]
	public void AnObstacleWhoseRemovalEndsOnTheTickLeavesTheScene()
	{
		UserContext context = Farm(0);
		// Prefabs must be registered before Resources.Load finds the tree.
		Prefabs.Register();
		GameObject tree = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Farm/Obstacles/AppleTree"));
		UnityEngine.Object.Destroy(tree.GetComponent<DungeonObjectUpgradeUI>()); // its bar needs the HUD
		FarmObstacle obstacle = tree.GetComponent<FarmObstacle>();
		// The default state must exist before the message can be read into StateOfObject.
		obstacle.CreateDefaultObjectState();
		// A fixed key of 7 is used so the registry can be checked for it afterwards.
		obstacle.StateOfObject.OnDeserialize(Message(7, (byte)EObjectKind.Obstacle, int.MaxValue, 5, 1, (byte)0, false, (byte)EDungeonObjectType.AppleTree, 0));
		// One engine step runs the object's own update before the removal starts.
		Engine.Step();
		obstacle.StateOfObject.StartUpgrade();
		Later(2500);
		Assert.False(context.Registry.ContainsKey(7));
		// tree == null uses Unity's equality, which turns true once the object is destroyed;
		// RunUntil waits at most 2 for it.
		Assert.True(Engine.RunUntil(() => tree == null, 2f));
	}

	[Fact]
	public void ThePlayerCharacterUpgradeIsPaidAndLevelsUpWhenDone()
	{
		UserContext context = Farm(0);
		TownManager.Instance.StartUpgradePlayerCharacter(null);
		// 100 - 20 paper, taken at the start.
		Assert.Equal(80, Has(context, EResourceType.Paper));
		Later(2500);
		Assert.Equal(1, context.PlayerCharacter.CharacterLevel);
	}

	[Fact]
	public void UpgradesNeedThePlayerLevelAndResourcesOrGemsAndStopAtTheMaxLevel()
	{
		UserContext context = Farm(0);
		RoomState room = Add<RoomState>(context, EDungeonObjectType.GuardRoom3, EObjectKind.Room, 5, 1, 0); // built from player level 1
		// At player level 0 this room cannot be built.
		Assert.False(room.CanUpgrade());
		context.PlayerCharacter.OnDeserialize(Message((byte)1, false, (byte)EDungeonObjectType.Warrior));
		context.Resources[EResourceType.Paper].CurValue = 0;
		Assert.False(room.CanUpgrade());
		// With no paper, the 30 that are missing are paid in gems: 50 - 3.
		room.StartUpgrade(true); // 30 paper short: 3 gems
		Assert.Equal(47, Has(context, EResourceType.Gold));

		// The level is set by hand with no process running, which tests the level cap.
		room.ObjectLevel = 2;
		room.UpgradeProcess = null;
		context.Resources[EResourceType.Paper].CurValue = 1000;
		room.StartUpgrade();
		Assert.Null(room.UpgradeProcess);
		// At that level nothing starts and nothing is charged.
		Assert.Equal(1000, Has(context, EResourceType.Paper));
	}
}
