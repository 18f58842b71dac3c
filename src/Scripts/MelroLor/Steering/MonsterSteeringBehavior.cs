/*
 * Gives monsters the same path-then-arrive Moving pattern as player characters, with a Separation
 * behavior added to the weighted blend. It also reports whether the arrive step has reached its
 * target.
 */
using UnityEngine;
using MelroLor;

namespace MelroLor.Steering
{
    public class MonsterSteeringBehavior : UnitSteeringBehavior
    {
        public Separation SeparateBehavior;

        public MonsterSteeringBehavior(SteeringRegistry registry) : base(registry)
        {
            SeparateBehavior = new Separation(registry);

            var prioritySteering = new PrioritySteering(registry);
            var weightSteering = new WeightCombinedSteering(registry);

            prioritySteering.SteeringList.Add(FollowPathBehavior);
            prioritySteering.SteeringList.Add(ArriveBehavior);

            // All three parts are summed on each call, so separation acts even while the priority
            // pair is steering.
            weightSteering.SteeringList.Add(SeparateBehavior);
            weightSteering.SteeringList.Add(prioritySteering);
            weightSteering.SteeringList.Add(LookForward);

            BehaviorsPatterns[(int)EPatternType.Moving].Add(weightSteering);

            CurrentPattern = EPatternType.Moving;
        }

        public bool Arrived()
        {
            return ArriveBehavior.Arrived();
        }
    }
}
