/*
 * Storage room whose level sets the capacity of the global resource that matches its object type.
 * After an upgrade finishes by either path, it asks Context.Resources to recompute that capacity.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
    /// <summary>
    /// Represents room that implement Resource storage
    /// </summary>
    [Serializable]
    [XmlType("Storage")]
    public class RoomStorageState : RoomState {
        
        /// <summary>
        /// default constructor for xml do not remove
        /// </summary>
        public RoomStorageState() : base() {}

        public RoomStorageState(int objectKey, UserContext context) : base(objectKey, context) { }

        public RoomStorageState(int objectKey, UserContext context, RoomStorageState source) : base(objectKey, context, source) { }

        /// <summary>
        /// Derived from the object type, so it is the same resource GetResourceFromDungeonType
        /// gives for collectable rooms.
        /// </summary>
        public EResourceType Resource { get { return DungeonObjectState.GetResourceFromDungeonType(ObjectType); } }

        public new LootableInfo ObjectInfo { get { return (base.ObjectInfo as LootableInfo); } }

        public RoomStorageLevelInfo ObjectLevelInfo { get { return base.ObjectLevelInfo as RoomStorageLevelInfo; } }

        public override void FinishNowUpgrade() {
            base.FinishNowUpgrade();
            // Runs after the base call so the recomputed capacity reads the upgraded level's info.
            Context.Resources.UpdateCapacity(Resource);
        }

        public override void FinishUpgrade() {
            if (IsUpgradeFinished()) {
                base.FinishUpgrade();
                Context.Resources.UpdateCapacity(Resource);
            }
        }
    }
}
