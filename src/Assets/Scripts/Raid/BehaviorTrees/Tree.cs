/*
 * Wraps a root Selector or Sequence loaded from XML together with the blackboard its tasks share.
 * After cloning, Initialize must run before the tree updates, because it creates a fresh
 * blackboard and binds every task to the monster and the raid context.
 */
using System.Xml.Serialization;
using Lidgren.Network;
using MelroLor.BehaviorTree;
using PNet;
using UnityEngine;

namespace MelroLor
{
    [XmlType("tree")]
    [GenerateSerializers]
    public class ObjectBehaviorTree
    {
        [XmlElement(typeof(Selector))]
        [XmlElement(typeof(Sequence))]
        public Task RootTask;

        [XmlIgnore]
        public Blackboard Blackboard;

        public ObjectBehaviorTree() {}

        public ObjectBehaviorTree(ObjectBehaviorTree tree)
        {
            // Only the task tree is deep-copied; the clone gets its own blackboard later, from
            // Initialize.
            RootTask = tree.RootTask.Clone();
        }

        public ObjectBehaviorTree Clone()
        {
            return GetType().GetConstructor(new[] { GetType() }).Invoke(new object[] { this }) as ObjectBehaviorTree;
        }

        public void Initialize(RaidMonsterState raidMonsterState, RaidContext context)
        {
            Blackboard = new Blackboard(context);
            RootTask.Initialize(raidMonsterState, context, Blackboard);
        }

        /// <summary>
        /// Runs the root once per tick. The delta time isn't used; timing tasks read TimeManager
        /// instead.
        /// </summary>
        public void InternalUpdate(float internalDeltaTime)
        {
            RootTask.Run();
        }

        public virtual void OnSerializeOngoingData(ref NetOutgoingMessage message)
        {
            RootTask.OnSerializeOngoingData(ref message);
            Blackboard.OnSerializeOngoingData(ref message);
        }

        public virtual void OnDeserializeOngoingData(NetIncomingMessage message)
        {
            // Reads the tasks first and then the blackboard, matching the write order in
            // OnSerializeOngoingData.
            RootTask.OnDeserializeOngoingData(ref message);
            Blackboard.OnDeserializeOngoingData(ref message);
        }
    }
}
