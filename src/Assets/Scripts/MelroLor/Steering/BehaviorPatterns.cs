/*
 * Builds the steering setups that units switch between. The idle setup blends stopping with facing
 * a target. The unit setup keeps one list of behaviors per pattern type and runs the current
 * pattern's list by priority. Setting CurrentPattern swaps which list is active. The Target and
 * Character setters push their values down into the nested behaviors, so each list is ready when
 * it is switched to. Subclasses fill the Moving list and then set CurrentPattern.
 */
using System.Collections.Generic;

namespace MelroLor.Steering
{
    public class IdleSteeringBehavior : WeightCombinedSteering
    {
        public Face FaceBehavior;

        /// <summary>
        /// Both parts are summed with their weights on each call, so stopping and turning toward
        /// the target happen together.
        /// </summary>
        public IdleSteeringBehavior(SteeringRegistry registry) : base(registry)
        {
            var stop = new StopMovement(registry);
            FaceBehavior = new Face(registry);
            SteeringList.Add(stop);
            SteeringList.Add(FaceBehavior);
        }

        /// <summary>
        /// Only the Face part takes a target, and StopMovement gets none.
        /// </summary>
        public override StaticObject Target
        {
            set
            {
                FaceBehavior.Target = value;
            }
            get
            {
                return FaceBehavior.Target;
            }
        }
    }

    public abstract class UnitSteeringBehavior : PrioritySteering
    {
        public Arrive ArriveBehavior;
        public IdleSteeringBehavior IdleBehavior;
        public LookWhereYouGoing LookForward;
        public FollowPath FollowPathBehavior;


        public List<SteeringBehavior>[] BehaviorsPatterns;

        public UnitSteeringBehavior(SteeringRegistry registry) : base(registry)
        {
            // There is one list per enum value, so any cast pattern is a valid index. Moving is
            // left empty here for subclasses to fill.
            BehaviorsPatterns = new List<SteeringBehavior>[System.Enum.GetValues(typeof(EPatternType)).Length];
            for (var i = 0; i < BehaviorsPatterns.Length; i++)
            {
                BehaviorsPatterns[i] = new List<SteeringBehavior>();
            }

            ArriveBehavior = new Arrive(registry);
            FollowPathBehavior = new FollowPath(registry);
            IdleBehavior = new IdleSteeringBehavior(registry);
            LookForward = new LookWhereYouGoing(registry);

            BehaviorsPatterns[(int)EPatternType.Idle].Add(IdleBehavior);
            BehaviorsPatterns[(int)EPatternType.Death].Add(new StopMovement(registry));
            BehaviorsPatterns[(int)EPatternType.Stunned].Add(new StopMovement(registry));

            SteeringRegistry = registry;
        }

        public EPatternType CurrentPattern
        {
            get
            {
                return currentPattern;
            }
            set
            {
                currentPattern = value;
                // SteeringList now refers to the stored list itself, so later edits to that
                // pattern's list take effect while it is active.
                SteeringList = BehaviorsPatterns[(int)currentPattern];
            }
        }

        private EPatternType currentPattern;

        public override StaticObject Target
        {
            set
            {
                ArriveBehavior.Target = value;
                IdleBehavior.Target = value;
            }
            get
            {
                return ArriveBehavior.Target;
            }
        }

        public override KinematicObject Character
        {
            set
            {
                foreach (var list in BehaviorsPatterns)
                {
                    // The active list is skipped because base.Character below walks SteeringList,
                    // so each list is visited once.
                    if (list != SteeringList)
                    {
                        foreach (var steering in list)
                        {
                            steering.Character = value;
                        }
                    }
                }
                LookForward.Character = value;
                base.Character = value;
            }
        }

        public enum EPatternType
        {
            Moving,
            Idle,
            Death,
            Stunned
        }
    }
}
