/*
 * Counter with a draggable resource icon, kept over a field object on screen. Initialize activates
 * it, wires the icon's drag and hit callbacks, plays "Show", and sets position and count.
 * LateUpdate keeps it over _firstHit every frame. Starting a drag plays "Hide" and ending it
 * deactivates the container. Each growing, unready object hit during the drag uses one unit of the
 * resource, or opens a quick-buy popup when none is left.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.library;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm
{
    public class InteractiveContainer : MonoBehaviour
    {
        [SerializeField]
        private InteractiveResource _resourceIcon;
        [SerializeField]
        private Text _counter;

        private LibraryItem _resource;
        private GameFieldObject _firstHit;

        public void Initialize(LibraryItem libraryItem, GameFieldObject firstHit)
        {
            gameObject.SetActive(true);
            _firstHit = firstHit;
            _resource = libraryItem;
            _resourceIcon.Initialize(libraryItem);
            _resourceIcon.OnEndDragHandler = OnEndDragHandler;
            _resourceIcon.OnBeginDragHandler = OnBeginDragHandler;
            _resourceIcon.OnHitObject = OnHitPlantObject;
            GetComponent<Animator>().SetTrigger("Show");
            UpdatePosition();
            UpdateCount();
        }

        void LateUpdate()
        {
            UpdatePosition();
        }

        private void UpdatePosition()
        {
            if (_firstHit == null)
            {
                return;
            }
            // Uses the object's world center projected to the screen, so the container follows
            // camera pans.
            var plantScreenPos = IsoMath.ToScreen(IsoMath.ObjectCenterWorld (_firstHit));
            transform.position = plantScreenPos;
        }

        private void UpdateCount()
        {
            var itemQty = GameController.instance.playerSelf.inventory.getItemQty(_resource.id);
            _counter.text = itemQty.ToString();
        }

        public void OnEndDragHandler()
        {
            gameObject.SetActive(false);
        }

        public void OnBeginDragHandler()
        {
            GetComponent<Animator>().SetTrigger("Hide");
        }

        public void OnHitPlantObject(GameFieldObject gameFieldObject)
        {
            // Objects without growData or already ready are skipped silently.
            if (gameFieldObject.growData != null && !gameFieldObject.growData.isReady())
            {
                if (GameController.instance.playerSelf.inventory.getItemQty(_resource.id) > 0)
                {
                    // One unit is removed before the growth speed-up, and the counter is refreshed
                    // afterwards.
                    GameController.instance.playerSelf.inventory.modifyItem(_resource.id, -1, true);
                    GameController.instance.onGrowSpeedUp(gameFieldObject);
                    UpdateCount();
                }
                else
                {
                    gameObject.SetActive(false);
                    Game.Facade.UserInterface.ShowQuickBuyBoosterPopup(
                        "item_bulb_fertilizer", 2, null, gameFieldObject.target.transform);
                }
            }
        }
    }
}
