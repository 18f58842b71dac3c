/*
 * Base class for rooms. It narrows ObjectInfo to RoomInfo and passes serialization straight
 * through to DungeonObjectState, adding no fields of its own.
 */
using System;
using System.Xml.Serialization;
using Lidgren.Network;
using UnityEngine;

namespace MelroLor
{
    [Serializable]
    [XmlType("Room")]
	public class RoomState : DungeonObjectState
	{
		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public RoomState () : base() {}

		public RoomState (int objectKey, UserContext context) : base (objectKey, context) {}

		public RoomState (int objectKey, UserContext context, RoomState source) : base (objectKey, context, source) {}

		/// <summary>
		/// Returns null when the object's info is not a RoomInfo, because of the as cast.
		/// </summary>
		public RoomInfo ObjectInfo { get { return (base.ObjectInfo as RoomInfo); } }

		public override void OnSerialize(NetOutgoingMessage message)
		{
			base.OnSerialize(message);
		}

		public override void OnDeserialize(NetIncomingMessage message)
		{
			base.OnDeserialize(message);
		}

		public override int AllocSize
		{
			get
			{
				return base.AllocSize;
			}
		}
	}
}
