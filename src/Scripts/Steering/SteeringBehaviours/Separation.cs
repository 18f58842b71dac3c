/*
 * Pushes the character away from every other living kinematic raid object closer than Threshold.
 * Each one adds an acceleration pointing away, with magnitude MaxAcceleration times whichever is
 * larger: the fraction of Threshold still to cover, or MinimalForce. The sum is not capped. With
 * Threshold 2.5, a neighbour at distance 1 adds 0.6 of MaxAcceleration, and one at 2.4 adds the
 * 0.2 floor.
 */
using System;
using System.Linq;
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class Separation : SteeringBehavior
    {
        public float Threshold = 2.5f;

        public float MinimalForce = 0.2f;

        public Separation(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            SteeringOutput st = new SteeringOutput();

            // Reads the registry's cached object list, so only objects present when that list was
            // first built are considered.
            foreach (RaidObjectState objectState in SteeringRegistry.RaidObjects)
            {
                StaticObject obj = objectState.StaticObject;
                if (obj is KinematicObject)
                {
                    if (obj == Character || objectState.IsDead)
                    {
                        continue;
                    }

                    Vector2 direction = Character.Position - obj.Position;

                    float distance = direction.Length;

                    if (distance < Threshold)
                    {
                        float accelFactor = Character.Limits.MaxAcceleration * Mathf.Max((Threshold - distance) / Threshold, MinimalForce);
                        direction.Normalize();
                        st.Linear += accelFactor * direction;
                    }
                }

            }

            return st;
        }
    }
}
