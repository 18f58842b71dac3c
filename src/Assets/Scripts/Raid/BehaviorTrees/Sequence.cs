using System.Xml.Serialization;

namespace MelroLor.BehaviorTree
{
    [XmlType("all")]
    public class Sequence : CompositeTask
    {
        public Sequence(Sequence sequence)
            : base(sequence)
        {
        }

        public Sequence() : base() {}

        /// <summary>
        /// Succeeds only if every child succeeds and stops at the first failure. An empty list
        /// gives Success.
        /// </summary>
        public override Status Run()
        {
            Status result = Status.Success;
            //If the tree is in Running (e.g. In the previous step a task had Run) state we should continue from that point
            for (byte i = RunningTaskNumber; i < children.Count; i++)
            {
                result = children[i].Run();
                if (result == Status.Failure)
                    break;
                if (result == Status.Running)
                {
                    RunningTaskNumber = i;
                    break;
                }
            }
            // Reset the index so the next evaluation starts again from the first child.
            if (result != Status.Running)
                RunningTaskNumber = 0;
            return result;
        }
    }
}
