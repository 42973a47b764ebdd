/*
 * Draws the animated arrow cursor for buying a sector, pointing in one of four isometric
 * directions. The direction setter swaps in that direction's cursor and outline bitmaps and places
 * the cursor from an isometric point. It also stores a half-tile offset that sets the bob axis.
 * While the sprite is on stage, a 20 ms timer moves the bitmap back and forth along that offset
 * around the stored base point.
 */
using UnityEngine;
using com.evvidor;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using com.evvidor.geom;
using libs;
using EcoFarm.Core;

namespace com.evvidor.bigfarm.gui
{
    public class BuySectorCursor : flash.display.FSprite
    {
        public BuySectorCursor()
        {
            // Disables mouse interaction so the cursor does not catch clicks meant for objects
            // under it.
            mouseEnabled = false;

            m = new flash.geom.Matrix(1, 0, 0, 1, 0, 0);

            // All eight bitmaps are built up front at 192x120, so changing direction only swaps
            // bitmapData.
            _cursor_ne = new PNG_extension_ne(192, 120);
            _cursor_nw = new PNG_extension_nw(192, 120);
            _cursor_se = new PNG_extension_se(192, 120);
            _cursor_sw = new PNG_extension_sw(192, 120);

            _outline_ne = new PNG_extension_ne_outline(192, 120);
            _outline_nw = new PNG_extension_nw_outline(192, 120);
            _outline_se = new PNG_extension_se_outline(192, 120);
            _outline_sw = new PNG_extension_sw_outline(192, 120);

            _sprite  = new flash.display.FSprite();
            _sprite.x = 100;
            _sprite.y = 70;
            addChild( _sprite );

            _bitmap  = new flash.display.Bitmap( null );
            _bitmap.sortLayer = "Terrain";
            _bitmap.scaleX = _bitmap.scaleY = 0.999;
            _sprite.addChild( _bitmap );

            _outline  = new flash.display.Bitmap( null );
            _outline.sortLayer = "Terrain";
            _outline.scaleX = _outline.scaleY = 0.999;
            _sprite.addChild( _outline );

            // The setter is called only after every bitmap and point exists, because it reads
            // _point, _delta, _bitmap and _outline. Starting at -1 means the first real value
            // always counts as a change.
            _direction = -1;
            _currentCursor = null;
            _point = new flash.geom.Point( 0, 0 );
            _delta = new flash.geom.Point( 0, 0 );
			direction = 1;

            // With a repeat count of 0 the timer fires indefinitely; it is started only when the
            // sprite is added to the stage.
            _timer = new flash.utils.Timer(20, 0);
            _timer.addEventListener(flash.events.TimerEvent.TIMER, handlerTimer, false, 0, false);


            addEventListener("addedToStage", handlerAddedToStage, false, 0, false );
            addEventListener("removedFromStage", handlerRemovedFromStage, false, 0, false );

            // Turns off every 2D box collider under the sprite's target object.
            BoxCollider2D[] boxes = target.GetComponentsInChildren<BoxCollider2D>();
            foreach (BoxCollider2D box in boxes) {
                box.enabled = false;
            }
        }

        private void handlerTimer( flash.events.FEvent e )
        {
            flash.events.TimerEvent timerEvent = e as flash.events.TimerEvent;

            frame++;
            // The frame is treated as degrees, so one full sine cycle takes 360 ticks, about 7.2 s
            // at 20 ms. With progress in -1..1 the bitmap swings from the base point to base plus
            // twice the delta. For example, frame 90 gives point.x + 2*delta.x and frame 270 gives
            // point.x.
            double progress = Mathf.Sin((float)frame * Mathf.PI / 180f);

            _bitmap.x = _point.x + _delta.x + _delta.x * progress;
            _bitmap.y = _point.y + _delta.y + _delta.y * progress;
            timerEvent.updateAfterEvent();
        }

        private void handlerAddedToStage( flash.events.FEvent fevent )
        {
            _timer.start();
            // Resetting the frame makes each appearance start at sine 0, which is the base point
            // plus one delta.
            frame = 0;
        }

        private void handlerRemovedFromStage( flash.events.FEvent fevent )
        {
            _timer.stop();
            // reset also clears the timer's tick count, so the next start begins fresh.
            _timer.reset();
        }

        private PNG_extension_ne _cursor_ne;
        private PNG_extension_nw _cursor_nw;
        private PNG_extension_sw _cursor_sw;
        private PNG_extension_se _cursor_se;

        private PNG_extension_ne_outline _outline_ne;
        private PNG_extension_nw_outline _outline_nw;
        private PNG_extension_sw_outline _outline_sw;
        private PNG_extension_se_outline _outline_se;

        private flash.display.FSprite _sprite;
        private flash.display.Bitmap _bitmap;
        private flash.display.Bitmap _outline;
        private int _direction;
        private flash.display.BitmapData _currentCursor;
        private flash.display.BitmapData _currentOutline;
        private flash.utils.Timer _timer;
        private flash.geom.Matrix m;
        private flash.geom.Point _point;
        private flash.geom.Point _delta;
        private double frame;

        public int direction
        {
            get
            {
                return _direction;
            }
            set
            {
                // Half an isometric tile; it sets the size of the bob along each direction's axis.
                double offset = 0.5;
                Point3D loc = null;

                _direction = value;

                // 1 = ne, 0 = nw, 2 = se, 3 = sw. Any other value leaves loc null and keeps the
                // previous cursor, delta and position.
                switch (_direction)
                {
                    case 1:
                        _currentCursor = _cursor_ne;
                        _currentOutline = _outline_ne;
                        _outline.x = -167;
                        _outline.y = -20;
                        loc = GameField.isoToScreen( new Point3D( 6, 7, 0 ) );
                        _delta = GameField.isoToScreen( new Point3D( 0, -offset, 0 ) );
                        break;
                    case 0:
                        _currentCursor = _cursor_nw;
                        _currentOutline = _outline_nw;
                        _outline.x = -167;
                        _outline.y = -20;
                        loc = GameField.isoToScreen( new Point3D( 7, 6, 0 ) );
                        _delta = GameField.isoToScreen( new Point3D( -offset, 0, 0 ) );
                        break;
                    case 2:
                        _currentCursor = _cursor_se;
                        _currentOutline = _outline_se;
                        _outline.x = -167;
                        _outline.y = -20;
                        loc = GameField.isoToScreen( new Point3D( 5, 6, 0 ) );
                        _delta = GameField.isoToScreen( new Point3D( offset, 0, 0 ) );
                        break;
                    case 3:
                        _currentCursor = _cursor_sw;
                        _currentOutline = _outline_sw;
                        _outline.x = -167;
                        _outline.y = -20;
                        loc = GameField.isoToScreen( new Point3D( 6, 5, 0 ) );
                        _delta = GameField.isoToScreen( new Point3D( 0, offset, 0 ) );
                        break;
                }

                // The screen position of isometric (4,0,0) serves as the horizontal origin for
                // placing the cursor.
                Point3D center = GameField.isoToScreen( new Point3D(4, 0, 0) );

                _bitmap.bitmapData = _currentCursor;
                _outline.bitmapData = _currentOutline;

                if ( _currentCursor != null && loc != null )
                {
                    // The result is also saved in _point as the bob's base. The y value lifts the
                    // bitmap by its own height so its bottom edge sits on loc.y.
                    _bitmap.x = _point.x = loc.x - center.x;
                    _bitmap.y = _point.y = loc.y - _bitmap.bitmapData.height;
                }

                drawBorders();
            }
        }

        [System.Obsolete("Не реализовано")]
		public void drawBorders ()
        {
        }
    }
}
