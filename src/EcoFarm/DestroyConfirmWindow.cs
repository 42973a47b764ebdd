/*
 * Confirmation window for destroying a field object or moving it to the warehouse. Initialize must
 * be called first; it stores the object and mode and builds the message. Confirm performs the
 * chosen action and refreshes the bottom building panel. During a destroy tutorial,
 * afterWindowShown moves the tutorial arrow onto the confirm button and keeps its requirement, so
 * that confirm can then point the arrow at the build exit button.
 */
using com.evvidor.assets;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;
using com.evvidor.windows;
using EcoFarm.Game;
using UnityEngine;
using UnityEngine.UI;

namespace EcoFarm {
	public class DestroyConfirmWindow : WindowWithCloseButton, WindowWithActions {

		public enum ModeEnum {
			Destroy,
			MoveToWarehouse
		}
		
		[SerializeField] private Text _messageText;
		[SerializeField] private ButtonWithText _confirmButton;
		[SerializeField] private ButtonWithText _cancelButton;
		
		private GameFieldObject _gameFieldObject;
		private ModeEnum _mode;
		private MissionRequirement _tutorialRequirement;
		
		public void Initialize(GameFieldObject gameFieldObject, ModeEnum mode) {
			_gameFieldObject = gameFieldObject;
			_mode = mode;

			var message = string.Empty;
			switch (_mode) {
				case ModeEnum.Destroy:
					Title = BigFarmTexts.TXT_DESTROY_WINDOW_TITLE;
					// Literal backslash-n pairs are removed from the text, not turned into line
					// breaks.
					message = BigFarmTexts.TXT_DESTROY_CONFIRM.Replace("\\n", string.Empty);
					break;
				case ModeEnum.MoveToWarehouse:
					Title = BigFarmTexts.TXT_MOVE_TO_WARHOUSE_WINDOW_TITLE;
					message = BigFarmTexts.TXT_MOVE_TO_WARHOUSE_CONFIRM.Replace("\\n", string.Empty);
					var freeOilString = string.Empty;
					var movePrice = _gameFieldObject.libraryItem.movePrice;
					// While the FreeOilManager is active the price counts as 0, so {2} is replaced
					// with nothing.
					if (GameController.instance.FreeOilManager.IsActive) {
						movePrice = 0;
					}

					if (movePrice > 0) {
						freeOilString = " " + BigFarmTexts.TXT_MOVE_TO_WARHOUSE_CONFIRM_2;
						// The price goes into this sentence before it is inserted at {2}, so the
						// later {1} replacement only reaches the title placeholder. In the reverse
						// order, the price sentence would receive the title as well.
						freeOilString = freeOilString.Replace("{1}", movePrice.ToString());
					}
					message = message.Replace("{2}", freeOilString);
					break;
			}
			
			message = message.Replace("{1}", _gameFieldObject.libraryItem.title);
			_messageText.text = message;

			_confirmButton.Title = BigFarmTexts.TXT_BTN_OK;
			_cancelButton.Title = BigFarmTexts.TXT_BTN_CANCEL;
		}

		public override bool CanClose {
			// Closing is allowed only when the tutorial target check accepts the close button.
			get { return Game.Facade.TargetChecker.Check(TutorialArrow.TargetTypeEnum.CloseButton); }
		}

		public void OnConfirmClick() {
			// Ignores a confirm that arrives before Initialize.
			if (_gameFieldObject == null) {
				return;
			}
			
			CloseForce();
			BigFarmSounds.instance.playClick();
			
			switch (_mode) {
				case ModeEnum.Destroy:
					GameController.instance.destroyObject(_gameFieldObject);
					break;
				case ModeEnum.MoveToWarehouse:
					GameController.instance.moveObjectToWarehouseFromField(_gameFieldObject);
					break;
			}

			BigFarm.instance.updateBottomBuildingPanel();

			// The arrow moves on only if this confirm came from the tutorial step and no other
			// requirement has taken the arrow in the meantime. Clearing the field limits this to
			// one move.
			if (_tutorialRequirement != null && Facade.UserInterface.TutorialArrow.Requirement == null) {
				Facade.UserInterface.TutorialArrow.ShowOnGui(_tutorialRequirement, GameObject.Find("BuildingModeSelect/Confirm"), TutorialArrow.TargetTypeEnum.BuildExitButton, _tutorialRequirement.mission.tutorial, TutorialArrow.RotationEnum.Top);
				_tutorialRequirement = null;
			}
		}

		public void OnCancelClick() {
			OnCloseClick();
		}

		#region WindowWithActions

		public void beforeWindowShown() {
		}

		public void afterWindowShown() {
			if (Facade.TutorialManager.BlockedByTutorialArrow && _mode == ModeEnum.Destroy) {
				var tutorialArrow = Facade.UserInterface.TutorialArrow; 
				if (tutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.BuildDestroyButton) {
					Facade.UserInterface.TutorialArrow.ShowOnGui(tutorialArrow.Requirement, _confirmButton.gameObject, TutorialArrow.TargetTypeEnum.ActionConfirmButton, tutorialArrow.Obligatory, TutorialArrow.RotationEnum.Left);
					_tutorialRequirement = tutorialArrow.Requirement;
				}
			}
		}

		public void beforeWindowHidden() {
		}

		public void afterWindowHidden() {
		}

		public void onFaderClick() {
		}
		#endregion
	}
}
