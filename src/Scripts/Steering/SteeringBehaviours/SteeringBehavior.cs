/*
 * Accelerates at full MaxAcceleration straight toward Target.Position, with no slowing near it and
 * zero angular output. ObstacleAvoidance builds on it by moving the target and keeping only the
 * linear part.
 */
using System;
using SlimMath2d;


namespace MelroLor.Steering
{
    public class Seek : SteeringBehavior
    {
        public Seek(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            SteeringOutput st;

            st = new SteeringOutput();

            // The direction is normalized first and then scaled, so distance has no effect on
            // magnitude.
            st.Linear = Target.Position - Character.Position;

            st.Linear.Normalize();

            st.Linear *= Character.Limits.MaxAcceleration;

            st.Angular = 0;

            return st;
        }

    }
}
