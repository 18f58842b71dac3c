using System.Xml.Serialization;

namespace MelroLor.BehaviorTree
{
    [XmlType("any")]
    public class Selector : CompositeTask
    {
        public Selector(Selector selector)
            : base(selector)
        {
        }

        public Selector() : base() {}

        /// <summary>
        /// Succeeds at the first child that succeeds and fails only if all children fail. An empty
        /// list gives Failure.
        /// </summary>
        public override Status Run()
        {
            Status result = Status.Failure;
            //If the tree is in Running (e.g. In the previous step a task had Run) state we should continue from that point
            for (byte i = RunningTaskNumber; i < children.Count; i++)
            {
                result = children[i].Run();
                if (result == Status.Success)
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
