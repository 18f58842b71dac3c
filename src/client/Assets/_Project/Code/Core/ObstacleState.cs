/*
 * An obstacle that removes itself from the dungeon once its upgrade completes, through either the
 * timed path or the finish-now path.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
    [Serializable]
    [XmlType("Obstacle")]
	public class ObstacleState : DungeonObjectState
	{
		/// <summary>
		/// default constructor for xml do not remove
		/// </summary>
		public ObstacleState () : base() {}

		public ObstacleState (int objectKey, UserContext context) : base (objectKey, context) {}

		public ObstacleState (int objectKey, UserContext context, ObstacleState source) : base (objectKey, context, source)
		{
		}
		
		public override void FinishUpgrade()
		{
			if (IsUpgradeFinished())
			{
				base.FinishUpgrade();
				Remove();
			}
		}

        public override void FinishNowUpgrade() {

            // Removal depends on UpgradeProcess being null after the base call, so an upgrade the
            // base did not complete leaves the obstacle in place.
            base.FinishNowUpgrade();

            if (UpgradeProcess != null) return;
            Remove();
        }
	}
}
