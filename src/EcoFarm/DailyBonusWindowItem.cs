/*
 * One day cell in the daily bonus window. Setting Day writes its label and shows the matching
 * icon. Setting RelativeDay picks the background sprite and the today or tomorrow caption from the
 * offset against the current day.
 */
using com.evvidor.bigfarm;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
	public class DailyBonusWindowItem : MonoBehaviour {

		[SerializeField] private Sprite _activeSprite;
		[SerializeField] private Sprite _inactiveSprite;
		[SerializeField] private Image _background;
		[SerializeField] private Text _dayText;
		[SerializeField] private Text _commentText;
		[SerializeField] private GameObject[] _icons;
		
		private int _day;
		private int _relativeDay;

		public string DayText {
			set { _dayText.text = value; }
		}

		public string CommentText {
			set { _commentText.text = value; }
		}

		public StateEnum State {
			set { 
				// Only NotReceived uses the inactive sprite; Current and Received share the active
				// one.
				switch (value) {
					case StateEnum.NotReceived:
						_background.sprite = _inactiveSprite;
						break;
					default:
						_background.sprite = _activeSprite;
						break;
				}
				
			}
		}

		public int Day {
			get { return _day; }
			set {
				_day = value;
				DayText = GetDayText(_day);

				for (var i = 0; i < _icons.Length; i++) {
					// Only the icon whose index equals the day stays active; a day beyond the
					// array hides them all.
					_icons[i].SetActive(i == _day);
				}
			}
		}

		public int RelativeDay {
			get { return _relativeDay; }
			set {
				_relativeDay = value;
				// Negative means already claimed, 0 means today and 1 means tomorrow; later days
				// are unclaimed and get no caption.
				if (_relativeDay < 0) {
					State = StateEnum.Received;
					CommentText = string.Empty;
				} else if (_relativeDay == 0) {
					State = StateEnum.Current;
					CommentText = BigFarmTexts.TXT_DAILY_BONUS_TODAY;
				} else if (_relativeDay == 1) {
					State = StateEnum.NotReceived;
					CommentText = BigFarmTexts.TXT_DAILY_BONUS_TOMORROW;
				} else {
					State = StateEnum.NotReceived;
					CommentText = string.Empty;
				}
			}
		}

		private static string GetDayText(int day) {
			switch (day) {
				case 0:
					return BigFarmTexts.TXT_DAILY_DAY_1;
				case 1:
					return BigFarmTexts.TXT_DAILY_DAY_2;
				case 2:
					return BigFarmTexts.TXT_DAILY_DAY_3;
				case 3:
					return BigFarmTexts.TXT_DAILY_DAY_4;
				case 4:
					return BigFarmTexts.TXT_DAILY_DAY_5;
				// Only days 0 to 4 have labels; any other value gets an empty label.
				default:
					return string.Empty;
			}
		}

		public enum StateEnum
		{
			NotReceived,
			Current,
			Received
		}
	}
}
