/*
 * Holds the shared tolerance that PrioritySteering uses as its default threshold.
 */
using SlimMath2d;
using UnityEngine;


namespace MelroLor.Steering
{
    public class SteeringConstants
    {
        public static readonly float EPSILON = 0.0001f;
    }
}
