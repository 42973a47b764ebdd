/*
 * Daily bonus window. Before it is shown, it fills in the texts and gives each item its day index
 * and its offset from CurrentDay. The take button claims the bonus, closes the window and raises
 * TakeClick.
 */
using System;
using com.evvidor.assets;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.windows;
using flash.geom;
using UnityEngine;
using UnityEngine.UI;
using Point = flash.geom.Point;

namespace EcoFarm {
	public class DailyBonusWindow : WindowWithCloseButton, WindowWithActions {
		public event Action TakeClick;
        
		[SerializeField] private Text _descriptionText;
		[SerializeField] private NpcImage _npcImage;
		[SerializeField] private DailyBonusWindowItem[] _items;
		
		[SerializeField] private ButtonWithText _takeButton;

		private int _currentDay;
		private AssetBitmap _asset;

		public int CurrentDay {
			get { return _currentDay; }
			set { _currentDay = value; }
		}

		public void beforeWindowShown() {
			_npcImage.SetNpc(NPC.HUCKSTER);
			_descriptionText.text = BigFarmTexts.TXT_DAILY_BONUS_DESCRIPTION;
			_takeButton.Title = BigFarmTexts.TXT_DAILY_BONUS_BTN_TAKE;
			Title = BigFarmTexts.TXT_DAILY_BONUS_TITLE;
			
			for (var i = 0; i < _items.Length; i++) {
				_items[i].Day = i;
				// CurrentDay counts from 1 and must be set before the window is shown. With
				// CurrentDay 3, items 0 and 1 get negative offsets, item 2 gets 0 and item 3 gets
				// 1.
				_items[i].RelativeDay = i + 1 - _currentDay;
			}
		}

		public void afterWindowShown() {
		}

		public void beforeWindowHidden() {
		}

		public void afterWindowHidden() {
		}

		public void onFaderClick() {
		}

		public void OnTakeClick() {
			BigFarmSounds.instance.playClick();
			
			var point = new Point(0, 0);
			// Today's item supplies the world position passed to the bonus claim. If no item has
			// offset 0, the point stays at 0,0.
			for (var i = 0; i < _items.Length; i++) {
				var item = _items[i];
				if (item.RelativeDay == 0) {
					point = new Point(item.transform.position.x, item.transform.position.y);
					break;
				}
			}

			GameController.instance.takeDailyBonus(point);
			
			CloseForce();
			
			if (TakeClick != null) {
				TakeClick();
			}
		}
	}
}
