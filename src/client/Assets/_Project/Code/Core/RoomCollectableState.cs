/*
 * Room that holds produced resource in OutputContainer, capped at the level's OutputCapacity,
 * until the player collects it into the global resource of the same kind. The cap is reapplied
 * after an upgrade finishes and when state is deserialized. Collecting is allowed only when there
 * is output, room in the global resource and no upgrade running.
 */
using System;
using System.Xml.Serialization;
using Lidgren.Network;
using UnityEngine;
using PNet;

namespace MelroLor
{
    [Serializable]
    [XmlType("Collectable")]
	public class RoomCollectableState : RoomState
	{
		/// <summary>
		/// Starts empty with capacity 0, and its real cap is set from level info later. Only
		/// CurValue goes over the network, so the capacity must be rebuilt on the receiving side.
		/// </summary>
		public LimitedValue<int> OutputContainer = new LimitedInt(0);

		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public RoomCollectableState () : base() { }

		public RoomCollectableState (int objectKey, UserContext context) : base (objectKey, context) {}

		public RoomCollectableState (int objectKey, UserContext context, RoomCollectableState source) : base (objectKey, context, source)
		{
		}

		public RoomCollectableLevelInfo ObjectLevelInfo { get { return (base.ObjectLevelInfo as RoomCollectableLevelInfo); } }
		public EResourceType Resource { get { return DungeonObjectState.GetResourceFromDungeonType(ObjectType); } }

        public override void OnSerialize(NetOutgoingMessage message)
        {
            base.OnSerialize(message);

            ASerializable<IntSerializer, int>.Instance.Update(OutputContainer.CurValue).OnSerialize(message);
        }
        public override void OnDeserialize(NetIncomingMessage message)
        {
            base.OnDeserialize(message);

            ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
            // The capacity comes from ObjectLevelInfo, so base deserialization must already have
            // restored the object's type and level before this line.
            OutputContainer.Set(ASerializable<IntSerializer, int>.Instance.Value, ObjectLevelInfo.OutputCapacity);
        }
        public override int AllocSize
        {
            get
            {
                return base.AllocSize +
                       ASerializable<IntSerializer, int>.Instance.AllocSize;
            }
        }

		public override void FinishUpgrade()
		{
			if (IsUpgradeFinished())
			{
				base.FinishUpgrade();
				// Grows the container to the new level's capacity only after the base has applied
				// the level change.
				OutputContainer.SetCapacity(ObjectLevelInfo.OutputCapacity);
			}
		}

        public override void FinishNowUpgrade() {
            base.FinishNowUpgrade();

            OutputContainer.SetCapacity(ObjectLevelInfo.OutputCapacity);
        }

        public virtual void Collect()
        {
			// Passed by ref so TransferFrom can update the container field itself as it moves
			// stored output into the global resource chosen by Resource.
			Context.Resources[Resource].TransferFrom(ref OutputContainer);
        }

		/// <summary>
		/// Requires stored output above zero, spare capacity in the global resource and no upgrade
		/// in progress.
		/// </summary>
		public bool CanCollect()
		{
			bool hasContainerSpace = 0 < OutputContainer.CurValue;
			bool hasResourceSpace = 0 < Context.Resources[Resource].AvailableCapacity;
			return hasContainerSpace && hasResourceSpace && !IsUpgrading();
		}

	}
}
