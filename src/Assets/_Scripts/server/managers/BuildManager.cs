/*
 * Answers build-placement questions by scanning every object in the user's grid registry for
 * dungeon objects that are currently upgrading. GetBlockingObjects picks a blocker rule from the
 * kind or type of the object being built. IsMonsterBuilding looks for a level-0 monster that is
 * upgrading. Listeners can subscribe to a room-build-start event that callers raise.
 */
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

namespace MelroLor
{
	public class BuildManager
	{
		private GridObjectRegistry registry;
		private Dictionary<EObjectKind, int> limits;

		public BuildManager (UserContext context)
		{
			// Only kinds present as keys here get a blocker list at all.
			limits = new Dictionary<EObjectKind, int>();
			limits.Add(EObjectKind.Monster, 1); 
			limits.Add(EObjectKind.Corridor, 1); 
			
			registry = context.Registry;
		}
		
		public delegate void OnRoomBuildStartDelegate(DungeonObjectState roomState);
		public event OnRoomBuildStartDelegate OnRoomBuildStart;
		
		/// <summary>
		/// Returns null for any kind missing from limits, and a list, possibly empty, otherwise. A
		/// Corridor that is not a monster factory matches no branch, so it gets an empty list.
		/// </summary>
		public IEnumerable<DungeonObjectState> GetBlockingObjects(DungeonObjectState dungeonObjectState)
		{
			if (limits.ContainsKey(dungeonObjectState.ObjectKind))
			{
				var result = new List<DungeonObjectState>();
			
				// Kind is tested before type, so a Monster-kind object always uses the monster
				// rule.
				if (dungeonObjectState.ObjectKind == EObjectKind.Monster)
				{
					foreach (KeyValuePair<int, GridObjectState> entry in registry)
			        {
			           if ( registry[entry.Key] is DungeonObjectState
				           		&& IsMonstersBlocker( registry[entry.Key] as DungeonObjectState ))
						{
							result.Add(registry[entry.Key] as DungeonObjectState);
						}
			        }
				}
				else if (dungeonObjectState.ObjectType == EDungeonObjectType.MonsterFactory)
				{
					foreach (KeyValuePair<int, GridObjectState> entry in registry)
			        {
			           if ( registry[entry.Key] is DungeonObjectState
				           		&& IsMonsterFactoryBlocker( registry[entry.Key] as DungeonObjectState ))
						{
							result.Add(registry[entry.Key] as DungeonObjectState);
						}
			        }
				}
				else if (dungeonObjectState.ObjectKind == EObjectKind.Room)
				{
					foreach (KeyValuePair<int, GridObjectState> entry in registry)
			        {
			           if ( registry[entry.Key] is DungeonObjectState
				           		&& IsRoomsBlocker( registry[entry.Key] as DungeonObjectState ))
						{
							result.Add(registry[entry.Key] as DungeonObjectState);
						}
			        }
				}
			
				return result;
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Blocks when a room, or a level-0 monster, is upgrading; monsters of higher level do not
		/// block.
		/// </summary>
		private bool IsMonsterFactoryBlocker(DungeonObjectState possibleBlocker)
		{
			return 
				(
					possibleBlocker.ObjectKind == EObjectKind.Room
						|| ( possibleBlocker.ObjectKind == EObjectKind.Monster
							&& possibleBlocker.ObjectLevel == 0)
				)	
					&& possibleBlocker.IsUpgrading();
		}
		
		
		/// <summary>
		/// Blocks when any monster, or any monster factory, is upgrading.
		/// </summary>
		private bool IsMonstersBlocker(DungeonObjectState possibleBlocker)
		{
			return 
				(
					possibleBlocker.ObjectKind == EObjectKind.Monster
						|| possibleBlocker.ObjectType == EDungeonObjectType.MonsterFactory
				)	
					&& possibleBlocker.IsUpgrading();
		}
		
		
		private bool IsRoomsBlocker(DungeonObjectState possibleBlocker)
		{
			return possibleBlocker.ObjectKind == EObjectKind.Room && possibleBlocker.IsUpgrading();
		}
		
		/// <summary>
		/// Stops at the first match. Only BasicMonsterState entries at level 0 that are upgrading
		/// count.
		/// </summary>
		public bool IsMonsterBuilding()
		{
			foreach (KeyValuePair<int, GridObjectState> entry in registry)
			{
				var state = registry[entry.Key];
				var monstState = state as BasicMonsterState;
				if (monstState != null && monstState.ObjectLevel == 0 && monstState.IsUpgrading())
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Does nothing when there are no subscribers.
		/// </summary>
		public void RaiseOnRoomBuildStart(DungeonObjectState state)
		{
			if (OnRoomBuildStart != null)
			{
				OnRoomBuildStart(state);
			}
		}
	}
}
