/*
 * Builds a three-room raid dungeon in memory and drives its logic tick by tick to check movement,
 * pathfinding, skills, effects, monster AI, doors unfolding, looting and death. The Dungeon helper
 * creates farm-side rooms and monsters and generates corridors. It then wraps each of them in a
 * raid state, wiring doors to their corridor and room keys and monsters to the guard room, and
 * only after that initialises the steering registry. Tests complete an unfold by moving
 * TimeManager.CurrentServerTime past its delay, and advance the raid through Tick, whose 0.03 s
 * step is what the timing asserts are measured against. Two tests stand apart: one uses a bare
 * PathFinder grid, and one runs a RaidManager on real scene objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Lidgren.Network;
using MelriZo.Utils;
using MelriZo.Utils.AStarPathFinder;
using MelroLor;
using UnityEngine;
using Xunit;
using Vector2 = SlimMath2d.Vector2;

public class RaidTests
{
	// A dungeon from the configs as the server hands it to the raid: GuardRoom5 | Entrance | PaperStorage in a row, joined by
	// the corridors the farm generates; a LootableObjectState per room, a RaidUnfoldingState per corridor with a door at each
	// end, the monsters in the guard room on the cells (-6,1), (-4,1), (-5,3); the hero, a level 0 Warrior with 3 potions of
	// the researched skill, in the unfolded entrance.
	class Dungeon
	{
		public readonly RaidContext Context;
		public readonly RaidCharacterState Hero;
		/// <summary>
		/// Room raid keys are 100 plus the farm room key (1, 2, 3), which is how a door finds its
		/// room's raid state below.
		/// </summary>
		public readonly LootableObjectState Storage, Entrance, Guard;
		public readonly List<RaidDoorState> Doors = new List<RaidDoorState>();
		public readonly List<RaidMonsterState> Monsters = new List<RaidMonsterState>();

		public Dungeon(EResearchType research, params EDungeonObjectType[] monsters) : this(new RaidContext(), research, monsters)
		{
		}

		public Dungeon(RaidContext context, EResearchType research, params EDungeonObjectType[] monsters)
		{
			Context = context;
			TimeManager.PredictionOffset = 0;
			// A context passed in, such as the RaidClient's, may already have a root; only a
			// context without one gets a new root.
			if (Context.Registry.Root == null)
				GridUtils.CreateRoot(Context);
			// Three fields are written in the order OnDeserialize reads them, then read back as a
			// received message, so the player character is set up the way a message from the
			// server would set it up.
			NetOutgoingMessage character = new NetOutgoingMessage();
			character.Write((byte)0);
			character.Write(false);
			character.Write((byte)EDungeonObjectType.Warrior);
			Context.PlayerCharacter.OnDeserialize(new NetIncomingMessage(character.Data));
			// Unknown means no research at all; any other type gets level 1 and 3 out of 10 of the
			// potion resource mapped from its skill.
			if (research != EResearchType.Unknown)
			{
				Context.TypeLevels[research] = 1;
				Context.Resources[ResourcesManager.SkillToResourceType(ObjectsConfig.ResearchTypeToSkill(research))].Set(3, 10);
			}
			RoomState storage = Room(1, EDungeonObjectType.PaperStorage, 6, 1);
			RoomState entrance = Room(2, EDungeonObjectType.Entrance, 0, 0);
			RoomState guard = Room(3, EDungeonObjectType.GuardRoom5, -7, 0);
			// Pairs of (x, y) cells: monster i takes cells[2i] and cells[2i+1], so the second
			// monster stands at (-4, 1). At most three monsters fit.
			int[] cells = { -6, 1, -4, 1, -5, 3 };
			for (int i = 0; i < monsters.Length; i++)
			{
				// Farm keys start at 10, so they stay clear of the room keys 1 to 3.
				BasicMonsterState monster = new BasicMonsterState(10 + i, Context);
				monster.ObjectKind = EObjectKind.Monster;
				monster.ObjectType = monsters[i];
				monster.ShapeOfObject.MoveToPoint(cells[2 * i], cells[2 * i + 1]);
				guard.NestObject(monster);
			}
			// Corridors must exist before the loop below, which wraps them in raid states.
			GridUtils.GenerateCorridors(Context);

			Hero = new RaidCharacterState(100, Context.PlayerCharacter, Context);
			Storage = new LootableObjectState(101, storage, Context);
			Entrance = new LootableObjectState(102, entrance, Context);
			Guard = new LootableObjectState(103, guard, Context);
			int key = 110;
			foreach (GridObjectState state in new List<GridObjectState>(Context.Registry.Values))
				if (state.ObjectKind == EObjectKind.Corridor)
				{
					// Raid keys from 110 go to a corridor and then to each of its doors in turn,
					// so the keys follow the registry's order.
					RaidUnfoldingState corridor = new RaidUnfoldingState(key++, state, Context);
					foreach (GridObjectState room in state.ConnectedObjects)
					{
						RaidDoorState door = new RaidDoorState(key++, state, room, Context);
						// The room's raid state is looked up by this key in the steering registry,
						// and it records the door as one it owns.
						door.RaidRoomKey = 100 + room.ObjectKey;
						door.RaidCorridorKey = corridor.ObjectKey;
						((RaidUnfoldingState)Context.SteeringRegistry[door.RaidRoomKey]).OwnedRaidObjectsKeys.Add(door.ObjectKey);
						Doors.Add(door);
					}
				}
				else if (state.ObjectKind == EObjectKind.Monster)
				{
					RaidMonsterState monster = new RaidMonsterState(key++, (DungeonObjectState)state, Context);
					// Every monster belongs to the guard room, whose raid state owns their keys.
					monster.HomeRoomRaidKey = Guard.ObjectKey;
					Guard.OwnedRaidObjectsKeys.Add(monster.ObjectKey);
					Monsters.Add(monster);
				}
			// Only the entrance starts unfolded and marked in the pathfinder; the other rooms stay
			// folded until a door unfolds them.
			Entrance.UnfoldingState = EUnfoldingState.Unfolded;
			Entrance.MarkPathfinderNodes(true);
			// Init comes last, once every raid state exists.
			Context.SteeringRegistry.Init();
		}

		RoomState Room(int key, EDungeonObjectType type, int x, int y)
		{
			RoomState room = new RoomState(key, Context);
			room.ObjectKind = EObjectKind.Room;
			room.ObjectType = type;
			room.ShapeOfObject.MoveToPoint(x, y);
			Context.Registry.Root.NestObject(room);
			return room;
		}

		// Every door opens what lies behind it, and the unfolding's two seconds pass.
		public void Open()
		{
			foreach (RaidDoorState door in Doors)
				door.StartUnfoldProcess();
			// 2100 ms is set on server time rather than ticked, so the unfold ends without any
			// logic running in between.
			TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + 2100;
		}

		// The raid's 30 ms logic ticks (what RaidManager.UpdateLogic runs) until the condition holds or the time is up.
		public bool Tick(float seconds, Func<bool> condition = null)
		{
			// The condition is checked before each 0.03 s tick, so a condition already true
			// returns at once with no tick; one second gives about 34 ticks.
			for (float time = 0f; time < seconds; time += 0.03f)
			{
				if (condition != null && condition())
					return true;
				Context.SteeringRegistry.UpdateLogic();
			}
			// With no condition the result is always false, and the call just lets raid time pass.
			return condition != null && condition();
		}

		public bool Passable(Vector2 position)
		{
			// Maps the position to its grid cell; a zero value in the pathfinder grid means
			// blocked.
			GridObjectState.ValuePair<int> cell = GridObjectState.Shape.GetCellCoordinate(position);
			GridPathFinder.GridPoint point = new GridPathFinder.GridPoint();
			point.X = cell.x;
			point.Y = cell.y;
			return Context.SteeringRegistry.PathFinder.GetGridValue(point) != 0;
		}
	}

	[Fact]
	public void HeroWalksToATappedPointAlongAPathAroundTheWalls()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown);
		d.Open();
		Vector2 tapped = new Vector2(-13.75f, 3.75f); // in the guard room, off the corridor's row: no straight way there
		int id = 0;

		Assert.True(d.Hero.UserMovementInput(tapped, ref id));
		// The path must be over a unit longer than the straight line, which shows that it bends
		// around walls.
		Assert.True(d.Hero.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow.Length > (tapped - d.Hero.StaticObject.Position).Length + 1f);
		Assert.True(d.Tick(10f, delegate
		{
			// Checked on every tick: the hero never stands on a blocked cell along the way.
			Assert.True(d.Passable(d.Hero.StaticObject.Position));
			// Arrival counts as within 1.75 units of the tapped point.
			return d.Hero.HasReachedTarget && (d.Hero.StaticObject.Position - tapped).Length < 1.75f;
		}));
	}

	[Fact]
	public void HeroAttacksAMonsterWhoseHealthFallsOncePerCoolDown()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown, EDungeonObjectType.Shaman);
		d.Open();
		RaidMonsterState shaman = d.Monsters[0];
		SkillBase attack = d.Hero.SkillManager.DefaultSkill;
		int id = 0;

		d.Hero.UserMovementInput(shaman, ref id);
		Assert.True(d.Tick(10f, () => shaman.HealthPoints < 25));
		// The shaman starts at 25 and one default hit takes 10: 25 to 15 here, then 5 after the
		// cool-down.
		Assert.Equal(15, shaman.HealthPoints);
		Assert.False(attack.CanBeApplied(shaman));
		// Three ticks short of animation plus cool-down there is no second hit; 0.15 s more brings
		// it.
		Assert.False(d.Tick(attack.AnimationTime + attack.SkillCoolDown - 0.09f, () => shaman.HealthPoints < 15));
		Assert.True(d.Tick(0.15f, () => shaman.HealthPoints < 15));
		Assert.Equal(5, shaman.HealthPoints);
	}

	[Fact]
	public void RangedSkillHitsAfterTheProjectileFlightTime()
	{
		Dungeon d = new Dungeon(EResearchType.PoisonStrike, EDungeonObjectType.SkeletonWarrior);
		d.Open();
		RaidMonsterState skeleton = d.Monsters[0];
		ShootSkill strike = (ShootSkill)d.Hero.SkillManager.Skills[ESkillType.CharacterPoisonStrike].Skill;
		int id = 0;

		d.Hero.UserSkillInput(ESkillType.CharacterPoisonStrike, ref id);
		d.Hero.UserMovementInput(skeleton, ref id);
		Assert.True(d.Tick(10f, () => strike.State != ESkillState.ReadyForUse));
		// the poison strike's projectile flies 20 units a second
		Assert.Equal((d.Hero.StaticObject.Position - skeleton.StaticObject.Position).Length / 20f, strike.CachedApplyTime, 2);
		int ticks = 0;
		// Counts ticks until the first damage, at most 100 (3 s); the hit must land within one
		// tick after the cast time plus the flight time.
		for (; skeleton.HealthPoints == 40 && ticks < 100; ticks++)
			d.Context.SteeringRegistry.UpdateLogic();
		Assert.InRange(ticks * 0.03f, strike.ApplyingTime + strike.CachedApplyTime, strike.ApplyingTime + strike.CachedApplyTime + 0.031f);
		// From 40 to 33, and the poison effect is still on the skeleton.
		Assert.Equal(33, skeleton.HealthPoints);
		Assert.True(skeleton.Effects.ContainsKey(EEffectType.CharacterPoison));
	}

	[Fact]
	public void ShamanHealsTheWeakestMonsterAndTheHeroHealsHimself()
	{
		Dungeon d = new Dungeon(EResearchType.SelfHeal, EDungeonObjectType.Shaman, EDungeonObjectType.SkeletonWarrior);
		d.Open();
		RaidMonsterState skeleton = d.Monsters[1];
		int id = 0;

		d.Tick(1f);
		// Taking the skeleton from 40 to 20 makes it the weakest; the shaman's heal brings it to
		// 35, a gain of 15.
		skeleton.ModifyHealth(-20, d.Hero);
		Assert.True(d.Tick(3f, () => skeleton.HealthPoints > 20));
		Assert.Equal(35, skeleton.HealthPoints);

		// The hero goes from 100 to 40; the self heal brings him to 80 and uses one of the 3
		// potions, leaving 2.
		d.Hero.ModifyHealth(-60, skeleton);
		d.Hero.UserSkillInput(ESkillType.CharacterSelfHeal, ref id);
		Assert.True(d.Tick(3f, () => d.Hero.HealthPoints > 40));
		Assert.Equal(80, d.Hero.HealthPoints);
		Assert.Equal(2, d.Context.Resources[ResourcesManager.SkillToResourceType(ESkillType.CharacterSelfHeal)].CurValue);
	}

	[Fact]
	public void AreaSkillHitsEveryoneInItsRadius()
	{
		EDungeonObjectType skeleton = EDungeonObjectType.SkeletonWarrior;
		Dungeon d = new Dungeon(EResearchType.Whirlwind, skeleton, skeleton, skeleton);
		d.Open();
		int id = 0;

		// the hero stops where the two nearer skeletons are within the whirlwind's 5, the one at (-6,1) is not
		d.Hero.UserMovementInput(new Vector2(-7.5f, 6.25f), ref id);
		Assert.True(d.Tick(10f, () => d.Hero.HasReachedTarget));
		d.Hero.UserSkillInput(ESkillType.CharacterWhirlwind, ref id);
		Assert.True(d.Tick(1f, () => d.Monsters[1].HealthPoints < 40));
		// The skeleton at (-6, 1) keeps 40, and the other two drop from 40 to 20.
		Assert.Equal(new int[] { 40, 20, 20 }, d.Monsters.ConvertAll(x => x.HealthPoints));
	}

	[Fact]
	public void MonsterNoticesTheHeroInItsAggroRadiusSelectsHimAndAttacks()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown, EDungeonObjectType.SkeletonWarrior);
		d.Open();
		RaidMonsterState skeleton = d.Monsters[0];
		Vector2 home = skeleton.StaticObject.Position;
		int id = 0;

		// the corridor's end is out of the skeleton's aggro radius, the guard room's first cell is in it
		d.Hero.UserMovementInput(new Vector2(-6.25f, 6.25f), ref id);
		d.Tick(3f);
		Assert.Null(skeleton.CurrentTarget);
		// An unaggroed skeleton stays on its home cell.
		Assert.Equal(home, skeleton.StaticObject.Position);

		d.Hero.UserMovementInput(new Vector2(-8.75f, 6.25f), ref id);
		Assert.True(d.Tick(5f, () => d.Hero.HealthPoints < 100));
		Assert.Same(d.Hero, skeleton.CurrentTarget);
		// One skeleton hit takes 14 and stuns the hero.
		Assert.Equal(86, d.Hero.HealthPoints);
		Assert.True(d.Hero.IsStunned);
	}

	[Fact]
	public void EffectsDamageOverTimeSlowAndStun()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown, EDungeonObjectType.SkeletonWarrior);
		d.Open();
		RaidMonsterState skeleton = d.Monsters[0];
		int id = 0;

		// Poison on the skeleton costs 2 a second: 40 to 38 after one second and 34 after three,
		// after which the effect is removed.
		EffectFactory.CreateEffect(skeleton, d.Hero, EEffectType.CharacterPoison, 1).Start();
		d.Tick(1.02f);
		Assert.Equal(38, skeleton.HealthPoints);
		d.Tick(2.1f);
		Assert.Equal(34, skeleton.HealthPoints);
		Assert.Empty(skeleton.Effects);

		EffectFactory.CreateEffect(d.Hero, skeleton, EEffectType.Slowdown, 1).Start();
		// Slowdown halves the hero's speed from 6 to 3 and the skill time scale from 1 to 0.5;
		// both are restored once it ends.
		Assert.Equal(3f, d.Hero.CurrentMaxMovementSpeed);
		Assert.Equal(0.5f, d.Hero.SkillManager.TimeScale);
		d.Tick(2.1f);
		Assert.Equal(6f, d.Hero.CurrentMaxMovementSpeed);
		Assert.Equal(1f, d.Hero.SkillManager.TimeScale);

		d.Hero.UserMovementInput(new Vector2(-8.75f, 6.25f), ref id);
		Assert.True(d.Tick(10f, () => skeleton.CurrentTarget != null));
		// Stunned once it has targeted the hero, the skeleton neither moves nor hits for the next
		// 0.9 s, and hits within the second after that.
		EffectFactory.CreateEffect(skeleton, d.Hero, EEffectType.Stun, 1).Start();
		d.Tick(0.3f);
		Vector2 stunnedAt = skeleton.StaticObject.Position;
		d.Tick(0.6f);
		Assert.Equal(stunnedAt, skeleton.StaticObject.Position);
		Assert.Equal(100, d.Hero.HealthPoints);
		Assert.True(d.Tick(1f, () => d.Hero.HealthPoints < 100));
	}

	[Fact]
	public void DoorUnfoldsTheCorridorAndTheRoomBehindItWhenTheHeroComesNear()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown, EDungeonObjectType.SkeletonWarrior);
		RaidDoorState guardDoor = d.Doors.Find(x => x.RaidRoomKey == d.Guard.ObjectKey);
		RaidUnfoldingState corridor = guardDoor.RaidCorridorState;
		int id = 0;

		// a point in the entrance next to the door of the guard room's corridor; the hero can't enter it while it unfolds
		d.Hero.UserMovementInput(new Vector2(2.6f, 7.4f), ref id);
		// Coming near the door starts the corridor unfolding but not the guard room behind it.
		Assert.True(d.Tick(5f, () => corridor.UnfoldingState == EUnfoldingState.Unfolding));
		Assert.Equal(EUnfoldingState.Folded, d.Guard.UnfoldingState);
		// A point in a corridor that is still unfolding is refused as a target.
		Assert.False(d.Hero.UserMovementInput(new Vector2(-3.75f, 6.25f), ref id));
		TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + 2100;
		Assert.Equal(EUnfoldingState.Unfolded, corridor.UnfoldingState);

		// Once the corridor is open, walking to the door starts the guard room and its monster
		// unfolding together.
		Assert.True(d.Hero.UserMovementInput(guardDoor, ref id));
		Assert.True(d.Tick(5f, () => d.Guard.UnfoldingState == EUnfoldingState.Unfolding));
		Assert.Equal(EUnfoldingState.Unfolding, d.Monsters[0].UnfoldingState);
		TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + 2100;
		Assert.Equal(EUnfoldingState.Unfolded, d.Monsters[0].UnfoldingState);
		// After unfolding, the monster's cell is walkable.
		Assert.True(d.Passable(d.Monsters[0].StaticObject.Position));
	}

	// The storage's door lies on the edge of the storage's inner cell, blocked while the storage is folded: the hero finds
	// a path to it all the same, and the storage unfolds.
	[Fact]
	public void HeroFindsAPathToADoorOnTheEdgeOfAFoldedRoom()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown);
		RaidDoorState door = d.Doors.Find(x => x.RaidRoomKey == d.Storage.ObjectKey);
		// Opens only the entrance-side door of the storage's corridor, leaving the storage folded.
		d.Doors.Find(x => x.RaidRoomKey == d.Entrance.ObjectKey && x.RaidCorridorKey == door.RaidCorridorKey).StartUnfoldProcess();
		TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + 2100;
		int id = 0;

		// The door's cell is blocked, yet the path ends exactly on it.
		Assert.False(d.Passable(door.StaticObject.Position));
		Assert.True(d.Hero.UserMovementInput(door, ref id));
		Assert.Equal(door.StaticObject.Position, d.Hero.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow.EndOfThePath);
		Assert.True(d.Tick(5f, () => d.Storage.UnfoldingState == EUnfoldingState.Unfolding));
	}

	// A storage (cells 0..2 x 1..3) whose building has closed its inner cell, entered by corridors at its south door (1,1)
	// and its east door (2,2): its target point, the west door cell (0,2), is met at its corner from the south door, and a
	// hero standing at the south door leaves it at the corner for the east corridor; in mid-path no corner is cut.
	[Fact]
	public void PathsMeetAClosedStoragesTargetAndLeaveItsDoorAtTheCorner()
	{
		PathFinder finder = new PathFinder();
		// Four-way moves on a 5x4 grid with open cells (1,0), (1,1), (2,2), (3,2), (4,2). The
		// counts fit paths that include both ends: (1,0), (1,1), then a diagonal to (0,2) makes 3;
		// (1,1), a diagonal to (2,2), (3,2), (4,2) makes 4. The path from (1,0) would need that
		// diagonal mid-path, so there is none.
		finder.Diagonals = false;
		finder.mGrid = new byte[5, 4];
		finder.mGrid[1, 0] = finder.mGrid[1, 1] = finder.mGrid[2, 2] = finder.mGrid[3, 2] = finder.mGrid[4, 2] = 1;

		Assert.Equal(3, finder.FindPath(new Point(1, 0), new Point(0, 2)).Count);
		Assert.Equal(4, finder.FindPath(new Point(1, 1), new Point(4, 2)).Count);
		Assert.Null(finder.FindPath(new Point(1, 0), new Point(4, 2)));
	}

	[Fact]
	public void DestroyedStorageGivesItsLootToTheRaider()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown);
		// The defender has 100 paper and the raider 0; looting 30 leaves 70 and 30.
		d.Context.DefenderContext.Resources[EResourceType.Paper].Set(100, 500);
		d.Context.Resources[EResourceType.Paper].Set(0, 500);
		d.Storage.Loot[EResourceType.Paper] = 30;
		d.Open();
		int id = 0;

		d.Hero.UserMovementInput(d.Storage, ref id);
		Assert.True(d.Tick(20f, () => d.Storage.IsDead));
		Assert.True(d.Storage.Looted);
		Assert.Equal(30, d.Context.Resources[EResourceType.Paper].CurValue);
		Assert.Equal(70, d.Context.DefenderContext.Resources[EResourceType.Paper].CurValue);
	}

	[Fact]
	public void DeadHeroNoLongerActs()
	{
		Dungeon d = new Dungeon(EResearchType.Unknown, EDungeonObjectType.SkeletonWarrior, EDungeonObjectType.SkeletonWarrior);
		d.Open();
		int id = 0;

		// At 20 health the hero walks into two skeletons and dies.
		d.Hero.ModifyHealth(-80, null);
		d.Hero.UserMovementInput(new Vector2(-8.75f, 6.25f), ref id);
		Assert.True(d.Tick(20f, () => d.Hero.IsDead));
		Vector2 at = d.Hero.StaticObject.Position;
		// Input after death moves nothing, and the steering stays in the death pattern.
		d.Hero.UserMovementInput(new Vector2(-11.25f, 6.25f), ref id);
		d.Tick(2f);
		Assert.Equal(at, d.Hero.StaticObject.Position);
		Assert.Equal(0, d.Hero.HealthPoints);
		Assert.Equal(MelroLor.Steering.UnitSteeringBehavior.EPatternType.Death, d.Hero.ObjectSteering.SteeringBehavior.CurrentPattern);
	}

	// The raid scene's RaidManager ticks the raid in real time; when the raid timer runs out it surrenders (RaidUIManager)
	// and stops the raid. The views it then animates are not in this scene.
	[Fact]
	public void RaidManagerStopsTheRaidWhenItsTimerRunsOut()
	{
		Engine.Reset();
		new GameObject("Camera", typeof(Camera), typeof(UICamera), typeof(AudioListener));
		RaidClient client = new GameObject("RaidClient").AddComponent<RaidClient>();
		RaidManager manager = new GameObject("RaidManager").AddComponent<RaidManager>();
		// Both components exist but are disabled, so their own Update methods don't run.
		new GameObject("AdventureTouchController").AddComponent<AdventureTouchController>().enabled = false;
		new GameObject("RaidUI").AddComponent<RaidUIManager>().enabled = false;
		// Built in the RaidClient's context, the one the manager ticks, as the hero's movement
		// below shows.
		Dungeon d = new Dungeon(client.Context, EResearchType.Unknown);
		Vector2 start = d.Hero.StaticObject.Position;
		int id = 0;

		d.Hero.UserMovementInput(new Vector2(2.6f, 7.4f), ref id);
		// The raid timer ends one second from now.
		manager.StartRaidTimer(TimeManager.CurrentUtcTime + 1000, true);
		Engine.Step();
		// A real 100 ms between steps gives the manager elapsed time to move the hero.
		Thread.Sleep(100);
		Engine.Step();
		Assert.NotEqual(start, d.Hero.StaticObject.Position);
		Assert.True(manager.RaidTimerIsOn);

		// Server time moved past the timer's end; a single step finishes the raid.
		TimeManager.CurrentServerTime = TimeManager.CurrentUtcTime + 1100;
		Engine.Step();
		Assert.True(manager.RaidFinished);
		Assert.True(manager.HasSurrenderedLocally);
		Assert.False(manager.RaidTimerIsOn);
		Vector2 stopped = d.Hero.StaticObject.Position;
		// Another 100 ms with no movement shows the raid has stopped.
		Thread.Sleep(100);
		Engine.Step();
		Assert.Equal(stopped, d.Hero.StaticObject.Position);
	}

	[Fact]
	public void HeroStaysForUnreachablePointsAndDoesNotCastOutOfRangeOrOnCoolDown()
	{
		Dungeon d = new Dungeon(EResearchType.SelfHeal, EDungeonObjectType.SkeletonWarrior);
		Vector2 start = d.Hero.StaticObject.Position;
		int id = 0;

		// a point in the folded guard room, one beyond the entrance's wall corner, no target at all
		Assert.True(d.Hero.UserMovementInput(new Vector2(-11.25f, 6.25f), ref id));
		Assert.True(d.Hero.UserMovementInput(new Vector2(-1.25f, -1.25f), ref id));
		Assert.True(d.Hero.UserMovementInput((RaidObjectState)null, ref id));
		d.Tick(1f);
		// All three inputs returned true, yet the hero hasn't moved and has no path.
		Assert.Equal(start, d.Hero.StaticObject.Position);
		Assert.Null(d.Hero.ObjectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow);

		d.Open();
		SkillBase attack = d.Hero.SkillManager.DefaultSkill;
		// Out of range: applying the skill does nothing, and it stays ready.
		Assert.False(attack.CanBeApplied(d.Monsters[0]));
		d.Hero.SkillManager.ApplyCurrentSkill(d.Monsters[0]);
		Assert.Equal(ESkillState.ReadyForUse, attack.State);

		// 100 to 30; the first heal lands within a second at 70, a gain of 40.
		d.Hero.ModifyHealth(-70, d.Monsters[0]);
		d.Hero.UserSkillInput(ESkillType.CharacterSelfHeal, ref id);
		d.Tick(1f);
		Assert.Equal(70, d.Hero.HealthPoints);
		// A second heal during the cool-down is held rather than dropped: nothing happens for 4 s,
		// then it lands at 100, and the potion amount goes from 2 to 1.
		d.Hero.UserSkillInput(ESkillType.CharacterSelfHeal, ref id);
		d.Tick(4f);
		Assert.Equal(70, d.Hero.HealthPoints);
		Assert.Equal(2, d.Hero.SkillManager.Skills[ESkillType.CharacterSelfHeal].Amount);
		Assert.True(d.Tick(2f, () => d.Hero.HealthPoints == 100));
		Assert.Equal(1, d.Hero.SkillManager.Skills[ESkillType.CharacterSelfHeal].Amount);
	}
}
