/*
 * Steers toward Target.Position and slows on approach. Inside TargetRadius it zeroes the
 * character's velocity directly and outputs nothing. Beyond the slow radius it aims for MaxSpeed,
 * and inside that radius a proportionally lower speed. The output is the acceleration that closes
 * the gap to the desired velocity within TimeToTarget, capped at MaxAcceleration.
 */
using SlimMath2d;

namespace MelroLor.Steering
{
    public class Arrive : SteeringBehavior
    {

        public float TargetRadius = 0.3f;
        public float SlowRadius = 0.16f;

        // we are satisfied with our time to target
        // so... we directly throw our velocity value
        public float TimeToTarget = 0.01f; // second

        public Arrive(SteeringRegistry registry) : base(registry)
        {
        }

        /// <summary>
        /// Virtual, so subclasses can measure the remaining distance to some other point. Both
        /// Arrived and the slowdown use this value.
        /// </summary>
        public virtual float DistanceToTarget
        {
            get
            {
                return (Target.Position - Character.Position).Length;
            }
        }

        public bool Arrived()
        {
            return DistanceToTarget < TargetRadius;
        }

		public override SteeringOutput GetSteering()
		{
			SteeringOutput st;
			
			st = new SteeringOutput();
			
			Vector2 toTarget = Target.Position - Character.Position;

			float distance = this.DistanceToTarget;
			float targetSpeed = 0f;

			// The slow radius grows with top speed. With MaxSpeed 5 it is 0.8.
			float SlowRadiusModded = SlowRadius * Character.Limits.MaxSpeed;

			if (distance < TargetRadius)
			{
				targetSpeed = 0;
			    Character.Velocity = Vector2.Zero;
			    return st;
			}

			if (distance > SlowRadiusModded)
			{
				targetSpeed = Character.Limits.MaxSpeed;
			}
			else
			{
				// At a distance of 0.4 inside a slow radius of 0.8, the target speed is half of
				// MaxSpeed.
				targetSpeed = Character.Limits.MaxSpeed * (distance / SlowRadiusModded);
			}

			Vector2 targetVelocity = toTarget.Normalized();
			targetVelocity *= targetSpeed;

			st.Linear = targetVelocity - Character.Velocity;
			// A TimeToTarget of 0.01 multiplies the velocity gap by 100, so the clamp below
			// applies to almost any gap.
			st.Linear /= TimeToTarget;

			if (st.Linear.Length > Character.Limits.MaxAcceleration)
			{
				st.Linear.Normalize();
				st.Linear *= Character.Limits.MaxAcceleration;
			}

			st.Angular = 0;

			return st;
		}
    }
}
