/*
 * Draws scaffolding around a building as columns of stacked clips. There are sy columns on the
 * front side and sx-1 on the left side. Each column is a child sprite. setSize creates the empty
 * columns; after that, elements are added or removed one at a time. Element n goes to floor n /
 * elementsPerRow and to a column chosen by n % elementsPerRow, so floors fill one complete ring at
 * a time. After each change, the top clip of a column gets a cap frame and the clip below it gets
 * a body frame.
 */
using System;
using EcoFarm;
using EcoFarm.Core;
using flash.display;
using flash.geom;
using libs;
using UnityEngine;

namespace com.evvidor.bigfarm.field.assets
{
    public class Scaffolding:FSprite
    {
        private int _isoSizeX;
        private int _isoSizeY;
        private int _isoSizeZ;
        private FSprite _contFront;
        private FSprite _contLeft;
        
        private int _totalElements;
        
        /// <summary>
        /// Vertical step in pixels between stacked clips in one column.
        /// </summary>
        public static int SEGMENT_HEIGHT = 26;

        public Scaffolding()
        {
            addChild(_contLeft = new FSprite());
            addChild(_contFront = new FSprite());
        }

        /// <summary>
        /// Clears every element and column, then creates empty columns for the new size. addElement
        /// needs these columns, so setSize must be called before elements are added.
        /// </summary>
        public void setSize(int sx,int sy,int sz)
        {
            reset();
            _isoSizeX = sx;
            _isoSizeY = sy;
            _isoSizeZ = sz;

            for (var i = 0; i < _isoSizeX - 1; i++)
            {
                _contLeft.addChild(new FSprite());
            }
            for (var i = 0; i < _isoSizeY; i++)
            {
                _contFront.addChild(new FSprite());
            }
        }
        public int maxElements
        {
            // One ring of elementsPerRow clips for each of the sz floors. For example, a 4x3x2
            // footprint gives (3+3)*2 = 12.
            get => (_isoSizeX-1 + _isoSizeY) * _isoSizeZ;
        }

        public int elementsPerRow
        {
            get => _isoSizeX-1 + _isoSizeY;
        }
        
        public int totalElements
        {
            get => _totalElements;
            // Steps one element at a time until the count matches. Nothing here bounds the value
            // by maxElements.
            set
            {
                if(_totalElements == value){
                    return;
                }
                while(_totalElements < value){
                    addElement();
                }
                while(_totalElements > value){
                    removeElement();
                }
            }
        }

        /// <summary>
        /// Frame for a clip on a given floor. Clips below floorTotal get body frame 2, 3 or 1,
        /// depending on whether (idxOnSide + floor*size) is a multiple of 9, or (that + 4) is a
        /// multiple of 10. A clip on the top floor gets 5 or 6 by column parity. A null sideIdx
        /// uses _isoSizeX for size; any other value uses _isoSizeY. For example, idxOnSide 0 on
        /// floor 0 below the top returns 2.
        /// </summary>
        public int getFrameIdxByFloor(int floor,int? sideIdx,int idxOnSide,int floorTotal)
        {
            if(floor < floorTotal)
            {
                if((idxOnSide + floor * (sideIdx == null ? _isoSizeX : _isoSizeY)) % 9 == 0)
                {
                    return 2;
                }
                if((4 + idxOnSide + floor * (sideIdx == null ? _isoSizeX : _isoSizeY)) % 10 == 0)
                {
                    return 3;
                }
                return 1;
            }
            return 5 + ((idxOnSide % 2));
        }
        
