/*
 * Gives a player character a Moving pattern that follows a path first and falls back to arriving
 * at the target. This is blended by weight with turning to look where the character is going.
 */
using SlimMath2d;
using UnityEngine;

namespace MelroLor.Steering
{
    public class CharacterSteeringBehavior : UnitSteeringBehavior
    {
        public CharacterSteeringBehavior(SteeringRegistry registry)
            : base(registry)
        {
            var prioritySteering = new PrioritySteering(registry);
            var weightSteering = new WeightCombinedSteering(registry);

            prioritySteering.SteeringList.Add(FollowPathBehavior);
            prioritySteering.SteeringList.Add(ArriveBehavior);

            weightSteering.SteeringList.Add(prioritySteering);
            weightSteering.SteeringList.Add(LookForward);

            BehaviorsPatterns[(int)EPatternType.Moving].Add(weightSteering);

            CurrentPattern = EPatternType.Moving;
        }

        public override SteeringOutput GetSteering()
        {
            // Clears a finished path before steering, so each call after arrival runs with no path
            // set.
            if(FollowPathBehavior.Arrived())
            {
                FollowPathBehavior.PathToFollow = null;
            }
            var result = base.GetSteering();

            return result;
        }
    }
}
