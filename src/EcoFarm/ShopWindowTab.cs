/*
 * Extends WindowTab with a RawImage icon, a Type string and a Badge. In the editor, Reset finds
 * the child named "Icon" and copies the GameObject name into Type. SetIcon assigns a texture and
 * recomputes uvRect so the texture is drawn at its native pixel scale, centred in the icon rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
  public class ShopWindowTab : WindowTab {
    [SerializeField]
    RawImage _icon;
    [SerializeField]
    public string Type;

    [SerializeField]
    Badge _badge;

    protected override void Reset() {
      base.Reset();
      var icon = transform.Find("Icon");
      _icon = icon != null ? icon.GetComponent<RawImage>() : null;
      Type = gameObject.name;

      RepositionIcon();
    }

    void Awake() {
      UpdateState();
    }

    public void SetIcon(Sprite sprite) {
      // Uses the sprite's whole texture, not just the sprite's rect within it.
      SetIcon(sprite.texture);
    }

    public void SetIcon(Texture2D texture2D) {
      _icon.texture = texture2D;
      RepositionIcon();
    }

    public void SetBadgeValue(string val) {
      _badge.Value = val;
    }

    void RepositionIcon() {
      
      if (_icon == null) {
        return;
      }

      Texture texture = _icon.texture;
      if (texture == null) {
        _icon.uvRect = new Rect(0, 0, 1, 1);
        return;
      }

      Rect rect = _icon.rectTransform.rect;

      int bitmapWidth = texture.width;
      int bitmapHeight = texture.height;

      // The ratios are the fraction of the texture that fits in the rect. For example, a 64-wide
      // rect over a 128-wide texture gives ratioX 0.5 and x 0.25, so the middle half is shown
      // pixel for pixel.
      float ratioX = rect.width / bitmapWidth;
      float ratioY = rect.height / bitmapHeight;

      float x = (1 - ratioX) / 2;
      float y = (1 - ratioY) / 2;

      _icon.uvRect = new Rect(x, y, ratioX, ratioY);
    }

  }
}
