/*
 * Turns the character toward Target.Orientation. It picks a desired angular speed from how far off
 * the character is: zero inside TargetRadius, MaxAngularSpeed beyond SlowRadius, and proportional
 * in between. It then requests the angular acceleration that would reach that speed within
 * TimeToTarget, capped at MaxAngularAcceleration. The linear output is always zero.
 */
using UnityEngine;

namespace MelroLor.Steering
{
    public class Align : SteeringBehavior
    {

        public float MaxAngularAcceleration = 150f; // per sec^2
        // smooth caught angular imprecision
        public float TargetRadius = 0.1f; // rad

        public float SlowRadius = Mathf.PI;

        public float TimeToTarget = 0.05f;

        public Align(SteeringRegistry registry) : base(registry)
        {
        }

        #region implementation

        public override SteeringOutput GetSteering()
        { 
            SteeringOutput st;

            st = new SteeringOutput();

            float rotation = Mathf.DeltaAngle(
                               Character.Orientation,
                               Target.Orientation);

            if (rotation > Mathf.PI)
            {
                rotation -= Mathf.PI * 2;
            }
            else if (rotation < -Mathf.PI)
            {
                rotation += Mathf.PI * 2;
            }

            float rotationSize = Mathf.Abs(rotation);

            float targetRotation = 0;

			if (rotationSize < TargetRadius)
			{
				targetRotation = 0;
			}
			else if (rotationSize > SlowRadius)
			{
				targetRotation = Character.Limits.MaxAngularSpeed;
			}
			else
			{
				// Scales speed linearly with the remaining angle. For example, with
				// MaxAngularSpeed 4, SlowRadius π and an angle of π/2, the target speed is 2.
				targetRotation = Character.Limits.MaxAngularSpeed * rotationSize / SlowRadius;
			}

			// Multiplies by the sign of rotation, so the character turns the short way. Below
			// EPSILON the target speed becomes zero.
			targetRotation *= rotationSize > SteeringConstants.EPSILON ? rotation / rotationSize : 0;

            st.Angular = targetRotation - Character.Rotation;
            // With a target of 2, a current rotation of 1 and TimeToTarget 0.05, the request is
            // 20.
            st.Angular /= TimeToTarget;

            float angularAcceleration = Mathf.Abs(st.Angular);
            // Rescales to MaxAngularAcceleration while keeping the sign. For example, -300 becomes
            // -150.
            if (angularAcceleration > MaxAngularAcceleration)
            {
                st.Angular /= angularAcceleration;
                st.Angular *= MaxAngularAcceleration;
            }

            st.Linear = SlimMath2d.Vector2.Zero;
			
			return st;
        }
        #endregion
    }
}
