using System;
using System.Collections.Generic;
using SlimMath2d;

namespace MelroLor
{
	// The static walls of the raid's dungeon: the borders between the cells that the path finder marks
	// passable once a room or corridor is unfolded (RaidUnfoldingState.MarkPathfinderNodes(true)) and all
	// other cells. Each wall segment runs so that its Normal points into the passable cell.
	public class CollisionSystem
	{
		/// <summary>
		/// Result of RayCast: where the hit happened and which wall was hit.
		/// </summary>
		public struct SegmentCollisionInfo
		{
			public Vector2 collisionPoint;
			public Segment2d segment2d;
		}

		private List<Segment2d> walls = new List<Segment2d>();

		public CollisionSystem()
		{
		}

		/// <summary>
		/// Rebuilds the walls from scratch. A null registry, no rooms or corridors, or a bounding
		/// box with no width or height leaves no walls at all.
		/// </summary>
		public void GenerateStaticCollisions(GridObjectRegistry registry)
		{
			walls.Clear();
			if (registry == null)
			{
				return;
			}

			List<GridObjectState> areas = new List<GridObjectState>();
			foreach (KeyValuePair<int, GridObjectState> pair in registry)
			{
				if (pair.Value.ObjectKind == EObjectKind.Room || pair.Value.ObjectKind == EObjectKind.Corridor)
				{
					areas.Add(pair.Value);
				}
			}
			if (areas.Count == 0)
			{
				return;
			}

			int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
			foreach (GridObjectState area in areas)
			{
				minX = Math.Min(minX, area.ShapeOfObject.MinX);
				minY = Math.Min(minY, area.ShapeOfObject.MinY);
				maxX = Math.Max(maxX, area.ShapeOfObject.MaxX);
				maxY = Math.Max(maxY, area.ShapeOfObject.MaxY);
			}
			if (maxX <= minX || maxY <= minY)
			{
				return;
			}

			// one empty cell of margin on each side, so every passable cell has four neighbours
			bool[,] passable = new bool[maxX - minX + 2, maxY - minY + 2];
			foreach (GridObjectState area in areas)
			{
				// Origin is one cell below the minimum, so grid index 1 is cell minX and index 0
				// is the empty margin.
				MarkPassable(area, passable, minX - 1, minY - 1);
			}

			// Only inner indices are visited; the margin cells are never passable, so x - 1 and x
			// + 1 stay in range.
			for (int x = 1; x < passable.GetLength(0) - 1; x++)
			{
				for (int y = 1; y < passable.GetLength(1) - 1; y++)
				{
					if (!passable[x, y])
					{
						continue;
					}
					// Grid index back to world units, e.g. minX = 10 and x = 1 gives cell 10, so
					// left = 10 * CELL_WIDTH.
					float left = (x + minX - 1) * GridObjectState.CELL_WIDTH;
					float bottom = (y + minY - 1) * GridObjectState.CELL_WIDTH;
					float right = left + GridObjectState.CELL_WIDTH;
					float top = bottom + GridObjectState.CELL_WIDTH;
					// An edge gets a wall only where the neighbour is blocked; an edge shared by
					// two passable cells gets none.
					if (!passable[x - 1, y])
					{
						AddWall(left, top, left, bottom);
					}
					if (!passable[x + 1, y])
					{
						AddWall(right, bottom, right, top);
					}
					if (!passable[x, y - 1])
					{
						AddWall(left, bottom, right, bottom);
					}
					if (!passable[x, y + 1])
					{
						AddWall(right, top, left, top);
					}
				}
			}
		}

		// The wall hit nearest to the segment's start.
		public bool RayCast(Segment2d segment, out SegmentCollisionInfo collisionInfo)
		{
			collisionInfo = new SegmentCollisionInfo();
			bool hit = false;
			float nearest = float.MaxValue;
			// Checks every wall, keeping the intersection nearest segment.Position by squared
			// distance.
			for (int i = 0; i < walls.Count; i++)
			{
				Segment2d wall = walls[i];
				Vector2 point;
				if (Collision2d.SegmentIntersectsSegment(ref segment, ref wall, out point))
				{
					float distance = Vector2.DistanceSquared(segment.Position, point);
					// Strict comparison: of two equally distant hits, the earlier wall in the list
					// wins.
					if (distance < nearest)
					{
						nearest = distance;
						collisionInfo.collisionPoint = point;
						collisionInfo.segment2d = wall;
						hit = true;
					}
				}
			}
			return hit;
		}

		// Same cells as RaidUnfoldingState.PathfindingDimensions / MarkPathfinderNodes(true): a corridor's
		// whole shape; a room's shape without its outer ring, where it is inner space or the lootable's entrance.
		private void MarkPassable(GridObjectState area, bool[,] passable, int originX, int originY)
		{
			GridObjectState.Shape shape = area.ShapeOfObject;
			int x0 = shape.MinX, y0 = shape.MinY, x1 = shape.MaxX, y1 = shape.MaxY;
			GameMap gameMap = null;
			if (area.ObjectKind == EObjectKind.Room)
			{
				// Drops the room's outer ring. Max is exclusive, so a room spanning cells 5..9
				// marks only 6..8.
				x0++;
				y0++;
				x1--;
				y1--;
				// Map built without any other objects, so only the room's own shape flags decide
				// which cells are open.
				gameMap = GridUtils.GenerateMap(area, new GridObjectState[0]);
			}

			for (int x = x0; x < x1; x++)
			{
				for (int y = y0; y < y1; y++)
				{
					if (gameMap == null || (gameMap[x, y] & (GridObjectState.EShape.RoomInnerSpace | GridObjectState.EShape.LootableRoomEntrance)) != 0)
					{
						passable[x - originX, y - originY] = true;
					}
				}
			}
		}

		private void AddWall(float fromX, float fromY, float toX, float toY)
		{
			// Segment2d takes a start and a direction (end minus start), not an end point.
			walls.Add(new Segment2d(new Vector2(fromX, fromY), new Vector2(toX - fromX, toY - fromY)));
		}
	}
}
