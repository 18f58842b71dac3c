/*
 * Follows a Path by projecting the character onto it as a path parameter and moving
 * Target.Position a fixed step further along. It then applies Arrive's steering toward that point.
 * Because DistanceToTarget is overridden to measure to the end of the path, stopping and slowing
 * happen only near the end, not at each moving target. With no path, the output is zero.
 */
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class FollowPath : Arrive
    {
        public Path     PathToFollow;

        public float PathOffset = 0.15f;

        public FollowPath(SteeringRegistry registry) : base(registry)
        {
        }

        public override float DistanceToTarget
        {
            get
            {
                if (PathToFollow == null)
                    return 0f;

                return (PathToFollow.EndOfThePath - Character.Position).Length;
            }
        }

        public float PositionOnThePath
        {
            get {
                
                if (PathToFollow == null)
                    return 0f;

                return PathToFollow.GetPathParameter(Character.Position);
            }
        }

        public override SteeringOutput GetSteering()
        {
            if (PathToFollow == null)
                return new SteeringOutput();

            float currentParam = PathToFollow.GetPathParameter(Character.Position);
            // The look-ahead scales with speed. With MaxSpeed 4, the target lies 0.6 ahead in path
            // parameter.
            float targetParam = currentParam + PathOffset * Character.Limits.MaxSpeed;
                       
            // Overwrites the target's position on every call, so any earlier value is lost.
            Target.Position = PathToFollow.GetPosition(targetParam);

            return base.GetSteering();
        }
    }
}
