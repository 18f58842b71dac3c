/*
 * Represents the player-controlled creature inside a raid. It turns user commands into steering
 * and skill selection, replays queued inputs, and syncs its path over the network. Commands arrive
 * in one of two ways: live, where each one is registered in the context's SteeringRegistry and
 * gets an id, or silently from ProcessInputs, which drains that registry's queue by timestamp
 * through the same User*Input methods. WorldSimulationTick then decides on each tick whether the
 * selected skill may fire, based on whether it works in motion or whether steering has gone Idle.
 * Room helpers find the lootable room under the character and move the character off that room's
 * slot.
 */
using Lidgren.Network;
using MelroLor.Steering;
using SlimMath2d;
using System;
using System.Collections.Generic;

namespace MelroLor
{
	public class RaidCharacterState: RaidCreatureState
	{
		/// <summary>
		/// Builds the character from a player record under a given key. It claims the registry's
		/// main-character slot and places its steering at the centre of the entrance shape. Skills
		/// are loaded from config before health is filled to HpMax, and the speed cap starts at
		/// MovementSpeed.
		/// </summary>
		public RaidCharacterState (int key, PlayerCharacterState playerCharacterState, RaidContext context) : base (context, null)
		{
			SkillManager.OnSkillApplied += OnSkillAppliedHandler;

			ObjectKey = key;
			ObjectKind = EObjectKind.Monster;

			ObjectLevel = playerCharacterState.CharacterLevel;
			ObjectType = playerCharacterState.ObjectType;
			
			context.SteeringRegistry.MainCharacter = this;
			objectSteering.Init (context.Registry.Entrance.ShapeOfObject.Center);

			SkillManager.InitFromConfig();
			SetHealth (HpMax);
			CurrentMaxMovementSpeed = MovementSpeed;
		}

        /// <summary>
        /// Variant bound to a scene Transform. No key, level or position is set here, but it still
        /// subscribes to skill events and takes the main-character slot in the registry.
        /// </summary>
        public RaidCharacterState (UnityEngine.Transform owner, RaidContext context) : base (context, owner)
        {
			SkillManager.OnSkillApplied += OnSkillAppliedHandler;
			context.SteeringRegistry.MainCharacter = this;
        }

		/// <summary>
		/// Max health comes from the context's player character rather than from this creature's
		/// own stats, so SetHealth(HpMax) in the constructor fills to that value.
		/// </summary>
		public override int HpMax {
			get {
				return RaidContext.PlayerCharacter.MaxHp;
			}
		}

