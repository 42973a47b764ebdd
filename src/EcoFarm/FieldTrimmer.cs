/*
 * Chooses which ground particles in a sector to remove so that decoration thins toward the edge or
 * corner facing a neighbour. The neighbour's deltas select a Side or Corner, which fixes a start
 * row and column and a walking direction. Clear then steps outward band by band. In each band it
 * removes particles taller than a height limit that grows by one per step, then removes the
 * tallest survivors beyond a quota that grows quadratically. The chosen particles are returned as
 * a set, and removing them is left to the caller.
 */
using System.Collections.Generic;



namespace EcoFarm
{
  public class FieldTrimmer
  {
    private readonly int fieldSectorSize;

    public enum Side
    {
      Top,
      Left,
      Bottom,
      Right
    }

    public enum Corner
    {
      TopRight,
      TopLeft,
      BottomRight,
      BottomLeft
    }

    public FieldTrimmer(int sectorSize)
    {
      fieldSectorSize = sectorSize;
    }

    /// <summary>
    /// Only three exact ±1 pairs are matched; any other pair falls through to TopLeft.
    /// </summary>
    private Corner GetCorner(int deltaX, int deltaY)
    {
      if (deltaX == -1 && deltaY == -1)
        return Corner.TopRight;
      if (deltaX == 1 && deltaY == 1)
        return Corner.BottomLeft;
      if (deltaX == 1 && deltaY == -1)
        return Corner.BottomRight;
      return Corner.TopLeft;
    }

    /// <summary>
    /// The sign of deltaX wins over deltaY, and both zero gives Right.
    /// </summary>
    private Side GetSide(int deltaX, int deltaY)
    {
      if (deltaX < 0)
        return Side.Top;
      if (deltaX > 0)
        return Side.Bottom;
      if (deltaY > 0)
        return Side.Left;
      return Side.Right;
    }

    public HashSet<GroundParticle> GetTrimmedParticles(GameGroundSector sector, int deltaX, int deltaY, float targetDensity)
    {
      return deltaX != 0 && deltaY != 0 ? ClearCorner(sector, GetCorner(deltaX, deltaY), targetDensity) : ClearSide(sector, GetSide(deltaX, deltaY), targetDensity);
    }

    /// <summary>
    /// Each step's band is the set of particles where (row - startRow)·rowDirection + (column -
    /// startColumn)·columnDirection equals stepNumber. That is a whole line for sides and a
    /// diagonal for corners. Only fieldSectorSize steps run, so corner diagonals past index 7 are
    /// not visited.
    /// </summary>
    private HashSet<GroundParticle> Clear(GameGroundSector sector,
                 int height, int startColumn, int startRow,
                 int rowDirection, int columnDirection, float targetDensity)
    {
      int stepNumber = 0;
      var result = new HashSet<GroundParticle>();
      while (stepNumber < fieldSectorSize)
      {
        var row = new HashSet<GroundParticle>(sector.GetParticles());
        row.RemoveWhere(p => ((p.RowIndex - startRow) * rowDirection + (p.ColumnIndex - startColumn) * columnDirection) != stepNumber);

        if (row.Count > 0)
        {
          foreach (var tile in row)
          {
            if (tile.height > height)
            {
              result.Add(tile);
            }
          }
          row.RemoveWhere(p => p.height > height);
        }

        // Quota = (step + 1)² × density / size, truncated. With size 8 and density 1, step 0
        // allows 0 particles, step 3 allows 2 and step 7 allows 8.
        var freeCellsByStep = (int)((stepNumber + 1) * targetDensity * (stepNumber + 1) / fieldSectorSize);
        if (row.Count > freeCellsByStep)
        {
          var rowList = new List<GroundParticle>(row);
          // Sorted shortest first, so removing from the end drops the tallest particles.
          rowList.Sort((a, b) => a.height.CompareTo(b.height));
          while (rowList.Count > freeCellsByStep)
          {
            result.Add(rowList[rowList.Count - 1]);
            rowList.RemoveAt(rowList.Count - 1);
          }
        }

        stepNumber += 1;
        // The height limit rises by one per step, so bands farther out keep taller particles.
        height += 1;
      }
      return result;
    }

    private HashSet<GroundParticle> ClearCorner(GameGroundSector sector, Corner corner, float targetDensity)
    {
      int height = 0;
      int startRow, startColumn, rowDirection, columnDirection;
      switch (corner)
      {
        case Corner.TopLeft:
          startRow = 0;
          startColumn = fieldSectorSize - 1;
          rowDirection = 1;
          columnDirection = -1;
          break;
        case Corner.TopRight:
          startRow = 0;
          startColumn = 0;
          rowDirection = columnDirection = 1;
          break;
        case Corner.BottomLeft:
          startRow = fieldSectorSize - 1;
          startColumn = fieldSectorSize - 1;
          rowDirection = columnDirection = -1;
          break;
        case Corner.BottomRight:
          startRow = fieldSectorSize - 1;
          startColumn = 0;
          rowDirection = -1;
          columnDirection = 1;
          break;
        default:
          startRow = startColumn = rowDirection = columnDirection = 0;
          break;
      }
      return Clear(sector, height, startColumn, startRow, rowDirection, columnDirection, targetDensity);
    }

    /// <summary>
    /// heightOffset raises the starting height limit; road clearing passes 2.
    /// </summary>
    public HashSet<GroundParticle> ClearSide(GameGroundSector sector, Side side, float targetDensity, int heightOffset = 0)
    {
      int height = heightOffset;
      int startRow, startColumn, rowDirection, columnDirection;
      switch (side)
      {
        case Side.Top:
          startRow = 0;
          startColumn = 0;
          rowDirection = 1;
          columnDirection = 0;
          break;
        case Side.Bottom:
          startRow = 0;
          startColumn = fieldSectorSize - 1;
          rowDirection = -1;
          columnDirection = 0;
          break;
        case Side.Left:
          startRow = fieldSectorSize - 1;
          startColumn = 0;
          rowDirection = 0;
          columnDirection = -1;
          break;
        case Side.Right:
          startRow = 0;
          startColumn = 0;
          rowDirection = 0;
          columnDirection = 1;
          break;
        default:
          startRow = startColumn = rowDirection = columnDirection = 0;
          break;
      }
      return Clear(sector, height, startRow, startColumn, rowDirection, columnDirection, targetDensity);
    }
  }
}
