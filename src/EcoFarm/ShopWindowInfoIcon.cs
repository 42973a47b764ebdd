
/*
 * Shows one icon with a caption and forwards each setter to the serialized AssetIcon or Text. The
 * icon can be loaded by resource id, by LibraryItem or from a sprite, and SetCount hands the
 * have/required pair to TextColorSetter for colouring. Reset clears the caption and re-initializes
 * the icon.
 */
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;
using com.evvidor.iso;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;

namespace EcoFarm {
  public class ShopWindowInfoIcon : MonoBehaviour {
    [SerializeField]
    AssetIcon _icon;
    [SerializeField]
    Text _text;

    public void Reset() {
      _text.text = string.Empty;
      _icon.Initialize();
    }

    public string Text {
      set {
        _text.text = value;
      }
    }

    public void SetCount(int have, int required) {
      TextColorSetter.SetRequiredCount(_text, have, required);
    }

    public string ResourceId {
      set {
        _icon.LoadByResourceId(value);
      }
    }

    public LibraryItem LibraryItem {
      set {
        _icon.Load(value);
      }
    }

    public void LoadSprite(Sprite sprite, bool nativeSize = false) {
      _icon.Load(sprite, nativeSize, false);
    }

    public bool Enabled {
      set {
        // Passing false dims the icon to black at 30% alpha. Passing true restores opaque white,
        // the untinted colour.
        _icon.Color = !value ? new Color(0f, 0f, 0f, 0.3f) : new Color(1f, 1f, 1f, 1f);
      }
    }

  }
}
