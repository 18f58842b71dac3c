/*
 * Keeps every grid object state under an integer key and answers lookups for special objects: the
 * root, the entrance, the monster factory, the skill factory and the laboratory. Each lookup scans
 * the values on its first read and caches the first match. The hidden Remove and Clear reset those
 * caches so a removed object is not returned later. Ids come from two ranges: network ids count up
 * from 0 and local ids from half of int.MaxValue. A new id is the first free slot above the start
 * of its range.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace MelroLor
{
	[Serializable]
	public class GridObjectRegistry : Dictionary<int, GridObjectState>
	{
		/// <summary>
		/// Null means "not looked up yet" and also "not found", so a missing object causes a full
		/// scan on every read.
		/// </summary>
		private GridObjectState cachedRoot;
		private DungeonObjectState cachedEntrance;
		private DungeonObjectState cachedMonsterFactory;
		private RoomSkillFactoryState cachedSkillFactory;
		private LaboratoryState cachedLaboratory;

		public GridObjectRegistry()
		{
		}

		/// <summary>
		/// This constructor is needed for binary deserialization of the underlying Dictionary; the
		/// caches start null and refill on first access.
		/// </summary>
		public GridObjectRegistry(SerializationInfo info, StreamingContext context) :
		base(info, context)
		{
		}

		public GridObjectState Root
		{
			get
			{
				// If several values have Root kind, dictionary enumeration order decides which one
				// is cached.
				if(cachedRoot == null)
				{
					foreach(KeyValuePair<int, GridObjectState> pair in this)
					{
						if(pair.Value.ObjectKind == EObjectKind.Root)
						{
							cachedRoot = pair.Value;
							break;
						}
					}
				}

				return cachedRoot;
			}
		}

		public DungeonObjectState Entrance
		{
			get
			{
				if(cachedEntrance == null)
				{
					foreach(KeyValuePair<int, GridObjectState> pair in this)
					{
						DungeonObjectState entrance = pair.Value as DungeonObjectState;
						if(entrance != null && entrance.ObjectType == EDungeonObjectType.Entrance)
						{
							cachedEntrance = entrance;
							break;
						}
					}
				}

				return cachedEntrance;
			}
		}

		public DungeonObjectState MonsterFactory
		{
			get
			{
				if(cachedMonsterFactory == null)
				{
					foreach(KeyValuePair<int, GridObjectState> pair in this)
					{
						DungeonObjectState factory = pair.Value as DungeonObjectState;
						// A factory is skipped only when it has a parent transform named
						// "_MockObject"; a factory with no transform at all is accepted.
						if(factory != null && factory.ObjectType == EDungeonObjectType.MonsterFactory && (null == factory.ShapeOfObject.ParentTransform || "_MockObject" != factory.ShapeOfObject.ParentTransform.name))
						{
							cachedMonsterFactory = factory;
							break;
						}
					}
				}

				return cachedMonsterFactory;
			}
		}

		public RoomSkillFactoryState SkillFactory
		{
			get
			{
				if(cachedSkillFactory == null)
				{
					foreach(KeyValuePair<int, GridObjectState> pair in this)
					{
						DungeonObjectState factory = pair.Value as DungeonObjectState;
						if(factory != null && factory.ObjectType == EDungeonObjectType.SkillFactory && (null == factory.ShapeOfObject.ParentTransform || "_MockObject" !=  factory.ShapeOfObject.ParentTransform.name))
						{
							cachedSkillFactory = factory as RoomSkillFactoryState;
							break;
						}
					}
				}

				return cachedSkillFactory;
			}
		}

		public LaboratoryState Laboratory
		{
			get
			{
				if(cachedLaboratory == null)
				{
					foreach(KeyValuePair<int, GridObjectState> pair in this)
					{
						DungeonObjectState laboratory = pair.Value as DungeonObjectState;
						if(laboratory != null && laboratory.ObjectType == EDungeonObjectType.Laboratory)
						{
							if(null == laboratory.ShapeOfObject.ParentTransform || "_MockObject" != laboratory.ShapeOfObject.ParentTransform.name)
							{
								cachedLaboratory = laboratory as LaboratoryState;
								break;
							}
						}
					}
				}

				return cachedLaboratory;
			}
		}

		/// <summary>
		/// this[key] throws for an absent key before anything is removed. These methods hide the
		/// base members instead of overriding them, so calls made through a Dictionary-typed
		/// reference skip the cache reset.
		/// </summary>
		public new void Remove(int key)
		{
			if(this[key] == cachedRoot)
			{
				cachedRoot = null;
			}
			cachedEntrance = cachedMonsterFactory = null; cachedSkillFactory = null; cachedLaboratory = null;

			base.Remove(key);
		}

		public new void Clear()
		{
			cachedRoot = null;
			cachedEntrance = cachedMonsterFactory = null; cachedSkillFactory = null; cachedLaboratory = null;
			base.Clear();
		}

		public int GenerateUniqueLocalId()
		{
			// (int.MaxValue - 1) / 2 is 1073741823, so the first local id handed out is
			// 1073741824.
			return GenerateUniqueId((int.MaxValue - 1) / 2);
		}

		public int GenerateUniqueNetworkId()
		{
			return GenerateUniqueId(0);
		}

		/// <summary>
		/// Collects the keys at or above minId, sorts them and returns one past the last key that
		/// follows without a gap. With keys {0, 1, 2, 5} and minId 0 the walk passes 0, 1 and 2,
		/// then sees 5 - 2 &gt; 1 and returns 3. With no keys it returns minId + 1, so minId itself
		/// is never returned.
		/// </summary>
		private int GenerateUniqueId(int minId)
		{
			int currentId = minId;
			List<int> keysGreaterOrEqualsToCurrentId = new List<int>();

			foreach(KeyValuePair<int, GridObjectState> pair in this)
			{
				if(pair.Key >= currentId)
				{
					keysGreaterOrEqualsToCurrentId.Add(pair.Key);
				}
			}

			keysGreaterOrEqualsToCurrentId.Sort();

			foreach(int key in keysGreaterOrEqualsToCurrentId)
			{
				if(key - currentId > 1)
				{
					return currentId + 1;
				}

				currentId = key;
			}

			return currentId + 1;
		}

		/// <summary>
		/// Adds each Monster-kind value's MonsterSize, converted to int, across the whole registry.
		/// </summary>
		public int GetMonstersSize()
		{
			int count = 0;
			foreach(KeyValuePair<int, GridObjectState> pair in this)
			{
				if(pair.Value.ObjectKind == EObjectKind.Monster)
				{
					count += (int)(pair.Value as BasicMonsterState).MonsterSize;
				}
			}

			return count;
		}

		/// <summary>
		/// Unlike SkillFactory, this counts every RoomSkillFactoryState, including those under a
		/// "_MockObject" transform.
		/// </summary>
		public int GetQueuedSkillsSize()
		{
			int result = 0;
			foreach(KeyValuePair<int, GridObjectState> pair in this)
			{
				if(pair.Value is RoomSkillFactoryState)
				{
					result += (pair.Value as RoomSkillFactoryState).GetQueueSlotCount();
				}
			}

			return result;
		}
	}
}
