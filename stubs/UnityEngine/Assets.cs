// Stand-in for Unity's engine (not Unity's code): assets. Nothing is drawn, so a texture is its size
// and bytes, a sprite its rectangle; missing art is a blank placeholder.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public byte[] bytes { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG or JPEG header; false when the bytes are neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!StandIn.ImageHeader.TryReadSize(data, out w, out h)) return false;
            bytes = data; width = w; height = h;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }

        internal static Sprite Blank(string name)
        {
            var s = Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        /// <summary>Shader values only change drawing, so they are dropped.</summary>
        public void SetFloat(string name, float value) { }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return _bytes; } }
    }

    public class ScriptableObject : Object
    {
    }
}
