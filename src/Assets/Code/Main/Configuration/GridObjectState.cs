/*
 * Models objects placed on a square grid of 2.5-unit cells, such as rooms, corridors and doors,
 * each with an integer rectangle `Shape` that can hold nested category zones. Every object
 * registers itself in its `UserContext` registry under its key. Objects form a parent/child tree
 * through `NestObject`, which is used for movement and placement checks, and a separate two-way
 * link graph through `ConnectObject`, which is used for the reachability search. Placement tests
 * combine rectangle containment or overlap with category flag masks, and recurse through zones and
 * child objects. Network serialization writes and reads key, kind, parent key and position in one
 * fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using PNet;
using Lidgren.Network;
using SlimMath2d;
using UnityEngine;

namespace MelroLor
{
	[Serializable, XmlType("GridObject")]
	public class GridObjectState : INetSerializable
	{
		public const float CELL_WIDTH = 2.5f;
		public const float CELL_WIDTH_H = 1.25f;

		/// <summary>
		/// Generic coordinate pair with value equality on both components. `!=` is defined through
		/// `==`, and `==` treats two nulls as equal and a single null as unequal.
		/// </summary>
		[Serializable]
		[GenerateSerializers(typeof(int))]
		public class ValuePair<T>
		{
			public T x;
			public T y;

			public ValuePair(T inX, T inY)
			{
				x = inX;
				y = inY;
			}

			public ValuePair(ValuePair<T> pair)
			{
				x = pair.x;
				y = pair.y;
			}

			public ValuePair()
			{
			}
			public override string ToString()
			{
				return string.Format("({0}, {1})",x, y);
			}

			public override bool Equals (object obj)
			{
				return this == obj as ValuePair<T>;
			}

			public override int GetHashCode()
			{
				return x.GetHashCode() ^ y.GetHashCode();
			}

			public static bool operator != (ValuePair<T> a, ValuePair<T> b)
			{
				return !(a == b);
			}

			public static bool operator == (ValuePair<T> a, ValuePair<T> b)
			{
				if (ReferenceEquals(a, b))
				{
					return true;
				}

				if (((object)a == null) || ((object)b == null))
				{
					return false;
				}

				return a.x.Equals(b.x) && a.y.Equals(b.y);
			}
		}

		/// <summary>
		/// Half-open integer rectangle in cell units: it covers cells `min` through `max - 1` on
		/// each axis. `Zones` are sub-rectangles whose `CategoryMask` values add to this shape's
		/// own mask in category checks.
		/// </summary>
		[Serializable]
		[GenerateArraySerializers]
		[XmlType("shape")]
		public class Shape
		{
			[NonSerialized, XmlIgnore]
			public Transform ParentTransform;

			[NonSerialized, XmlIgnore]
			public GridObjectState ObjectState;

			[XmlAttribute("category")]
			public EShape CategoryMask;

			/// <summary>
			/// Position setters rewrite `min` and then restore the size, so width and height are
			/// always kept as `max - min`.
			/// </summary>
			private ValuePair<int> min = new ValuePair<int>(0, 0);
			private ValuePair<int> max = new ValuePair<int>(1, 1);

			[NonSerialized, XmlElement("shape")]
			public Shape[] Zones = new Shape[0];

			public Shape()
			{
			}

			/// <summary>
			/// `X` and `Y` must be set before `Width` and `Height`, because the size setters place
			/// `max` relative to the current `min`. For example, (2, 3, 4, 5) gives min (2, 3) and
			/// max (6, 8).
			/// </summary>
			public Shape(int x, int y, uint w, uint h)
			{
				X = x;
				Y = y;
				Width = w;
				Height = h;
			}

			public Shape(int x, int y, uint w, uint h, EShape category) : this(x, y, w, h)
			{
				CategoryMask = category;
			}

			public Shape(Shape source)
			{
				InitWithShape(source);
				ParentTransform = source.ParentTransform;
				ObjectState = source.ObjectState;
			}

			/// <summary>
			/// Deep copies the bounds, the mask and the zone tree. A null `Zones` on the source
			/// yields an empty array. Transform and owner links are not copied here.
			/// </summary>
			public void InitWithShape(Shape source)
			{
				min.x = source.min.x;
				min.y = source.min.y;
				max.x = source.max.x;
				max.y = source.max.y;
				CategoryMask = source.CategoryMask;

				int zonesCount = 0;
				if(source.Zones != null)
				{
					zonesCount = source.Zones.Length;
				}

				Zones = new Shape[zonesCount];

				for(int i = 0; i < zonesCount; ++i)
				{
					Zones[i] = new Shape();
					Zones[i].InitWithShape(source.Zones[i]);
				}
			}

			/// <summary>
			/// Reading assumes `max &gt;= min`. Writing moves only `max`.
			/// </summary>
			[XmlAttribute("width")]
			public uint Width
			{
				get
				{
					return (uint) (max.x - min.x);
				}
				set
				{
					max.x = (min.x + (int) value);
				}
			}

			[XmlAttribute("height")]
			public uint Height
			{
				get
				{
					return (uint) (max.y - min.y);
				}
				set
				{
					max.y = (min.y + (int) value);
				}
			}

			[XmlAttribute("x")]
			public int X
			{
				get
				{
					return min.x;
				}
				// Shifts every zone by the same offset before moving this shape, so zones keep
				// their place relative to it.
				set
				{
					int xOffset = value - min.x;
					foreach(Shape shape in Zones)
					{
						shape.X += xOffset;
					}
					SetMinValue(value, min.y);
				}
			}

			[XmlAttribute("y")]
			public int Y
			{
				get
				{
					return min.y;
				}
				set
				{
					int yOffset = value - min.y;
					foreach(Shape shape in Zones)
					{
						shape.Y += yOffset;
					}
					SetMinValue(min.x, value);
				}
			}

			/// <summary>
			/// Same effect as setting `X` and then `Y`, but zones are moved in one recursive call
			/// per zone.
			/// </summary>
			public void MoveToPoint(int x, int y)
			{
				int xOffset = x - min.x;
				int yOffset = y - min.y;

				for(int i = 0, count = Zones.Length; i < count; ++i)
				{
					Shape shape = Zones[i];
					shape.MoveToPoint(shape.X + xOffset, shape.Y + yOffset);
				}

				SetMinValue(x, y);
			}

			public float CenterX { get { return (min.x + max.x) * 0.5f; } }
			public float CenterY { get { return (min.y + max.y) * 0.5f; } }
			/// <summary>
			/// Converts the rectangle's cell-space centre to world units. A shape from (0,0) to
			/// (2,2) gives (2.5, 2.5).
			/// </summary>
			public SlimMath2d.Vector2 Center { get { return new SlimMath2d.Vector2(CenterX, CenterY) * GridObjectState.CELL_WIDTH; } }
			public UnityEngine.Vector3 UnityCenter { get { return new UnityEngine.Vector3(CenterX, 0.0f, CenterY) * GridObjectState.CELL_WIDTH; } }

			public int MaxX { get { return max.x; } }
			public int MinX { get { return min.x; } }
			public int MaxY { get { return max.y; } }
			public int MinY { get { return min.y; } }

			public ValuePair<int> Min { get { return new ValuePair<int>(min); } }
			public ValuePair<int> Max { get { return new ValuePair<int>(max); } }

			/// <summary>
			/// Keeps the size while moving `min`: it reads `Width` and `Height` first, then
			/// reapplies them so that `max` follows.
			/// </summary>
			private void SetMinValue(int x, int y)
			{
				uint w = Width;
				uint h = Height;
				min.x = x;
				min.y = y;
				Width = w;
				Height = h;
			}

			/// <summary>
			/// Yields each covered cell, column by column. A shape at (0,0) with width 2 and height
			/// 1 yields (0,0) and then (1,0). An empty shape yields nothing.
			/// </summary>
			public IEnumerator<ValuePair<int>> GetEnumerator()
			{
				for(int i = MinX; i < MaxX; ++i)
				{
					for(int j = MinY; j < MaxY; ++j)
					{
						yield return new ValuePair<int>(i, j);
					}
				}
			}

			/// <summary>
			/// Places the attached transform at the shape's world-space centre on the XZ plane, and
			/// does nothing when there is no transform.
			/// </summary>
			public void UpdateTransformPosition()
			{
				if(null != ParentTransform)
				{
					TransformUtils.SetPosition(ParentTransform,
					                           new UnityEngine.Vector3(CenterX, 0.0f, CenterY) * GridObjectState.CELL_WIDTH,
					                           9.9999994E-11f);
				}
			}
			/// <summary>
			/// Returns the world position of the middle of a cell. For example, cell (1, 2) maps to
			/// (2.5, 0, 5) plus (1.25, 0, 1.25), which is (3.75, 0, 6.25).
			/// </summary>
			public UnityEngine.Vector3 GetCellCenter(ValuePair<int> cellCoordinate)
			{
				return new UnityEngine.Vector3(cellCoordinate.x, 0.0f, cellCoordinate.y) * GridObjectState.CELL_WIDTH + new UnityEngine.Vector3(0.5f, 0.0f, 0.5f) * GridObjectState.CELL_WIDTH;
			}

			public static ValuePair<int> GetCellCoordinate(UnityEngine.Vector3 worldPosition)
			{
				ValuePair<int> cellCoordinates = new ValuePair<int>();
				GetCellCoordinate(worldPosition, cellCoordinates);

				return cellCoordinates;
			}

			/// <summary>
			/// Maps world X/Z to a cell index. Truncation rounds toward zero, so non-positive
			/// values get an extra -1. For example, x = 3.0 gives 1.2, truncated to 1. x = -1.0
			/// gives -0.4, truncated to 0 and then made -1. Exactly 0 maps to -1. The result is
			/// written into the caller's `cell`.
			/// </summary>
			public static void GetCellCoordinate(UnityEngine.Vector3 worldPosition, ValuePair<int> cell)
			{
				cell.x = (int)System.Math.Truncate(worldPosition.x / GridObjectState.CELL_WIDTH);
				cell.x += (worldPosition.x > 0) ? ( 0) : ( -1);

				cell.y = (int)System.Math.Truncate(worldPosition.z / GridObjectState.CELL_WIDTH);
				cell.y += (worldPosition.z > 0) ? ( 0) : ( -1);
			}

			public static ValuePair<int> GetCellCoordinate(SlimMath2d.Vector2 worldPosition)
			{
				return GetCellCoordinate(new UnityEngine.Vector3(worldPosition.X, 0.0f, worldPosition.Y));
			}

			public static void GetCellCoordinate(SlimMath2d.Vector2 worldPosition, ValuePair<int> cell)
			{
				GetCellCoordinate(new UnityEngine.Vector3(worldPosition.X, 0.0f, worldPosition.Y), cell);
			}

			/// <summary>
			/// The cell counts as the unit square [p, p+1), so it must lie wholly inside the
			/// half-open bounds.
			/// </summary>
			public bool ContainsCell(ValuePair<int> pointToCheck)
			{
				return(min.x <= pointToCheck.x && max.x >= (pointToCheck.x + 1) && min.y <= pointToCheck.y && max.y >= (pointToCheck.y + 1));
			}
			/// <summary>
			/// Pure geometric containment: the edges may coincide. Categories are ignored.
			/// </summary>
			public bool CanFit(Shape shapeToCheck)
			{
				return(min.x <= shapeToCheck.min.x && max.x >= shapeToCheck.max.x && min.y <= shapeToCheck.min.y && max.y >= shapeToCheck.max.y);
			}

			/// <summary>
			/// Needs full containment in this shape, and then a category match on this shape or on
			/// any zone that itself contains the checked shape. The zone loop stops at the first
			/// match.
			/// </summary>
			public bool CanFit(Shape shapeToCheck, EShape category)
			{
				if(CanFit(shapeToCheck))
				{
					bool result = (CategoryMask & category) != 0;

					for(int i = 0, count = Zones.Length; i < count && !result; ++i)
					{
						result |= Zones[i].CanFit(shapeToCheck, category);
					}

					return result;
				}

				return false;
			}

			/// <summary>
			/// Strict overlap of half-open ranges, so rectangles that only share an edge do not
			/// intersect. For example, x ranges [0,2) and [2,4) give min 2 &gt; max 2, which is
			/// false.
			/// </summary>
			public bool Intersect(Shape shapeToCheck)
			{
				return Mathf.Min(max.x, shapeToCheck.max.x) > Mathf.Max(min.x, shapeToCheck.min.x) &&
					Mathf.Min(max.y, shapeToCheck.max.y) > Mathf.Max(min.y, shapeToCheck.min.y);
			}

			/// <summary>
			/// Zones are checked only when the outer rectangle overlaps, and a zone matches only
			/// where it overlaps the checked shape.
			/// </summary>
			public bool Intersect(Shape shapeToCheck, EShape category)
			{
				if(Intersect(shapeToCheck))
				{
					if((CategoryMask & category) != 0)
					{
						return true;
					}

					foreach(var shape in Zones)
					{
						if(shape.Intersect(shapeToCheck, category))
						{
							return true;
						}
					}
				}

				return false;
			}

			public override string ToString()
			{
				return string.Format("Min point: {0} {1} Max point: {2} {3}", min.x, min.y, max.x, max.y);
			}
		}

		/// <summary>
		/// Bit flags used as category masks. They start at bit 1, and `All` sets every bit, so any
		/// non-empty mask matches it.
		/// </summary>
		[Flags]
		public enum EShape
		{
			None = 0,
			Room = 1 << 1,
			Door = 1 << 2,
			Obstacle = 1 << 3,
			Monster = 1 << 4,
			Trap = 1 << 5,
			Corridor = 1 << 6,
			RoomMonsterCell = 1 << 7,
			RoomInnerSpace = 1 << 8,
			LootableRoomShape = 1 << 9,
			LootableRoomEntrance = 1 << 10,
			All = ~0
		}

		/// <summary>
		/// Key used for "no parent" on the wire and for temporary registration.
		/// </summary>
		public const int NOT_INITIALIZED = -1;
		
		[XmlAttribute("prefab")]
		public string PrefabId;

		[XmlAttribute("kind")]
		public EObjectKind ObjectKind = EObjectKind.Root;

		[NonSerialized, XmlIgnore]
		public List<GridObjectState> ConnectedObjects = new List<GridObjectState>();

		[NonSerialized, XmlIgnore]
		private GridObjectState parent;

		[NonSerialized, XmlIgnore]
		public List<GridObjectState> ChildObjects = new List<GridObjectState>();

		[NonSerialized, XmlIgnore]
		private Shape shapeOfObject = new Shape();

		private UserContext context;

		[XmlIgnore]
		private int objectKey = NOT_INITIALIZED;

		/// <summary>
		/// Leaves the context and the shape's owner unset. `OnDeserialize` and the key setter use
		/// `Context`, so the object needs a context before they run.
		/// </summary>
		public GridObjectState()
		{
		}

		public GridObjectState(int objectKey, UserContext context)
		{
			shapeOfObject.ObjectState = this;
			this.context = context;
			ObjectKey = objectKey;
		}

		public GridObjectState(int objectKey, UserContext context, GridObjectState source)
			: this(objectKey, context)
		{
			ObjectKind = source.ObjectKind;
			PrefabId = source.PrefabId;
		}

		public GridObjectState Parent
		{
			get
			{
				return parent;
			}
		}

		public Shape ShapeOfObject
		{
			get
			{
				return shapeOfObject;
			}
			set
			{
				shapeOfObject  = value;
			}
		}

		public UserContext Context { get { return context; } }

		/// <summary>
		/// Setting the key registers this object under the new key. If the object is already in the
		/// registry under another key, that entry is removed first. A negative key is logged but
		/// still registered.
		/// </summary>
		[XmlIgnore]
		public int ObjectKey
		{
			get
			{
				return objectKey;
			}

			private set
			{
				if(value == objectKey)
				{
					return;
				}

				if(value < 0)
				{
					Context.LogError("Don't make object key less then zero. That's a reserved range. The key: " + value);
				}

				if(Context.Registry.ContainsValue(this))
				{
					Context.LogError("You are trying to create same object twice! " + ObjectKey);
					Context.Registry.Remove(ObjectKey);
				}

				Context.Registry.Add(value, this);
				objectKey = value;
			}
		}

		/// <summary>
		/// Re-registers the object under `NOT_INITIALIZED` and bypasses the key setter's checks.
		/// </summary>
		public void RegisterAsTemporary()
		{
			Context.Registry.Remove(ObjectKey);
			objectKey = NOT_INITIALIZED;
			Context.Registry.Add(ObjectKey, this);
		}

		/// <summary>
		/// Builds the copy through reflection. Every subclass must declare a constructor that takes
		/// (int, `UserContext`, its own type), or `GetConstructor` returns null and the call fails.
		/// </summary>
		public virtual GridObjectState Clone(int objectKey, UserContext context)
		{
			return this.GetType().GetConstructor(new Type[] { typeof(int), typeof(UserContext), this.GetType() }).Invoke(new object[] { objectKey, context, this }) as GridObjectState;
		}

		/// <summary>
		/// Writes the same fields in the same order as `OnSerialize`: key, kind as a byte, parent
		/// key or -1, then X and Y.
		/// </summary>
		public virtual void OnRaidSerialize(NetOutgoingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.Update(ObjectKey).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte)ObjectKind).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(parent != null ? parent.ObjectKey : NOT_INITIALIZED).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(ShapeOfObject.X).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(ShapeOfObject.Y).OnSerialize(message);
		}

		public virtual void OnSerialize(NetOutgoingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.Update(ObjectKey).OnSerialize(message);
			ASerializable<ByteSerializer, byte>.Instance.Update((byte)ObjectKind).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(parent != null ? parent.ObjectKey : NOT_INITIALIZED).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(ShapeOfObject.X).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update(ShapeOfObject.Y).OnSerialize(message);
		}

		/// <summary>
		/// Reads fields in exactly the write order, using shared serializer instances, so each
		/// `Value` must be read before the next `OnDeserialize` call. The parent must already be
		/// registered for nesting to happen. The final move also shifts children and updates the
		/// transform.
		/// </summary>
		public virtual void OnDeserialize(NetIncomingMessage message)
		{
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			ObjectKey = ASerializable<IntSerializer, int>.Instance.Value;

			ASerializable<ByteSerializer, byte>.Instance.OnDeserialize(message);
			ObjectKind = (EObjectKind)ASerializable<ByteSerializer, byte>.Instance.Value;

			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			if(ASerializable<IntSerializer, int>.Instance.Value != NOT_INITIALIZED)
			{
				if(Context.Registry.ContainsKey(ASerializable<IntSerializer, int>.Instance.Value))
				{
					Context.Registry[ASerializable<IntSerializer, int>.Instance.Value].NestObject(this);
				}
				else
				{
					Context.LogWarning(string.Format("Trying to parent {0} ({1}) to object with id {2}, while the latter isn't present in the registry", ToString(), ObjectKey, ASerializable<IntSerializer, int>.Instance.Value));
				}
			}
			else
			{
				Context.LogError(string.Format("Trying to deserialize detached object {0}", ObjectKey));
			}

			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			int x = ASerializable<IntSerializer, int>.Instance.Value;

			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			int y = ASerializable<IntSerializer, int>.Instance.Value;

			MoveToPoint(x, y);
		}

		/// <summary>
		/// Matches the wire layout: four ints (key, parent, X, Y) plus one byte for the kind.
		/// </summary>
		public virtual int AllocSize
		{
			get
			{
				return ASerializable<IntSerializer, int>.Instance.AllocSize * 4
					+ ASerializable<ByteSerializer, byte>.Instance.AllocSize;
			}
		}

		/// <summary>
		/// Valid when the shape lies inside some required-category region of this object or its
		/// descendants, and overlaps no prohibited-category region of them.
		/// </summary>
		public bool IsValidToPlace(GridObjectState gridObject, EShape requiredCategory, EShape prohibitedCategory)
		{
			return CheckRequirements(gridObject.ShapeOfObject, requiredCategory) && CheckRestrictions(gridObject.ShapeOfObject, prohibitedCategory);
		}

		/// <summary>
		/// The object being placed is skipped among the children, so it cannot satisfy its own
		/// requirement. The search stops at the first fit.
		/// </summary>
		public bool CheckRequirements(Shape shapeToCheck, EShape requiredCategory)
		{
			bool result = ShapeOfObject.CanFit(shapeToCheck, requiredCategory);

			for(int i = 0, count = ChildObjects.Count; i < count && !result; ++i)
			{
				GridObjectState cachedChild = ChildObjects[i];
				if(cachedChild != shapeToCheck.ObjectState)
				{
					result |= cachedChild.CheckRequirements(shapeToCheck, requiredCategory);
				}
			}

			return result;
		}

		/// <summary>
		/// `result` means "a prohibited overlap was found". Each child's answer is negated because
		/// `CheckRestrictions` returns true when there is no overlap.
		/// </summary>
		public bool CheckRestrictions(Shape shapeToCheck, EShape prohibitedCategory)
		{
			bool result = ShapeOfObject.Intersect(shapeToCheck, prohibitedCategory);

			for(int i = 0, count = ChildObjects.Count; i < count && !result; ++i)
			{
				GridObjectState cachedChild = ChildObjects[i];
				if(cachedChild != shapeToCheck.ObjectState)
				{
					result |= !cachedChild.CheckRestrictions(shapeToCheck, prohibitedCategory);
				}
			}

			return !result;
		}

		/// <summary>
		/// Scans every registered object, not only this object's descendants, and excludes the
		/// checked shape's own object.
		/// </summary>
		public IEnumerable<GridObjectState> FitnessCollection(Shape shapeToCheck, EShape category)
		{
			List<GridObjectState> fitnessCollection = new List<GridObjectState>();

			foreach(KeyValuePair<int, GridObjectState> pair in Context.Registry)
			{
				if(pair.Value != shapeToCheck.ObjectState && pair.Value.ShapeOfObject.CanFit(shapeToCheck, category))
				{
					fitnessCollection.Add(pair.Value);
				}
			}

			return fitnessCollection;
		}

		public void MoveToPoint(int x, int y)
		{
			Translate(x - shapeOfObject.X, y - shapeOfObject.Y);
		}

		/// <summary>
		/// Moves the whole subtree by the same cell offset and updates each transform on the way
		/// down.
		/// </summary>
		public void Translate(int xOffset, int yOffset)
		{
			shapeOfObject.X += xOffset;
			shapeOfObject.Y += yOffset;
			shapeOfObject.UpdateTransformPosition();
			
			foreach(GridObjectState child in ChildObjects)
			{
				child.Translate(xOffset, yOffset);
			}
		}

		/// <summary>
		/// Clamps the offset so this shape stays inside `rootShape`. For example, with root X range
		/// [0,10) and this shape at [8,9), an offset of 5 becomes clamp(5, -8, 1) = 1. Children
		/// move by the same clamped offset without their own clamping. The offset is returned in
		/// cell units.
		/// </summary>
		public UnityEngine.Vector3 TranslateWithConstraints(int xOffset, int yOffset, Shape rootShape)
		{
		 	xOffset = Mathf.Clamp(xOffset, rootShape.MinX - shapeOfObject.MinX, rootShape.MaxX - shapeOfObject.MaxX);
		 	yOffset = Mathf.Clamp(yOffset, rootShape.MinY - shapeOfObject.MinY, rootShape.MaxY - shapeOfObject.MaxY);

		 	SetObjectPosition(xOffset, yOffset);
		 	return new UnityEngine.Vector3(xOffset, 0, yOffset);
		}

		/// <summary>
		/// Like `Translate`, but it does not update transforms.
		/// </summary>
		private void SetObjectPosition(int xOffset, int yOffset)
		{
			shapeOfObject.X += xOffset;
			shapeOfObject.Y += yOffset;
			foreach(GridObjectState child in ChildObjects)
			{
				child.SetObjectPosition(xOffset, yOffset);
			}
		}

		public virtual void ReconsiderHierarchy()
		{
		}

		/// <summary>
		/// Reparents the object: it is detached from its previous parent first. Nesting an object
		/// that is already a child does nothing.
		/// </summary>
		public void NestObject(GridObjectState objectToNest)
		{
			if(!ChildObjects.Contains(objectToNest))
			{
				if(objectToNest.parent != null)
				{
					objectToNest.parent.ChildObjects.Remove(objectToNest);
				}

				ChildObjects.Add(objectToNest);
				objectToNest.parent = this;
			}
		}

		/// <summary>
		/// Breadth-first search from this object over `ConnectedObjects`. It starts with every
		/// other registered room and corridor as unreachable and removes each one it reaches. Only
		/// rooms and corridors are queued, so the search does not pass through objects of other
		/// kinds, such as doors.
		/// </summary>
		public IEnumerable<GridObjectState> UnreachableRooms()
		{
			List<GridObjectState> result = new List<GridObjectState>();

			foreach(KeyValuePair<int, GridObjectState> pair in Context.Registry)
			{
				GridObjectState cachedState = pair.Value;
				if(cachedState != this && (cachedState.ObjectKind == EObjectKind.Room || cachedState.ObjectKind == EObjectKind.Corridor))
				{
					result.Add(cachedState);
				}
			}

			List<GridObjectState> queue = new List<GridObjectState>();
			queue.Add(this);

			while(queue.Count != 0)
			{
				GridObjectState cachedState = queue[0];
				foreach(GridObjectState connectedState in cachedState.ConnectedObjects)
				{
					if(result.Contains(connectedState))
					{
						result.Remove(connectedState);
						queue.Add(connectedState);
					}
				}
				queue.Remove(cachedState);
			}

			return result;
		}

		/// <summary>
		/// Links both ways. If either direction already exists, a warning is logged and nothing
		/// changes.
		/// </summary>
		public void ConnectObject(GridObjectState objectToConnect)
		{
			if(ConnectedObjects.Contains(objectToConnect) || objectToConnect.ConnectedObjects.Contains(this))
			{
				Context.LogWarning(string.Format("Object {0} is already linked to object {1}", objectToConnect.ObjectKey, ObjectKey));
				return;
			}

			ConnectedObjects.Add(objectToConnect);
			objectToConnect.ConnectedObjects.Add(this);
		}

		/// <summary>
		/// Unlinks this object from its children, its connections and its parent, then removes it
		/// from the registry. The children stay registered, with no parent.
		/// </summary>
		public void Destroy()
		{
			foreach(GridObjectState childState in ChildObjects)
			{
				childState.parent = null;
			}

			foreach(GridObjectState connectedState in ConnectedObjects)
			{
				connectedState.ConnectedObjects.Remove(this);
			}

			if(parent != null)
			{
				parent.ChildObjects.Remove(this);
				parent = null;
			}

			Context.Registry.Remove(ObjectKey);
		}

		public override string ToString()
		{
			return string.Format("[GridObjectState: ObjectKey={0} ObjectKind={1}]", ObjectKey, ObjectKind);
		}
	}
}
