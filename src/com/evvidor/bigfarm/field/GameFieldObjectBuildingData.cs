/*
 * Tracks a building's integer state and turns it into visuals, click rules, timers and status
 * icons. Every state assignment goes through checkState, which clamps the value per building type.
 * The setter then derives the visual state, which swaps the display asset, and keeps
 * finishBuildingHelper in step. updateVisualState moves states forward by comparing
 * TimeManager.UnixTime with the buildingTime timestamp, and updateStateIcon picks the popup for
 * the current state, road and visitor situation. Finish requirements are library finish items
 * minus delivered items, and openBuilding withdraws that remainder and moves state 11 to 3.
 */
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;
using com.evvidor.geom;
using com.evvidor.social;
using flash.events;
using flash.geom;
using System.Collections.Generic;

using EcoFarm;
using EcoFarm.Core;
using UnityEngine;
using com.evvidor.bigfarm.effects;

namespace com.evvidor.bigfarm.field
{
public class GameFieldObjectBuildingData : GameFieldObjectExtension
	{
		/// <summary>
		/// Timestamp in TimeManager.UnixTime units that elapsed time is measured from; openBuilding
		/// resets it to the current rounded time.
		/// </summary>
		public double buildingTime;

		public static double PARTICLES_CHANCE = 0.1;
		private int _state;

		public const int VISUAL_STATE_NONE = 0;
		public const int VISUAL_STATE_NORMAL = 1;
		public const int VISUAL_STATE_BUILDING = 2;
		public const int VISUAL_STATE_UPGRADING = 3;
		private int _visualState = VISUAL_STATE_NONE;

		/// <summary>
		/// Null means no connected road is known; roadRequiredButNotExists and isRoadExists both
		/// read this field.
		/// </summary>
		private GameFieldObjectRoadData _nearestRoadConnectedToMain;
		private RecipeVO _recipe;
		private string _recipeTooltipText;

		// data for update production
		private List<int> _recipeIds;
		/// <summary>
		/// Resources already delivered toward the finish items. GetFinishItemsWithoutDelivered
		/// subtracts them, and they are dropped when the state leaves 11 or 15.
		/// </summary>
		private List<PriceVO> _deliveredItems;

		/// <summary>
		/// Selects which popup states 11 and 15 show; its setter refreshes the icon.
		/// </summary>
		private bool _isSpecialTransportOnDuty;

		private int _collectCount;

		public int _prevState = 0;

		public GameFieldObjectBuildingData (GameFieldObject gameFieldObject):base(gameFieldObject)
		{
			// Goes through the state setter, so checkState, the visual state and the helper
			// bookkeeping already run at creation; state 0 gives VISUAL_STATE_NORMAL.
			state = 0;
		}

		public int state {
			get {
				return _state;
			}

			// The value is stored only after checkState clamps it, so _state can differ from
			// value; prevState is kept for the transition checks below.
			set {
				int prevState = _state;
				_state = checkState(value);

				// For buildingType 1, values 4, 13 and 5 are replaced by checkState without an
				// event. Any other replaced value on the player's own field sends a notice event
				// with the value, the library item id and the viewer id, which is "-" when
				// unknown.
				if (buildingType == 1 &&
				    (value == 4 ||
				     value == 13 ||
				     value == 5)) {
				} else {
					// NGPU-14612
					if (value != _state && !gameFieldObject.isFriendOwner) {
						string viewerId = "-";
						if (SocialManager.instance.socialNetwork != null && SocialManager.instance.socialNetwork.viewerId != null) {
							viewerId = SocialManager.instance.socialNetwork.viewerId;
						}
						com.evvidor.utils.Debug.instance.trackEvent("notice", ("incorrect_building_state_" + value), (gameFieldObject.libraryItem.id + "_" + viewerId), 1);
					}
				}

				// State 1 gives VISUAL_STATE_BUILDING and 6 or 7 give VISUAL_STATE_UPGRADING.
				// Anything else, including friend states 1000 and up, gives VISUAL_STATE_NORMAL,
				// and the visualState setter only reloads assets when this value changes.
				switch (_state)
				{
					case 1:
						visualState = VISUAL_STATE_BUILDING;
						break;

					case 6:
					case 7:
						visualState = VISUAL_STATE_UPGRADING;
						break;

					default:
						visualState = VISUAL_STATE_NORMAL;
						break;
				}

				// Runs on every assignment that leaves state 13 on an own type-4 building, not
				// only on the transition into 13.
				if (buildingType == 4 && !gameFieldObject.isFriendOwner && _state == 13)
				{
					GameController.instance.registerGeneratorBuildingPendingCollection(gameFieldObject);
				}

				// Only transitions reach the helper. Moving into 11 or 15 adds the object, moving
				// out removes it and discards delivered items and recipe ids, and switching
				// between 11 and 15 does neither.
				switch(prevState)
				{
					case 11:
					case 15:
						if ( _state != 11
						    && _state != 15 )
						{
							GameController.instance.finishBuildingHelper.RemoveBuilding( gameFieldObject );
							ClearDeliveredItems();
						}
						break;

					default:

						if ( _state == 11
						    || _state == 15 )
						{
							GameController.instance.finishBuildingHelper.AddBuildig( gameFieldObject );
						}
						break;
				}
			}
		}

