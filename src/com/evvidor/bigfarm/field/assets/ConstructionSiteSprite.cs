/*
 * Builds the on-field look of a building under construction: back walls, an optional pooled crane,
 * a content layer, optional scaffolding and front walls, stacked in that order inside
 * constructionContainer, which sits 24 px down. The constructor sizes everything through
 * setNewSize, which recomputes the four floor corners in screen space and rebuilds both fence
 * walls from them. reset and destroy undo this state in a set order. The crane lives in the Unity
 * hierarchy rather than as a display child, so the filter, alpha and Material overrides forward
 * their values to it by hand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.evvidor.geom;
using com.evvidor.iso;
using EcoFarm;
using EcoFarm.Core;
using flash.display;
using flash.geom;
using libs;
using UnityEngine;
using Point = flash.geom.Point;
using IsoMath = com.evvidor.iso.IsoMath;

namespace com.evvidor.bigfarm.field.assets
{
    public class ConstructionSiteSprite:FSprite
    {
        /// <summary>
        /// Last footprint passed to setNewSize. They start at 0, so a fresh instance ignores a
        /// setNewSize(0,0,0) call.
        /// </summary>
        private int _isoSizeX;
        private int _isoSizeY;
        private int _isoSizeZ;
        /// <summary>
        /// Screen-space floor corners in the order (0,0), (sx,0), (sx,sy), (0,sy). createWalls
        /// reads entries 1 to 3.
        /// </summary>
        private Vector<Point3D> floorBoundingPoints;
        private FSprite _backWalls;
        private FSprite _frontWalls;
        /// <summary>
        /// Every fence piece made by createWalls, so setNewSize can detach the old pieces before it
        /// builds new ones.
        /// </summary>
        private List<FSprite> _wallPieces = new List<FSprite>();
        
        /// <summary>
        /// Requested crane visibility. It is forced to false when no crane object exists.
        /// </summary>
        private bool _craneVisible;
        
        public FSprite container;
        public Scaffolding scaffolding;
        private GameFieldObjectBuildingData _buildingData;

        private ConstructionSiteAnimation _animation;

        private List<Sprite> leftScaffolding;
		private List<Sprite> rightScaffolding;
		
		private Sprite leftFence;
		private Sprite rightFence;
		
		private Point size;
        private VisualCraneObject _craneObj;


        public FSprite constructionContainer;

        /// <summary>
        /// The addChild order sets the draw order: back walls, then container, then scaffolding,
        /// then front walls. The crane is parented to the container's Unity transform between those
        /// steps.
        /// </summary>
        public ConstructionSiteSprite(GameFieldObjectBuildingData buildingData,bool crane = true,bool scaffolding = true)
        {
            constructionContainer = new FSprite();
            floorBoundingPoints = new Vector<Point3D>();
            
            this.constructionContainer.addChild(_backWalls = new FSprite());
            if (crane)
            {
                _craneObj = Singleton<GarbageCollector>.Instance.Cache.GetFromCache<VisualCraneObject>(
                    Singleton<PrefabsList>.Instance.Crane);
                _craneObj.gameFieldObject = buildingData.gameFieldObject;
                _craneObj.transform.SetParent(this.constructionContainer.target.transform);
            }
            this.constructionContainer.addChild(container = new FSprite());
            if(scaffolding)
            {
              this.constructionContainer.addChild(this.scaffolding = new Scaffolding());
              this.scaffolding.x = 16;
            }
            this.constructionContainer.addChild(_frontWalls = new FSprite());

            // The building data and all child layers must exist before setNewSize runs, because it
            // positions _backWalls and _frontWalls and resizes scaffolding.
            _buildingData = buildingData;
            var data = _buildingData.gameFieldObject;
            setNewSize(data.isoSizeX,data.isoSizeY,data.isoSizeZ);
            
            // Footprints with a custom offset: 6x4 gets (32,0), 5x5 and 5x4 get (8,0), 6x6 and 5x3
            // get (24,0), 8x8 gets (60,0) and 7x7 gets (50,0). Any other size keeps whatever
            // offset the data already holds.
            if(data.isoSizeX == 6 && data.isoSizeY == 4)
                {
                    data.setCustomOffset(32,0);
                }
                else if(data.isoSizeX == 5 && data.isoSizeY == 5)
                {
                    data.setCustomOffset(8,0);
                } else if(data.isoSizeX == 6 && data.isoSizeY == 6)
                {
                    data.setCustomOffset(24,0);
                } else if(data.isoSizeX == 5 && data.isoSizeY == 3)
                {
                    
                    data.setCustomOffset(24,0);
                } else if(data.isoSizeX == 5 && data.isoSizeY == 4)
                {
                    data.setCustomOffset(8,0);
                } else if(data.isoSizeX == 8 && data.isoSizeY == 8)
                {
                    data.setCustomOffset(60,0);
                } else if(data.isoSizeX == 7 && data.isoSizeY == 7)
                {
                    data.setCustomOffset(50,0);
                }
            addChild(constructionContainer);
            
            constructionContainer.y = 24;
            
        }

        /// <summary>
        /// Lays out two fence rows from size, using the leftFence and rightFence sprites. The left
        /// row has size.x/4 pieces stepping (+28,-7), and the right row has size.y/2 pieces
        /// stepping (+15,+15). Each row is then shifted by its piece count. For example, size.x = 8
        /// gives 2 left pieces at (0,0) and (28,-7), and the row moves to (-20,34).
        /// </summary>
        public void setFences()
        {
            var area = size.x * size.y;
            var leftFences = new FSprite();
            var rightFences = new FSprite();
            double fencesLeftNum = 0;
            double fencesRightNum = 0;

            for (int i = 0; i < size.x/4; i++)
			{
			    var fenceLeft = new FSprite();
			    fenceLeft.sprite = this.leftFence;
			    leftFences.addChild(fenceLeft);
			    fenceLeft.x = i * 28;
			    fenceLeft.y = i * -7;
			    fencesLeftNum++;
			}
			
			for (int i = 0; i < size.y/2; i++) {
			    var fenceRight = new FSprite();
			    fenceRight.sprite = rightFence;
			    rightFences.addChild(fenceRight);
			    fenceRight.x = i * 15;
			    fenceRight.y = i * 15;
			    fencesRightNum++;
			} 

            addChild(leftFences);
            leftFences.x = fencesLeftNum * -10;
            leftFences.y = fencesLeftNum * 17;

            addChild(rightFences);
            rightFences.x = fencesRightNum * -30;
            rightFences.y = fencesRightNum * 10;
        }

        /// <summary>
        /// Creates the animation only once. Later calls keep the existing instance.
        /// </summary>
        public void startAnimation()
        {
            if(_animation == null){
                _animation = new ConstructionSiteAnimation(_buildingData,scaffolding);
            }
        }

        /// <summary>
        /// Does nothing until startAnimation has created an animation.
        /// </summary>
        public void update()
        {
            if(_animation!= null){
                _animation.update();
            }
        }
        
        public bool craneVisible
        {
            get => _craneVisible;
            // Setting true has no effect without a crane. Even when true, updateCraneVisibility
            // shows the crane only on footprints with isoSizeY of at least 4.
            set
            {
                _craneVisible = (_craneObj != null) 
                    ? value 
                    : false;

                updateCraneVisibility();
            }
        }

        /// <summary>
        /// Empties the vector first, so it always holds exactly four corners afterwards.
        /// </summary>
        private void calcFloorBoundingPoints(int sx, int sy)
        {
            while(floorBoundingPoints.length > 0)
                floorBoundingPoints.shift();
                
            floorBoundingPoints.push(IsoMath.isoToScreen(new Point3D(0, 0, 0), false));
            floorBoundingPoints.push(IsoMath.isoToScreen(new Point3D(sx, 0, 0), false));
            floorBoundingPoints.push(IsoMath.isoToScreen(new Point3D(sx, sy, 0), false));
            floorBoundingPoints.push(IsoMath.isoToScreen(new Point3D(0, sy, 0), false));
        }
        
        [Obsolete("Не реализовано")]
        private void createFloor()
        {
        }

        /// <summary>
        /// Builds one wall layer, front or back, from fence tiles. For each of the sz levels, it
        /// lays sx left-facing tiles stepping (+16,+16) and sy front-facing tiles stepping
        /// (-32,+8). Each level is raised by 15 px. For front walls, the layer is placed so its
        /// bottom lines up with the far corner's y (corner 2). Requires calcFloorBoundingPoints to
        /// have run first.
        /// </summary>
        private void createWalls(int sx, int sy, int sz, bool front)
        {
            int SEGMENT_HEIGHT = 30 * sz;
            int wallHeight = SEGMENT_HEIGHT;
            // Wall height is 30 px per level plus the lower of the two side corners. That makes
            // the bitmap tall enough to reach from the floor to the wall top.
            wallHeight += (int)Mathf.Max((float)floorBoundingPoints.args[1].y,(float)floorBoundingPoints.args[3].y);
            
            // Width spans from corner 3 (0,sy) to corner 1 (sx,0). For front walls, only its
            // height is used, to place _frontWalls.
            var wallsBreadthBD = new BitmapData((int)floorBoundingPoints.args[1].x-(int)floorBoundingPoints.args[3].x, wallHeight,true, 0);

            var wallsTile = new FSprite();
            wallsTile.x = floorBoundingPoints.args[3].x;
            wallsTile.y = -SEGMENT_HEIGHT;

            if (front)
            {
                _frontWalls.x = floorBoundingPoints.args[3].x;
                _frontWalls.y = floorBoundingPoints.args[2].y - wallsBreadthBD.height;
            }
            else
            {
                _backWalls.x = floorBoundingPoints.args[3].x;
                _backWalls.y = -SEGMENT_HEIGHT;
            }


            BitmapData firstLvlFencesY = new PNG_fence_left(16,36);
            BitmapData firstLvlFencesX = new PNG_fence_front(32,28);
            
            for (var k = 0; k < sz; k++)
            {
                Rectangle rect = new Rectangle(0, 0, firstLvlFencesY.width, firstLvlFencesY.height);
                // Front tiles start offset by corner 3's x and by the bitmap height less the wall
                // height. Back tiles start at (0,0).
                Point starPos = new Point((front ? floorBoundingPoints.args[3].x : 0), (front ? wallsBreadthBD.height - floorBoundingPoints.args[1].y - SEGMENT_HEIGHT :0));
                for (var i = 0; i < sx; i++)
                {
                    var newPoint = new Point(starPos.x  - floorBoundingPoints.args[3].x-firstLvlFencesY.width+8+i*16, starPos.y+SEGMENT_HEIGHT-firstLvlFencesY.height-k*15+20+i*16);
                    var picPng = new FSprite();
                    picPng.sprite = firstLvlFencesY.sprite;
                    // Recorded so the next setNewSize can remove this tile from whichever wall
                    // layer holds it.
                    _wallPieces.Add(picPng);
                    if (!front)
                    {
                        _backWalls.addChild(picPng);                        
                    }
                    else
                    {
                        _frontWalls.addChild(picPng);                        
                    }

                    picPng.x = newPoint.x+16;
                    picPng.y = newPoint.y-6;
                }

                rect = new Rectangle(0, 0, firstLvlFencesX.width, firstLvlFencesX.height);
                starPos = new Point((front ? floorBoundingPoints.args[1].x : 0), (front ? wallsBreadthBD.height - floorBoundingPoints.args[3].y - SEGMENT_HEIGHT :0));
                for (var i = 0; i < sy; i++)
                {
                    var newPoint = new Point(starPos.x  - floorBoundingPoints.args[3].x-32-i*32, starPos.y+SEGMENT_HEIGHT-firstLvlFencesX.height-k*15+8+i*8-1);
                    var picPng = new FSprite();
                    picPng.sprite = firstLvlFencesX.sprite;
                    _wallPieces.Add(picPng);
                    if (!front)
                    {
                        _backWalls.addChild(picPng);                        
                    }
                    else
                    {
                        _frontWalls.addChild(picPng);                        
                    }

                    picPng.x = newPoint.x+16;
                    picPng.y = newPoint.y-6;
                }
            }
            addChild(wallsTile);
        }

        /// <summary>
        /// Rebuilds the site for a new footprint, and returns early when the size is unchanged. The
        /// steps run in this order: reset, detach the old tiles, recompute the corners, then build
        /// the back and front walls, each one level high. After that it re-shows the crane and
        /// resizes the scaffolding.
        /// </summary>
        public void setNewSize(int sx, int sy, int sz)
        {
            if(_isoSizeX == sx
               && _isoSizeY == sy
               && _isoSizeZ == sz)
            {
               return;
            }
            
            _isoSizeX = sx;
            _isoSizeY = sy;
            _isoSizeZ = sz;
            reset();
            foreach (var piece in _wallPieces)
            {
                if (piece.parent != null)
                {
                    piece.parent.removeChild(piece);
                }
            }
            _wallPieces.Clear();
            calcFloorBoundingPoints(_isoSizeX,_isoSizeY);
            createFloor();
            // Walls are always built one level high here, whatever sz is.
            createWalls(sx,sy,1,false);
            createWalls(sx,sy,1,true);
            
            if(this._craneObj != null)
            {
               craneVisible = true;
               updateCraneVisibility();
            }

            if(this.scaffolding != null)
            {
                // setSize clears every scaffolding element, so the old count is saved and then
                // reapplied. This rebuilds the same number of elements on the new layout.
                int elements = this.scaffolding.totalElements;
                this.scaffolding.setSize( sx, sy, sz);
                this.scaffolding.totalElements = elements;
            }
        }

        private void updateCraneVisibility()
        {
            if (_craneObj != null)
            {
                // The crane is shown only when requested and when the footprint is at least 4
                // cells deep along y.
                _craneObj.gameObject.SetActive(_craneVisible && _isoSizeY >= 4);
            }
        }

        /// <summary>
        /// Hides the crane and clears the floor corners. If an animation is running, it is
        /// destroyed and a fresh one is started, so an active animation stays active after a reset.
        /// </summary>
        public void reset()
        {
            if (_craneObj != null)
            {
                _craneObj.gameObject.SetActive(false);
            }

            if (floorBoundingPoints != null)
            {
                while (floorBoundingPoints.length > 0)
                {
                    floorBoundingPoints.shift();                        
                }
            }

            if (_animation != null)
            {
                _animation.destroy();
                _animation = null;
                startAnimation();
            }
        }

        public void destroy()
        {
            // _animation is nulled before reset is called, so reset does not restart it.
            if (_animation != null)
            {
                _animation.destroy();
            }

            _animation = null;
            reset();
            if(_craneObj != null){
                // The crane goes back to the shared cache under the same prefab key it was taken
                // with, and the reference is dropped.
                EcoFarm.Core.Singleton<GarbageCollector>.Instance.Cache.ReturnToCache<VisualCraneObject>(EcoFarm.Core.Singleton<EcoFarm.PrefabsList>.Instance.Crane,_craneObj);
                _craneObj = null;
            }
            if (_backWalls != null && _backWalls.parent != null)
            {
                _backWalls.parent.removeChild(_backWalls);
            }
            _backWalls = null;
            if (_frontWalls != null && _frontWalls.parent != null)
            {
                _frontWalls.parent.removeChild(_frontWalls);
            }
            _frontWalls = null;
            floorBoundingPoints = null;
        }

        public override string filter
        {
            get => base.filter;
            set
            {
                base.filter = value;
                if(_craneObj != null){
                    // Clearing the filters maps to an empty outline string on the crane. Any other
                    // value is passed to the crane as is.
                    if(value != CLEAR_FILTERS){
                        _craneObj.SetOutline(value);
                    }else
                    {
                        _craneObj.SetOutline(string.Empty);
                    }
                }
            }
        }

        public override double alpha
        {
            get => base.alpha;
            set
            {
                base.alpha = value;
                if(_craneObj != null){
                    // Forwards the value just stored, cast to float.
                    _craneObj.SetAlpha((float)alpha);
                }
            }
        }

        public override Material Material
        {
            set
            {
                base.Material = value;
                if(_craneObj != null){
                    _craneObj.SetMaterial(Material);
                }
            }
        }
    }
}
