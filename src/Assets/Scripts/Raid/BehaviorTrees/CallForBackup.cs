/*
 * Behavior tree task that alerts monsters in the owner's home room when they are close enough. The
 * neighbor list is built once, on the first run, from the objects owned by the home room, and is
 * reused after that.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MelroLor.BehaviorTree;

namespace MelroLor
{
    [XmlType("callForBackup")]
    public class CallForBackup : Task
    {
        private List<RaidMonsterState> neighbors;

        public CallForBackup() { }

        public CallForBackup(CallForBackup source) : base(source) { }

        public override Status Run()
        {
            // Once the CalledForBackup flag is set on the blackboard, the task succeeds without
            // alerting anyone again.
            if ((this.Blackboard.AgroState & EAgroState.CalledForBackup) > 0)
                return Status.Success;
            if (neighbors == null)
                this.Init();
            foreach (RaidMonsterState monster in neighbors)
            {
                // A monster is alerted when the distance is below the sum of both aggro radii:
                // with radii 3 and 4, any neighbor closer than 7 is alerted.
                if (Owner.StaticObject.DistanceTo(monster.StaticObject) < Owner.AggroRadius + monster.AggroRadius)
                    monster.CalledForBackup(Owner);
            }
            return Status.Success;
        }

        /// <summary>
        /// Initialize neighbours monsters
        /// </summary>
        private void Init()
        {
            neighbors = new List<RaidMonsterState>();
            LootableObjectState objectState = Owner.RaidContext.SteeringRegistry[Owner.HomeRoomRaidKey] as LootableObjectState;
            foreach (int key in objectState.OwnedRaidObjectsKeys)
            {
                RaidMonsterState state = Owner.RaidContext.SteeringRegistry[key] as RaidMonsterState;
                if (state != null)
                    neighbors.Add(state);
            }
        }
    }

}
