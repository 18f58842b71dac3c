/*
 * Keeps a byte grid covering the configured root shape and answers path queries over it. World
 * positions become zero-based grid indices by subtracting the shape's minimum cell. They go to an
 * A* finder with diagonals off, and the returned nodes come back as cell centers, framed by the
 * exact start and end and thinned by ray casts against the raid's collision system. Rectangular
 * grid regions can be copied into a GridRect's byte array for network transfer and written back
 * into a grid, and both directions walk cells in the same x-then-y order. Cell values and rect
 * coordinates use absolute cell coordinates, and only the array access subtracts the origin.
 */
using System;
using System.Collections.Generic;
using MelriZo.Utils;
using MelriZo.Utils.AStarPathFinder;
using MelroLor.Steering;
using SlimMath2d;
using UnityEngine;
using Lidgren.Network;
using PNet;
using Vector2 = SlimMath2d.Vector2;

namespace MelroLor
{
	public class GridPathFinder
	{
		/// <summary>
		/// Number of grid cells per configured cell along each axis; every conversion multiplies or
		/// divides by it, so with 1 a grid index equals the cell offset from the shape minimum.
		/// </summary>
		public const int CELLS_PER_CELL = 1;
			
		private RaidContext raidContext;
		private PathFinder pathFinder;

		/// <summary>
		/// Rectangle in absolute cell coordinates carrying a flat byte copy of the grid values
		/// inside it, written to and read from network messages.
		/// </summary>
		public class GridRect
		{
			public int X;
			public int Y;
			public int Width;
			public int Height;
			public byte[] GridPiece;

			public GridRect(NetIncomingMessage message)
			{
				this.OnDeserialize(message);
			}

			public GridRect(int x, int y, int width, int height)
			{
				X = x;
				Y = y;
				Width = width;
				Height = height;
				// One byte per grid cell in the rectangle, so a 2 by 3 rect gets 6 bytes.
				GridPiece = new byte[Width * Height * CELLS_PER_CELL * CELLS_PER_CELL];
			}

			public int MaxX
			{
				get
				{
					return X + Width;
				}
			}

			public int MaxY
			{
				get
				{
					return Y + Height;
				}
			}

			/// <summary>
			/// Walks x in the outer loop and y in the inner loop, so with one cell per cell, cell
			/// (X+a, Y+b) sits at index a*Height+b in GridPiece, and Pack and Unpack both rely on
			/// this order. foreach accepts this method by pattern, since the class implements no
			/// enumerable interface. One struct is reused, and each yield hands out a copy.
			/// </summary>
			public IEnumerator<GridPoint> GetEnumerator()
			{
				GridPoint point = new GridPoint();
				for (int x = X * CELLS_PER_CELL; x < MaxX * CELLS_PER_CELL; x++)
					for (int y = Y * CELLS_PER_CELL; y < MaxY * CELLS_PER_CELL; y++)
					{
						point.X = x;
						point.Y = y;
						yield return point;
					}
			}

			/// <summary>
			/// Reads fields in the order OnSerialize writes them; each shared serializer instance
			/// holds only its last read value, so the value is copied out right after each read.
			/// </summary>
			public void OnDeserialize(NetIncomingMessage message)
			{
				ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
				X = ASerializable<IntSerializer, int>.Instance.Value;
				ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
				Y = ASerializable<IntSerializer, int>.Instance.Value;
				ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
				Width = ASerializable<IntSerializer, int>.Instance.Value;
				ASerializable<IntSerializer, int>.Instance.OnDeserialize(message);
				Height = ASerializable<IntSerializer, int>.Instance.Value;
				ASerializable<ByteArraySerializer, byte[]>.Instance.OnDeserialize(message);
				GridPiece = ASerializable<ByteArraySerializer, byte[]>.Instance.Value;
			}

