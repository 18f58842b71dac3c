/*
 * Base for tasks that own an ordered list of child tasks loaded from XML. On clone it deep-copies
 * the children, and on Initialize it passes the owner, context and blackboard down to them. It
 * serializes its resume index followed by each child's ongoing data, depth-first.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;

namespace MelroLor.BehaviorTree
{
    [GenerateSerializers]
    public abstract class CompositeTask : Task
    {
        /// <summary>
        /// Index of the child to resume at on the next Run. It is kept out of XML because it is
        /// runtime state.
        /// </summary>
        [XmlIgnore]
        protected byte RunningTaskNumber;

        /// <summary>
        /// Only these task types can appear as children in the XML. A new task type must be listed
        /// here to be loadable, and its element name comes from its XmlType.
        /// </summary>
        [XmlElement(typeof(IsCharacterInRoom))]
        [XmlElement(typeof(Selector))]
        [XmlElement(typeof(Sequence))]
        [XmlElement(typeof(UseSkillTask))]
        [XmlElement(typeof(SelectTargetTask))]
        [XmlElement(typeof(GoToTask))]
        [XmlElement(typeof(TimeoutTask))]
        [XmlElement(typeof(IsCharacterInAggroRadius))]
        [XmlElement(typeof(CallForBackup))]
        public List<Task> children = new List<Task>();

        public CompositeTask() {}

        public CompositeTask(CompositeTask compositeTask)
            : base(compositeTask)
        {
            children = new List<Task>();
            foreach (var task in compositeTask.children)
                children.Add(task.Clone());
            RunningTaskNumber = compositeTask.RunningTaskNumber;
        }

        public override void Initialize(RaidMonsterState ownerState, RaidContext context, Blackboard blackboard)
        {
            base.Initialize(ownerState, context, blackboard);
            foreach (var task in children)
                task.Initialize(ownerState, context, blackboard);
        }

        public override void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            base.OnSerializeOngoingData(ref message);
            ASerializable<ByteSerializer, byte>.Instance.Update(RunningTaskNumber).OnSerialize(message);
            foreach (var task in children)
                task.OnSerializeOngoingData(ref message);
        }

        public override void OnDeserializeOngoingData(ref NetIncomingMessage message)
        {
            base.OnDeserializeOngoingData(ref message);
            ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
            RunningTaskNumber = ASerializable<ByteSerializer, byte>.Instance.Value;
            // Children are read in list order, so both sides must hold trees of the same shape for
            // the stream to line up.
            foreach (var task in children)
                task.OnDeserializeOngoingData(ref message);
        }

        public override int AllocSize
        {
            get
            {
                return
                    base.AllocSize +
                    ASerializable<ByteSerializer, byte>.Instance.AllocSize;
            }
        }
    }
}
