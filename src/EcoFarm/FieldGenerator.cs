/*
 * Scatters decorative ground particles over 8×8 sectors, thins them toward neighbours and roads,
 * and pools removed particles by prefab index for reuse. AddParticlesToField seeds its own
 * generator from the sector position, so a given sector always gets the same layout. It picks a
 * density-based share of cells, then adds the particles in grid order. Trimming, road clearing and
 * for-sale plate placement take particles out of a sector's set and park them under
 * cacheContainer, and both particle getters draw from that pool before instantiating. Awake
 * creates the trimmer, so it must run before any trimming or road clearing.
 */
using System.Collections.Generic;
using UnityEngine;



namespace EcoFarm
{
  public class FieldGenerator : MonoBehaviour
  {
    private const int sectorSize = 8;

    /// <summary>
    /// Offsets applied to sector cell coordinates before they are used as the random seed.
    /// </summary>
    private const int isoXMin = -100;

    private const int isoYMin = -100;

    [SerializeField] private FieldGeneratorConfig config;

    [SerializeField] private Transform cacheContainer;

    [SerializeField] private GroundParticle ForSalePlate;

    private RandomGenerator random = new RandomGenerator();

    private List<Vector2Int> cellsField;

    private List<Vector2Int> cellsFieldCoastLine;

    private FieldTrimmer trimmer;

    private Dictionary<int, List<GroundParticle>> cache;

    public void Awake()
    {
      trimmer = new FieldTrimmer(sectorSize);
    }

    public void AddParticlesToField(GameGroundSector sector, bool withCoastline)
    {
      int tx = sector.IsoX * sectorSize - isoXMin;
      int ty = sector.IsoY * sectorSize - isoYMin;
      // For example, sector (0,0) gives tx = ty = 100 and a seed of 100·1234 + 100·4321 = 555500.
      random.Initialize(tx * 1234 + ty * 4321);

      var freeCells = withCoastline ? getEmptyCoastLineField() : getEmptyBaseField();
      var result = new HashSet<Vector2Int>();

      int cellsCount = freeCells.Count;
      // Draws random cells without repeats until cellsCount × Density are chosen. With 64 cells
      // and a Density of 0.5, that is 32.
      while (freeCells.Count > 0 && result.Count < (cellsCount * config.Density))
      {
        int cellIndex = (int)(freeCells.Count * random.NextFloat());
        result.Add(freeCells[cellIndex]);
        freeCells.RemoveAt(cellIndex);
      }

      // A fresh copy of the cell list is needed because the first pass emptied it. Walking it adds
      // the chosen cells in grid order, with offsets in [-0.25, 0.25] and a last argument of 64 -
      // i that falls as i rises.
      freeCells = withCoastline ? getEmptyCoastLineField() : getEmptyBaseField();
      for (int i = 0; i < freeCells.Count; i++)
      {
        var cell = freeCells[i];
        if (result.Contains(cell))
        {
          sector.AddParticle(getNextParticle(), cell, 0.25f - 0.5f * random.NextFloat(), 0.25f - 0.5f * random.NextFloat(), 64 - i);
        }
      }
    }

    private void clearParticles(GameGroundSector sector, HashSet<GroundParticle> particles)
    {
      sector.GetParticles().ExceptWith(particles);
      placeParticlesToCache(particles);
    }

    /// <summary>
    /// Removes every particle in the 2×2 block where RowIndex is 3–4 and ColumnIndex is 3–4, then
    /// places the plate at (3,3).
    /// </summary>
    public void AddForSalePlate(GameGroundSector sector)
    {
      var sectorTiles = sector.GetParticles();
      var tilesToDelete = new HashSet<GroundParticle>();
      var target = new Vector2Int(3, 3);
      foreach (var tile in sectorTiles)
      {
        if (tile.RowIndex >= target.x && tile.ColumnIndex >= target.y
                                      && tile.RowIndex <= (target.x + 1) && tile.ColumnIndex <= (target.y + 1))
        {
          tilesToDelete.Add(tile);
        }
      }
      // clearParticles removes the tiles from the sector before pooling them. Pooling then empties
      // tilesToDelete itself.
      clearParticles(sector, tilesToDelete);
      sector.AddParticle(getForSaleParticle(), target, 0, 0, 24);
    }

    public void TrimParticles(GameGroundSector sector, int deltaX, int deltaY)
    {
      // Straight edges are trimmed at twice the configured density, corners at the plain density.
      float density = config.Density * (deltaX == 0 || deltaY == 0 ? 2 : 1);
      var result = trimmer.GetTrimmedParticles(sector, deltaX, deltaY, density);
      clearParticles(sector, result);
    }

    public void ClearParticlesNearRoad(GameGroundSector sector, FieldTrimmer.Side side)
    {
      // Next to roads the density is five times the configured value, with a starting height limit
      // of 2.
      var result = trimmer.ClearSide(sector, side, config.Density * 5, 2);
      clearParticles(sector, result);
    }

