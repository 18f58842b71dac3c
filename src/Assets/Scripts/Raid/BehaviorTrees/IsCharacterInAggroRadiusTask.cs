/*
 * Condition task that angers the owner when the main character comes within its aggro radius.
 */
using MelroLor.BehaviorTree;
using MelroLor.Steering;
using System.Xml.Serialization;

namespace MelroLor
{
    [XmlType("isPlayerInAggroRadius")]
    public class IsCharacterInAggroRadius : Task
    {
        public IsCharacterInAggroRadius() : base() {}

        public IsCharacterInAggroRadius(IsCharacterInAggroRadius isCharacterInRoom) : base(isCharacterInRoom) {}

        public override Status Run()
        {
            // Any aggro flag already set counts as success, so an angered monster stays engaged
            // until AgroState is reset to None.
            if (this.Blackboard.AgroState > EAgroState.None)
                return Status.Success;
            StaticObject mainCharacterStaticObject = Context.SteeringRegistry.MainCharacter.StaticObject;
            if (mainCharacterStaticObject.DistanceTo(Owner.StaticObject) <= Owner.AggroRadius)
            {
                this.Blackboard.AgroState |= EAgroState.Angered;
                return Status.Success;
            }
            return Status.Failure;
        }
    }
}
