/*
 * Models a corridor on the grid that joins two rooms through door cells. TryCorridorWithMap scans
 * outward from a room's edge zone for a door on another room that faces it, and on success builds
 * a corridor. The constructor then finds the rooms at both end cells, connects them and sizes its
 * shape to span the cells. OnSerialize writes width, height and connected keys after the base
 * data, and OnDeserialize reads them back in that order, rebuilding the end cells from the shape
 * corners. SetupDoor places and turns a door object at either end.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MelroLor;
using UnityEngine;
using System.Xml.Serialization;
using PNet;
using Lidgren.Network;

namespace MelroLor
{
	[Serializable]
	[DontGenerateSerializers]
	public class CorridorState : GridObjectState
	{
		/// <summary>
		/// Width and height are the absolute span plus one, so start (2,3) and end (5,3) give a
		/// 4-by-1 shape placed at (2,3), while size keeps the signed difference (3,0).
		/// </summary>
		protected CorridorState(Shape start, Shape end, int objectKey, UserContext context)
			: base(objectKey, context)
		{
			this.start = start;
			this.end = end;
			this.size = new ValuePair<int>(end.X - start.X, end.Y - start.Y);

			// Each room is the first Room-category object the root yields for that end cell, or
			// null when it yields none.
			var fitnessEnumerator = context.Registry.Root.FitnessCollection(start, EShape.Room).GetEnumerator();
			this.frontRoom = fitnessEnumerator.MoveNext() ? fitnessEnumerator.Current : null;
			fitnessEnumerator = context.Registry.Root.FitnessCollection(end, EShape.Room).GetEnumerator();
			this.rearRoom = fitnessEnumerator.MoveNext() ? fitnessEnumerator.Current : null;

			if (frontRoom.ObjectKind != EObjectKind.Room || rearRoom.ObjectKind != EObjectKind.Room || frontRoom.ObjectKey == rearRoom.ObjectKey)
			{
				Context.Log(string.Format("Coridor is trying to connect strange rooms... {0} {1} {2} {3}", rearRoom.ObjectKind, frontRoom.ObjectKind, rearRoom.ObjectKey, frontRoom.ObjectKey));
			}

			ConnectObject(frontRoom);
			ConnectObject(rearRoom);

			MoveToPoint(Mathf.Min(start.X, end.X), Mathf.Min(start.Y, end.Y));

			this.ShapeOfObject.Width = (uint)(Mathf.Abs(size.x) + 1);
			this.ShapeOfObject.Height = (uint)(Mathf.Abs(size.y) + 1);

			ShapeOfObject.CategoryMask = EShape.Corridor;

			ObjectKind = EObjectKind.Corridor;
		}

		#region NetSerializable

		/// <summary>
		/// Builds an empty corridor for OnDeserialize to fill; only the category mask is set here.
		/// </summary>
		public CorridorState(int objectKey, UserContext context)
			: base(objectKey, context)
		{
			ShapeOfObject.CategoryMask = EShape.Corridor;
		}

		public CorridorState(int objectKey, UserContext context, GridObjectState source)
			: base(objectKey, context)
		{
			ShapeOfObject.CategoryMask =  EShape.Corridor;
		}

		public Shape Start { get { return start; } }
		public Shape End { get { return end; } }

		public override void OnRaidSerialize(NetOutgoingMessage message)
		{
			OnSerialize(message);
		}
		
		/// <summary>
		/// Write order must match OnDeserialize: base data, width, height, then the key of every
		/// connected object.
		/// </summary>
		public override void OnSerialize(NetOutgoingMessage message)
		{
			base.OnSerialize(message);

			ASerializable<IntSerializer, int>.Instance.Update((int) ShapeOfObject.Width).OnSerialize(message);
			ASerializable<IntSerializer, int>.Instance.Update((int) ShapeOfObject.Height).OnSerialize(message);
			List<IntSerializer> tempSerializableList = new List<IntSerializer>();
			foreach (var state in ConnectedObjects)
			{
				tempSerializableList.Add(new IntSerializer(state.ObjectKey));
			}
			var connections = new ObjectArraySerializer<IntSerializer>(tempSerializableList);
			connections.OnSerialize(message);
		}

		public override void OnDeserialize(NetIncomingMessage message)
		{
			base.OnDeserialize(message);

			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			ShapeOfObject.Width = (uint) ASerializable<IntSerializer, int>.Instance.Value;
			ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
			ShapeOfObject.Height = (uint) ASerializable<IntSerializer, int>.Instance.Value;
			
			// The end cells are rebuilt as 1x1 shapes from the shape's corners, so after reading,
			// start is the minimum corner whichever way the corridor was built.
			this.start = new Shape(ShapeOfObject.MinX, ShapeOfObject.MinY, 1, 1);
			this.end = new Shape(ShapeOfObject.MaxX - 1, ShapeOfObject.MaxY - 1, 1, 1);

			var fitnessEnumerator = Context.Registry.Root.FitnessCollection(start, EShape.Room).GetEnumerator();
			this.frontRoom = fitnessEnumerator.MoveNext() ? fitnessEnumerator.Current : null;
			fitnessEnumerator = Context.Registry.Root.FitnessCollection(end, EShape.Room).GetEnumerator();
			this.rearRoom = fitnessEnumerator.MoveNext() ? fitnessEnumerator.Current : null;

			ObjectArraySerializer<IntSerializer> connections = new ObjectArraySerializer<IntSerializer>();
			connections.OnDeserialize(message);
			List<int> temp = new List<int>();
			foreach (var c in connections.items) temp.Add(c.Value);
			// Each key is looked up in the context registry before being connected.
			foreach (var t in temp) ConnectObject(Context.Registry[t]);
		}

		/// <summary>
		/// Adds two ints for width and height plus one per connected key to the base size.
		/// </summary>
		public override int AllocSize { 
			get {
				return base.AllocSize 
					+ (2 + ConnectedObjects.Count) * ASerializable<IntSerializer, int>.Instance.AllocSize;
			}
		}

		/// <summary>
		/// Both end cells must pass the root's door requirement.
		/// </summary>
		public bool IsValidToPlaceTo(GridObjectState root)
		{
			return root.CheckRequirements(start, EShape.Door)
				&& root.CheckRequirements(end, EShape.Door);
		}

		public void SetupDoor(Transform doorObject, GridObjectState roomDoorBelongsTo)
		{
			if (roomDoorBelongsTo.ObjectKind != EObjectKind.Room)
			{
				Context.LogError("Wrong type for corridor building");
			}

			// Any room other than frontRoom is handled as the rear room.
			bool isFront = roomDoorBelongsTo == frontRoom;

			// Unit step per axis pointing from end toward start: start (5,3) and end (2,3) give
			// (1,0).
			var dirrection = new ValuePair<int>(
					start.MinX > end.MinX ? 1 : start.MinX < end.MinX ? -1 : 0,
					start.MinY > end.MinY ? 1 : start.MinY < end.MinY ? -1 : 0
			);

			var positionToPlace = ShapeOfObject.GetCellCenter(new ValuePair<int>(isFront ? start.MinX : end.MinX, isFront ? start.MinY : end.MinY));

			// With direction (1,0) the front door moves CELL_WIDTH_H along +x from the start
			// cell's center and the rear door the same distance along -x from the end cell's
			// center, each away from the other end.
			positionToPlace += new Vector3(CELL_WIDTH_H * dirrection.x, 0, CELL_WIDTH_H * dirrection.y) * (isFront ? 1 : -1);

			TransformUtils.SetPosition(doorObject, positionToPlace, 0.0000000001f);
			// A corridor with no y step turns the door to 90 degrees; otherwise the y angle is 0.
			float angle = dirrection.y == 0 ? 90 : 0;
			var rot = doorObject.rotation.eulerAngles;
			rot.y = angle;
			doorObject.rotation = Quaternion.Euler(rot);

		}

		#endregion

		private GridObjectState frontRoom;
		private GridObjectState rearRoom;
		private Shape start;
		private Shape end;

		private ValuePair<int> size;

		private const int MAX_CORRIDOR_LENGTH = 4;

		//check for possible corridor collisions with possible common blocks
		public static GridObjectState TryCorridorWithMap(Shape zone, GridObjectState room, UserContext context, GameMap map)
		{
			// Returns null unless the zone's first cell holds no corridor.
			if (!map.IsIntersect(zone.X, zone.Y, EShape.Corridor))
			{
				// Outward step from the room per axis: -1 where the zone shares the room's low
				// edge, 1 where it shares the high edge, 0 otherwise.
				var roomStartDistanceToZone = new ValuePair<int>(
					zone.X == room.ShapeOfObject.X ? -1 : zone.MaxX == room.ShapeOfObject.MaxX ? 1 : 0,
					zone.Y == room.ShapeOfObject.Y ? -1 : zone.MaxY == room.ShapeOfObject.MaxY ? 1 : 0
				);

				uint checkLoop = zone.Height > 1 ? zone.Height : zone.Width;
				Shape start = new Shape(0, 0, 1, 1);
				Shape end = new Shape(0, 0, 1, 1);

				for (byte i = 0; i < checkLoop; i++)
				{
					// The axes are crossed so that a step along x walks the start along y: with
					// direction (-1,0) and zone at (10,4), i = 1 gives start (10,5) and end (9,5).
					int Y = Math.Abs(roomStartDistanceToZone.y) * i;
					int X = Math.Abs(roomStartDistanceToZone.x) * i;
					start.MoveToPoint(zone.X + Y, zone.Y + X);
					end.MoveToPoint(zone.X + roomStartDistanceToZone.x + Y, zone.Y + roomStartDistanceToZone.y + X);

					// Checks at most three cells outward, such as (9,5), (8,5) and (7,5) in that
					// example.
					for (int j = 1; j < MAX_CORRIDOR_LENGTH; j++)
					{
						//check for collisions with cells nearby...
						if (map.IsIntersect(end.X, end.Y, EShape.Obstacle | EShape.Corridor))
						{
							break;
						}

						if (map.IsIntersect(end.X, end.Y, EShape.Door))
						{
							var frontRoomEnumerator = context.Registry.Root.FitnessCollection(end, EShape.Room).GetEnumerator();
							var frontRoom = frontRoomEnumerator.MoveNext() ? frontRoomEnumerator.Current : null;

							var roomStartDistance = new ValuePair<int>(
								end.X == frontRoom.ShapeOfObject.X ? -1 : end.MaxX == frontRoom.ShapeOfObject.MaxX ? 1 : 0,
								end.Y == frontRoom.ShapeOfObject.Y ? -1 : end.MaxY == frontRoom.ShapeOfObject.MaxY ? 1 : 0
							);

							// A match needs the door on the other room's opposite edge, so the two
							// outward steps cancel, for example (1,0) against (-1,0).
							if (roomStartDistance.x + roomStartDistanceToZone.x == 0
							    && roomStartDistance.y + roomStartDistanceToZone.y == 0)
							{
								return new CorridorState(start, end, context.Registry.GenerateUniqueLocalId(), context);
							}

							break;
						}

						// A room cell that is not a door ends this scan line.
						if (map.IsIntersect(end.X, end.Y, EShape.Room))
						{
							break;
						}

						end.X += roomStartDistanceToZone.x;
						end.Y += roomStartDistanceToZone.y;
					}
				}
			}

			return null;
		}

	}
}
