/*
 * Shows the current farm owner's name under a localized caption, and loads their avatar when a URL
 * is given.
 */
using com.evvidor.bigfarm.data;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
  public class FieldOwnerInfoPanel : MonoBehaviour
  {
    [SerializeField]private AssetIcon _avatar;

    [SerializeField] private Text _text;

    private Player _player;

    public void setPlayer(Player player)
    {
      _player = player;

      // The "{1}" placeholder in the caption is replaced by a line break plus the owner's display
      // name.
      _text.text = com.evvidor.bigfarm.BigFarmTexts.TXT_CURR_FARM_OWNER.Replace("{1}", "\n" + player.displayName);

      refreshAvatar(player.avatarURL);
    }

    void refreshAvatar(string url)
    {
      // A null URL leaves the current avatar as it is.
      if (url != null)
        _avatar.Load(url);
    }
  }
}
