/*
 * Behavior tree task that steers the owner toward its spawn position or toward the main character.
 */
using System.Xml.Serialization;
using MelroLor.BehaviorTree;

namespace MelroLor
{
    [XmlType("goTo")]
    public class GoToTask : Task
    {
        [XmlAttribute("Target")]
        public ETargetType Target;

        public GoToTask(GoToTask task)
            : base(task)
        {
            Target = task.Target;
        }

        public GoToTask() : base() {}

        public override Status Run()
        {
            switch (Target)
            {
                case ETargetType.Home:
                    // HeadFor is issued only when the destination differs from the one recorded on
                    // the blackboard, so an unmoved target isn't requested again every tick. The
                    // recorded position is then updated.
                    if (Blackboard.CurrTargetPos != Owner.OriginalPosition)
                    {
                        Owner.HeadFor(Owner.OriginalPosition);
                        Blackboard.CurrTargetPos.X = Owner.OriginalPosition.X;
                        Blackboard.CurrTargetPos.Y = Owner.OriginalPosition.Y;
                    }
                    break;
                case ETargetType.Player:
                    if (Blackboard.CurrTargetPos != Context.SteeringRegistry.MainCharacter.StaticObject.Position)
                    {
                        Owner.HeadFor(Context.SteeringRegistry.MainCharacter);
                        Blackboard.CurrTargetPos.X = Context.SteeringRegistry.MainCharacter.StaticObject.Position.X;
                        Blackboard.CurrTargetPos.Y = Context.SteeringRegistry.MainCharacter.StaticObject.Position.Y;
                    }
                    break;
            }
            // Always succeeds right after issuing the order, without waiting for arrival. Other
            // target types do nothing.
            return Status.Success;
        }
    }
}
