/*
 * Keeps a sparse, per-layer record of which object occupies each isometric cell, stored as layer →
 * row (y) → column (x) dictionaries that are created on first write. SetObject stamps or erases an
 * object's whole footprint on the layer picked by GetObjectLayer, logging any cell whose previous
 * occupant is not what the call expects. SetObjectAt writes a single cell directly. The query
 * methods read the same nested dictionaries and treat a missing layer, row or cell like a null
 * entry. Clear empties every row but leaves the layer and row dictionaries in place.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using UnityEngine;
using com.evvidor.utils;
using Debug = UnityEngine.Debug;



namespace EcoFarm.Field
{
  public class GameFieldMask : IGameFieldMask
  {
    readonly Dictionary<GameFieldLayer, Dictionary<int, Dictionary<int, GameFieldObject>>> _mask;

    public GameFieldMask()
    {
      _mask = new Dictionary<GameFieldLayer, Dictionary<int, Dictionary<int, GameFieldObject>>>();
    }

    /// <summary>
    /// Ground objects are folded into Default. fieldNoMask is checked last, so it sends the object
    /// to Field whatever its library layer says.
    /// </summary>
    public GameFieldLayer GetObjectLayer(GameFieldObject gameFieldObject)
    {
      var layer = (GameFieldLayer)gameFieldObject.libraryItem.fieldData.layer;

      if (layer == GameFieldLayer.Ground)
        layer = GameFieldLayer.Default;

      if (gameFieldObject.fieldNoMask)
        layer = GameFieldLayer.Field;

      return layer;
    }

    /// <summary>
    /// With value true, fobject is written into every cell of its footprint; with false, those
    /// cells are set to null. The footprint is inclusive, so isoX 5 with isoSizeX 2 covers x 5 and
    /// 6. Overwrites and mismatched removals are only logged, and the write still happens.
    /// </summary>
    public void SetObject(GameFieldObject fobject, bool value)
    {
      int minIX = fobject.isoX;
      int maxIX = fobject.isoX + fobject.isoSizeX - 1;
      int minIY = fobject.isoY;
      int maxIY = fobject.isoY + fobject.isoSizeY - 1;
      GameFieldLayer layer = GetObjectLayer(fobject);
      if (!_mask.ContainsKey(layer))
      {
        _mask[layer] = new Dictionary<int, Dictionary<int, GameFieldObject>>();
      }
      var maskLayer = _mask[layer];

      for (int y = minIY; y <= maxIY; y++)
      {
        if (!maskLayer.ContainsKey(y))
          maskLayer[y] = new Dictionary<int, GameFieldObject>();

        var row = maskLayer[y];

        for (int x = minIX; x <= maxIX; x++)
        {
          // A cell that was never written reads as null, the same as a cleared one.
          GameFieldObject o = !row.ContainsKey(x) ? null : row[x];
          if (value)
          {
            if (o != null)
            {
              Debug.LogErrorFormat("ERR542 Mask object {0} at cell {2}:{3} was overwritten with {1}.", o.libraryItem.id, fobject.libraryItem.id, x, y);
            }
            row[x] = fobject;
          }
          else
          {
            if (o == null)
            {
              Debug.LogErrorFormat("ERR541 Mask contains no object at cell {1}:{2} expected {0}.", fobject.libraryItem.id, x, y);
            }
            else if (o != fobject)
            {
              Debug.LogErrorFormat("ERR541 Mask contains wrong object {0} at cell {2}:{3} expected {1}.", o.libraryItem.id, fobject.libraryItem.id, x, y);
            }
            // The entry is nulled rather than removed, so every reader must treat both a null
            // value and a missing key as empty.
            row[x] = null;
          }
        }
      }
    }

    /// <summary>
    /// Bypasses layer remapping and conflict logging. Passing null clears the cell.
    /// </summary>
    public void SetObjectAt(int isoX, int isoY, GameFieldLayer layer, GameFieldObject gameFieldObject)
    {
      if (!_mask.ContainsKey(layer))
        _mask[layer] = new Dictionary<int, Dictionary<int, GameFieldObject>>();

      var maskLayer = _mask[layer];

      if (!maskLayer.ContainsKey(isoY))
        maskLayer[isoY] = new Dictionary<int, GameFieldObject>();

      var row = maskLayer[isoY];
      row[isoX] = gameFieldObject;
    }

    public GameFieldObject GetObjectAt(int isoX, int isoY, GameFieldLayer layer)
    {
      if (!_mask.ContainsKey(layer))
        return null;

      var maskLayer = _mask[layer];

      if (!maskLayer.ContainsKey(isoY))
        return null;

      var row = maskLayer[isoY];
      if (!row.ContainsKey(isoX))
        return null;

      return row[isoX];
    }

    /// <summary>
    /// Returns an object only when every cell of the w × h area holds that same object. Any gap, or
    /// a second object, gives null, and so does a w or h of 0, since the loops never run.
    /// </summary>
    public GameFieldObject GetSingleObjectAt(int isoX, int isoY, int w, int h, GameFieldLayer layer = GameFieldLayer.Default)
    {
      int maxIX = isoX + w - 1;
      int maxIY = isoY + h - 1;

      if (!_mask.ContainsKey(layer))
        return null;

      var maskLayer = _mask[layer];
      GameFieldObject resultObject = null;

      for (int y = isoY; y <= maxIY; ++y)
      {
        if (!maskLayer.ContainsKey(y))
          return null;

        var row = maskLayer[y];
        for (int x = isoX; x <= maxIX; ++x)
        {
          if (!row.ContainsKey(x) || row[x] == null)
            return null;

          if (resultObject == null)
            resultObject = row[x];
          else if (resultObject != row[x])
            return null;
        }
      }

      return resultObject;
    }

    /// <summary>
    /// Missing layers, rows and cells and null entries all count as empty. With ignoreDirt, cells
    /// holding item id "dirt" are also passed over. A w or h of 0 or less checks nothing and
    /// returns true.
    /// </summary>
    public bool IsEmpty(int isoX, int isoY, int w = 1, int h = 1, GameFieldLayer layer = GameFieldLayer.Default, bool ignoreDirt = false)
    {
      int maxIX = isoX + w - 1;
      int maxIY = isoY + h - 1;

      if (!_mask.ContainsKey(layer))
        return true;

      var maskLayer = _mask[layer];

      for (int y = isoY; y <= maxIY; ++y)
      {
        if (!maskLayer.ContainsKey(y))
          continue;

        var row = maskLayer[y];
        for (int x = isoX; x <= maxIX; ++x)
        {
          if (!row.ContainsKey(x))
            continue;

          if (row[x] != null)
          {
            if (ignoreDirt && row[x].libraryItem.id == "dirt")
              continue;

            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// True only when every cell in the area is filled, by any objects; not the negation of
    /// IsEmpty.
    /// </summary>
    public bool IsFull(int isoX, int isoY, int w = 1, int h = 1, GameFieldLayer layer = GameFieldLayer.Default)
    {
      int maxIX = isoX + w - 1;
      int maxIY = isoY + h - 1;

      if (!_mask.ContainsKey(layer))
        return false;

      var maskLayer = _mask[layer];

      for (int y = isoY; y <= maxIY; ++y)
      {
        if (!maskLayer.ContainsKey(y))
          return false;

        var row = maskLayer[y];
        for (int x = isoX; x <= maxIX; ++x)
        {
          if (!row.ContainsKey(x) || row[x] == null)
            return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Layer and row dictionaries survive, so later writes reuse them.
    /// </summary>
    public void Clear()
    {
      foreach (var maskLayer in _mask.Values)
        foreach (var row in maskLayer.Values)
          row.Clear();
    }
  }
}
