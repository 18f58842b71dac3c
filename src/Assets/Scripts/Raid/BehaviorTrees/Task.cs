/*
 * Abstract base of every behavior tree node. Tasks are built from XML and copied with Clone, then
 * bound to a monster, a raid context and a shared blackboard through Initialize before Run is
 * called.
 */
using System.Xml.Serialization;
using Lidgren.Network;
using PNet;

namespace MelroLor.BehaviorTree
{
    [GenerateSerializers]
    public abstract class Task
    {
        [XmlIgnore]
        public RaidMonsterState Owner;
        [XmlIgnore]
        public RaidContext Context;
        [XmlIgnore]
        public Blackboard Blackboard;

        public Task() {}

        /// <summary>
        /// Copies nothing, so Owner, Context and Blackboard on a clone stay empty until Initialize
        /// runs.
        /// </summary>
        public Task(Task task) {} 

        public virtual void Initialize(RaidMonsterState ownerState, RaidContext context, Blackboard blackboard)
        {
            Owner = ownerState;
            Context = context;
            Blackboard = blackboard;
        }

        public virtual Task Clone()
        {
            // Uses reflection to find a public constructor that takes the task's own type, so
            // every concrete task must declare such a copy constructor.
            return GetType().GetConstructor(new[] { GetType() }).Invoke(new object[] { this }) as Task;
        }

        public abstract Status Run();

        public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
        }

        public virtual void OnDeserializeOngoingData(ref NetIncomingMessage message)
        {
        }

        public virtual int AllocSize
        {
            get { return 0; }
        }
    }
}
