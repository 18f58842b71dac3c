/*
 * Describes rooms in the object config. RoomInfo adds production boost settings and an
 * availability table giving how many instances of a room are allowed from a given level on.
 * LootableInfo and BreweryInfo add one setting each, and the level record classes add generator,
 * collectable and storage stats. The availability lookups sort the table once per instance before
 * scanning it in level order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
	[GenerateSerializers]
	public class LootableInfo : RoomInfo
	{
		[XmlAttribute]
		public int LootPercent = 25;
	}

	[GenerateSerializers]
	public class BreweryInfo : RoomInfo
	{
		[XmlAttribute]
		public uint LowPotionsMessagePercent;
	}


	[GenerateSerializers]
	public class RoomInfo : ObjectInfo
	{
		[XmlElement("instances", typeof(AvailabilityList))]
		public AvailabilityList AvailabilityList;

		[XmlAttribute]
		public uint ProductionBoostDuration;

		[XmlAttribute]
		public float ProductionBoostRatio;

		/// <summary>
		/// Set after the first sort, so entries added to the list later are not re-sorted.
		/// </summary>
		private bool listSorted = false;

		private void SortAvailabilityList()
		{
			if (!listSorted)
			{
				AvailabilityList.List.Sort(
					(AvailabilityInfo x, AvailabilityInfo y) =>
					{
						if (x.AtLevel < y.AtLevel) return -1;
						if (x.AtLevel > y.AtLevel) return 1;
						// The same entry compares equal; two distinct entries with the same
						// AtLevel are logged as duplicates and left in either order.
						if (x == y) return 0;
						Debug.LogError(string.Format("Duplicate level availability info for level {0}", x.AtLevel));
						return 0;
					});
				listSorted = true;
			}
		}

		/// <summary>
		/// Returns -1 without an instances element. Otherwise it returns the Count of the last
		/// entry whose AtLevel is at most level, or 0 below the first entry. E.g. entries (1→1),
		/// (5→2), (9→3) at level 6 give 2.
		/// </summary>
		public int GetCurrentLimits(int level)
		{
			if (AvailabilityList == null)
			{
				return -1;
			}
			SortAvailabilityList();
			var limit = 0;
			foreach (var availabilityInfo in AvailabilityList.List)
			{
				if (availabilityInfo.AtLevel > level) break;
				limit = availabilityInfo.Count;
			}
			return limit;
		}

		/// <summary>
		/// Returns the first AtLevel above level, 0 when none remains, or -1 without a table; with
		/// the entries above, level 6 gives 9.
		/// </summary>
		public override int GetNextLimitsLevel(int level)
		{
			if (AvailabilityList == null)
			{
				return -1;
			}
			SortAvailabilityList();
			var nextLevel = 0; // Not found
			foreach (var availabilityInfo in AvailabilityList.List)
			{
				if (availabilityInfo.AtLevel > level)
				{
					nextLevel = availabilityInfo.AtLevel;
					break;
				}
			}
			return nextLevel;
		}

		/// <summary>
		/// Scans the level records' RequiredObjectLevel like the base GetNextLimitsLevel, which
		/// this class overrides to read the availability table instead.
		/// </summary>
		public int GetNextLimitsLevelToUpgrade(int level)
		{
			var nextLevel = 0; // Not found

			foreach (var o in LevelInfoList.List)
			{
				if (o.RequiredObjectLevel > level)
				{
					nextLevel = o.RequiredObjectLevel;
					break;
				}
			}

			return nextLevel;
		}
	}

	[Serializable]
	[XmlType("GeneratorLevel")]
	public class RoomGeneratorLevelInfo : RoomCollectableLevelInfo
	{
		[XmlAttribute] public uint ItemsPerHour = 0;
		/// <summary>
		/// ProductionBoostPrice is kept per level, beside the room-wide ProductionBoostDuration and
		/// ProductionBoostRatio.
		/// </summary>
		[XmlAttribute] public int ProductionBoostPrice = 0;
		[XmlAttribute] public int ProductionCost = 0;
		[XmlAttribute] public EResourceType ProductionCostResource;
	}

	[Serializable]
	[XmlType("CollectableLevel")]
	public class RoomCollectableLevelInfo : ObjectBaseLevelInfo
	{
		[XmlAttribute] public int OutputCapacity = 0;
	}

	[Serializable]
	[XmlType("StorageLevel")]
	public class RoomStorageLevelInfo : ObjectBaseLevelInfo
	{
		[XmlAttribute] public int Capacity = 0;

	}

	[XmlType("instances")]
	public class AvailabilityList
	{
		[XmlElement("Available", typeof(AvailabilityInfo))]
		public List<AvailabilityInfo> List = new List<AvailabilityInfo>();
	}

	[XmlType("Available")]
	public class AvailabilityInfo
	{
		[XmlAttribute] public int AtLevel = 0;
		[XmlAttribute] public int Count = 0;
	}
}
