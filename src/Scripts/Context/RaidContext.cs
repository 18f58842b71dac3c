/*
 * Extends the user context for a raid with a separate defender context and a steering registry,
 * which is created once in the constructor and bound to this raid context.
 */
using UnityEngine;

namespace MelroLor
{
    public class RaidContext : UserContext
    {
        public readonly SteeringRegistry SteeringRegistry;
        public UserContext DefenderContext = new UserContext();

        public RaidContext()
        {                       
            SteeringRegistry = new SteeringRegistry(this);
        }
    }
}
