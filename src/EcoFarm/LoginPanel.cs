/*
 * Sets the sign-in panel's texts and links each of its three buttons to the matching LoginHelper
 * call. A guest login starts at once, while Facebook and Odnoklassniki continue only after the
 * network grants the login. In both cases LoginHelper records the chosen network and hides the
 * panel before loading the game.
 */
using EcoFarm.Game;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    /// <summary>
    /// The first launch's choice of how to sign in: as a guest, with Facebook or with Odnoklassniki.
    /// </summary>
    public class LoginPanel : MonoBehaviour
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private ButtonWithText _buttonGuest;
        [SerializeField] private ButtonWithText _buttonFacebook;
        [SerializeField] private ButtonWithText _buttonOk;

        /// <summary>
        /// Listeners are added only here, and Unity runs Awake once per component, so no button
        /// gets a second handler. The two network names are fixed strings, not localized texts.
        /// </summary>
        private void Awake()
        {
            _titleText.text = LocalTexts.Login;
            _buttonGuest.Title = LocalTexts.GuestLogin;
            _buttonFacebook.Title = "Facebook";
            _buttonOk.Title = "Odnoklassniki";
            _buttonGuest.onClick.AddListener(OnGuestClick);
            _buttonFacebook.onClick.AddListener(OnFacebookClick);
            _buttonOk.onClick.AddListener(OnOkClick);
        }

        public void ShowPanel()
        {
            gameObject.SetActive(true);
        }

        public void HidePanel()
        {
            gameObject.SetActive(false);
        }

        private void OnGuestClick()
        {
            Facade.LoginHelper.LoginAsGuest();
        }

        private void OnFacebookClick()
        {
            Facade.LoginHelper.LoginToFacebook();
        }

        private void OnOkClick()
        {
            Facade.LoginHelper.LoginToOk();
        }
    }
}
