/*
 * Help arrow sprite for the tutorial: an animated arrow on the HUD layer that ignores the mouse
 * and records what it points at in target, targetObject and requirement. Given a positive time, it
 * attaches a TutorialInstance to its game object, and that component later calls offArrow so
 * BigFarmGUI removes the arrow. While obligatory and aimed at a GameFieldObject,
 * highlightFieldObject hooks a frame counter to that object's enterFrame event. kill undoes that
 * hook and clears the target fields.
 */
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.utils;
using flash.display;
using flash.events;
using libs;
using UnityEngine;

namespace com.evvidor.bigfarm {
    public class TutorialArrow:FSprite {
        
        /// <summary>
        /// Target kind codes for the int field target; UNDEFINED_TARGET (0) is the default and the
        /// value kill resets to.
        /// </summary>
        public static int UNDEFINED_TARGET = 0;
        public static int OBJECT_ON_FIELD = 1;
        public static int SHOP_BUTTON = 2;
        public static int SHOP_ITEM = 3;
        public static int PLACE_FOR_OBJECT_ON_FIELD = 4;
        public static int INVENTORY_BUTTON = 5;
        public static int INVENTORY_ITEM = 6;
        public static int CANCEL_BUTTON = 7;
        public static int BUY_EXTENSION = 8;
        public static int GARAGE_BUTTON = 9;
        public static int ACTION_SELL_BUTTON = 10;
        public static int ACTION_MOVE_BUTTON = 11;
        public static int TRIP_ITEM = 12;
        public static int VEHICLE_ON_FIELD = 13;
        public static int TAB_BUTTON = 14;
        public static int SPEEDUP_FOR_MONEY_BUTTON = 15;
        public static int SPEEDUP_FOR_OIL_BUTTON = 16;
        public static int BLDNG_PROD_WIN_SLOT_BTN = 17;
        public static int FRIENDS_PANEL_ITEM = 18;
        public static int RETURN_FROM_FRIEND_BTN = 19;
        public static int COLLECTION_ICON = 20;
        public static int MISSION_ICON = 21;
        public static int ACTION_STORE_BUTTON = 22;
        public static int FRIENDS_BUTTON = 23;
        public static int MISSIONS_BUTTON = 24;
        public static int SHOP_BUY_BUTTON = 25;
        public static int ROAD_OK_BUTTON = 26;
        public static int ROAD_BUY_BUTTON = 27;
        public static int DESTROY_BUTTON = 28;
        public static int BUILD_BUTTON = 29;
        private GUI_Tutorial_Arrow _layout;
        /// <summary>
        /// The int field hides the FSprite member of the same name, so the constructor reaches the
        /// display object through base.target.
        /// </summary>
        public int target = UNDEFINED_TARGET;
        /// <summary>
        /// Only when true does highlightFieldObject attach or detach the enterFrame handler.
        /// </summary>
        public bool obligatory = true;
        public com.evvidor.bigfarm.missions.MissionRequirement requirement;
        public object targetObject;
        private bool _fieldObjectHighlighted;
        private int _highlightCounter;

        private TutorialInstance tInst;

        /// <summary>
        /// A time of zero or less leaves the arrow up until something else removes it; a positive
        /// time attaches the timer component.
        /// </summary>
        public TutorialArrow(float time = 0) {
            addChild(_layout = new GUI_Tutorial_Arrow());
            _layout.animation = Resources.Load<AnimationClip>("Sprites/animation/arrow/arrow");
            _layout.sortLayer = "Hud";
            _layout.play();
            // Turning off mouse input on the arrow and its children keeps it from swallowing
            // clicks meant for the control it points at.
            mouseEnabled = false;
            mouseChildren = false;

            // Добавляем таймер времени
            if (time > 0)
            {
                // base.target is the FSprite's underlying game object, not the int target field,
                // so the timer component lives on the arrow itself.
                base.target.AddComponent<TutorialInstance>();
                tInst = base.target.GetComponent<TutorialInstance>();
                tInst.instance = this;
                tInst.time = time;
            }
        }

        public void offArrow()
        {
            BigFarmGUI.instance.killHelpArrow();
        }

        public void showFieldMarker(bool flag, int sizeX = 0, int sizeY = 0) {
        }

        /// <summary>
        /// Calls that pass the current state do nothing, so the handler is added at most once per
        /// on/off change.
        /// </summary>
        public void highlightFieldObject(bool flag) {
            if (flag != _fieldObjectHighlighted) {
                _fieldObjectHighlighted = flag;
                if (obligatory) {
                    GameFieldObject obj = targetObject as GameFieldObject;
                    if (obj != null) {
                        if (flag) {
                            obj.addEventListener("enterFrame", new EventDispatcher.Listen(handlerEnterFrame), false, 0, false);
                        } else {
                            obj.removeEventListener("enterFrame", new EventDispatcher.Listen(handlerEnterFrame), false);
                        }
                    }
                }
            }
        }
        
        public void kill() {
            // Unhighlighting first, while targetObject is still set, lets the enterFrame handler
            // be detached from the field object before the reference is cleared.
            this.highlightFieldObject(false);
            requirement = null;
            target = UNDEFINED_TARGET;
            targetObject = null;
            if (parent != null) {
                parent.removeChild(this);
            }
        }
        
        private void handlerEnterFrame(FEvent fevent) {
            // The counter cycles with a period of 40 frames: at 40 it resets to 0 and the
            // increment makes it 1, so it runs 1, 2, …, 40, 1, …
            if(_highlightCounter >= 40) {
                _highlightCounter = 0;
            } else if (_highlightCounter == 20) {
            }
            _highlightCounter++;
        }
    }
}