			public void OnSerialize(NetOutgoingMessage message)
			{
				ASerializable<IntSerializer, int>.Instance.Update(X).OnSerialize(message);
				ASerializable<IntSerializer, int>.Instance.Update(Y).OnSerialize(message);
				ASerializable<IntSerializer, int>.Instance.Update(Width).OnSerialize(message);
				ASerializable<IntSerializer, int>.Instance.Update(Height).OnSerialize(message);
				ASerializable<ByteArraySerializer, byte[]>.Instance.Update(GridPiece).OnSerialize(message);
			}
		}

		public struct GridPoint
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// The grid spans the root shape's width and height scaled by CELLS_PER_CELL, moves are
		/// axis-aligned only, and the heuristic is EuclideanNoSQR.
		/// </summary>
		public GridPathFinder(RaidContext context)
		{
			raidContext = context;

			pathFinder = new PathFinder();
			pathFinder.Diagonals = false;
			pathFinder.Formula = HeuristicFormula.EuclideanNoSQR;
			pathFinder.mGrid = new byte[ObjectsConfig.Instance.Root.Shape.Width * CELLS_PER_CELL,
			                            ObjectsConfig.Instance.Root.Shape.Height * CELLS_PER_CELL];
		}

		/// <summary>
		/// Takes absolute cell coordinates and subtracts the shape minimum to get the array index;
		/// an index outside the array throws IndexOutOfRangeException.
		/// </summary>
		public byte GetGridValue(GridPoint point)
		{
			return pathFinder.mGrid[point.X - ObjectsConfig.Instance.Root.Shape.MinX * CELLS_PER_CELL, point.Y - ObjectsConfig.Instance.Root.Shape.MinY * CELLS_PER_CELL];
		}

		public void SetGridValue(GridPoint point, byte value)
		{
			pathFinder.mGrid[point.X - ObjectsConfig.Instance.Root.Shape.MinX * CELLS_PER_CELL, point.Y - ObjectsConfig.Instance.Root.Shape.MinY * CELLS_PER_CELL] = value;
		}

		/// <summary>
		/// Copies grid values into rect.GridPiece in enumeration order; unlike Unpack it does not
		/// check the rect against the grid first.
		/// </summary>
		public void Pack(GridRect rect)
		{
			int i = 0;
			foreach (var cell in rect)
				rect.GridPiece[i++] = GetGridValue(cell);
		}

		/// <summary>
		/// A rect that falls outside the grid or carries too few bytes is ignored, and the grid is
		/// left unchanged.
		/// </summary>
		public void Unpack(GridRect rect)
		{
			if (!IsInsideGrid(rect))
				return;

			int i = 0;
			foreach (var cell in rect)
				SetGridValue(cell, rect.GridPiece[i++]);
		}

		/// <summary>
		/// Works in long so coordinates and sizes read from a message cannot overflow int while
		/// being combined. Bounds are half-open: with a 10-wide grid and MinX 0, X 8 and Width 2
		/// give maxX 10 and pass, while Width 3 gives 11 and fails. A GridPiece longer than needed
		/// is accepted.
		/// </summary>
		private bool IsInsideGrid(GridRect rect)
		{
			if (rect == null || rect.Width < 0 || rect.Height < 0 || rect.GridPiece == null)
				return false;

			long originX = (long)ObjectsConfig.Instance.Root.Shape.MinX * CELLS_PER_CELL;
			long originY = (long)ObjectsConfig.Instance.Root.Shape.MinY * CELLS_PER_CELL;
			long minX = (long)rect.X * CELLS_PER_CELL - originX;
			long minY = (long)rect.Y * CELLS_PER_CELL - originY;
			long maxX = ((long)rect.X + rect.Width) * CELLS_PER_CELL - originX;
			long maxY = ((long)rect.Y + rect.Height) * CELLS_PER_CELL - originY;

			if (minX < 0 || minY < 0 || maxX > pathFinder.mGrid.GetLength(0) || maxY > pathFinder.mGrid.GetLength(1))
				return false;

			return rect.GridPiece.Length >= (long)rect.Width * rect.Height * CELLS_PER_CELL * CELLS_PER_CELL;
		}