		public uint OperationTime {
			get {
				return (uint)buildingTime;
			}

			set {
				// Truncates to a whole uint before storing, so 1500.7 becomes 1500.
				buildingTime = (uint)value;
			}
		}

		public int CollectCount {
			get {
				return _collectCount;
			}

			set {
				_collectCount = value;
			}
		}

		public bool canMoveToWarehouse ()
		{
			return (_state != 0
			&& _state != 1
			&& _state != 2
			&& _state != 6
			&& _state != 7
			&& _state != 11
			&& _state != 15);
		}

		/// <summary>
		/// On a friend's field only 1001 and 1002 survive and everything else becomes 1000. On the
		/// own field, types 1, 8, 4, 3, 10, 2 and 6 each accept a fixed set of states and turn any
		/// other value into 3. For example, type 1 given 4 yields 3, while type 4 keeps 4. Types
		/// not listed keep any value.
		/// </summary>
		public int checkState (int originalState)
		{
			int result = originalState;
			if (gameFieldObject.isFriendOwner) {
				if (result == 1001 || result == 1002) {
					return result;
				}
				return 1000;
			}
			switch (buildingType) {
				case 1:
				case 8:
					if (result != 0 && result != 1 && result != 10 && result != 2 && result != 11 && result != 3 && result != 6 && result != 7 && result != 15) {
						result = 3;
					}
					break;
				case 4:
					if (result != 0 && result != 1 && result != 10 && result != 2 && result != 11 && result != 3 && result != 4 && result != 13 && result != 14 && result != 5 && result != 15 && result != 17) {
						result = 3;
					}
					break;
				case 3:
				case 10:
					if (result != 0 && result != 1 && result != 10 && result != 2 && result != 11 && result != 3 && result != 4 && result != 13 && result != 14 && result != 5 && result != 6 && result != 7 && result != 15) {
						result = 3;
					}
					break;
				case 2:
					if (result != 0 && result != 1 && result != 10 && result != 2 && result != 11 && result != 3 && result != 6 && result != 7 && result != 15) {
						result = 3;
					}
					break;
				case 6:
					if (result != 0 && result != 1 && result != 10 && result != 2 && result != 11 && result != 3 && result != 6 && result != 7 && result != 15) {
						result = 3;
					}
					break;
			}
			return result;
		}

