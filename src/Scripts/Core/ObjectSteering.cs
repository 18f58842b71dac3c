/*
 * Abstract per-creature movement controller. It wraps a KinematicObject and a UnitSteeringBehavior
 * supplied by a subclass, and switches that behavior between Moving and Idle based on how far the
 * current skill's target is. HeadFor plans a path through the registry's PathFinder and sets the
 * target. SteeringSimulationTick then integrates the steering, applies the start and stop rules,
 * and slows the owner while it overlaps another live creature. The serialized state covers the
 * crowd flag, the pattern and the kinematic object.
 */
using UnityEngine;
using MelroLor.Steering;
using SlimMath2d;
using Lidgren.Network;
using PNet;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor
{
	public abstract class ObjectSteering
	{


		public const float STOP_MAGIC_NUMBER = 0.5f;
		public const float STOP_MAGIC_NUMBER_SQUARED = 4.5f;
		private readonly float LOOKAHEAD_TIME = 0.1f;
		protected readonly float SLOW_IN_CROWD_SPEED_MUTLIPLIER = 0.2f;
		protected readonly float SLOW_RADIUS_MULTIPLIER = 0.7f;
		protected readonly float CROWD_PUSHOUT_RADIUS_MULTIPLIER = 0.9f;
		protected readonly float PUSHOUT_SPEED = 1.8f;
		private bool characterSlowedInCrowd;
		protected RaidContext context;
		protected RaidCreatureState owner;
		public KinematicObject Character;
		protected UnitSteeringBehavior steeringBehavior;

		/// <summary>
		/// context and owner are assigned before the abstract CreateSteeringBehavior call, because
		/// that override runs before any subclass constructor body and has to set steeringBehavior.
		/// </summary>
		public ObjectSteering (RaidContext userContext, RaidCreatureState owner)
		{
			Character = new KinematicObject ();
			context = userContext;
			this.owner = owner;

			CreateSteeringBehavior ();
		}

		public abstract void CreateSteeringBehavior ();

		public UnitSteeringBehavior SteeringBehavior { get { return steeringBehavior; } }

		/// <summary>
		/// Each set wraps the point in a new StaticObject instead of moving the behavior's previous
		/// target object.
		/// </summary>
		public Vector2 PositionTarget {
			set { 
				SteeringBehavior.Target = new StaticObject ();
				SteeringBehavior.Target.Position = value;
			}
		}

		public StaticObject ObjectTarget {
			set { 
				SteeringBehavior.Target = value;
			}
		}

		/// <summary>
		/// Predicts the gap between the two edges after afterTime seconds. Only a KinematicObject
		/// target is extrapolated, and the result never drops below 0. Example: a character at
		/// (0,0) moving at (10,0) with radius 0.5, t=0.1, and a static target at (5,0) with radius
		/// 1 gives 4 - 1.5 = 2.5.
		/// </summary>
		public static float ApproachDistance (float afterTime, KinematicObject character, StaticObject target)
		{
			Vector2 characterEstimatedPosition = character.Position + character.Velocity * afterTime;
			Vector2 targetEstimatedPosition = target.Position;
			
			if (target is KinematicObject) {
				targetEstimatedPosition += ((KinematicObject)target).Velocity * afterTime;		
			}
			return Mathf.Max ((characterEstimatedPosition - targetEstimatedPosition).Length - (target.Radius + character.Radius), 0);
		}

		public bool ShouldStopDueToRange ()
		{
			SkillBase skill = owner.SkillManager.CurrentSkill;
			if (skill is TargetRequiredSkill) {
				float approachDistance = ApproachDistance (LOOKAHEAD_TIME, Character, steeringBehavior.Target);
				return approachDistance < (steeringBehavior.Target is KinematicObject ? ((TargetRequiredSkill)(skill)).SkillDistance - 0.5f : 0.5f);
			} else {
				return false;
			}
		}

		/// <summary>
		/// An area skill always stops movement. A skill manager outside Normal also stops it,
		/// unless its performing skill works in motion. For a target-required skill, the character
		/// stops 0.5 inside SkillDistance of a moving target (SkillDistance 3 stops below 2.5), or
		/// within 0.5 of a fixed point.
		/// </summary>
		public bool ShouldStopMovement ()
		{
			SkillBase skill = owner.SkillManager.CurrentSkill;

			if (skill is AreaOfEffectSkill) {
				return true;
			}

			SkillBase performingSkill = owner.SkillManager.PerformingSkill;

			if (owner.SkillManager.State != SkillManager.ESkillManagerState.Normal) {
				if (performingSkill == null || !performingSkill.SkillInfo.CanBeUsedInMotion) {
					return true;
				}
			}

			if (skill is TargetRequiredSkill) {
				float approachDistance = ApproachDistance (LOOKAHEAD_TIME, Character, steeringBehavior.Target);
				return approachDistance < (steeringBehavior.Target is KinematicObject ? ((TargetRequiredSkill)(skill)).SkillDistance - 0.5f : 0.5f);
			} else {
				return false;
			}
		}

		/// <summary>
		/// Movement restarts only in the Normal state and only once the target is beyond
		/// SkillDistance. Because the stop threshold for moving targets is 0.5 lower, distances
		/// between the two keep the current pattern.
		/// </summary>
		public bool ShouldStartMovement ()
		{
			SkillBase skill = owner.SkillManager.CurrentSkill;
			if (owner.SkillManager.State == SkillManager.ESkillManagerState.Normal && skill is TargetRequiredSkill) {
				float approachDistance = ApproachDistance (LOOKAHEAD_TIME, Character, steeringBehavior.Target);
				return approachDistance > ((TargetRequiredSkill)(skill)).SkillDistance;
			} else {
				return false;
			}
		}

		#region World

		/// <summary>
		/// Paths straight to the point with zero tolerance. If no path is found, it logs and
		/// returns, leaving the previous path, target and pattern in place.
		/// </summary>
		public virtual void HeadFor (Vector2 positionTarget)
		{
			Path pathToBegin = context.SteeringRegistry.PathFinder.GetPath (steeringBehavior.Character.Position, positionTarget, 0);

			if (pathToBegin == null) {
				context.LogWarning ("Could not find path to " + positionTarget);
				return;
			}

			steeringBehavior.FollowPathBehavior.PathToFollow = pathToBegin;

			PositionTarget = positionTarget;
			steeringBehavior.CurrentPattern = UnitSteeringBehavior.EPatternType.Moving;
		}

		/// <summary>
		/// Repaths only when there is no path or the target is more than 2 units (squared distance
		/// 4) from the path's end. The tolerance is the target's radius in whole cells, truncated.
		/// A failed search keeps the old path but still replaces the target, and the pattern
		/// switches to Moving only if the target is out of skill range.
		/// </summary>
		public virtual void HeadFor (StaticObject objectTarget)
		{
			Path path = steeringBehavior.FollowPathBehavior.PathToFollow;
			//Recreate path only at goal has been changed
			if (path == null || Vector2.DistanceSquared (objectTarget.Position, path.EndOfThePath) > 4) {
				Path pathToBegin = context.SteeringRegistry.PathFinder.GetPath (steeringBehavior.Character.Position, objectTarget.Position, ((int)(objectTarget.Radius / GridObjectState.CELL_WIDTH)));
				if (pathToBegin == null) {
					context.LogWarning ("Could not find path to " + objectTarget);
				} else {
					steeringBehavior.FollowPathBehavior.PathToFollow = pathToBegin;
				}
			}

			ObjectTarget = objectTarget;
			if (ShouldStartMovement ()) {
				steeringBehavior.CurrentPattern = UnitSteeringBehavior.EPatternType.Moving;
			}
		}

		/// <summary>
		/// Steering is integrated first, so the pattern checks below see the new position.
		/// </summary>
		public virtual void SteeringSimulationTick (float internalDeltaTime)
		{
			Character.UpdateSteering (steeringBehavior.GetSteering (), internalDeltaTime);
			if (steeringBehavior.CurrentPattern == UnitSteeringBehavior.EPatternType.Moving && ShouldStopMovement ()) {
				steeringBehavior.CurrentPattern = UnitSteeringBehavior.EPatternType.Idle;
			}
			if (steeringBehavior.CurrentPattern == UnitSteeringBehavior.EPatternType.Idle && ShouldStartMovement ()) {
				steeringBehavior.CurrentPattern = UnitSteeringBehavior.EPatternType.Moving;
			}

			// Crowd check: the first live kinematic neighbour closer than 0.7 of the summed radii
			// cuts the owner's max speed to 0.2 of itself. The flag stops that factor from
			// compounding across ticks. Example: two radii of 0.5 give a threshold of 0.7, and a
			// speed of 5 drops to 1.
			bool characterFoundInCrowd = false;

			foreach (RaidObjectState obj in context.SteeringRegistry.RaidObjects) {
				var neighbour = obj.StaticObject as KinematicObject;
				if (neighbour == null || neighbour == Character || obj.IsDead) {
					continue;
				}

				Vector2 difference = Character.Position - neighbour.Position;
				float distance = difference.Length;
				if (distance < (Character.Radius + neighbour.Radius) * SLOW_RADIUS_MULTIPLIER) {
					if (!characterSlowedInCrowd) {
						owner.CurrentMaxMovementSpeed *= SLOW_IN_CROWD_SPEED_MUTLIPLIER;
						characterSlowedInCrowd = true;
					}
					characterFoundInCrowd = true;
					break;
				}
			}

			// With no neighbour in range, dividing by the same factor restores the speed, taking 1
			// back to 5.
			if (!characterFoundInCrowd && characterSlowedInCrowd) {
				owner.CurrentMaxMovementSpeed /= SLOW_IN_CROWD_SPEED_MUTLIPLIER;
				characterSlowedInCrowd = false;
			}
		}

		#endregion

		#region ISerializable implementation

		//Call Init right after Constructor for setting things up
		public virtual void Init (Vector2 position)
		{
			steeringBehavior.Character.Position = position;
			steeringBehavior.Character.Orientation = 3.6128316f;
			// The target starts at the spawn point, so before any HeadFor the behavior's target
			// matches the character's position.
			steeringBehavior.Target.Position = position;
		}

		/// <summary>
		/// The order is crowd flag, then pattern as an int, then the kinematic object;
		/// OnDeserialize must read them in that same order.
		/// </summary>
		public virtual void OnSerialize (NetOutgoingMessage message)
		{
			ASerializable<BoolSerializer, bool>.Instance.Update (characterSlowedInCrowd).OnSerialize (message);
			ASerializable<IntSerializer, int>.Instance.Update ((int)steeringBehavior.CurrentPattern).OnSerialize (message);

			Character.OnSerialize (message);
		}

		public virtual void OnDeserialize (NetIncomingMessage message)
		{
			ASerializable<BoolSerializer, bool>.Instance.OnDeserialize (message);
			characterSlowedInCrowd = ASerializable<BoolSerializer, bool>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize (message);
			steeringBehavior.CurrentPattern = (UnitSteeringBehavior.EPatternType)ASerializable<IntSerializer, int>.Instance.Value;

			Character.OnDeserialize (message);
		}

		#endregion
	}


}
