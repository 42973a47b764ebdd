/*
 * SetPlayer fills the name, the level and the action icons for the visited player. Show and Hide
 * toggle the whole HUD object. ReputationIcon and HomeButton are public transforms that other code
 * can use as target points.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The HUD on a friend's farm: whose farm it is, the help actions left today and the button
    /// back home.
    /// </summary>
    public class FriendHud : MonoBehaviour, IFriendHud
    {
        [SerializeField] private Text _nameText;
        [SerializeField] private Text _levelText;
        [SerializeField] private FriendActionsIconsPanel _friendActionsIconsPanel;

        [Header("Gui Icons (for flying bonuses)")]
        [SerializeField] public Transform ReputationIcon;
        [SerializeField] public Transform HomeButton;

        public FriendActionsIconsPanel FriendActionsIconsPanel
        {
            get { return _friendActionsIconsPanel; }
        }

        public void SetPlayer(Player player)
        {
            _nameText.text = player.displayName;
            _levelText.text = player.level.ToString();
            // GameController's count is cast to int. The panel lights that many of its icons, so a
            // count above the icon total simply lights them all.
            _friendActionsIconsPanel.Initialize((int)GameController.instance.getNumOfActionsOnFriendField(player));
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnHomeClick()
        {
            BigFarmSounds.instance.playClick();
            // Leaving the friend's farm is left entirely to GameController; this HUD does not hide
            // itself here.
            GameController.instance.returnOwnField();
        }
    }
}