    public void ClearParticlesFromGround(GameGroundSector sector)
    {
      placeParticlesToCache(sector.GetParticles());
    }

    /// <summary>
    /// Clears the set it is given after moving each particle under cacheContainer.
    /// </summary>
    private void placeParticlesToCache(HashSet<GroundParticle> particles)
    {
      foreach (var particle in particles)
      {
        addParticleToCache(particle);
        particle.transform.SetParent(cacheContainer, false);
      }
      particles.Clear();
    }

    /// <summary>
    /// The pool is created lazily and holds one list per PrefabIndex.
    /// </summary>
    private void addParticleToCache(GroundParticle particle)
    {
      if (cache == null)
        cache = new Dictionary<int, List<GroundParticle>>();

      List<GroundParticle> item;

      if (cache.ContainsKey(particle.PrefabIndex))
        cache.TryGetValue(particle.PrefabIndex, out item);
      else
      {
        item = new List<GroundParticle>();
        cache.Add(particle.PrefabIndex, item);
      }

      item.Add(particle);
    }

    /// <summary>
    /// The 8×8 cell list is built once. A copy is returned because callers remove entries from it.
    /// </summary>
    private List<Vector2Int> getEmptyBaseField()
    {
      if (cellsField == null || cellsField.Count == 0)
      {
        cellsField = createEmptyField(0, 0, sectorSize, sectorSize);
      }
      return new List<Vector2Int>(cellsField);
    }

    private List<Vector2Int> getEmptyCoastLineField()
    {
      if (cellsFieldCoastLine == null || cellsFieldCoastLine.Count == 0)
      {
        // The coastline field covers only x 0–3 across the full y range 0–7.
        cellsFieldCoastLine = createEmptyField(0, 0, sectorSize / 2, sectorSize);
      }
      return new List<Vector2Int>(cellsFieldCoastLine);
    }

    private List<Vector2Int> createEmptyField(int startX, int startY, int endX, int endY)
    {
      var emptyField = new List<Vector2Int>();
      for (int x = startX; x < endX; x++)
      {
        for (int y = startY; y < endY; y++)
        {
          emptyField.Add(new Vector2Int(x, y));
        }
      }
      return emptyField;
    }

    /// <summary>
    /// Chooses uniformly among entries whose CreationProbability is at least the roll, so entries
    /// with a higher probability stay eligible for more rolls. A roll of 0.7 leaves only entries at
    /// 0.7 or above, and null is returned if there are none.
    /// </summary>
    private FieldGeneratorConfig.FieldParticleEntry getPrefabCheckProbability(float probability)
    {
      var probabilityFiltered = config.Elements.FindAll(p => p.CreationProbability >= probability);
      if (probabilityFiltered.Count > 0)
        return probabilityFiltered[(int)(probabilityFiltered.Count * random.NextFloat())];
      return null;
    }

    private GroundParticle getNextParticle()
    {
      var prefabIndex = getPrefabCheckProbability(random.NextFloat());
      if (prefabIndex == null)
        return null;

      var index = config.Elements.IndexOf(prefabIndex);

      GroundParticle particlePooling = tryGetParticleFromCache(index);
      if (particlePooling != null)
        return particlePooling;

      var particle = Instantiate(config.Elements[index].Prefab);
      particle.PrefabIndex = index;
      return particle;
    }

    private GroundParticle getForSaleParticle()
    {
      // The plate uses index Elements.Count, one past the last config entry, so its pool bucket
      // never mixes with config prefabs.
      var index = config.Elements.Count;

      GroundParticle particlePooling = tryGetParticleFromCache(index);
      if (particlePooling != null)
        return particlePooling;

      var particle = Instantiate(ForSalePlate);
      particle.PrefabIndex = index;

      return particle;
    }

    /// <summary>
    /// Takes the most recently pooled particle first, and returns null when that bucket is empty or
    /// missing.
    /// </summary>
    private GroundParticle tryGetParticleFromCache(int prefabIndex)
    {
      if (cache == null)
        return null;

      List<GroundParticle> item;

      if (cache.TryGetValue(prefabIndex, out item) && item.Count > 0)
      {
        var particle = item[item.Count - 1];
        item.RemoveAt(item.Count - 1);
        return particle;
      }

      return null;
    }

    /// <summary>
    /// Multiplicative congruential generator with multiplier 16807 and modulus 2³¹ − 1. Each
    /// NextFloat advances the seed and divides it by modulus + 1 to scale it toward the unit range.
    /// </summary>
    private class RandomGenerator
    {
      private const int modulus = 2147483647;
      private const int multiplier = 16807;

      private int seed;

      public void Initialize(int seed)
      {
        this.seed = seed;
      }

      public float NextFloat()
      {
        seed = multiplier * seed % modulus;
        if (seed < 0)
        {
          seed += modulus;
        }
        return seed / (modulus + 1f);
      }
    }
  }
}
