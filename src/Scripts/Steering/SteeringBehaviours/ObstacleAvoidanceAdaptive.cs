/*
 * Casts three rays from the character: a central ray along its velocity with length LookAhead, and
 * two side rays rotated by plus and minus half the fan angle with half that length. The first ray
 * in index order that hits gives a target point, and Seek's linear output toward it is returned.
 * If nothing is hit, or the character is almost still, the output is zero. The adaptive variant
 * recomputes LookAhead and FanAngle on each call from ranges and normalized factors.
 */
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class ObstacleAvoidanceAdaptive : ObstacleAvoidance
    {

        /// <summary>
        /// Both ends of the default range are equal, so FanAngle stays π whatever
        /// FanAngleNormalized is.
        /// </summary>
        public Vector2 FanAngleRange = new Vector2(Mathf.PI, Mathf.PI);      // range in radians   
        public Vector2 LookAheadRange = new Vector2(0.1f, 1.5f);            // range in meters

        // normalized
        public float LookAheadNormalized = 1f;
        public float FanAngleNormalized = 1f;

        public ObstacleAvoidanceAdaptive(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            // Mathf.Lerp clamps its factor to 0..1. A factor of 0.5 over 0.1..1.5 gives 0.8.
            LookAhead = Mathf.Lerp(LookAheadRange.X, LookAheadRange.Y, LookAheadNormalized);
            FanAngle = Mathf.Lerp(FanAngleRange.X, FanAngleRange.Y, FanAngleNormalized);

            return base.GetSteering();
        }
    }

    public class ObstacleAvoidance : Seek
    {
        private const int RAYS_COUNT = 3;
        private const int CENTRAL_RAY_INDEX = 1;

        public float AvoidDistance = 1.5f;
        public float LookAhead = 1f;
        public float FanAngle = Mathf.PI * 0.5f; // measured between left and right rays in radians

        /// <summary>
        /// Reused on every call and returned as-is by Rays, so their contents reflect the latest
        /// GetSteering call.
        /// </summary>
        private Segment2d[] collisionRays = new Segment2d[RAYS_COUNT];

        public ObstacleAvoidance(SteeringRegistry registry) : base(registry)
        {
            this.SteeringRegistry = registry;

            for (int i = 0; i < RAYS_COUNT; ++i)
            {
                collisionRays[i] = new Segment2d();
            }
        }

        public Segment2d[] Rays
        {
            get
            {
                return collisionRays;
            }
        }

        public override SteeringOutput GetSteering()
        {
            SteeringOutput st;

            st = new SteeringOutput();

            if (Character.Velocity.LengthSquared < SteeringConstants.EPSILON)
            {
                return st;
            }

            collisionRays[CENTRAL_RAY_INDEX].Direction = Character.Velocity;
            collisionRays[CENTRAL_RAY_INDEX].Position = Character.Position;

            float halfFanAngle = FanAngle * 0.5f;

            float maxLength = LookAhead * 0.5f;

            for (int i = 0; i < RAYS_COUNT; ++i)
            {
                int j = i - 1;
                // j runs -1, 0, 1, so the central ray gets the full LookAhead and the side rays
                // get half. With LookAhead 1.5, the lengths are 0.75, 1.5 and 0.75.
                float normalizedLength = Mathf.Lerp(LookAhead, maxLength, Mathf.Abs(j) / 1f);

                // The central ray is overwritten when i is 1, before the ray at i 2 reads it. It
                // is normalized here, so only its direction matters. With a FanAngle of π/2, the
                // side rays are turned by plus and minus π/4.
                collisionRays[i].Direction = Vector2.Rotate( collisionRays[CENTRAL_RAY_INDEX].Direction.Normalized() * normalizedLength , j * halfFanAngle);
                collisionRays[i].Position = Character.Position;
            }

            for (int i = 0; i < RAYS_COUNT; ++ i )
            {
                CollisionSystem.SegmentCollisionInfo colInfo;
                // Rays are tested in index order, so a side hit at index 0 wins over a central
                // hit.
                if (SteeringRegistry.Collisions.RayCast(collisionRays[i], out colInfo))
                {                    
                    Vector2 avoidPoint; 
                    if (i == CENTRAL_RAY_INDEX)
                    {
                        // A central hit puts the target AvoidDistance away from the hit point
                        // along the hit segment's normal.
                        avoidPoint = colInfo.collisionPoint + colInfo.segment2d.Normal * AvoidDistance;
                    }
                    else
                    {
                        // A side hit steers toward the mirrored ray: index 0 uses index 2 and vice
                        // versa, extended to the full LookAhead from the character.
                        Vector2 offset = collisionRays[RAYS_COUNT - i - 1].Direction.Normalized() * LookAhead; // just use symmetric ray
                        avoidPoint = collisionRays[CENTRAL_RAY_INDEX].Position + offset;
                    }

                    Target.Position = avoidPoint;
                    // Only Seek's linear part is kept, so the angular output stays zero.
                    st.Linear = base.GetSteering().Linear;
                    return st;
                }
            }            

            return st;
        }
    }
}
