/*
 * Points the character along its velocity by setting Align's target orientation to Atan2(X, Y), an
 * angle measured from the Y axis. When speed is below PRECISION_MARGIN, the current orientation is
 * kept, so Align requests no turn.
 */
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class LookWhereYouGoing : Align
    {
        public readonly float PRECISION_MARGIN = 0.05f;

        public LookWhereYouGoing(SteeringRegistry registry) : base(registry)
        {
        }


        public override SteeringOutput GetSteering()
        {
            Vector2 direction = Character.Velocity;

            if (direction.Length < PRECISION_MARGIN)
            {
                Target.Orientation = Character.Orientation;
            }
            else
            {
                	Target.Orientation = Mathf.Atan2(direction.X, direction.Y);
            }

            return base.GetSteering();
        }

    }
}
