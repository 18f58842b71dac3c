/*
 * Keeps a 2D grid of category-mask bits covering the root shape's bounds, addressed in world cell
 * coordinates by subtracting the root's minimum corner. UpdateWithShape ORs shapes into the cells,
 * and the IsIntersect overloads then test a cell or a rectangle against a mask.
 */
namespace MelroLor {
  public class GameMap {
    /// <summary>
    /// Sizes the grid from the root's Width and Height and keeps MinX/MinY as the origin; e.g. MinX
    /// = -3 puts world x = -3 in column 0.
    /// </summary>
    public GameMap(GridObjectState.Shape root) {
      map = new GridObjectState.EShape[root.Width, root.Height];

      offsetX = root.MinX;
      offsetY = root.MinY;
    }

    /// <summary>
    /// Callers must stay inside the root area, as IsOnTheMap checks, because the array throws on
    /// indices outside it.
    /// </summary>
    public GridObjectState.EShape this[int indexX, int indexY] {
      get { 
        return map[indexX - offsetX, indexY - offsetY]; 
      }
      set { map[indexX - offsetX, indexY - offsetY] = value; }
    }

    /// <summary>
    /// Marks every cell in [X, MaxX) by [Y, MaxY) with the shape's category bits, keeping bits
    /// already set by other shapes.
    /// </summary>
    public void UpdateWithShape(GridObjectState.Shape gridShape) {
      for (int i = gridShape.X; i < gridShape.MaxX; i++) {
        for (int j = gridShape.Y; j < gridShape.MaxY; j++) {
          this[i, j] |= gridShape.CategoryMask;
        }
      }
    }

    public bool IsOnTheMap(int x, int y) {
      return (x >= offsetX && x - offsetX < map.GetLength(0) && y >= offsetY && y - offsetY < map.GetLength(1));
    }

    /// <summary>
    /// A single cell off the map never counts as intersecting.
    /// </summary>
    public bool IsIntersect(int x, int y, GridObjectState.EShape mask) {
      if (!IsOnTheMap(x, y)) {
        return false;
      }

      return (this[x, y] & mask) != 0;
    }

    /// <summary>
    /// Checking the four corners is enough to bound an axis-aligned rectangle; if any corner lies
    /// off the map, the rectangle is reported as intersecting.
    /// </summary>
    public bool IsIntersect(GridObjectState.Shape shape, int shapeX, int shapeY, GridObjectState.EShape mask) {
      int maxX = shapeX + (int)shape.Width;
      int maxY = shapeY + (int)shape.Height;
      if (IsOnTheMap(shapeX, shapeY) && IsOnTheMap(shapeX, maxY - 1) && IsOnTheMap(maxX - 1, shapeY) && IsOnTheMap(maxX - 1, maxY - 1)) {
        for (int i = shapeX; i < maxX; i++) {
          for (int j = shapeY; j < maxY; j++) {
            if ((this[i, j] & mask) > 0) {
              return true;
            }
          }
        }
        return false;
      }
      return true;
    }

    private GridObjectState.EShape[,] map;
    private int offsetX = 0;
    private int offsetY = 0;
  }
}
