/*
 * Brakes the character. Below MinVelocity it zeroes the velocity directly and outputs nothing.
 * Otherwise it outputs the acceleration opposite the velocity that would cancel it within
 * TimeToTarget, capped at MaxAcceleration.
 */
using System;

namespace MelroLor.Steering
{
    public class StopMovement : SteeringBehavior
    {

        public float TimeToTarget = 0.1f;
        public float MinVelocity = 0.1f;

        public StopMovement(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            SteeringOutput st;

            st = new SteeringOutput();

            if (Character.Velocity.Length < MinVelocity)
            {
                Character.Velocity = SlimMath2d.Vector2.Zero;
                return st;
            }

            st.Linear = -Character.Velocity;
            // A speed of 3 with TimeToTarget 0.1 asks for 30, which the cap below reduces to
            // MaxAcceleration in the same direction.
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
