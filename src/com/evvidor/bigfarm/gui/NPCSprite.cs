using System;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.transitions;
using libs;
using com.evvidor.assets;

namespace com.evvidor.bigfarm.gui
{
    /// <summary>
    /// Portrait of an NPC inside a fixed box; the image is loaded by NPC id and, with bottom-right
    /// alignment, pinned to the box's lower right corner.
    /// </summary>
    public class NPCSprite : flash.display.FSprite
    {
        /* Положение спрайта внутри контейнера */
        public static int ALIGN_BOTTOM_RIGHT = 3;

        private string _npc;
        private Double _width;
        private Double _height;
        private int _align;

        private AssetBitmap _asset;
        private flash.display.Bitmap _bitmap;

        /* Конструктор
         *
         * @param npc Идентификатор NPC
         * @param width Ширина контеинера
         * @param height Высота контеинера
         * @param align Положение спрайта внутри контейнера
         */
        public NPCSprite(string npc, Double width, Double height, int align = 3)
        {
            /* Setup vars */
            _width = width;
            _height = height;
            _align = align;

            // Going through the setter means construction and later changes share one load path.
            this.npc = npc;
        }

        /* Set NPC */
        public string npc
        {
            /* Set NPC */
            set
            {
                /* If had bitmap - change its bitmap data */
                if (this._bitmap != null)
                {
                    // The old image is cleared at once so a stale portrait is not shown while the
                    // new one loads.
                    this._bitmap.bitmapData = null;
                }

                /* If asset set - stop listening */
                if (this._asset != null)
                {
                    // The old asset's listener is dropped first, so a late load of the previous
                    // NPC cannot overwrite the new one.
                    this._asset.removeEventListener(com.evvidor.assets.AssetEvent.ASSET_LOADED, handlerNPCAssetLoaded, false);
                    _asset = null;
                }

                /* If value not empty - setup & load */
                this._npc = value;
                // A null id leaves the sprite empty with no asset attached.
                if (_npc != null)
                {
                    this._asset = com.evvidor.assets.AssetsManager.getInstance().getAssetBitmap(BigFarmGlobals.getNPCAssetURL(this._npc), "auto");
                    if (this._asset.state != Asset.STATE_LOADED)
                    {
                        this._asset.addEventListener(AssetEvent.ASSET_LOADED, handlerNPCAssetLoaded, false, 0, false);
                    } else {
                        // An asset that is already loaded is applied at once, since no load event
                        // would follow.
                        this.handlerNPCAssetLoaded(null);
                    }
                }
            }
        }

        /* Handle event: NPC asset loaded */
        private void handlerNPCAssetLoaded(flash.events.FEvent e = null)
        {
            /* Remove events listening */
            _asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerNPCAssetLoaded, false);

            /* If no bitmap yet - create it */
            if ( this._bitmap == null )
            {
                this._bitmap = new flash.display.Bitmap( null );
                this.addChild( this._bitmap );
            }
            this._bitmap.bitmapData = this._asset.bitmapData;
            this._bitmap.scaleX = this._bitmap.scaleY = 1;

            /* If align - boottom right - setup position */
            if (this._align == NPCSprite.ALIGN_BOTTOM_RIGHT)
            {
                // Positions depend on the bitmap's size, so they are worked out only after the
                // image data is known. Example: a 200x120 box and a 150x100 image give x = 50, y =
                // 20.
                this._bitmap.x = this._width - this._bitmap.bitmapData.width;
                this._bitmap.y = this._height - this._bitmap.bitmapData.height;
            }
        }

    }
}