		public int visualState
		{
			get
			{
				return _visualState;
			}
			set
			{
				// Early return means asset URLs and display mode are reset only on a real change,
				// not on every state assignment.
				if (_visualState == value)
					return;

				_visualState = value;

				switch (_visualState)
				{
					case VISUAL_STATE_UPGRADING:

						if (gameFieldObject.libraryItem.url != null)
						{
							gameFieldObject.setCustomAssetURL(gameFieldObject.libraryItem.url, null, null);
						}

						gameFieldObject.displayMode = GameFieldObject.DISPLAY_MODE_CONSTRUCTION_SITE;

						break;

					case VISUAL_STATE_NORMAL:

						gameFieldObject.setCustomAssetURL(gameFieldObject.libraryItem.url, gameFieldObject.libraryItem.url_anim, null);
						gameFieldObject.displayMode = GameFieldObject.DISPLAY_MODE_NORMAL;

						break;

					case VISUAL_STATE_BUILDING:

						LibraryItem buildingSiteLibraryItem = getBuildingSite();

						if (buildingSiteLibraryItem != null && buildingSiteLibraryItem.url != null)
						{
							int fsX = 0;
							int fsY = 0;

							// The site footprint is taken from the chosen site id; any other id
							// leaves 0.
							if (buildingSiteLibraryItem.id == "building_site_2x2")
								fsX = fsY = 2;
							else if (buildingSiteLibraryItem.id == "building_site_3x3")
								fsX = fsY = 3;
							else if (buildingSiteLibraryItem.id == "building_site_4x4")
								fsX = fsY = 4;

							flash.geom.Point extraOffset = null;
							// When the object is wider in iso X than the site, the sprite is
							// shifted. For example, isoSizeX 5 on a 3x3 site gives 2 iso units,
							// converted by isoToScreen, of which only the screen x is kept.
							int offsetY = gameFieldObject.isoSizeX - fsX;
							if (offsetY > 0) {
								com.evvidor.geom.Point3D offset = new com.evvidor.geom.Point3D(offsetY, 0, 0);
								com.evvidor.geom.Point3D screenOffset = GameField.isoToScreen(offset);

								extraOffset = new flash.geom.Point(screenOffset.x, 0);
							}

							gameFieldObject.setCustomAssetURL(buildingSiteLibraryItem.url, buildingSiteLibraryItem.url_anim, extraOffset);
						}

						gameFieldObject.displayMode = GameFieldObject.DISPLAY_MODE_CONSTRUCTION_SITE;

						break;

					default:

						gameFieldObject.displayMode = GameFieldObject.DISPLAY_MODE_NORMAL;

						break;
				}
			}
		}

		public bool isRoadExists ()
		{
			return (_nearestRoadConnectedToMain != null);
		}

		public GameFieldObjectRoadData nearestRoadConnectedToMain {
			get {
				return _nearestRoadConnectedToMain;
			}
			set {
				_nearestRoadConnectedToMain = value;
                updateStateIcon();
			}
		}

		public bool canClick ()
		{
			bool result = false;
			// On a friend's field the road and state rules below are skipped; only state 1001 is
			// clickable.
			if (gameFieldObject.isFriendOwner) {
				result = (state == 1001);
				return result;
			}
			if (roadRequiredButNotExists) {
				return false;
			}
			// Clickable with a road are states 17, 13, 14, 11, 15, 1 and 6, and state 4 on types
			// 3, 10 and 4. State 3 is clickable on types 8, 9, 2, 6, 3 and 10, with a positive
			// government modifier, or when child_id is set. Any other case is clickable only if
			// visitedFriendData is in state 1010.
			if (_state != 17
			    && _state != 13
			    && _state != 14
			    && _state != 11
			    && _state != 15
			    && _state != 1
			    && (_state != 4 || (gameFieldObject.libraryItem.buildingData.buildingType != 3 && gameFieldObject.libraryItem.buildingData.buildingType != 10 && gameFieldObject.libraryItem.buildingData.buildingType != 4))
			    && _state != 6
			    && (_state != 3 || (gameFieldObject.libraryItem.buildingData.buildingType != 8 && gameFieldObject.libraryItem.buildingData.buildingType != 9 && gameFieldObject.libraryItem.buildingData.buildingType != 2 && gameFieldObject.libraryItem.buildingData.buildingType != 6 && gameFieldObject.libraryItem.buildingData.buildingType != 3 && gameFieldObject.libraryItem.buildingData.buildingType != 10 && (gameFieldObject.libraryItem.modifierData == null || gameFieldObject.libraryItem.modifierData.government <= 0) && gameFieldObject.libraryItem.child_id == null)))
			{
				result = (gameFieldObject.visitedFriendData != null && gameFieldObject.visitedFriendData.state == 1010);
			}
			else
			{
				result = true;
			}
			return result;
		}