		/// <summary>
		/// Converts the character's position to a grid cell. It then returns the first
		/// LootableObjectState in the registry whose farm room shape contains that cell, or null if
		/// none does. Every registry value is scanned on each read.
		/// </summary>
		public LootableObjectState CurrentRoom{
			get {
				var pair = new GridObjectState.ValuePair<int> ();
				GridObjectState.Shape.GetCellCoordinate (StaticObject.Position, pair);
				foreach (var v in RaidContext.SteeringRegistry.Values) {
					if (v is LootableObjectState) {
						if ((v as LootableObjectState).FarmRoom.ShapeOfObject.ContainsCell (pair))
							return v as LootableObjectState;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// After a non-default skill is applied, copies that skill's remaining Amount into the raid
		/// resource mapped from its type. Use of the default skill leaves resources untouched.
		/// </summary>
		private void OnSkillAppliedHandler(SkillBase skill, bool defaultSkill)
		{
			if(!defaultSkill)
				RaidContext.Resources[ResourcesManager.SkillToResourceType(skill.SkillType)].CurValue = 
					SkillManager.Skills[skill.SkillType].Amount;
		}

        /// <summary>
        /// A live call registers a new point input and returns its id through the ref. A silent
        /// call, used by ProcessInputs when replaying, only updates the existing id. The result
        /// comes from HeadFor, and ProcessInputs uses it to decide whether to drop the queued
        /// input.
        /// </summary>
        public bool UserMovementInput(Vector2 target, ref int id, bool silent = false)
        {
            if (!silent)
                id = RaidContext.SteeringRegistry.RegisterInput(target);
            else
                RaidContext.SteeringRegistry.UpdateLatestInput(id);

            //only if we could, perform changing action state
            return HeadFor(target);
        }

        /// <summary>
        /// With a target, this selects the default skill when no skill is current, then heads for
        /// the target. A null target skips registration, updates the given id and returns true
        /// without moving.
        /// </summary>
        public bool UserMovementInput(RaidObjectState target, ref int id, bool silent = false)
        {
            if (!silent && target != null)
                id = RaidContext.SteeringRegistry.RegisterInput(target);
            else
                RaidContext.SteeringRegistry.UpdateLatestInput(id);

            if (target != null)
            {
                if (SkillManager.CurrentSkill == null)
                {
                    SkillManager.SelectSkill(SkillManager.DefaultSkill.SkillType);
                }
                //only if we could, perform changing action state
                return HeadFor(target);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The skill is selected on both the live and replayed paths; only the id handling differs.
        /// </summary>
        public void UserSkillInput(ESkillType skill, ref int id, bool silent = false)
        {
            if (!silent)
                id = RaidContext.SteeringRegistry.RegisterInput(skill);
            else
                RaidContext.SteeringRegistry.UpdateLatestInput(id);
            SkillManager.SelectSkill(skill);
        }

        /// <summary>
        /// Turning acceleration off also calls ChangeAttackSpeed; turning it on only sets the flag.
        /// </summary>
        public void UserAccelerationInput(bool acceleration, ref int id, bool silent = false)
        {
            if (!silent)
                id = RaidContext.SteeringRegistry.RegisterInput(acceleration);
            else
                RaidContext.SteeringRegistry.UpdateLatestInput(id);

			SkillManager.AccelerateAttack = acceleration;
			if(!acceleration)
				SkillManager.ChangeAttackSpeed();
        }

        /// <summary>
        /// The character's steering is a CharacterSteering tied to this state.
        /// </summary>
        protected override ObjectSteering CreateSteeringState(RaidContext context)
        {
            return new CharacterSteering(context, this);
        }

        /// <summary>
        /// The base tick runs first, so movement for this tick is already done when the skill
        /// decision below is made.
        /// </summary>
        public override void WorldSimulationTick(float internalDeltaTime)
        {
            base.WorldSimulationTick(internalDeltaTime);

            if (SkillManager.CurrentSkill != null)
            {
                //Unconditionally performing.
                if (SkillManager.CurrentSkill.SkillInfo.CanBeUsedInMotion)
                {
                    SkillManager.ApplyCurrentSkill(currentTarget);
                }
                //Should check is point reached
                else
                {
                    // A skill that cannot be used in motion waits until steering is Idle, meaning
                    // it has stopped in range or arrived. currentTarget may be null and is passed
                    // on as is.
                    if (objectSteering.SteeringBehavior.CurrentPattern == UnitSteeringBehavior.EPatternType.Idle)
                    {
                        //check if target maybe already dead
                        if (currentTarget != null && currentTarget.IsDead)
                        {
                            //reset command
                            HeadFor(StaticObject.Position);
                        }
                        else
                        {
                            SkillManager.ApplyCurrentSkill(currentTarget);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles every queued input whose timestamp is not later than TimeManager.CurrentUtcTime,
        /// in queue order. Each handled input is removed from the head. The first failed movement
        /// stays at the head and ends the loop, so it is retried on the next call and later inputs
        /// wait behind it. Example: inputs at t=1, 2 and 5 with current time 3, all succeeding,
        /// leave only t=5 queued.
        /// </summary>
        public void ProcessInputs()
        {
            SteeringRegistry reg = RaidContext.SteeringRegistry;
            LinkedList<InputData> inputs = reg.CurrentInputs;
            while (inputs.First != null && inputs.First.Value.Timestamp <= TimeManager.CurrentUtcTime)
            {
                bool success = true;
                InputData inputData = inputs.First.Value;
                switch (inputData.Type)
                {
                    case InputData.EInputType.Point:
                        success = UserMovementInput(inputData.Point, ref inputData.Id, true);
                        break;
                    case InputData.EInputType.Target:
                        // An id missing from the registry is logged but leaves success true, so
                        // that input is dropped rather than retried.
                        if (reg.ContainsKey(inputData.RaidTargetId))
                            success = UserMovementInput(reg[inputData.RaidTargetId] as RaidObjectState, ref inputData.Id, true);
                        else
                            RaidContext.LogError(string.Format("Can not target raid object {0} which is not in the registry", inputData.RaidTargetId));
                        break;
                    // Skill and acceleration inputs never set success to false, so they are always
                    // removed.
                    case InputData.EInputType.Skill:
                        UserSkillInput(inputData.Skill, ref inputData.Id, true);
                        break;
                    case InputData.EInputType.Acceleration:
                        UserAccelerationInput(inputData.Acceleration, ref inputData.Id, true);
                        break;
                }
                //if all we've done was successfull
                if (success)
                {
                    inputs.RemoveFirst();
                }
                else
                {
                    break;
                }
            }
        }

		/// <summary>
		/// Reads the base data, then a flag, then a path for the follow-path behavior if the flag
		/// is set; a false flag clears the current path. The read order must match
		/// OnSerializeOngoingData.
		/// </summary>
		public override void OnDeserializeOngoingData (NetIncomingMessage message)
		{
			base.OnDeserializeOngoingData (message);
			bool pathExists = message.ReadBoolean();
			if(pathExists)
			{
				Path path = new Path();
				path.OnDeserialize(message);
				objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow = path;
			}
			else
			{
				objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow = null;
			}
		}

		/// <summary>
		/// The presence flag is written before the path so the reader knows whether a path follows.
		/// </summary>
		public override void OnSerializeOngoingData (ref NetOutgoingMessage message)
		{
			base.OnSerializeOngoingData (ref message);
			message.Write(null!=objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow);
			if(objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow != null)
				objectSteering.SteeringBehavior.FollowPathBehavior.PathToFollow.OnSerialize(message);
		}

		/// <summary>
		/// Builds the list from the first entry of levelInfo, followed by one entry per skill in
		/// the Skill build config. Each of those entries takes the research level the context
		/// reports for that skill.
		/// </summary>
		public override List<MonsterSkillLevelInfo> GetMonsterSkillLevels ()
		{
			List<MonsterSkillLevelInfo>  result = new List<MonsterSkillLevelInfo > ();
			result.Add (levelInfo.List [0]);
			foreach (ObjectToBuild info in BuildTypes.Instance [EBuildTarget.Skill].ObjectsList) {
				SkillToBuild skillInfo = info as SkillToBuild;
		
				MonsterSkillLevelInfo skillById = new MonsterSkillLevelInfo () {
					SkillType = skillInfo.Type,
					SkillLevel = RaidContext.GetLevel (ObjectsConfig.SkillToResearchType (skillInfo.Type))
				};
				result.Add (skillById);
			}

			return result;
		}

		/// <summary>
		/// Acts only when the character is inside a room and its cell lies in that room's slot
		/// shape.
		/// </summary>
		public void StepOutFromSlot(){
			LootableObjectState curr = CurrentRoom;
			if (curr != null && StandingOnTheSlot (curr)) {
				HeadFor (GetNearestSlotSide (curr));
			}
		}

		/// <summary>
		/// Only the first LootableRoomShape of the room's grid is checked; a room without one
		/// reports false.
		/// </summary>
		private bool StandingOnTheSlot(LootableObjectState currRoom){
			var shapes = GridUtils.GetShapes (currRoom.GridState, GridObjectState.EShape.LootableRoomShape);
			GridObjectState.Shape currShape = shapes.Count > 0 ? shapes [0] : null;
			if (currShape != null) {
				var pair = new GridObjectState.ValuePair<int> ();
				GridObjectState.Shape.GetCellCoordinate (StaticObject.Position, pair);
				return currShape.ContainsCell (pair);
			}
			return false;
		}

		/// <summary>
		/// Picks a point 5 units away along the room's longer axis, on the side of the room centre
		/// where the character already stands. Example: in a room wider than tall centred at X=10,
		/// a character at X=8 gets the target X=3. A square room uses the vertical axis, and equal
		/// coordinates pick the positive direction.
		/// </summary>
		private Vector2 GetNearestSlotSide(LootableObjectState currRoom){
			Vector2 target;
			GridObjectState.Shape shape = currRoom.GridState.ShapeOfObject;
			Vector2 centerOfRoom = currRoom.StaticObject.Position;
			if(shape.Width>shape.Height){
				if(StaticObject.Position.X < centerOfRoom.X){
					target = StaticObject.Position - new Vector2(5,0);
				}
				else{
					target = StaticObject.Position + new Vector2(5,0);
				}
			}
			else if(StaticObject.Position.Y < centerOfRoom.Y){
				target = StaticObject.Position - new Vector2(0,5);
			}
			else{
				target = StaticObject.Position + new Vector2(0,5);
			}
			return target;
		}
	}
}
