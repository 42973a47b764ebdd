/*
 * One tile in the level-up window's list of newly available items. Initialize stores the library
 * item, lays out and loads its icon, sets the title and plays the level-up sound, so a list of n
 * items plays it n times. InitializeIcon picks which background images to show from the item's
 * field footprint, or from whether it has car data, and shifts the icon to sit on them.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.iso;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class LevelUpWindowNewAvailableItem : MonoBehaviour {

        [SerializeField] private ShopAssetIcon _assetIcon;
        [SerializeField] private Text _text;
        [SerializeField] private Image _objectBackground;
		[SerializeField] private Transform _objectBackgroundBig;
		[SerializeField] private Transform _objectBackgroundBigWater;
        [SerializeField] private Image _ground;
		
		private LibraryItem _libraryItem;

        public void Initialize(LibraryItem libraryItem)
        {
            _libraryItem = libraryItem;

            InitializeIcon();
            _text.text = libraryItem.title;

            BigFarmSounds.instance.playLevelUp();
        }
		
		public void InitializeIcon()
		{
            Vector2 groundSize = _libraryItem.fieldData == null ? new Vector2(0, 0) : com.evvidor.iso.IsoMath.GroundPixelSize(_libraryItem.fieldData.sizeX, _libraryItem.fieldData.sizeY);

		    // Half the height left over when the footprint is shorter than the ground image; e.g.
		    // a 120-high ground with an 80-pixel footprint gives 20. With no field data the
		    // footprint is 0, so the margin is half the ground height.
		    float groundMarginBottom = (_ground.rectTransform.sizeDelta.y - groundSize.y) / 2;

            _assetIcon.Offset = new Vector2(0f, _ground.rectTransform.anchoredPosition.y + 6f + groundMarginBottom);

            // Everything is hidden first because pooled tiles keep the previous item's state; each
            // branch below turns on only what it needs.
            _ground.gameObject.SetActive(false);
            _objectBackground.gameObject.SetActive(false);
			_objectBackgroundBig.gameObject.SetActive(false);
			_objectBackgroundBigWater.gameObject.SetActive(false);

            if (_libraryItem.fieldData != null)
            {
                // A fieldBackFrame of 2 wins over any size check and shows only the water
                // background.
                if (_libraryItem.fieldBackFrame == 2)
                {
                    _objectBackgroundBigWater.gameObject.SetActive(true);
                    _objectBackgroundBig.gameObject.SetActive(false);
                }
                else if (_libraryItem.fieldData.sizeX < 3 || _libraryItem.fieldData.sizeY < 3)
                {
                    _ground.gameObject.SetActive(true);
					_objectBackgroundBig.gameObject.SetActive(true);
                }
                else if (_libraryItem.fieldData.sizeX == 3 || _libraryItem.fieldData.sizeY == 3)
                {
                    _objectBackground.gameObject.SetActive(true);
                    _objectBackgroundBig.gameObject.SetActive(true);

                    _objectBackground.rectTransform.anchoredPosition = new Vector2(-10f, -55f);
                }
                else
                {
                    _ground.gameObject.SetActive(false);
                    _objectBackground.gameObject.SetActive(true);
                    _objectBackgroundBig.gameObject.SetActive(true);

                    // With both sides above 3, the background drops 20 per cell of sizeY; e.g.
                    // sizeY 5 puts it at y -100.
                    _objectBackground.rectTransform.anchoredPosition = new Vector2(-10f, -_libraryItem.fieldData.sizeY * 20);
                }
            }
            else
            {
                _objectBackgroundBig.gameObject.SetActive(true);

                if (_libraryItem.carData != null)
                {
                    _objectBackground.gameObject.SetActive(true);

                    _objectBackground.rectTransform.anchoredPosition = new Vector2(15f, -60f);

                    // Car icons are raised 100 above the ground's y, minus 30% of the ground
                    // height, replacing the offset set above.
                    _assetIcon.Offset = new Vector2(0f,
                        100f + _ground.rectTransform.anchoredPosition.y - _ground.rectTransform.sizeDelta.y * 0.3f);
                }
                else
                {
                    _objectBackground.gameObject.SetActive(true);

                    _objectBackground.rectTransform.anchoredPosition = new Vector2(-15f, -60f);

                    _assetIcon.Offset = new Vector2(0f, _ground.rectTransform.anchoredPosition.y);
                }

                
			}
			_assetIcon.Load(_libraryItem);
		}
    }
}
