/*
 * Turns the character toward a target's position by setting an orientation that points at that
 * position on fakeTarget, then passing fakeTarget to the inherited Align steering. The public
 * Target hides the base one and stores realTarget, while base.Target is set to fakeTarget on every
 * GetSteering call.
 */
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class Face : Align
    {
        private StaticObject realTarget;

        private StaticObject fakeTarget;

        public readonly float PRECISION_MARGIN = 0.2f;

        public Face(SteeringRegistry registry) : base(registry)
        {
            fakeTarget = new StaticObject();
        }

        public new StaticObject Target 
        { 
            get
            {
                return realTarget;
            }
            set
            {
                realTarget = value;
            }
        }

        public override SteeringOutput GetSteering()
        {
            if (realTarget != null)
            {
                Vector2 direction = realTarget.Position - Character.Position;

                // When the target is within PRECISION_MARGIN or there is no target, the current
                // orientation is kept, so Align is given no turn to make.
                if (direction.Length < PRECISION_MARGIN)
                {
                    fakeTarget.Orientation = Character.Orientation;
                }
                else
                {
                    // Atan2(X, Y) measures the angle from the +Y axis; e.g. direction (1,0) gives
                    // π/2.
                    fakeTarget.Orientation = Mathf.Atan2(direction.X, direction.Y);
                }
            }
            else
            {
                fakeTarget.Orientation = Character.Orientation;
            }

            base.Target = fakeTarget;
            return base.GetSteering();
        }

    }
}