		public RecipeVO recipe {
			get {
				return _recipe;
			}

			set {
				_recipe = value;
				_recipeTooltipText = null;
			}
		}

		public string recipeTooltipText
		{
			get
			{
				if (_recipe == null)
				{
					return null;
				}

				// Built once per recipe and cached; the recipe setter clears the cache. Products A
				// with cnt 3 and B with cnt 1 give "A x3 , \nB". Products with no library item are
				// skipped, and an empty text returns null.
				if (_recipeTooltipText == null)
				{
					Vector<PriceVO> items = new Vector<PriceVO>(new PriceVO[] { _recipe.product, _recipe.product2 });

					string str = "";
					for (int i = 0; i < items.length; i++)
					{
						if (items.args[i] == null)
							continue;

						LibraryItem libraryItem = Library.instance.getItemById(items.args[i].item);
						if (libraryItem != null)
						{
							if (str.Length > 0)
								str += " , \n";

							str += libraryItem.title;
							if (items.args[i].cnt > 1)
								str += " x" + items.args[i].cnt;
						}
					}

					_recipeTooltipText = str;
				}

				return _recipeTooltipText.Length > 0 ? _recipeTooltipText : null;
			}
		}

		public double workDuration
		{
			get
			{
				// State 6 uses the child item's buildingTime. State 4 uses the production
				// duration, which is 0 for other types or a missing recipe. Every other state uses
				// the item's own buildingTime.
				if (_state == 6)
				{
					LibraryItem childLibraryItem = Library.instance.getItemById(gameFieldObject.libraryItem.child_id);

					return childLibraryItem.buildingData.buildingTime;
				}
				else if(_state == 4)
				{
					if(buildingType == 4)
					{
						return gameFieldObject.libraryItem.buildingData.generationTime * BigFarmGlobals.BOOST_MULTIPLIER_PRODUCTION_DURATION;
					}
					else if(buildingType == 3 || buildingType == 10)
					{
						if(_recipe != null)
							return _recipe.duration * BigFarmGlobals.BOOST_MULTIPLIER_PRODUCTION_DURATION;
					}
					
					return 0;
				}
				return gameFieldObject.libraryItem.buildingData.buildingTime;
			}
		}

		public double getElapsedTime ()
		{
			// Measured from the buildingTime of the object's buildingData, in the same units as
			// TimeManager.UnixTime.
			return Singleton<TimeManager>.Instance.UnixTime - gameFieldObject.buildingData.buildingTime;
		}

		public double getBuildingTimeLeft ()
		{
			// Clamped at zero and computed in float: workDuration 60 with 45 elapsed gives 15, and
			// with 70 elapsed gives 0.
			return Mathf.Max(0, (float)(workDuration - getElapsedTime()));
		}

		public void restoreVisualState ()
		{
			updateStateIcon();
		}

		public int buildingType
		{
			get
			{
				return gameFieldObject.libraryItem.buildingData.buildingType;
			}
		}

		/// <summary>
		/// Both durations are scaled by BOOST_MULTIPLIER_PRODUCTION_DURATION. Types 3 and 10
		/// without a recipe, and every other type, give 0.
		/// </summary>
		public double productionTime
		{
			get
			{
				if(buildingType == 4)
				{
					return gameFieldObject.libraryItem.buildingData.generationTime * BigFarmGlobals.BOOST_MULTIPLIER_PRODUCTION_DURATION;
				}
				else if(buildingType == 3 || buildingType == 10)
				{
					if(_recipe != null)
						return _recipe.duration * BigFarmGlobals.BOOST_MULTIPLIER_PRODUCTION_DURATION;
				}
				
				return 0;
			}
		}

