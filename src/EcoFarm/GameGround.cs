/*
 * Streams isometric ground sectors in around the camera and tracks which of them the player has
 * unlocked. OnGUI is throttled by time and camera movement; it scans a world grid around the view,
 * maps each point to a sector coordinate and lets TryShowSector create missing sectors. Each new
 * sector gets a sprite chosen by column (road, coast, harbor, sea or plain) and particles from the
 * field generator. SetSectorUnlocked and MarkAllSectorsLocked change the opened list, re-sprite
 * sectors and trim or regenerate particles on neighbours, collecting the affected sectors through
 * markDirty. LateUpdate then drains that dirty set once per frame, giving for-sale plates and
 * adjacency sprites to locked sectors that share an edge with an opened one.
 */
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.transport;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace EcoFarm
{
    public class GameGround : MonoBehaviour
    {
        /// <summary>
        /// Sector coordinate bounds used by GetSectorIndex to fold a coordinate pair into one
        /// dictionary key.
        /// </summary>
        private const int MinCoord = -100;
        private const int MaxCoord = 100;
        
        /// <summary>
        /// Margin in world units added on every side of the camera view when OnGUI scans for
        /// sectors: (100 - -100) * 2 = 400.
        /// </summary>
        private const int Offset = (MaxCoord - MinCoord) * 2;
        /// <summary>
        /// World-unit spacing of the OnGUI scan grid. It is also the squared camera move (about
        /// 11.3 units) needed before a rescan, and the opened list's initial capacity.
        /// </summary>
        private const int Step = 128;

        /// <summary>
        /// Iso units per sector: sector (x, y) starts at iso point (8x, 8y).
        /// </summary>
        private const int CellWidth = 8;

        /// <summary>
        /// Columns with IsoX of 7 or more are open sea: water sprite, no particles, never offered
        /// for sale. Column 6 is the coast and column 5 is partly harbor.
        /// </summary>
        private const int DeepSeaX = 7;
        /// <summary>
        /// The harbor covers rows HarborY to HarborY + HarborSizeY - 1, that is -2 through 2, in
        /// columns 5 and 6.
        /// </summary>
        private const int HarborY = -2;
        private const int HarborSizeY = 5;

        /// <summary>
        /// Minimum seconds between two OnGUI sector scans.
        /// </summary>
        private const float UpdateDeltaTime = 0.2f;
        private const bool SeaEnabled = true;

        /// <summary>
        /// When false, LateUpdate discards pending dirty sectors instead of putting for-sale plates
        /// on them.
        /// </summary>
        private bool _canBuySectors = true;

        [SerializeField] private GameGroundSector _sectorPrefab;

        [SerializeField] private Sprite _filler;
        
        [SerializeField] private Sprite _fillerLocked;

        [SerializeField] private Sprite _fillerWithRoad;
        
        [SerializeField] private Sprite _fillerWithRoadWall;

        [SerializeField] private Sprite _fillerWater;
        
        /// <summary>
        /// Indexed 0 to 3 by LateUpdate, according to which side borders an opened sector.
        /// </summary>
        [SerializeField] private Sprite[] _fillerAdjacent;
        
        /// <summary>
        /// Needs ten entries: 0 to 4 for column 6 and 5 to 9 for column 5 of the harbor, see
        /// GetSectorSprite.
        /// </summary>
        [SerializeField] private Sprite[] _fillerHarbor;
        
        [SerializeField] private Sprite[] _fillerHarborLocked;

        /// <summary>
        /// Indexed with a random value bounded by _fillerCoastLocked.Length, so it must be at least
        /// as long as that array.
        /// </summary>
        [SerializeField] private Sprite[] _fillerCoast;
        
        [SerializeField] private Sprite[] _fillerCoastLocked;

        [SerializeField] private Camera _camera;
        [SerializeField] private FieldGenerator fieldGenerator;

        private float _lastUpdateTime;

        /// <summary>
        /// Every sector created so far, keyed by GetSectorIndex; entries are only added here, never
        /// removed.
        /// </summary>
        private Dictionary<int, GameGroundSector> _objects;
        private Vector3 _lastCameraPosition;
        
        /// <summary>
        /// Unlocked sectors; membership decides particle trimming, adjacency and for-sale
        /// eligibility.
        /// </summary>
        private List<GameGroundSector> _openedSectors;
        
        /// <summary>
        /// Null when nothing is pending; markDirty creates it on demand and LateUpdate resets it to
        /// null.
        /// </summary>
        private HashSet<GameGroundSector> _dirtySectors;

        private void Awake()
        {
            if (_camera == null)
            {
                _camera = Camera.main;
            }

            _objects = new Dictionary<int, GameGroundSector>();
            _openedSectors = new List<GameGroundSector>(Step);
            
            transform.localPosition = BigFarmGlobals.ViewOffset;
        }

        public void SetCanBuySectors(bool value)
        {
            _canBuySectors = value;
        }

        private void LateUpdate()
        {
            // Dirty sectors gathered during the frame are handled here once, after all Update
            // calls.
            if (_dirtySectors != null)
            {
                if (!_canBuySectors)
                {
                    _dirtySectors = null;
                    return;
                }

                foreach (var sector in _dirtySectors)
                {
                    // A sector qualifies only if it is still locked, lies west of the deep sea,
                    // and GameField reports available territory at its iso origin.
                    if (!_openedSectors.Contains(sector) && 
                        sector.IsoX < DeepSeaX &&
                        GameField.avaliableTerritoryAt(sector.IsoX * CellWidth,
                            sector.IsoY * CellWidth))
                    {
                        // -1 means no opened sector shares an edge; diagonal neighbours do not
                        // count.
                        var direction = getAdjacentSectorDirection(sector.IsoX, sector.IsoY);
                        if (direction != -1)
                        {
                            fieldGenerator.AddForSalePlate(sector);

                            // Coast column 6 keeps its coast or harbor sprite and only gets the
                            // plate.
                            if (sector.IsoX < 6)
                            {
                                // The switch maps the opposite direction to a sprite index (1→3,
                                // 0→2, 2→0, 3→1); any other value leaves the sprite as it is.
                                direction = Direction.getOppositeDirection(direction);
                                switch (direction)
                                {
                                    case 1:
                                        sector.Sprite = _fillerAdjacent[3];
                                        break;
                                    case 0:
                                        sector.Sprite = _fillerAdjacent[2];
                                        break;
                                    case 2:
                                        sector.Sprite = _fillerAdjacent[0];
                                        break;
                                    case 3:
                                        sector.Sprite = _fillerAdjacent[1];
                                        break;
                                }
                            }
                        }
                    }
                }

                // Sectors that failed the checks are dropped too, and are reconsidered only when
                // they are marked dirty again.
                _dirtySectors = null;
            }
        }

        /// <summary>
        /// Relocks every opened sector and restores particles on it and on its locked neighbours,
        /// then drops the camera bounds.
        /// </summary>
        public void MarkAllSectorsLocked()
        {
            // Take a snapshot first. The list is cleared next, so tryAddParticlesOnSector finds no
            // opened neighbours and regenerates full, untrimmed particle sets.
            var onForSale = new HashSet<GameGroundSector>(_openedSectors);
            var changedSectors = new HashSet<GameGroundSector>();
            
            _openedSectors.Clear();

            foreach (var sector in onForSale)
            {
                sector.Sprite = GetSectorSprite(sector.IsoX, sector.IsoY, true);

                tryAddParticlesOnSector(sector);

                // The 3x3 block includes diagonals. Those neighbours were trimmed toward this
                // sector and need fresh particles, each at most once thanks to changedSectors.
                for (var dx = -1; dx <= 1; dx++)
                {
                    for (var dy = -1; dy <= 1; dy++)
                    {
                        var neighbourSector = GetSector(sector.IsoX + dx, sector.IsoY + dy);
                        if (neighbourSector != null && neighbourSector != sector &&
                            !onForSale.Contains(neighbourSector) && !changedSectors.Contains(neighbourSector))
                        {
                            changedSectors.Add(neighbourSector);
                            neighbourSector.Sprite = GetSectorSprite(neighbourSector.IsoX, neighbourSector.IsoY, true);

                            tryAddParticlesOnSector(neighbourSector);
                        }
                    }
                }
            }

            var cameraController = _camera.GetComponent<CameraController>();
            if (cameraController != null)
            {
                cameraController.ClearBounds();
            }
        }

        /// <summary>
        /// Unlocks the sector at (isoPtX, isoPtY), creating it first if no scan has reached it yet.
        /// </summary>
        public void SetSectorUnlocked(int isoPtX, int isoPtY)
        {
            TryShowSector(isoPtX, isoPtY);
            var sector = GetSector(isoPtX, isoPtY);
            // GetSector cannot return null here, because TryShowSector has just stored a sector
            // for this coordinate.
            sector.Sprite = GetSectorSprite(isoPtX, isoPtY, false);

            // Added before trimming, so the loop in trimNeighboursParticles skips this sector as
            // its own centre.
            _openedSectors.Add(sector);

            fieldGenerator.ClearParticlesFromGround(sector);
            // Neighbours lose the particles on their side facing this sector and are marked dirty,
            // so LateUpdate can offer them for sale.
            trimNeighboursParticles(isoPtX, isoPtY);

            var cameraController = _camera.GetComponent<CameraController>();
            if (cameraController != null)
            {
                cameraController.UpdateBounds(isoPtX, isoPtY);
            }
        }

        private int GetSectorIndex(int x, int y)
        {
            // Row-major key with rows 200 wide: (0, 0) gives 100 * 200 + 100 = 20100, and (1, 0)
            // gives 20101.
            return (y - MinCoord) * (MaxCoord - MinCoord) + x - MinCoord;
        }

        private GameGroundSector GetSector(int x, int y)
        {
            int key = GetSectorIndex(x, y);

            return _objects.ContainsKey(key) ? _objects[key] : null;
        }

        private void SetSector(int x, int y, GameGroundSector value)
        {
            int key = GetSectorIndex(x, y);
            _objects[key] = value;
        }

        /// <summary>
        /// Scans the area around the camera and creates the sectors not yet shown.
        /// </summary>
        private void OnGUI()
        {
            // OnGUI can run several times a frame; this time check limits scans to one per 0.2
            // seconds.
            if (Time.time - _lastUpdateTime < UpdateDeltaTime)
            {
                return;
            }

            var cameraTransform = _camera.transform;
            Vector3 cameraPos = cameraTransform.position;

            // _lastUpdateTime stays 0 until the first scan, so the first scan runs even if the
            // camera has not moved.
            if (_lastUpdateTime > 0 && (_lastCameraPosition - cameraPos).sqrMagnitude < Step)
            {
                return;
            }

            _lastUpdateTime = Time.time;
            _lastCameraPosition = cameraPos;

            float orthographicSize = _camera.orthographicSize;
            // Half the view width, from the half-height orthographic size and the screen aspect.
            // For example, size 100 on 1920x1080 gives about 177.8.
            float width = orthographicSize / Screen.height * Screen.width;
            
            Vector2 iterator;
            iterator = new Vector2();
            
            Vector3 isoPoint;
            isoPoint = new Vector3();
            // Samples every 128 world units across the view plus the 400-unit margin. Points that
            // fall in an already created sector are ignored by TryShowSector.
            for (iterator.x = cameraPos.x - width - Offset; iterator.x <= cameraPos.x + width + Offset; iterator.x += Step)
            {
                for (iterator.y = cameraPos.y - orthographicSize - Offset; iterator.y <= cameraPos.y + orthographicSize + Offset; iterator.y += Step)
                {
                    isoPoint.x = iterator.x;
                    isoPoint.y = iterator.y;
                    isoPoint.z = 0;

                    isoPoint = IsoMath.ToIso(isoPoint);

                    // Floor rather than a cast, so negative coordinates round down: iso x -3 gives
                    // sector -1, not 0.
                    int isoPtX = (int) Mathf.Floor(isoPoint.x / CellWidth);
                    int isoPtY = (int) Mathf.Floor(isoPoint.y / CellWidth);

                    TryShowSector(isoPtX, isoPtY);
                }
            }
        }

        /// <summary>
        /// Creates the sector at the given coordinate once: it places it, gives it the locked
        /// sprite and adds particles.
        /// </summary>
        private void TryShowSector(int isoPtX, int isoPtY)
        {
            if (GetSector(isoPtX, isoPtY) != null)
            {
                return;
            }

            var position = new Vector3(isoPtX * CellWidth, isoPtY * CellWidth);
            position = IsoMath.ToWorld(position);
            // Depth falls by 0.1 per unit of x + y, so sector (2, 3) gets z -0.5; this orders
            // sectors along the isometric diagonal.
            position.z = -0.1f * (isoPtX + isoPtY);

            var obj = Instantiate(_sectorPrefab, transform);
            obj.Initialize(isoPtX, isoPtY);
            // New sectors always start with the locked sprite; SetSectorUnlocked replaces it right
            // after creation when needed.
            obj.Sprite = GetSectorSprite(isoPtX, isoPtY, true);
            obj.transform.localPosition = position;
            SetSector(isoPtX, isoPtY, obj);

            tryAddParticlesOnSector(obj);
        }

        /// <summary>
        /// Rebuilds a sector's particles from scratch, except in road, sea and harbor cells, then
        /// trims them against opened neighbours.
        /// </summary>
        private void tryAddParticlesOnSector(GameGroundSector sector)
        {
            if (fieldGenerator == null)
            {
                return;
            }

            // Old particles are cleared before the column checks, so a sector skipped below ends
            // up with none.
            if (sector.GetParticles().Count > 0)
            {
                fieldGenerator.ClearParticlesFromGround(sector);
            }

            var unreachedBottom = false;
            // Column -1 is the road column.
            if (sector.IsoX == -1)
            {
                return;
            }

            if (sector.IsoX >= DeepSeaX)
            {
                return;
            }

            // Coast cells outside the harbor get particles with the unreachedBottom flag set.
            if (sector.IsoX == DeepSeaX - 1)
            {
                if (sector.IsoY >= HarborY && sector.IsoY < HarborY + HarborSizeY)
                {
                    return;
                }

                unreachedBottom = true;
            }

            if (sector.IsoX == DeepSeaX - 2 && sector.IsoY >= HarborY && sector.IsoY < HarborY + HarborSizeY)
            {
                return;
            }

            fieldGenerator.AddParticlesToField(sector, unreachedBottom);
            // Marking the sector dirty lets LateUpdate check whether the freshly decorated sector
            // should get a for-sale plate.
            markDirty(sector);

            checkForOpenedNeighbours(sector);
        }

        /// <summary>
        /// For each locked sector in the 3x3 block, trims the particles on the side facing the
        /// centre, hence the negated offsets. The opened centre itself is skipped.
        /// </summary>
        private void trimNeighboursParticles(int isoPtX, int isoPtY)
        {
            for (var dx = -1; dx <= 1; dx++)
            {
                for (var dy = -1; dy <= 1; dy++)
                {
                    var neighbourSector = GetSector(isoPtX + dx, isoPtY + dy);

                    if (neighbourSector != null)
                    {
                        if (!_openedSectors.Contains(neighbourSector))
                        {
                            fieldGenerator.TrimParticles(neighbourSector, -dx, -dy);
                            markDirty(neighbourSector);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims this sector toward each opened sector in its 3x3 block, passing the offset from
        /// this sector to that neighbour. It then clears particles along the road for the columns
        /// on either side of it.
        /// </summary>
        private void checkForOpenedNeighbours(GameGroundSector sector)
        {
            for (var dx = -1; dx <= 1; dx++)
            {
                for (var dy = -1; dy <= 1; dy++)
                {
                    var neighbourSector = GetSector(sector.IsoX + dx, sector.IsoY + dy);

                    if (neighbourSector != null && _openedSectors.Contains(neighbourSector))
                    {
                        fieldGenerator.TrimParticles(sector, dx, dy);
                        markDirty(neighbourSector);
                    }
                }
            }

            // Columns 0 and -2 flank the road column -1, so they lose the particles on the side
            // that touches it.
            if (sector.IsoX == 0)
            {
                fieldGenerator.ClearParticlesNearRoad(sector, FieldTrimmer.Side.Top);
            }
            else
            {
                if (sector.IsoX == -2)
                {
                    fieldGenerator.ClearParticlesNearRoad(sector, FieldTrimmer.Side.Bottom);
                }
            }
        }

        /// <summary>
        /// Picks a sprite by column: road at -1, water from 7, coast or harbor at 6, harbor at 5 in
        /// harbor rows, plain elsewhere. The locked flag selects the locked variant.
        /// </summary>
        private Sprite GetSectorSprite(int isoPtX, int isoPtY, bool locked)
        {
            if (isoPtX == -1)
            {
                // Rows -2 through 3 carry the road; other rows of that column show a wall.
                if (isoPtY > -3 && isoPtY < 4)
                {
                    return _fillerWithRoad;
                }

                return _fillerWithRoadWall;
            }

            if (isoPtX >= DeepSeaX)
            {
                return _fillerWater;
            }

            if (isoPtX == DeepSeaX - 1)
            {
                int index;
                
                if (isoPtY >= HarborY && isoPtY < HarborY + HarborSizeY)
                {
                    // Reversed order: row -2 maps to index 4 and row 2 to index 0.
                    index = HarborSizeY - (isoPtY - HarborY) - 1;

                    return !locked ? _fillerHarbor[index] : _fillerHarborLocked[index];
                }

                // A random pick, so a coast sector may get a different variant each time its
                // sprite is recomputed.
                index = Random.Range(0, _fillerCoastLocked.Length);
                return !locked ? _fillerCoast[index] : _fillerCoastLocked[index];
            }

            if (isoPtX == DeepSeaX - 2 && isoPtY >= HarborY && isoPtY < HarborY + HarborSizeY)
            {
                // Same reversed order shifted by 5: row -2 gives 9 and row 2 gives 5.
                int index = HarborSizeY - (isoPtY - HarborY) - 1 + HarborSizeY;
                return !locked ? _fillerHarbor[index] : _fillerHarborLocked[index];
            }

            return !locked ? _filler : _fillerLocked;
        }

        /// <summary>
        /// Returns the direction of the first opened edge neighbour, checked in the order x - 1
        /// (0), x + 1 (2), y - 1 (1), y + 1 (3), or -1 if there is none.
        /// </summary>
        private int getAdjacentSectorDirection(int x, int y)
        {
            if (isSectorOpenedAt(x - 1, y))
            {
                return 0;
            }

            if (isSectorOpenedAt(x + 1, y))
            {
                return 2;
            }

            if (isSectorOpenedAt(x, y - 1))
            {
                return 1;
            }

            if (isSectorOpenedAt(x, y + 1))
            {
                return 3;
            }

            return -1;
        }

        /// <summary>
        /// Linear search through the opened list, which holds sectors rather than coordinates.
        /// </summary>
        private bool isSectorOpenedAt(int x, int y)
        {
            var sector = GetSector(x, y);
            if (sector != null && _openedSectors.Contains(sector))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a sector to the set handled in the next LateUpdate; the set ignores repeats.
        /// </summary>
        private void markDirty(GameGroundSector sector)
        {
            if (_dirtySectors == null)
            {
                _dirtySectors = new HashSet<GameGroundSector>();
            }

            _dirtySectors.Add(sector);
        }
    }
}