		/// <summary>
		/// Returns null when the finder finds no route.
		/// </summary>
		public Path GetPath(Vector2 start, Vector2 end, int radius = 0)
		{
			var startPoint = WorldToGrid(start);
			var endPoint = WorldToGrid(end);

			pathFinder.ObjectRadius = radius;
			var path = pathFinder.FindPath(startPoint, endPoint);
			if (path == null)
				return null;
			
			// The endpoint grid nodes are dropped because the exact world start and end are added
			// at the list ends below in place of cell centers.
			if (path.Count >= 1)
				path.RemoveAt(path.Count - 1);
			
			if (path.Count >= 1)
				path.RemoveAt(0);

			var resultPath = new LinkedList<Vector2>();
			foreach (var node in path)
			{
				resultPath.AddLast(GridToWorld(new Point(node.X, node.Y)));
			}

			resultPath.AddLast(end);
			resultPath.AddFirst(start);
			
			resultPath = SimplifyPath(resultPath);

			var realResult = new Path();
			realResult.UpdateWithPoints(resultPath);

			return realResult;
		}

		/// <summary>
		/// Walks backwards from the end. For each point it casts two rays from the last kept point
		/// toward the point before it, shifted 1.1 to each side of that line. If either ray hits,
		/// the current point is kept as a corner; otherwise it is dropped. The first and last
		/// points are always kept, and the input list is consumed.
		/// </summary>
		private LinkedList<Vector2> SimplifyPath(LinkedList<Vector2> path)
		{
			if (path.Count <= 2)
				return path;

			var result = new LinkedList<Vector2>();
			result.AddFirst(path.Last.Value);
			path.RemoveLast();

			while (path.Count != 1)
			{
				var end = path.Last.Value;
				path.RemoveLast();

				Segment2d segment;
				segment.Position = result.First.Value;
				segment.Direction = path.Last.Value - result.First.Value;

				Segment2d left, right;
				float radius = 0.55f * 2f;

				left = right = segment;
				var shift = new Vector2(-left.Direction.Y, left.Direction.X).Normalized() * radius;
				left.Position += shift;
				right.Position -= shift;

				CollisionSystem.SegmentCollisionInfo collisionInfo;
				if (raidContext.SteeringRegistry.Collisions.RayCast(left, out collisionInfo))
					result.AddFirst(end);
				else if (raidContext.SteeringRegistry.Collisions.RayCast(right, out collisionInfo))
					result.AddFirst(end);
			}

			result.AddFirst(path.Last.Value);
			return result;
		}

		/// <summary>
		/// Returns the world center of a cell: index 3 with MinX -5 gives (3 - 5) * CELL_WIDTH plus
		/// half a CELL_WIDTH.
		/// </summary>
		private Vector2 GridToWorld(Point point)
		{
			return new Vector2(point.X / (float)CELLS_PER_CELL + ObjectsConfig.Instance.Root.Shape.MinX,
			                   point.Y / (float)CELLS_PER_CELL + ObjectsConfig.Instance.Root.Shape.MinY) * GridObjectState.CELL_WIDTH + Vector2.One * GridObjectState.CELL_WIDTH / 2;
		}

		/// <summary>
		/// Gets the cell from the shape helper, then subtracts the shape minimum to get zero-based
		/// grid indices.
		/// </summary>
		private Point WorldToGrid(Vector2 world)
		{
			var normal = GridObjectState.Shape.GetCellCoordinate(world);
			return new Point(0, 0) { X = (normal.x - ObjectsConfig.Instance.Root.Shape.MinX) * CELLS_PER_CELL, Y = (normal.y - ObjectsConfig.Instance.Root.Shape.MinY) * CELLS_PER_CELL };
		}
	}
}