        public void addElement()
		{
            int index = _totalElements;
            // Example with a 4x3 footprint (6 per row): index 7 is floor 1, position 1, so front
            // column 1. Index 10 is floor 1, position 4, so left column 1.
            int floor = ((int)(UnityEngine.Mathf.Floor((float)(index / this.elementsPerRow))));
            int posInRow = index % elementsPerRow;
            int side = (posInRow < _isoSizeY ? 0 : 1);
            var fsprite = (posInRow >= _isoSizeY ? _contLeft : _contFront);
            int idxOnSide = (posInRow >= _isoSizeY ? posInRow - _isoSizeY : posInRow);
            var mc = (posInRow < _isoSizeY) 
                ? (MovieClip)new SYMB_Scaffolding_Front()
                    : (MovieClip)new SYMB_Scaffolding_Left();
    
            mc.gotoAndStop(((int)(UnityEngine.Random.value * (mc.spritesCount - 1))));
            
            flash.display.FSprite child = fsprite.getChildAt(idxOnSide) as FSprite;
           

            // floor equals floorTotal here, so the new clip always gets a top frame (5 or 6).
            mc.gotoAndStop((this.getFrameIdxByFloor(floor,side,idxOnSide,floor)));
            
            // Raised by 26 px for each clip already in the column. The side then adds a diagonal
            // step of 8 px (front) or 16 px (left) per column.
            mc.y = (-SEGMENT_HEIGHT * child.numChildren + idxOnSide * (side != 0 ? 16 : 8) + (side != 0 ? this._isoSizeY * 8 - 25 : this._isoSizeX * 16 - 38));
            mc.x = idxOnSide * (side != 0 ? 16 : -32) + (side != 0 ? -this._isoSizeY * 32 + 8 : this._isoSizeX * 16 - 47);
            
            child.addChild(mc);
            // The previous top of this column becomes a body clip one floor lower.
            if(child.numChildren > 1)
            {
                var scaf = child.getChildAt(child.numChildren-2) as MovieClip;
                scaf.gotoAndStop(this.getFrameIdxByFloor(floor - 1,side,idxOnSide,floor));
            }
            _totalElements++;
           
        }
		
		public void removeElement()
		{
           
			// Does nothing when there are no elements.
			if(_totalElements == 0)
			{
				return;
			}
			int index = this._totalElements - 1;
			int floor = (int)UnityEngine.Mathf.Floor((float)(index / this.elementsPerRow));
			int posInRow = index % this.elementsPerRow;
		    int side = (posInRow < this._isoSizeY ? 0 : 1);
			var fsprite = (posInRow >= _isoSizeY ? this._contLeft : this._contFront);
			int idxOnSide = (posInRow >= this._isoSizeY ? posInRow - this._isoSizeY : posInRow);
			var mc = (posInRow < this._isoSizeY)
                ? (MovieClip)new SYMB_Scaffolding_Front()
                    : (MovieClip)new SYMB_Scaffolding_Left();

			
            mc.gotoAndStop((int)(UnityEngine.Random.value * (mc.spritesCount - 1)));

			
			var child = fsprite.getChildAt(idxOnSide) as FSprite;
			// Drops the column's top clip. The clip left on top then gets a cap frame again, and
			// the clip under it a body frame.
			child.removeChildAt(child.numChildren-1);
			
			if(child.numChildren > 0)
			{
                var scaf = child.getChildAt(child.numChildren-1) as MovieClip;
				scaf.gotoAndStop(this.getFrameIdxByFloor(floor - 1,side,idxOnSide,floor-1));

				if(child.numChildren > 1)
				{
                    scaf = child.getChildAt(child.numChildren-2) as MovieClip;
					scaf.gotoAndStop(this.getFrameIdxByFloor(floor - 2,side,idxOnSide,floor-1));
				}
			}
				this._totalElements--;
		}
 
       /// <summary>
       /// Removes elements first and then the empty column sprites. Until setSize runs again, no
       /// column exists for addElement.
       /// </summary>
       public void reset()
		{
			for(;this._totalElements > 0;)
			{
				this.removeElement();
			}
            
            while (_contLeft.numChildren != 0)
            {
                _contLeft.removeChildAt(_contLeft.numChildren - 1);
            }
            
            
            while (_contFront.numChildren != 0)
            {
                _contFront.removeChildAt(_contFront.numChildren - 1);
            }
		}

        public int isoSizeX => _isoSizeX;
        public int isoSizeY => _isoSizeY;
        public int isoSizeZ => _isoSizeZ;
    }
}
