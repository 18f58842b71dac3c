/*
 * A factory that keeps its production queue full by itself. After collecting or finishing an
 * upgrade, it queues as many items as the output container has room for, paid through
 * AddProduction.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
    [Serializable]
    [XmlType("Generator")]
    public class RoomGeneratorState : RoomFactoryState
    {

        /// <summary>
        /// default constructor for xml do not remove
        /// </summary>
        public RoomGeneratorState() : base() {}

        public RoomGeneratorState(int objectKey, UserContext context) : base (objectKey, context) {}

        public RoomGeneratorState(int objectKey, UserContext context, RoomGeneratorState source) : base (objectKey, context, source) {}

        /// <summary>
        /// Hides the base properties with narrower types. The as cast yields null when the config
        /// object is of another type.
        /// </summary>
        public new LootableInfo ObjectInfo { get { return (base.ObjectInfo as LootableInfo); } }
		public new RoomGeneratorLevelInfo ObjectLevelInfo { get { return base.ObjectLevelInfo; } }

        /// <summary>
        /// Requests free container space minus items already queued, floored at 0. Example: 10 free
        /// and 3 queued requests 7, and AddProduction then applies its own cap and cost check.
        /// </summary>
        private void FillQueue() {
            AddProduction((uint)Math.Max(0, OutputContainer.AvailableCapacity - ((ProductionProcess != null) ? ProductionProcess.ItemsCount : 0)));
		}

        private void StartGeneration()
        {
            // Refuses to run and logs an error when ObjectKey is -1.
            if (ObjectKey == -1)
            {
				Context.LogError("Can not start generation on unitialized state");
                return;
            }
            MoveProductToOutput();
            FillQueue();
        }

        public override void FinishNowUpgrade() {
            base.FinishNowUpgrade();
            FillQueue();
        }

        public override void FinishUpgrade() {
            if (IsUpgradeFinished()) {
                base.FinishUpgrade();
                FillQueue();
            }
        }
        public override void Collect()
        {
            // The base moves and transfers output first, so the refill uses the space that
            // collecting freed.
            base.Collect();
            FillQueue();
        }
    }
}
