/*
 * Bitmap and BitmapData wrap a Unity sprite so that display code can read an image's size and keep
 * track of child game objects. Assigning bitmapData to a Bitmap copies that data's sprite onto the
 * display object. Width and height are read from the sprite's texture.
 */
using System;
using flash.geom;
using flash.display;

namespace flash.display
{
	public class Bitmap : DisplayObject
	{
		public Bitmap(BitmapData bitmapData = null):base()
		{

		    this.bitmapData = bitmapData;
		}

        public BitmapData _bitmapData;

        public BitmapData bitmapData
        {
            get { return _bitmapData; }
            set
            {
                // A null value, or one with no sprite, leaves the current sprite in place while
                // _bitmapData still takes the new value.
                if (value != null && value.sprite != null)
                    sprite = value.sprite;

                _bitmapData = value;
            }
        }

    }
}

namespace flash.display
{
    public class BitmapData
	{
		public UnityEngine.Sprite sprite;
		
		public UnityEngine.Texture2D _mainTex;

        public UnityEngine.GameObject[] childs;
		
		public bool _transparent;

        public flash.geom.Rectangle _rect;

        public BitmapData(int width = 0, int height = 0, bool transparent = true, double fillColor = 4294967295)
		{
            ctor(width, height, transparent, fillColor);
			_transparent = transparent;
		}

		private  void ctor(int param1, int param2, bool param3, double param4)
		{
		}

		public BitmapData clone()
		{
            // A new instance is returned; child objects stay with the original, so disposing the
            // result leaves them in place.
            BitmapData copy = (BitmapData)MemberwiseClone();
            copy.childs = null;
            return (copy);
		}


        public virtual int width
        {
            get
            {
                // Gives 0 until a sprite is assigned; after that it is the width of the sprite's
                // whole texture.
                if (sprite == null) return 0;
                return sprite.texture.width; 
            
            }
        }
        public virtual int height
        {
            get
            {

                if (sprite == null) return 0;
                return sprite.texture.height;

            }
        }



        public bool transparent
		{
			get { return _transparent; }

		}

		public int getPixel(int param1, int param2)
		{
			return (0);
		}
		
		public int getPixel32(int param1, int param2)
		{
			return (0);
		}

	
		public flash.geom.Rectangle rect
		{
			get { return _rect; }
		}
		
		public void dispose()
		{
			// Each entry in childs is passed to Destroy; a null array makes this do nothing.
			if (childs == null) return;
            
            for (int i=0; i<childs.Length; i++)
                UnityEngine.Object.Destroy(childs[i]);
		}
		
	}
}
