/*
 * Steers a monster like any object, then nudges it away from nearby living kinematic objects on
 * every simulation tick.
 */
using SlimMath2d;
using MelroLor.Steering;

namespace MelroLor
{
	public class MonsterSteering : ObjectSteering
	{
		public MonsterSteering(RaidContext context, RaidCreatureState owner)
			: base(context, owner)
		{
		}

		MonsterSteeringBehavior MonsterSteeringBehavior
		{
			get
			{
				return SteeringBehavior as MonsterSteeringBehavior;
			}
		}

		/// <summary>
		/// Builds the monster behavior on the shared steering registry and binds it to this
		/// character.
		/// </summary>
		public override void CreateSteeringBehavior()
		{
			var steeringBehavior = new MonsterSteeringBehavior(context.SteeringRegistry);
			steeringBehavior.Character = Character;
			this.steeringBehavior = steeringBehavior;
		}

		/// <summary>
		/// After base steering, sums the offsets from each living kinematic neighbor closer than
		/// the combined radii times CROWD_PUSHOUT_RADIUS_MULTIPLIER. It then moves along that sum's
		/// direction at PUSHOUT_SPEED, so the shift per tick does not grow with crowd size.
		/// </summary>
		public override void SteeringSimulationTick(float internalDeltaTime)
		{
			base.SteeringSimulationTick(internalDeltaTime);

			Vector2 crowedForce = new Vector2();
			foreach (var state in context.SteeringRegistry.RaidObjects)
			{
				var obj = state.StaticObject as KinematicObject;
				if (obj != null && obj != Character && !state.IsDead)
				{
					var pushForceVector = Character.Position - obj.Position;
					if (pushForceVector.Length < (Character.Radius + obj.Radius) * CROWD_PUSHOUT_RADIUS_MULTIPLIER)
						crowedForce += pushForceVector;
				}
			}

			Character.Position += crowedForce.Normalized() * PUSHOUT_SPEED * internalDeltaTime;
		}
	}
}