		/// <summary>
		/// Advances the time-driven state machine one step and recurses where a state passes
		/// straight through. It returns true while the caller should keep polling and false at a
		/// resting point. For example, state 1 past its buildingTime becomes 10, the recursion
		/// turns 10 into 11, refreshes the icon and returns false.
		/// </summary>
		public bool updateVisualState (FEvent fevent = null)
		{
			LibraryItemBuildingData building = gameFieldObject.libraryItem.buildingData;
			double elapsedTime = Singleton<TimeManager>.Instance.UnixTime - gameFieldObject.buildingData.buildingTime;

			switch (state) {
				case 0:
					break;

				case 1:

					if (elapsedTime >= gameFieldObject.libraryItem.buildingData.buildingTime)
					{
						state = 10;
						return updateVisualState();
					}

					break;

				case 2:

					state = 10;
					return updateVisualState();

				case 10:

					// exit out and stop itterating
					state = 11;
					updateStateIcon();
					return false;

				case 3:

					// Type-4 buildings restart from 3 into 4, or into 17 once CollectCount exceeds
					// RefillRate on a refillable item. For example, RefillRate 5 with CollectCount
					// 6 gives 17. Other types rest in 3 and keep returning true.
					if(gameFieldObject.libraryItem.buildingData.buildingType == 4)
					{
						if(CollectCount > building.RefillRate && building.Refillable)
						{
							state = 17;
						}
						else
						{
							state = 4;
						}
						return updateVisualState();
					}
					else
						break;

				case 17:

					// STOP
					updateStateIcon();
					return false;

				case 4:

					// The working animation is started only on non-type-4 buildings that aren't
					// already animating; once elapsedTime reaches productionTime it is stopped and
					// the state becomes 13.
					if(!gameFieldObject.showingAnimation && buildingType != 4)
					{
						gameFieldObject.showWorkingAnimation(true);
					}
					
					if (elapsedTime >= productionTime)
					{
						gameFieldObject.showWorkingAnimation(false);

						state = 13;

						// STOP
						updateStateIcon();
						return false;
					}
					break;

				case 5:

					// remove working animation
					{
						state = 13;
						gameFieldObject.showWorkingAnimation(false);

						// STOP using state machine
						updateStateIcon();
						return false;
					}

				case 6:

					// State 6 is timed against the child item's buildingTime; on completion it
					// becomes 15 but true is still returned.
					LibraryItem childLibraryItem = Library.instance.getItemById(gameFieldObject.libraryItem.child_id);

					if (elapsedTime >= childLibraryItem.buildingData.buildingTime)
					{
						state = 15;
						updateStateIcon();
					}

					break;

				case 7:

					state = 15;
					updateStateIcon();
					break;
			}

			return true;
		}

		public bool isFinishRequired ()
		{
			List<PriceVO> items = GetItemsForFinishBuilding();
			// True only in state 11 or 15, when the relevant item lists at least one finish item.
			return (items != null && items.Count > 0);
		}

		public List<PriceVO> GetItemsForFinishBuilding ()
		{
			LibraryItem libraryItem = null;

			// State 15 takes its finish items from the child item and state 11 from the item
			// itself; other states have none.
			if (gameFieldObject.buildingData.state == 15)
			{
				libraryItem = Library.instance.getItemById (gameFieldObject.libraryItem.child_id);
			}
			else if (gameFieldObject.buildingData.state == 11)
			{
				libraryItem = gameFieldObject.libraryItem;
			}
			else
			{
				return null;
			}

			return libraryItem.buildingData.finishItems == null ? null : libraryItem.buildingData.finishItems.args;
		}

		public bool CanFinishNow()
		{
			if (!isFinishRequired())
			{
				return false;
			}

			// Only the amounts still missing after deliveries are checked, with fully delivered
			// items filtered out.
			List<PriceVO> list = GetFinishItemsWithoutDelivered(true);

			foreach (PriceVO pv in list)
			{
				if (GameController.instance.getResourceValue (pv.item) < pv.cnt)
				{
					return false;
				}
			}

			return true;
		}

