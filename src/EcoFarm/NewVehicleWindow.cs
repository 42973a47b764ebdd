/*
 * Announces a newly received vehicle. Initialize sets a default title and an empty subtitle, then
 * SetVehicle loads the podium image for the vehicle id and shows the item title. SetVehicle
 * switches the title to the ship text for the boat garage type. The share button's visibility
 * comes from the caller. Clicking it only plays a click sound and closes the window, and clicking
 * the fader acts like the close button.
 */
namespace EcoFarm
{
    using com.evvidor.bigfarm;
    using com.evvidor.bigfarm.library;
    using com.evvidor.windows;

    using UnityEngine;

    public class NewVehicleWindow : WindowWithCloseButton, WindowWithActions
    {
        /// <summary>
        /// This garage type value selects the ship title instead of the vehicle title.
        /// </summary>
        private const int GarageTypeBoat = 8;

        [SerializeField] private AssetIcon _vehicle;
        [SerializeField] private ButtonWithText _buttonShare;
        [SerializeField] private UnityEngine.UI.Text _subtitle;
        
        private LibraryItem _libraryItem;

        public void Initialize(LibraryItem vehicle, bool shareButton)
        {
            Title = BigFarmTexts.TXT_SHARE_TITLE_NEW_VEHICLE;
            _subtitle.text = BigFarmTexts.TXT_EMPTY_STRING;

            SetVehicle(vehicle);

            _buttonShare.gameObject.SetActive(shareButton);
            _buttonShare.Title = BigFarmTexts.TXT_BTN_OK;
        }

        private void SetVehicle(LibraryItem libraryItem)
        {
            // The podium image path is built from the library item id as a relative content path.
            string url = "content/cars/podium/" + libraryItem.id + ".png";

            _vehicle.Load(url, false);
            _libraryItem = libraryItem;
            _subtitle.text = _libraryItem.title;

            if(_libraryItem.garageType == GarageTypeBoat)
            {
                Title = BigFarmTexts.TXT_SHARE_TITLE_NEW_SHIP;
            }
            else
            {
                Title = BigFarmTexts.TXT_SHARE_TITLE_NEW_VEHICLE;
            }
        }

        /// <summary>
        /// Despite its name, this handler shares nothing: it plays a click and closes the window.
        /// </summary>
        public void OnShareClick()
        {
            BigFarmSounds.instance.playClick();
            Game.Facade.WindowsManager.CloseWindow();
        }

        public void beforeWindowShown()
        {
        }

        public void afterWindowShown()
        {
        }

        public void beforeWindowHidden()
        {
        }

        public void afterWindowHidden()
        {
        }

        public void onFaderClick()
        {
            // Clicking the fader closes the window through the same path as the close button.
            OnCloseClick();
        }
    }
}
