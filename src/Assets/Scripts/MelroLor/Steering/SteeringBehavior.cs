/*
 * Combines several steering behaviors into one. The shared base forwards Character and
 * SteeringRegistry to every child in SteeringList. The weighted variant sums all child outputs.
 * The priority variant returns the first child output that is large enough to matter.
 */
using System.Collections.Generic;

namespace MelroLor.Steering
{
    public abstract class CombinedSteering : SteeringBehavior
    {
        public List<SteeringBehavior> SteeringList = new List<SteeringBehavior>();

        public CombinedSteering(SteeringRegistry registry) : base(registry)
        {
            // SteeringList is still empty at this point, so this call reaches only the base, and
            // children added later are not updated by it.
            SteeringRegistry = registry;
        }

        public override KinematicObject Character
        {
            set
            {
                foreach (var steering in SteeringList)
                {
                    steering.Character = value;
                }
                base.Character = value;
            }
        }

        public override SteeringRegistry SteeringRegistry
        {
            set
            {
                foreach (var steering in SteeringList)
                {
                    steering.SteeringRegistry = value;
                }
                base.SteeringRegistry = value;
            }
        }
    }

    public class WeightCombinedSteering : CombinedSteering
    {
        public WeightCombinedSteering(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            var res = new SteeringOutput();
            // For example, weights 1 and 0.5 with linear outputs (2,0) and (0,4) give (2,2). An
            // empty list returns a default SteeringOutput.
            for (var i = 0; i < SteeringList.Count; i++)
            {
                var steering = SteeringList[i];
                var output = steering.GetSteering();
                res.Linear += output.Linear * steering.Weight;
                res.Angular += output.Angular * steering.Weight;
            }

            return res;
        }
    }

    public class PrioritySteering : CombinedSteering
    {
        public float IgnoreThreshold = SteeringConstants.EPSILON; 

        public PrioritySteering(SteeringRegistry registry) : base(registry)
        {
        }

        public override SteeringOutput GetSteering()
        {
            var res = new SteeringOutput();
            for (var i = 0; i < SteeringList.Count; i++)
            {
                var steering = SteeringList[i];
                res = steering.GetSteering();
                // If no child passes the threshold, the last child's output is returned, and an
                // empty list yields a default output.
                if (res.Linear.Length >= IgnoreThreshold || System.Math.Abs(res.Angular) >= IgnoreThreshold)
                {
                    return res;
                }
            }

            return res;
        }
    }
}
