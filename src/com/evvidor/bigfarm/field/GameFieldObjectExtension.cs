/*
 * Gives field objects extra per-object data in three kinds: linked tiles that pick their asset
 * from their neighbours, crops that move through numbered states over time, and building modifiers
 * that are added to or taken off the player's totals. Tile links are kept two-way by the static
 * add and remove hooks. These hooks look at the four cells next to the object on its own mask
 * layer and then refresh the assets. Crop progress comes from TimeManager's UnixTime minus the
 * seed time. Each modifier stat remembers the amount it last applied, so processing again only
 * applies the change, and reverse=true brings every stat back to zero.
 */
using UnityEngine;
using EcoFarm.Core;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.field
{
	/// <summary>
	/// Links a field object to neighbours that can join with it, so the object can show the piece
	/// that matches which sides are joined.
	/// </summary>
	public class GameFieldObjectConnectable : GameFieldObjectExtension
	{
		/// <summary>
		/// A null link means that side is not joined. In the hooks below, ne is cell (isoX,
		/// isoY-1), nw is (isoX-1, isoY), sw is (isoX, isoY+isoSizeY) and se is (isoX+isoSizeX,
		/// isoY). Each link is set or cleared together with the opposite link on the neighbour.
		/// </summary>
		public GameFieldObjectConnectable nw, ne, se, sw;
		public GameFieldObjectConnectable nn, ss, ee, ww;

		public GameFieldObjectConnectable(GameFieldObject gameFieldObject) : base(gameFieldObject) 
		{
			nw = ne = se = sw = null;
			nn = ss = ee = ww = null;
			// Starts with the horizontal piece before any links exist. onObjectAdded later calls
			// updateObjectsAround, which replaces it with the right piece.
			gameFieldObject.setCustomAssetURL(gameFieldObject.libraryItem.connectableData.url_h);
		}

		/// <summary>
		/// Chooses the asset from which of the four diagonal links are set. The first branch that
		/// matches wins. A branch is skipped when its URL is null, so that layout falls through to
		/// the final fallback. Example: nw and se set, ne and sw null gives url_v. With
		/// recursive=true, each linked neighbour is refreshed once with false, so the refresh stops
		/// after one step even when links form a loop.
		/// </summary>
		public void updateObjectsAround(bool recursive = true)
		{
			var target = gameFieldObject;
			var cr = target.libraryItem.connectableData;

			// All four sides are joined, so the centre piece is used.
			if (cr.url_center != null && nw != null && ne != null && se != null && sw != null )
			{
				target.setCustomAssetURL(cr.url_center);
			}
			else if (cr.url_v != null && nw != null && ne == null && se != null && sw == null )
			{
				target.setCustomAssetURL(cr.url_v);
			}
			else if (cr.url_h != null && nw == null && ne != null && se == null && sw != null )
			{
				target.setCustomAssetURL(cr.url_h);
			}
			else if (cr.url_impasse_left != null && nw == null && ne != null && se == null && sw == null )
			{
				target.setCustomAssetURL(cr.url_impasse_left);
			}
			else if (cr.url_impasse_top != null && nw == null && ne == null && se != null && sw == null )
			{
				target.setCustomAssetURL(cr.url_impasse_top);
			}
			else if (cr.url_impasse_right != null && nw == null && ne == null && se == null && sw != null )
			{
				target.setCustomAssetURL(cr.url_impasse_right);
			}
			else if (cr.url_impasse_bottom != null && nw != null && ne == null && se == null && sw == null )
			{
				target.setCustomAssetURL(cr.url_impasse_bottom);
			}
			else if (cr.url_corner_left != null && nw == null && ne != null && se != null && sw == null)
			{
				target.setCustomAssetURL(cr.url_corner_left);
			}
			else if (cr.url_corner_top != null && nw == null && ne == null && se != null && sw != null)
			{
				target.setCustomAssetURL(cr.url_corner_top);
			}
			else if (cr.url_corner_right != null && nw != null && ne == null && se == null && sw != null)
			{
				target.setCustomAssetURL(cr.url_corner_right);
			}
			else if (cr.url_corner_bottom != null && nw != null && ne != null && se == null && sw == null)
			{
				target.setCustomAssetURL(cr.url_corner_bottom);
			}
			else if (cr.url_straight_top != null && nw == null && ne != null && se != null && sw != null)
			{
				target.setCustomAssetURL(cr.url_straight_top);
			}
			else if (cr.url_straight_bottom != null && nw != null && ne != null && se == null && sw != null)
			{
				target.setCustomAssetURL(cr.url_straight_bottom);
			}
			else if (cr.url_straight_left != null && nw != null && ne != null && se != null && sw == null)
			{
				target.setCustomAssetURL(cr.url_straight_left);
			}
			else if (cr.url_straight_right != null && nw != null && ne == null && se != null && sw != null)
			{
				target.setCustomAssetURL(cr.url_straight_right);
			}
			else
			{
				// Covers an object with no links, and any layout whose own URL is null. It tries
				// url_single first, then url_center, then the library item's plain url.
				target.setCustomAssetURL(cr.url_single != null ? cr.url_single : cr.url_center != null ? cr.url_center : target.libraryItem.url );
			}

			// The static hooks in this file always pass false and refresh each changed neighbour
			// one by one themselves.
			if (recursive)
			{
				if (nw != null) nw.updateObjectsAround(false);
				if (ne != null) ne.updateObjectsAround(false);
				if (se != null) se.updateObjectsAround(false);
				if (sw != null) sw.updateObjectsAround(false);
			}
		}

		/// <summary>
		/// True for an object of the same library item that is connectable, or for one whose id
		/// this item's connectableData lists as a sibling. The sibling test only looks from this
		/// side, so the result can differ when the two objects are swapped.
		/// </summary>
		public bool isConnectableTo(GameFieldObject obj)
		{
			return
				obj != null &&
				(
					(obj.isConnectable && obj.libraryItem == gameFieldObject.libraryItem) ||
					gameFieldObject.libraryItem.connectableData.isSibling(obj.libraryItem.id)
				);
		}

		/// <summary>
		/// Does nothing for objects that are not connectable. Otherwise it probes the cells just
		/// past each edge of the object. The north and west probes step back one cell. The south
		/// and east probes add the object's size, so a multi-cell object looks just beyond its far
		/// edge. Each neighbour that can join is linked both ways and refreshed.
		/// </summary>
		public static void onObjectAdded(GameFieldObject obj, GameField gameField)
		{
			if (!obj.isConnectable) return;

			var conn = obj.connectable;
			GameFieldObject conn2;

			// Only objects on the same layer as the new object are looked up, so objects on other
			// layers never join with it.
			EcoFarm.Field.IGameFieldMask gfm = gameField.Mask;
			EcoFarm.Field.GameFieldLayer gmLayer = gfm.GetObjectLayer(obj);

			conn2 = gfm.GetObjectAt(obj.isoX, obj.isoY-1, gmLayer);
			if (conn2 != null && conn.isConnectableTo(conn2))
			{
				conn.ne = conn2.connectable;
				conn2.connectable.sw = conn;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX-1, obj.isoY, gmLayer);
			if (conn2 != null && conn.isConnectableTo(conn2))
			{
				conn.nw = conn2.connectable;
				conn2.connectable.se = conn;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX, obj.isoY+obj.isoSizeY, gmLayer);
			if (conn2 != null && conn.isConnectableTo(conn2))
			{
				conn.sw = conn2.connectable;
				conn2.connectable.ne = conn;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX+obj.isoSizeX, obj.isoY, gmLayer);
			if (conn2 != null && conn.isConnectableTo(conn2))
			{
				conn.se = conn2.connectable;
				conn2.connectable.nw = conn;
				conn2.connectable.updateObjectsAround(false);
			}

			// Runs after all four probes, so the chosen asset reflects every link just made.
			conn.updateObjectsAround(false);
		}

		/// <summary>
		/// Mirrors onObjectAdded, but clears links instead of setting them. A link may have been
		/// made from either side, because the neighbour may have been the one added later and
		/// isConnectableTo only looks one way. So each side counts as joined when either object
		/// accepts the other.
		/// </summary>
		public static void onObjectRemoved(GameFieldObject obj, GameField gameField)
		{
			if (!obj.isConnectable) return;

			var conn = obj.connectable;
			GameFieldObject conn2;

			EcoFarm.Field.IGameFieldMask gfm = gameField.Mask;
			EcoFarm.Field.GameFieldLayer gmLayer = gfm.GetObjectLayer(obj);

			conn2 = gfm.GetObjectAt(obj.isoX, obj.isoY-1, gmLayer);
			if (conn2 != null && (conn.isConnectableTo(conn2) || (conn2.isConnectable && conn2.connectable.isConnectableTo(obj))))
			{
				conn.ne = null;
				conn2.connectable.sw = null;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX-1, obj.isoY, gmLayer);
			if (conn2 != null && (conn.isConnectableTo(conn2) || (conn2.isConnectable && conn2.connectable.isConnectableTo(obj))))
			{
				conn.nw = null;
				conn2.connectable.se = null;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX, obj.isoY+obj.isoSizeY, gmLayer);
			if (conn2 != null && (conn.isConnectableTo(conn2) || (conn2.isConnectable && conn2.connectable.isConnectableTo(obj))))
			{
				conn.sw = null;
				conn2.connectable.ne = null;
				conn2.connectable.updateObjectsAround(false);
			}

			conn2 = gfm.GetObjectAt(obj.isoX+obj.isoSizeX, obj.isoY, gmLayer);
			if (conn2 != null && (conn.isConnectableTo(conn2) || (conn2.isConnectable && conn2.connectable.isConnectableTo(obj))))
			{
				conn.se = null;
				conn2.connectable.nw = null;
				conn2.connectable.updateObjectsAround(false);
			}

			// Every link cleared above is gone by this point, so this recomputes the removed
			// object's own asset.
			conn.updateObjectsAround(false);
		}
	}

	/// <summary>
	/// Base for per-object data. It holds the owning field object. kill clears that reference, so
	/// gameFieldObject returns null afterwards. Subclasses clear their own fields and then call
	/// base.kill.
	/// </summary>
	public class GameFieldObjectExtension
	{
		GameFieldObject _gameFieldObject;
		public GameFieldObjectExtension(GameFieldObject gameFieldObject) { _gameFieldObject = gameFieldObject; }
		public GameFieldObject gameFieldObject { get { return _gameFieldObject; } }
		public virtual void kill() { _gameFieldObject = null; }
	}

	/// <summary>
	/// Stores a friend uid fixed at construction, plus an int state that callers may change freely.
	/// </summary>
	public class GameFieldObjectFriendData : GameFieldObjectExtension
	{
		string _friendUid;
		int _state;
		
		public GameFieldObjectFriendData(GameFieldObject gameFieldObject, string friendUid) : base(gameFieldObject)
		{
			_friendUid = friendUid;
		}

		public string friendUid { get { return _friendUid; } }
		public int state { get { return _state; } set { _state=value; } }
	}

	/// <summary>
	/// Crop growth state. The code gives these meanings to state values: 1 and 2 are growing (2
	/// passes true to getRowByPercent), 3 moves straight to 10, 10 is what isReady reports, 12 is
	/// what isWithered reports, and 100 shows the fully grown row.
	/// </summary>
	public class GameFieldObjectGrowData : GameFieldObjectExtension
	{
		/// <summary>
		/// seedTime is compared against TimeManager.UnixTime, so it uses the same units. growTime
		/// is copied from the library's grow data in the constructor.
		/// </summary>
		public double seedTime;
		public double growTime;

		int _state;
		double _progress;
		double _witherProgress;
		public LibraryItemGrowDataRow visualState;
		public bool IsOilReserved = false;

		public GameFieldObjectGrowData(GameFieldObject gameFieldObject) : base(gameFieldObject)
		{
			// Every new crop starts in state 1 and shows the row for 0% progress, if that row has
			// a URL.
			_state = 1;
			var row = gameFieldObject.libraryItem.growData.getRowByPercent(0);
			growTime = gameFieldObject.libraryItem.growData.growTime;
			if (row != null && row.url != null)
			{
				gameFieldObject.setCustomAssetURL(row.url);
			}
		}
		
		public int state { get { return _state; } set { _state=value; } }

		/// <summary>
		/// Returns growth progress plus wither progress, each clamped to 0..1, so the result lies
		/// between 0 and 2. It also stores both parts for the progress and witherProgress
		/// properties. Example: growTime 100 and witherTime 50. With delta 130, progress is 1 and
		/// (int)(30/50) is 0, so it returns 1.0. With delta 160, (int)(60/50) is 1, so it returns
		/// 2.0.
		/// </summary>
		public double getGrowProgress()
		{
			var delta = Singleton<TimeManager>.Instance.UnixTime - (gameFieldObject.growData.seedTime);
			_progress = Mathf.Max(0, Mathf.Min(1, (float)(delta / growTime)));
			_witherProgress = 0;

			if (_progress == 1)
			_witherProgress = Mathf.Max(0, Mathf.Min(1, (int)((delta - growTime)/gameFieldObject.libraryItem.growData.witherTime)));
			return _progress + _witherProgress;
		}

		/// <summary>
		/// Moves the crop's state along and swaps the asset based on the current state. An asset is
		/// only set, and its animation only shown, when the chosen row differs from the cached
		/// visualState. Calling this again with no change in progress therefore does nothing
		/// visible. State 12, and state 10 without withering, match no branch.
		/// </summary>
		public void updateVisualState()
		{
			LibraryItemGrowDataRow newState;

			// State 100 shows the fully grown row but leaves the state as it is.
			if (state == 100)
			{
				newState = gameFieldObject.libraryItem.growData.getFullyGrownState();
				if (newState != null && newState != visualState)
				{
					visualState = newState;
					gameFieldObject.setCustomAssetURL(newState.url);
					if (gameFieldObject.field != null)
					{
						gameFieldObject.ShowChangeStateAnimation(false);
					}
				}
			}
			else if(state == 3)
			{
				// State 3 becomes ready (10) at once and reports the grow completion to
				// GameController before showing the fully grown row.
				state = 10;
				GameController.instance.onGrowComplete(gameFieldObject);
				newState = gameFieldObject.libraryItem.growData.getFullyGrownState();
				if (newState != null && newState != visualState)
				{
					visualState = newState;
					gameFieldObject.setCustomAssetURL(newState.url);

				}
				if (gameFieldObject.field != null)
				{
					gameFieldObject.ShowChangeStateAnimation(true);
				}
			}
			else if (state == 1 || state == 2 || (state == 10 && canWither()) )
			{
				
				double g = getGrowProgress();
				// The second argument is true only for state 2, so state 2 may pick different rows
				// than state 1 at the same progress.
				newState = gameFieldObject.libraryItem.growData.getRowByPercent(g, state == 2);
				if (newState != null && newState != visualState)
				{
					visualState = newState;
					gameFieldObject.setCustomAssetURL(newState.url);
					if (gameFieldObject.field != null)
					{
						gameFieldObject.ShowChangeStateAnimation(true);
					}
				}
				if (state == 1 || state == 2)
				{
					// When growth reaches 1, the state becomes ready and GameController is
					// notified. The method then runs again in state 10, which recomputes the row
					// only if the crop can wither, and returns.
					if (g >= 1.0f)
					{
						state = 10;
						GameController.instance.onGrowComplete(gameFieldObject);
						gameFieldObject.ShowChangeStateAnimation(true);
						updateVisualState();
						return;
					}
				}
				// A value of 2 means a full witherTime has passed after full growth, so the crop
				// is marked as withered.
				if (state == 10 && g >= 2.0f)
				{
					state = 12;
					updateVisualState();
					if (gameFieldObject.field != null)
					{
						gameFieldObject.ShowChangeStateAnimation(false);
					}
				}
			}
		}

		public double witherProgress { get { return _witherProgress; } }
		public double progress { get { return _progress; } }

		public bool canBoost()
		{
			// Calling getGrowProgress also refreshes the stored progress values. Boosting is
			// allowed only while the crop is still growing and below full growth.
			var g = getGrowProgress();
			return (state == 1 || state == 2) && g < 1.0f;
		}
		public bool isReady() { return (state == 10); }
		public bool isWithered() { return (state == 12); }
		/// <summary>
		/// When witherTime is 0 or less, updateVisualState leaves a ready crop in state 10 for
		/// good.
		/// </summary>
		public bool canWither() { return (gameFieldObject.libraryItem.growData.witherTime > 0); }

		public bool canClick()
		{
			return (!gameFieldObject.isFriendOwner);
		}

		/// <summary>
		/// Drops the cached row, then clears the owner through the base class.
		/// </summary>
		public override void kill()
		{
			visualState = null;
			base.kill();
		}
	}

	/// <summary>
	/// Applies one object's library modifiers to the player's totals. Each *Processed field holds
	/// the amount this object last applied for that stat. Each process method moves that amount to
	/// the new target, so calling it again with no change does nothing.
	/// </summary>
	public class GameFieldObjectModifiersData : GameFieldObjectExtension
	{
		public int populationProcessed = 0;
		public int electricityProcessed = 0;
		public int governmentProcessed = 0;
		public int commerceProcessed = 0;
		public int warehouseProcessed = 0;
		public int warehouse2Processed = 0;
		public int ecologyProcessed = 0;
		public int beautyProcessed = 0;
		public int garageProcessed = 0;
		public int terminalProcessed = 0;
		public int schoolProcessed = 0;
		public int portProcessed = 0;
		public int recycleProcessed = 0;
		public int taxiProcessed = 0;
		public int policeProcessed = 0;
		public int fireProcessed = 0;
		public int ambulanceProcessed = 0;

		LibraryItemModifierData _modifier;

		public GameFieldObjectModifiersData(GameFieldObject gameFieldObject) : base(gameFieldObject)
		{
			_modifier = gameFieldObject.libraryItem.modifierData;
		}

		/// <summary>
		/// Objects without building data always count as active. Otherwise only the listed building
		/// states count.
		/// </summary>
		public bool isBuildingModifierActive()
		{
			var bd = gameFieldObject.buildingData;
			if (bd == null) return true;

			return (
				bd.state == 3 ||
				bd.state == 4 ||
				bd.state == 13 ||
				bd.state == 14 ||
				bd.state == 5 ||
				bd.state == 6 ||
				bd.state == 7
			);
		}

		/// <summary>
		/// A positive value counts as 0 while the building is not active. A zero or negative value
		/// always passes through unchanged. Example: population 5 gives 0 while inactive, and -3
		/// gives -3 in any state.
		/// </summary>
		public int population { get { return (_modifier.population >= 0 && _modifier.population > 0 && !isBuildingModifierActive() ? 0 : _modifier.population); } }
		public int electricity { get { return (_modifier.electricity >= 0 && _modifier.electricity > 0 && !isBuildingModifierActive() ? 0 : _modifier.electricity); } }
		public int government { get { return (_modifier.government >= 0 && _modifier.government > 0 && !isBuildingModifierActive() ? 0 : _modifier.government); } }
		public int commerce { get { return (_modifier.commerce >= 0 && _modifier.commerce > 0 && !isBuildingModifierActive() ? 0 : _modifier.commerce); } }
		public int ecology { get { return (_modifier.ecology >= 0 && _modifier.ecology > 0 && !isBuildingModifierActive() ? 0 : _modifier.ecology); } }
		public int beauty { get { return (_modifier.beauty >= 0 && _modifier.beauty > 0 && !isBuildingModifierActive() ? 0 : _modifier.beauty); } }

		/// <summary>
		/// Runs every stat, in the order shown. With reverse=true each target is 0, so each stat
		/// takes back what it had applied.
		/// </summary>
		public void processAll(PlayerSelf playerSelf, bool reverse=false)
		{
			processPopulation(playerSelf, reverse);
			processElectricity(playerSelf, reverse);
			processGovernment(playerSelf, reverse);
			processCommerce(playerSelf, reverse);
			processWarehouse(playerSelf, reverse);
			processWarehouse2(playerSelf, reverse);
			processEcology(playerSelf, reverse);
			processBeauty(playerSelf, reverse);
			processGarage(playerSelf, reverse);
			processTerminal(playerSelf, reverse);
			processSchool(playerSelf, reverse);
			processPort(playerSelf, reverse);
			processRecycle(playerSelf, reverse);
			processTaxi(playerSelf, reverse);
			processPolice(playerSelf, reverse);
			processFire(playerSelf, reverse);
			processAmbulance(playerSelf, reverse);
		}

		public void processPopulation(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? population : 0);
			// Returning early when the target equals the amount already applied keeps repeated
			// calls from counting the same amount twice.
			if (populationProcessed == p) return;

			if (populationProcessed != 0)
			{
				// The old amount is passed with the flag set to true, and the new target with the
				// flag set to false. Example: applied 5 and target 8 gives addValue(5, true), then
				// addValue(8, false), and populationProcessed becomes 8.
				playerSelf.population.addValue(populationProcessed, true);
				populationProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.population.addValue(p, false);
				populationProcessed = p;

			}

			// Fires whenever the applied amount changed and the library value is positive. This
			// includes reverse calls.
			if (_modifier.population > 0)
			{
				MissionManager.instance.onPopulationChanged();
			}
		}

		public void processElectricity(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? electricity : 0);
			if (electricityProcessed == p) return;

			if (electricityProcessed != 0)
			{
				playerSelf.electricity.addValue(electricityProcessed, true);
				electricityProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.electricity.addValue(p, false);
				electricityProcessed = p;

			}

			// Follows the same rule as the population notice, but calls onEnergyChanged.
			if (_modifier.electricity > 0)
			{
				MissionManager.instance.onEnergyChanged();
			}
		}

		public void processGovernment(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? government : 0);
			if (governmentProcessed == p) return;

			if (governmentProcessed != 0)
			{
				playerSelf.government.addValue(governmentProcessed, true);
				governmentProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.government.addValue(p, false);
				governmentProcessed = p;
			}
		}

		public void processCommerce(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? commerce : 0);
			if (commerceProcessed == p) return;

			if (commerceProcessed != 0)
			{
				playerSelf.commerce.addValue(commerceProcessed, true);
				commerceProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.commerce.addValue(p, false);
				commerceProcessed = p;
			}
		}

		/// <summary>
		/// Capacity stats change the player field directly by the difference. Example: applied 0
		/// and capacity 50 while active adds 50. If the building later becomes inactive, the target
		/// is 0, so 50 is subtracted.
		/// </summary>
		public void processWarehouse(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.warehouseCapacity : 0);
			if (_modifier.warehouseCapacity >= 0 && _modifier.warehouseCapacity > 0 && !isBuildingModifierActive()) p = 0;
			if (warehouseProcessed == p) return;

			playerSelf.warehouseCapacity = playerSelf.warehouseCapacity + (p - warehouseProcessed);
			warehouseProcessed = p;
		}
		
		public void processWarehouse2(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.warehouse2Capacity : 0);
			// Unlike warehouse, a capacity of zero or less gives a target of 0. This means a
			// negative warehouse2 value is never applied.
			if (_modifier.warehouse2Capacity <= 0 || !isBuildingModifierActive()) p = 0;		
			if (warehouse2Processed == p) return;

			playerSelf.warehouse2Capacity = playerSelf.warehouse2Capacity + (p - warehouse2Processed);
			warehouse2Processed = p;
		}

		public void processEcology(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? ecology : 0);
			if (ecologyProcessed == p) return;

			if (ecologyProcessed != 0)
			{
				playerSelf.ecology.addValue(ecologyProcessed, true);
				ecologyProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.ecology.addValue(p, false);
				ecologyProcessed = p;

			}
		}

		public void processBeauty(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? beauty : 0);
			if (beautyProcessed == p) return;

			if (beautyProcessed != 0)
			{
				playerSelf.beauty.addValue(beautyProcessed, true);
				beautyProcessed = 0;
			}

			if (p != 0)
			{
				playerSelf.beauty.addValue(p, false);
				beautyProcessed = p;
			}
		}

		/// <summary>
		/// Follows the same difference rule as warehouse. A positive capacity is held back while
		/// the building is inactive, and a negative one is applied in any state.
		/// </summary>
		public void processGarage(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.garageCapacity : 0);
			if (_modifier.garageCapacity >= 0 && _modifier.garageCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (garageProcessed == p) return;

			playerSelf.garage.capacity = playerSelf.garage.capacity + (p - garageProcessed);
			garageProcessed = p;
		}

		public void processTerminal(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.terminalCapacity : 0);
			if (_modifier.terminalCapacity >= 0 && _modifier.terminalCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (terminalProcessed == p) return;

			playerSelf.terminal.capacity = playerSelf.terminal.capacity + (p - terminalProcessed);
			terminalProcessed = p;
		}

		public void processSchool(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.schoolCapacity : 0);
			if (_modifier.schoolCapacity >= 0 && _modifier.schoolCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (schoolProcessed == p) return;

			playerSelf.school.capacity = playerSelf.school.capacity + (p - schoolProcessed);
			schoolProcessed = p;
		}

		public void processPort(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.portCapacity : 0);
			if (_modifier.portCapacity >= 0 && _modifier.portCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (portProcessed == p) return;

			playerSelf.port.capacity = playerSelf.port.capacity + (p - portProcessed);
			portProcessed = p;
		}

		public void processRecycle(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.recycleCapacity : 0);
			if (_modifier.recycleCapacity >= 0 && _modifier.recycleCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (recycleProcessed == p) return;

			playerSelf.recycle.capacity = playerSelf.recycle.capacity + (p - recycleProcessed);
			recycleProcessed = p;
		}

		public void processTaxi(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.taxiCapacity : 0);
			if (_modifier.taxiCapacity >= 0 && _modifier.taxiCapacity > 0 && !isBuildingModifierActive()) p = 0;		
			if (taxiProcessed == p) return;

			playerSelf.taxiStation.capacity = playerSelf.taxiStation.capacity + (p - taxiProcessed);
			taxiProcessed = p;
		}

		public void processPolice(PlayerSelf playerSelf, bool reverse=false)
		{
			// Police, fire and ambulance read their plain modifier values and apply them to
			// department capacities by the same difference rule.
			var p = (!reverse ? _modifier.police : 0);
			if (_modifier.police >= 0 && _modifier.police > 0 && !isBuildingModifierActive()) p = 0;		
			if (policeProcessed == p) return;

			playerSelf.policeDepartment.capacity = playerSelf.policeDepartment.capacity + (p - policeProcessed);
			policeProcessed = p;
		}

		public void processFire(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.fire : 0);
			if (_modifier.fire >= 0 && _modifier.fire > 0 && !isBuildingModifierActive()) p = 0;		
			if (fireProcessed == p) return;

			playerSelf.fireDepartment.capacity = playerSelf.fireDepartment.capacity + (p - fireProcessed);
			fireProcessed = p;
		}

		public void processAmbulance(PlayerSelf playerSelf, bool reverse=false)
		{
			var p = (!reverse ? _modifier.ambulance : 0);
			if (_modifier.ambulance >= 0 && _modifier.ambulance > 0 && !isBuildingModifierActive()) p = 0;		
			if (ambulanceProcessed == p) return;

			playerSelf.ambulance.capacity = playerSelf.ambulance.capacity + (p - ambulanceProcessed);
			ambulanceProcessed = p;
		}

		/// <summary>
		/// Drops the library modifier reference before the base class clears the owner.
		/// </summary>
		public override void kill()
		{
			_modifier = null;
			base.kill();
		}
	}
}
