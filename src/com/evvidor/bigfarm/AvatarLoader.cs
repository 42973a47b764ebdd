using flash.display;
using UniRx;
using UnityEngine;

namespace com.evvidor.bigfarm
{
    /// <summary>
    /// A player's picture on the Flash display list: downloads the avatar URL and shows it at
    /// the given size once it arrives. A failed download leaves it empty.
    /// </summary>
    public class AvatarLoader : FSprite
    {
        private Bitmap _bitmap;
        private int _width;
        private int _height;

        // lazy, border, rounded and frame are the Flash version's look options; the picture here
        // is drawn plain.
        public AvatarLoader(string url, bool lazy, int width, int height, bool border, bool rounded, bool frame)
        {
            _width = width;
            _height = height;
            _bitmap = new Bitmap();
            addChild(_bitmap);

            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            ObservableWWW.GetWWW(url).Subscribe(onLoaded, error => Debug.LogWarning("AvatarLoader: " + url + ": " + error.Message));
        }

        private void onLoaded(WWW www)
        {
            Texture2D texture = new Texture2D(2, 2);
            www.LoadImageIntoTexture(texture);
            _bitmap.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            _bitmap.width = _width;
            _bitmap.height = _height;
        }
    }
}
