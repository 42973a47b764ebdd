/*
 * Tag rule over an arbitrary set of grid cells, built from inclusive rectangles. In preCheck it
 * rejects an object whose footprint is partly inside and partly outside the cells. In isObjectIn
 * it matches only a footprint that lies wholly inside. It does not test the object's own tags;
 * TagCheckers compares them afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.evvidor.bigfarm.field.checkers
{
    public class TagCheckerMask:TagChecker
    {
        /// <summary>
        /// Bounding box of every added rectangle. Removing areas never shrinks it.
        /// </summary>
        private bool _boundsExists;
        private int _x1;
        private int _y1;
        private int _x2;
        private int _y2;

        /// <summary>
        /// Only the keys matter; each marked cell maps to true.
        /// </summary>
        private Dictionary<Vector2Int,object> _mask= new Dictionary<Vector2Int, object>();

        public TagCheckerMask(string tag):base(tag)
        {
        }
        
        public void addRectangleArea(int x1,int y1,int x2,int y2)
        {
            // An inverted rectangle is logged but not rejected. Its loops then mark no cells.
            if(x1 > x2 || y1 > y2)
            {
                Debug.LogError("Incorrect tagged sector");
            }
            if(!_boundsExists || x1 < _x1)
            {
                this._x1 = x1;
            }
            if(!_boundsExists || x2 > _x2)
            {
                this._x2 = x2;
            }
            if(!_boundsExists || y1 < _y1)
            {
                this._y1 = y1;
            }
            if(!_boundsExists || y2 > _y2)
            {
                this._y2 = y2;
            }
            _boundsExists = true;
            for(int i = x1; i <= x2; i++)
            {
                for(int j = y1; j <= y2; j++)
                {
                    _mask[new Vector2Int(i, j)] = true;
                }
            }
            redraw();
        }
        public void removeRectangleArea(int x1,int y1,int x2,int y2)
        {
            if(x1 > x2 || y1 > y2)
            {
                Debug.LogError("Incorrect tagged sector");
            }
            for(int i = x1; i <= x2; i++)
            {
                for(int j = y1; j <= y2; j++)
                {
                    _mask.Remove(new Vector2Int(i, j));
                }
            }
            redraw();
        }
        
        
        public override bool preCheck(GameFieldObject gameFieldObject)
        {
            if(isRectPartiallyIntersect(gameFieldObject.isoX, gameFieldObject.isoY, gameFieldObject.isoSizeX, gameFieldObject.isoSizeY))
            {
                return false;
            }
            return base.preCheck(gameFieldObject);
        }

        public override bool isObjectIn(GameFieldObject gameFieldObject)
        {
            return isRectInside(gameFieldObject.isoX, gameFieldObject.isoY, gameFieldObject.isoSizeX, gameFieldObject.isoSizeY);
        }
        
        /// <summary>
        /// True when every footprint cell is marked. A zero-sized footprint has no cells, so it
        /// returns true.
        /// </summary>
        public bool isRectInside(int rectX,int rectY,int sizeX,int sizeY)
        {
            for(int i = rectX; i < rectX+sizeX; i++)
            {
                for(int j = rectY; j < rectY+sizeY; j++)
                {
                    if(!_mask.ContainsKey(new Vector2Int(i,j)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True only when some cells are marked and some are not. For example, with a mask over
        /// 0..2 by 0..2, a 2x2 object at (2,2) covers (2,2), which is marked, and (3,2), which is
        /// not, so this returns true.
        /// </summary>
        public bool isRectPartiallyIntersect(int rectX, int rectY, int sizeX, int sizeY)
        {
            bool intersects = false;
            bool intersectsSome = false;
            for(int i = rectX; i < rectX + sizeX; i++)
            {
                for(int j = rectY; j < rectY + sizeY; j++)
                {
                    if(_mask.ContainsKey(new Vector2Int(i,j)))
                    {
                        intersects = true;
                    }
                    else
                    {
                        intersectsSome = true;
                    }
                }
            }
            return intersects && intersectsSome;
        }
    }
}