		public bool CanRefillNow()
		{
			if(state != 17)
				return false;

			if(!gameFieldObject.libraryItem.buildingData.Refillable)
				return false;

			List<PriceVO> refillPrice = gameFieldObject.libraryItem.buildingData.RefillPrice;

			foreach (PriceVO pv in refillPrice)
			{
				if (GameController.instance.getResourceValue (pv.item) < pv.cnt)
				{
					return false;
				}
			}

			return true;
		}

		public void withdrawItemsForFinishBuilding ()
		{
			if (!isFinishRequired())
			{
				// This only logs; the method continues, and only the undelivered remainder is
				// deducted from resources.
				UnityEngine.Debug.LogError ("Finish not required");
			}

			List<PriceVO> list = GetFinishItemsWithoutDelivered();

			foreach (PriceVO pv in list)
			{
				GameController.instance.modifyResourceValue (pv.item, -(int) pv.cnt);
			}

		}

		public void openBuilding ()
		{
			if (state != 11)
			{
				return;
			}

			// The withdrawal must come before the state change. GetItemsForFinishBuilding returns
			// null outside 11 and 15, and leaving 11 also clears the delivered items, so the
			// remainder can only be computed here.
			if (isFinishRequired ())
			{
				withdrawItemsForFinishBuilding ();
			}

			// Restarts the timestamp so the elapsed time of the next cycle counts from now.
			buildingTime = Singleton<TimeManager>.Instance.UnixTimeRound;
			state = 3;
			updateStateIcon();

			GameController.instance.onBuildingComplete(gameFieldObject);

			BigFarmEffects.instance.onFinishBuilding(gameFieldObject);

			GrowManager.instance.registerBuilding(gameFieldObject);
		}

		public bool roadRequiredButNotExists
		{
			get
			{
				// An item without buildingData never requires a road; otherwise a missing road
				// counts unless withoutRoad is set.
				return _nearestRoadConnectedToMain == null && gameFieldObject.libraryItem.buildingData != null && !gameFieldObject.libraryItem.buildingData.withoutRoad;
			}
		}

