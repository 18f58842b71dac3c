/*
 * Plain record of integer fields and a link P to another node. CopyFrom copies every field one by
 * one, so P ends up pointing at the same node as the source's P, not at a copy.
 */
namespace MelriZo.Utils.AStarPathFinder
{
    [Author("Doe, John")]
    public class PathFinderNode
    {
        #region Fields
        public int F;
        public int G;
        public int H;
        public int X;
        public int Y;
        public int PX;
        public int PY;
        public PathFinderNode P;
        #endregion

        public void CopyFrom(PathFinderNode source)
        {
            this.F = source.F;
            this.G = source.G;
            this.H = source.H;
            this.X = source.X;
            this.Y = source.Y;
            this.PX = source.PX;
            this.PY = source.PY;
            this.P = source.P;
        }
    }
}
