/*
 * Interface for a per-layer occupancy grid of field objects, addressed by iso cell. Rectangle
 * queries take a corner plus w and h, which default to one cell, and a layer, which defaults to
 * Default, so a bare IsEmpty or IsFull call tests a single ordinary cell.
 */
using com.evvidor.bigfarm.field;

namespace EcoFarm.Field
{
  /// <summary>
  /// Occupancy grid of the game field, by layer and cell.
  /// </summary>
  public interface IGameFieldMask
  {
    GameFieldLayer GetObjectLayer(GameFieldObject gameFieldObject);

    void SetObject(GameFieldObject fobject, bool value = true);

    void SetObjectAt(int isoX, int isoY, GameFieldLayer layer, GameFieldObject gameFieldObject);

    GameFieldObject GetObjectAt(int isoX, int isoY, GameFieldLayer layer);

    GameFieldObject GetSingleObjectAt(int isoX, int isoY, int w, int h, GameFieldLayer layer = GameFieldLayer.Default);

    bool IsEmpty(int isoX, int isoY, int w = 1, int h = 1, GameFieldLayer layer = GameFieldLayer.Default, bool ignoreDirt = false);

    bool IsFull(int isoX, int isoY, int w = 1, int h = 1, GameFieldLayer layer = GameFieldLayer.Default);

    void Clear();
  }
}