		public bool haveEnabledRecipes
		{
			get
			{
				// Returns on the first recipe that is not disabled; an empty list gives false.
				foreach (RecipeVO recipe in gameFieldObject.libraryItem.buildingData.recipes.args)
				{
					if (recipe.disabled == false)
					{
						// we have one, no need to continue
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The popup is chosen by priority. Friend fields show an action icon only in state 1001.
		/// Build mode first completes an unfolding icon, else shows the missing-road popup or
		/// clears it. Otherwise the order is a visiting friend, a pending additional bonus, a
		/// missing road, and then the state-specific icon.
		/// </summary>
		public void updateStateIcon()
		{

			if (gameFieldObject.isFriendOwner)
			{
				if (state == 1001)
				{
					// The friend action type decides the icon; for other types the building's
					// friendFieldIcon is used when set.
					string type = FriendFieldActionType.GetForLibraryItem(gameFieldObject.libraryItem);

					if (type == "take_oil") {
						gameFieldObject.setStatePopUp(4, 3, 1, "item_oil_canister", false, null, false);
					}
					else if (type == "take_experience") {
						gameFieldObject.setStatePopUp(1, 3, 1, "item_experience", false, null, false);
					} 
					else if (!string.IsNullOrEmpty(gameFieldObject.libraryItem.buildingData.friendFieldIcon)) {
						gameFieldObject.setStatePopUp(1, 3, 1, gameFieldObject.libraryItem.buildingData.friendFieldIcon, false, null, false);
					} else {
						gameFieldObject.setStatePopUp(1, 3, 1, null, false, null, false);
					}
				}
				else
				{
					gameFieldObject.setStatePopUp(0, 0, 0, null, false, null, false);
				}

				return;
			}

			if (GameController.instance.gameMode == GameController.MODE_BUILD)
			{
				if (gameFieldObject.statePopUpIcon != null && gameFieldObject.statePopUpIcon.unfoldingStart)
				{
					gameFieldObject.statePopUpIcon.onComplete(new FEvent());
				}
				else if (roadRequiredButNotExists)
				{
					// POPUP
					gameFieldObject.setStatePopUp(9, 2, 0, null, false, null, false);
				}
				else
				{
					gameFieldObject.setStatePopUp (0, 0, 0, null, false, null, false);
				}
			}
			else
			{
				// A visiting friend not in 1010, or an additional bonus not ready for collect,
				// makes no call, so the current popup stays as it is.
				if (gameFieldObject.visitedFriendData != null)
				{
					if (gameFieldObject.visitedFriendData.state == 1010)
					{
						gameFieldObject.setStatePopUp(1, 3, 1, null, false, gameFieldObject.visitedFriendData.friendUid, false);
					}
				}
				else if (gameFieldObject.additionalBonus != null)
				{
					if (gameFieldObject.additionalBonusState == AdditionalBonusVO.STATE_BONUS_READY_FOR_COLLECT)
					{
						gameFieldObject.setStatePopUp(1, 3, 1, null, false, null, false);
					}
				}
				else if (roadRequiredButNotExists)
				{
					gameFieldObject.setStatePopUp(9, 2, 0, null, false, null, false);
				}
				else
				{
					switch (state)
					{
						case 1:
							gameFieldObject.setStatePopUp(10, 1, 0, null, false, null, false);
							break;

						case 6:
							gameFieldObject.setStatePopUp(0, 0, 0, null, false, null, false);
							break;

						case 3:

							// Types 3 and 10 with an enabled recipe, type 8 while
							// fortuneWheelToday is 0, and type 9 while any discount is active get
							// their own popups; everything else is cleared.
							if ((buildingType == 3
								|| buildingType == 10) && haveEnabledRecipes) {

								gameFieldObject.setStatePopUp(5, 1, 0, null, false, null, false);
							}
							else if (buildingType == 8) {

								if (GameController.instance.playerSelf.fortuneWheelToday > 0)
								{
									gameFieldObject.setStatePopUp (0, 0, 0, null, false, null, false);
								}
								else
								{
									gameFieldObject.setStatePopUp(11, 1, 0, null, false, null, false);
								}
							}
							else if(buildingType == 9
							        && GameController.instance.discounts.isAnyDiscountsActive())
							{
								gameFieldObject.setStatePopUp(12, 1, 0, null, false, null, false);
							}
							else
							{
								gameFieldObject.setStatePopUp (0, 0, 0, null, false, null, false);
							}

							break;

						case 13:

							// Only types 3 and 10 name the recipe product. If the inventory cannot
							// take recipe.product.cnt more, the popup is built with different
							// arguments and a last flag of true.
							string resourceItemId = (buildingType == 3
							                         || buildingType == 10)
								? recipe.product.item : null;

							bool conditionResourceItemValue = true;

							if (resourceItemId != null)
							{
								LibraryItem libraryItemResource = Library.instance.getItemById (resourceItemId);

								if (!GameController.instance.checkCanAddMoreToInventory(libraryItemResource, (int) recipe.product.cnt, false))
								{
									conditionResourceItemValue = false;
								}
							}

							if (!conditionResourceItemValue)
							{
								gameFieldObject.setStatePopUp(1, 4, 1, resourceItemId, false, null, true);
							}
							else
							{
								gameFieldObject.setStatePopUp(1, 3, 1, resourceItemId, false, null, false);
							}

							break;

						case 11:
						case 15:
						{
							if (_isSpecialTransportOnDuty)
							{
								gameFieldObject.setStatePopUp(15, 1, 0, null, false, null, false);
							}
							else
							{
								gameFieldObject.setStatePopUp(7, 1, 0, null, false, null, false);
							}
							break;
						}

						case 17:
						{
							List<PriceVO> refillPrice = gameFieldObject.libraryItem.buildingData.RefillPrice;
							// The icon is the item of the first refill price entry.
							gameFieldObject.setStatePopUp(16, 2, 0, refillPrice[0].item, false, null, false);
							break;
						}
						default:
							gameFieldObject.setStatePopUp(0, 0, 0, null, false, null, false);
							break;
					}
				}
			}
		}

		public LibraryItem getBuildingSite ()
		{
			string id = null;
			LibraryItem buildingSiteLibraryItem = null;

			// Chosen by the smaller footprint side: 2 gives the 2x2 site, 3 the 3x3, and 4 or more
			// the 4x4. A side below 2 returns null, so the building visual gets no site asset.
			if (Mathf.Min(gameFieldObject.libraryItem.fieldData.sizeX, gameFieldObject.libraryItem.fieldData.sizeY) == 2)
				id = "building_site_2x2";
			else if (Mathf.Min(gameFieldObject.libraryItem.fieldData.sizeX, gameFieldObject.libraryItem.fieldData.sizeY) == 3)
				id = "building_site_3x3";
			else if (Mathf.Min(gameFieldObject.libraryItem.fieldData.sizeX, gameFieldObject.libraryItem.fieldData.sizeY) >= 4)
				id = "building_site_4x4";

			if (id != null)
			{
				buildingSiteLibraryItem = Library.instance.getItemById(id);
			}

			return buildingSiteLibraryItem;
		}

		public void SetRecipeIds(List<int> recipeIds)
		{
			_recipeIds = recipeIds;
		}

		public List<int> GetRecipeIds()
		{
			return _recipeIds;
		}

		// DD-89179
		/// <summary>
		/// Добавляет к существующим ранее доставленным.
		/// </summary>
		/// <param name="deliveredItems">Добавляемые ресурсы для окончания строительства.</param>
		public void AddDeliveredItems(List<PriceVO> deliveredItems)
		{
			// Null input leaves the stored items unchanged; the first call creates the list before
			// CollectionsUtils.Combine merges into it.
			if (deliveredItems == null)
			{
				return;
			}

			if (_deliveredItems == null)
			{
				_deliveredItems = new List<PriceVO>();
			}

			_deliveredItems = CollectionsUtils.Combine(_deliveredItems, deliveredItems);
		}

		public void ClearDeliveredItems()
		{
			// Called by the state setter when leaving 11 or 15; both delivered items and recipe
			// ids end up null, not just empty.
			if (_deliveredItems != null)
			{
				_deliveredItems.Clear();
				_deliveredItems = null;
			}

			if (_recipeIds != null)
			{
				_recipeIds.Clear();
				_recipeIds = null;
			}
		}

		public uint GetDeliveredItemCount(string itemId)
		{
			if (_deliveredItems == null)
			{
				return 0;
			}

			// Returns the cnt of the first entry with this item id, or 0 when there is none.
			foreach (var deliveredItem in _deliveredItems)
			{
				if (deliveredItem.item == itemId)
				{
					return deliveredItem.cnt;
				}
			}

			return 0;
		}


		public List<PriceVO> GetDeliveredItems()
		{
			return _deliveredItems;
		}

		public List<PriceVO> GetFinishItemsWithoutDelivered( bool filterNulls = false )
		{
			// Each finish item minus what was delivered, floored at zero: 10 required with 4
			// delivered gives 6, and with 12 delivered gives 0. With filterNulls the zero entries
			// are dropped. Null means no finish items apply in this state.
			var finishItems = GetItemsForFinishBuilding();

			if (finishItems == null)
			{
				return null;
			}

			var result = new List<PriceVO>(finishItems.Count);

			foreach (var item in finishItems)
			{
				var resultCount = (int)item.cnt - (int)this.GetDeliveredItemCount(item.item);
				var resultItem = new PriceVO(item.item, (uint)System.Math.Max(0, resultCount));

				if (filterNulls && resultItem.cnt == 0)
				{
					continue;
				}

				result.Add(resultItem);
			}

			return result;
		}
		public bool IsSpecialTransportOnDuty
		{
			get
			{
				return _isSpecialTransportOnDuty;
			}

			set
			{
				_isSpecialTransportOnDuty = value;
				// Refreshed at once, since states 11 and 15 pick their popup from this flag.
				updateStateIcon();
			}
		}
	}
}
