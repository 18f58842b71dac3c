using System;
using System.Collections.Generic;

namespace MelriZo.Utils.AStarPathFinder
{
    // A* over mGrid: a cell holding 0 is blocked, any other value is passable (RaidUnfoldingState writes 1); the
    // end cell can always be stepped on, and the first step and the step onto a blocked end may go corner-wise.
    // FindPath answers the cells from start to the reached cell, both included, or null when there is no way.
    public class PathFinder
    {
        #region Fields
        public byte[,] mGrid;
        private bool mDiagonals = true;
        private HeuristicFormula mFormula = HeuristicFormula.Manhattan;
        private int mObjectRadius;

        private List<PathFinderNode> mOpen = new List<PathFinderNode>();
        private PathFinderNode[,] mBest;
        private bool[,] mClosed;
        #endregion

        private const int STRAIGHT_COST = 10;
        private const int DIAGONAL_COST = 14;
        private static readonly int[,] DIRECTIONS = { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 1, -1 }, { 1, 1 }, { -1, 1 }, { -1, -1 } };

        public bool Diagonals
        {
            get { return mDiagonals; }
            set { mDiagonals = value; }
        }

        public HeuristicFormula Formula
        {
            get { return mFormula; }
            set { mFormula = value; }
        }

        // The path may end on any cell within this many cells of the end (0: on the end cell itself).
        public int ObjectRadius
        {
            get { return mObjectRadius; }
            set { mObjectRadius = value; }
        }

        public List<PathFinderNode> FindPath(Point start, Point end)
        {
            int width = mGrid.GetLength(0);
            int height = mGrid.GetLength(1);
            if (start.X < 0 || start.Y < 0 || start.X >= width || start.Y >= height)
                return null;

            if (mBest == null || mBest.GetLength(0) != width || mBest.GetLength(1) != height)
            {
                mBest = new PathFinderNode[width, height];
                mClosed = new bool[width, height];
            }
            else
            {
                Array.Clear(mBest, 0, mBest.Length);
                Array.Clear(mClosed, 0, mClosed.Length);
            }
            mOpen.Clear();

            PathFinderNode first = new PathFinderNode();
            first.X = first.PX = start.X;
            first.Y = first.PY = start.Y;
            first.H = Heuristic(start.X, start.Y, end);
            first.F = first.H;
            mBest[start.X, start.Y] = first;
            Push(first);

            while (mOpen.Count > 0)
            {
                PathFinderNode node = Pop();
                if (mClosed[node.X, node.Y])
                    continue;
                mClosed[node.X, node.Y] = true;

                if (IsWithinRadius(node.X, node.Y, end))
                    return BuildPath(node);

                for (int i = 0; i < 8; i++)
                {
                    int x = node.X + DIRECTIONS[i, 0];
                    int y = node.Y + DIRECTIONS[i, 1];
                    // the end cell is entered even when blocked: what the path leads to may stand there (a monster on
                    // its slot, a room's side, a door on the edge of a folded room)
                    if (x < 0 || y < 0 || x >= width || y >= height || (mGrid[x, y] == 0 && (x != end.X || y != end.Y)) || mClosed[x, y])
                        continue;

                    // a diagonal step does not cut the corner of a blocked cell, but the walker leaves its own cell and
                    // meets a blocked end at any cell touching it: a monster on its slot in a room's corner, a hero at
                    // the door of a storage whose building has closed its inner cell
                    if (i >= 4 && node.P != null && mGrid[x, y] != 0 && (!mDiagonals || mGrid[x, node.Y] == 0 || mGrid[node.X, y] == 0))
                        continue;

                    int g = node.G + (i < 4 ? STRAIGHT_COST : DIAGONAL_COST);
                    if (mBest[x, y] != null && mBest[x, y].G <= g)
                        continue;

                    PathFinderNode next = new PathFinderNode();
                    next.X = x;
                    next.Y = y;
                    next.PX = node.X;
                    next.PY = node.Y;
                    next.P = node;
                    next.G = g;
                    next.H = Heuristic(x, y, end);
                    next.F = next.G + next.H;
                    mBest[x, y] = next;
                    Push(next);
                }
            }

            return null;
        }

        private bool IsWithinRadius(int x, int y, Point end)
        {
            int dx = x - end.X;
            int dy = y - end.Y;
            return dx * dx + dy * dy <= mObjectRadius * mObjectRadius;
        }

        private int Heuristic(int x, int y, Point end)
        {
            int dx = Math.Abs(x - end.X);
            int dy = Math.Abs(y - end.Y);
            switch (mFormula)
            {
                case HeuristicFormula.Euclidean:
                    return (int)(STRAIGHT_COST * Math.Sqrt(dx * dx + dy * dy));
                case HeuristicFormula.EuclideanNoSQR:
                    return STRAIGHT_COST * (dx * dx + dy * dy);
                default:
                    return STRAIGHT_COST * (dx + dy);
            }
        }

        private static List<PathFinderNode> BuildPath(PathFinderNode last)
        {
            List<PathFinderNode> path = new List<PathFinderNode>();
            for (PathFinderNode node = last; node != null; node = node.P)
                path.Add(node);
            path.Reverse();
            return path;
        }

        #region Open list (binary heap on F)
        private void Push(PathFinderNode node)
        {
            mOpen.Add(node);
            int i = mOpen.Count - 1;
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                if (mOpen[parent].F <= node.F)
                    break;
                mOpen[i] = mOpen[parent];
                i = parent;
            }
            mOpen[i] = node;
        }

        private PathFinderNode Pop()
        {
            PathFinderNode top = mOpen[0];
            PathFinderNode last = mOpen[mOpen.Count - 1];
            mOpen.RemoveAt(mOpen.Count - 1);
            int count = mOpen.Count;
            if (count == 0)
                return top;

            int i = 0;
            while (true)
            {
                int child = i * 2 + 1;
                if (child >= count)
                    break;
                if (child + 1 < count && mOpen[child + 1].F < mOpen[child].F)
                    child++;
                if (last.F <= mOpen[child].F)
                    break;
                mOpen[i] = mOpen[child];
                i = child;
            }
            mOpen[i] = last;
            return top;
        }
        #endregion
    }
}
