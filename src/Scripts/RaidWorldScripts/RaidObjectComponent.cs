/*
 * Base raid component that exposes its state as RaidObjectState, or null for any other state type.
 */
using MelroLor;

public abstract class RaidObjectComponent : RaidBaseComponent
{    
    public RaidObjectState StateOfRaidObject
    {
        get
        {            
            return raidObjectState as RaidObjectState;
        }
    }

}
