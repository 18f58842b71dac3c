/*
 * Pushes the character away from other moving objects it is about to pass close to. For each
 * kinematic object in the registry other than the character, it computes the time of closest
 * approach from relative position and velocity. If that time lies between 0 and TimeThreshold and
 * the predicted gap is under DistanceThreshold, it adds a full-acceleration push along the current
 * separation direction. Pushes from several objects add up in one linear output.
 */
using System;
using SlimMath2d;
using UnityEngine;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor.Steering
{
    public class PredictedSeparation : SteeringBehavior
    {
        public float TimeThreshold = 0.5f;
        public float DistanceThreshold = 0.3f;

        public PredictedSeparation(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            SteeringOutput st = new SteeringOutput();

            foreach (RaidObjectState objectState in SteeringRegistry.RaidObjects)
            {
                StaticObject obj = objectState.StaticObject;
                if (obj is KinematicObject)
                {
                    if (obj == Character)
                    {
                        continue;
                    }

                    Vector2 direction = Character.Position - obj.Position;

                    KinematicObject kinematicObj = obj as KinematicObject;

                    if (kinematicObj == null)
                        continue;

                    Vector2 relativeVelocity = kinematicObj.Velocity - Character.Velocity;
                    Vector2 relativePosition = kinematicObj.Position - Character.Position;

                    // Time of closest approach is -dot(v, p)/|v|²; e.g. another object at (2,0)
                    // moving (-1,0) toward a still character gives 2/1 = 2 seconds, which the
                    // default TimeThreshold of 0.5 rejects.
                    float time = -Vector2.Dot(relativeVelocity, relativePosition) / Mathf.Pow(relativeVelocity.Length, 2.0f);
                    
                    Vector2 selfFuturePosition = Character.Position + Character.Velocity * time;
                    Vector2 otherFuturePosition = kinematicObj.Position + kinematicObj.Velocity * time;

                    float distance = (selfFuturePosition - otherFuturePosition).Length;

                    // Requiring time > 0 ignores objects whose closest approach is already behind
                    // them, i.e. ones moving apart.
                    if (time < TimeThreshold && time > 0 && distance < DistanceThreshold)
                    {
                        float accelFactor = Character.Limits.MaxAcceleration;

                        direction.Normalize();

                        // direction points from the other object to the character, so the push
                        // moves the character away; each contributing object adds MaxAcceleration,
                        // so the summed push can exceed it.
                        st.Linear += accelFactor * direction;
                    }
                }

            }

            return st;
        }
    }
}
