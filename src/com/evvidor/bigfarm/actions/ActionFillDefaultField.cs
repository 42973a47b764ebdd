/*
 * Lays default roads and roadside decor on a game field, then checks the field's buildings against
 * the roads a few per frame. onActionStart places 2x2 road tiles and registers the decor items in
 * the shared Library if they are absent. It places the decor with the mask check bypassed, then
 * sorts the field and snapshots its children. onActionUpdate walks that snapshot across frames
 * from _checkIdx and finishes after the last object. Every placement goes through addFieldObject,
 * which notifies the controller when it is a GameController or FriendFieldController.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.transport;
using com.evvidor.utils;
using com.evvidor.social;
using System.Xml;

namespace com.evvidor.bigfarm.actions
{
	public class ActionFillDefaultField : Action
	{
		private Library _library;
		
		/// <summary>
		/// Only a GameController or FriendFieldController gets onFieldObjectAdded calls; only a
		/// GameController gets the progress events on finish.
		/// </summary>
		private object _controller;
		
		private GameField _field;
		
		/// <summary>
		/// Snapshot taken in onActionStart after all default objects are placed; anything added to
		/// the field later is not checked by this action.
		/// </summary>
		private UnityEngine.Vector<GameFieldObject> _objects;
		private int _numOfObjects;
		/// <summary>
		/// Resume index for the next frame; _checkPerFrameCounter counts only objects with
		/// buildingData, so at most NUM_OF_CHECK_BUILDINGS_PER_FRAME road checks run per frame.
		/// </summary>
		private int _checkIdx;
		private int _checkPerFrameCounter;
		private int NUM_OF_CHECK_BUILDINGS_PER_FRAME = 10;
		
		public ActionFillDefaultField(object controller, GameField field)
		{
			_library = com.evvidor.bigfarm.library.Library.instance;
			_controller = controller;
			_field = field;
		}
		
		override public void onActionStart()
		{
			// Everything is placed before the snapshot below, so the road checks run against a
			// field that already holds the default roads.
			generateRoad();
			// The end bound is exclusive, so wall rows run from -16 to 31.
			generateRoadWall(-16, 32);
			
			_field.sort(false);
			_objects = _field.children;
			_numOfObjects = _objects.length;
			_checkIdx = 0;
		}
		
		override public void onActionUpdate()
		{
			// Example: with 25 buildings, frames check 10, 10 and 5, and the third frame falls
			// through to finishAction; objects without buildingData are passed over without
			// counting.
			for (int i = _checkIdx; i < _numOfObjects; i++)
			{
				if (_objects.args[i].buildingData == null)
					continue;
				
				_field.checkBuildingForRoads(_objects.args[i]);
				_checkPerFrameCounter++;
				
				if (_checkPerFrameCounter >= NUM_OF_CHECK_BUILDINGS_PER_FRAME)
				{
					_checkPerFrameCounter = 0;
					// Resume after the object just checked, since it has been handled.
					_checkIdx = i + 1;
					return;
				}
			}
			
			// Reached only when a frame runs past the last object without hitting the per-frame
			// limit.
			finishAction();
		}
		
		public void generateRoad()
		{
			// Both main road columns get a tile every second row; the upper bound is inclusive.
			for (int yy = TransportManager.MAIN_ROAD_DIR_2_Y; yy <= TransportManager.MAIN_ROAD_DIR_1_Y; yy += 2)
			{
				addFieldObject("road_2x2", BigFarmGlobals.MAIN_ROAD_2_CELL_X, yy);
				addFieldObject("road_2x2", BigFarmGlobals.MAIN_ROAD_1_CELL_X, yy);
			}
			
			// Placed without force, so if their cells are taken in the mask they are skipped and
			// an error event is tracked.
			addFieldObject("road_2x2", -2, 8);
			addFieldObject("road_2x2", -8, 8);
		}
		
		private void createNewRoadDecorObject(string id, string url, int sizeX, int sizeY, int offsetX, int offsetY)
		{
			// Ids already in the library are left untouched, so repeated runs neither re-register
			// nor change these decor items.
			if (_library.getItemById(id) != null)
				return;
			
			// The item is built from an in-memory item element with a nested fieldData element
			// holding size and offset, and goes through the normal parseFromXML path.
			LibraryItem item = new LibraryItem(null);
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("item");
			
			root.SetAttribute("id", id);
			root.SetAttribute("title", string.Empty);
			root.SetAttribute("url", url);
			
			XmlElement subRoot = doc.CreateElement("fieldData");
			subRoot.SetAttribute("sizeX", sizeX.ToString());
			subRoot.SetAttribute("sizeY", sizeY.ToString());
			subRoot.SetAttribute("offsetX", offsetX.ToString());
			subRoot.SetAttribute("offsetY", offsetY.ToString());

			root.AppendChild(subRoot);
			item.parseFromXML(root, string.Empty);
			
			_library.registerItem(item);
		}
		
		private void initializeRoadObjects()
		{
			// The 8x wall pieces are one cell wide and eight cells long; all other pieces are
			// single cells.
			createNewRoadDecorObject("road_decor_sign_board", "roads/decor/sign_board.png", 1, 1, -122, -2 );
			createNewRoadDecorObject("road_decor_sign_board_part", "roads/decor/sign_board_part.png", 1, 1, -11, 32);
			createNewRoadDecorObject("road_decor_sign_board_back", "roads/decor/sign_board_back.png", 1, 1, -122, -2);
			
			createNewRoadDecorObject("road_decor_wall_front", "roads/decor/wall_front.png", 1, 1, -21, 21);
			createNewRoadDecorObject("road_decor_wall_back", "roads/decor/wall_back.png", 1, 1, -34, 10);
			createNewRoadDecorObject("road_decor_wall_front_8x", "roads/decor/wall_front_8x.png", 1, 8, -245, 77);
			createNewRoadDecorObject("road_decor_wall_back_8x", "roads/decor/wall_back_8x.png", 1, 8, -258, 66);
			
			createNewRoadDecorObject("road_decor_wall_back_start", "roads/decor/wall_back_start.png", 1, 1, -31, 12);
			createNewRoadDecorObject("road_decor_wall_back_end", "roads/decor/wall_back_end.png", 1, 1, -37, 11);
			createNewRoadDecorObject("road_decor_wall_front_start", "roads/decor/wall_front_start.png", 1, 1, -19, 23);
			createNewRoadDecorObject("road_decor_wall_front_end", "roads/decor/wall_front_end.png", 1, 1, -29, 22);
			
			createNewRoadDecorObject("road_decor_sign_mainroad", "roads/decor/sign_mainroad.png", 1, 1, -29, -8);
			createNewRoadDecorObject("road_decor_sign_speed", "roads/decor/sign_speed.png", 1, 1, -29, -8);
			createNewRoadDecorObject("road_decor_sign_right", "roads/decor/sign_right.png", 1, 1, -29, -8);
			createNewRoadDecorObject("road_decor_sign_mainroad_back", "roads/decor/sign_mainroad_back.png", 1, 1, -1, 36);
			
			createNewRoadDecorObject("road_decor_sing_circle_back", "roads/decor/sign_circle_back.png", 1, 1, -1, 36);
		}
		
		private void generateRoadWall(int fromY, int toY)
		{
			string sign_board = "road_decor_sign_board";
			string sign_board_part = "road_decor_sign_board_part";
			string sign_board_back = "road_decor_sign_board_back";
			string wall_front = "road_decor_wall_front";
			string wall_back = "road_decor_wall_back";
			string wall_front_8x = "road_decor_wall_front_8x";
			string wall_back_8x = "road_decor_wall_back_8x";
			string wall_front_start = "road_decor_wall_front_start";
			string wall_front_end = "road_decor_wall_front_end";
			string wall_back_start = "road_decor_wall_back_start";
			string wall_back_end = "road_decor_wall_back_end";
			string sign_mainroad = "road_decor_sign_mainroad";
			string sign_mainroad_back = "road_decor_sign_mainroad_back";
			string sign_speed = "road_decor_sign_speed";
			string sign_circle_back = "road_decor_sing_circle_back";
			string sign_right = "road_decor_sign_right";
			
			
			// Must run before the placements below, because addFieldObject looks up every id in
			// the library.
			initializeRoadObjects();
			
			// Fixed pieces on rows 5 to 12; the loop below adds nothing on rows 4 to 10, so these
			// cover that stretch.
			addFieldObject(sign_mainroad_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, 5, true);
			addFieldObject(sign_board_part, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, 6, true);
			addFieldObject(wall_front_start, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 1, 7, true);
			addFieldObject(wall_front_end, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 1, 10, true);
			addFieldObject(sign_board_part, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, 11, true);
			addFieldObject(sign_circle_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, 12, true);
			
			// All loop pieces use force and skip the mask check. With -16 to 32 there are single
			// walls on rows -16..-10 and 27..31 and 8x walls on rows -9, -1, 11 and 19. Speed
			// signs go on rows -13 and 30 and right signs on rows -3 and 20, each paired with a
			// circle back on the first column.
			for (int yy = fromY; yy < toY; yy++)
			{
				if (yy > 26 || yy <= -10)
				{
					addFieldObject(wall_front, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 1, yy, true);
					addFieldObject(wall_back, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 2, yy, true);
				}
				
				if (yy >= 11)
				{
					// An 8-row wall piece starts on rows 11 and 19; from row 27 on, single walls
					// take over.
					if (yy < 27 && ((yy - 11) % 8) == 0)
					{
						addFieldObject(wall_front_8x, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 1, yy, true);
						addFieldObject(wall_back_8x, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 2, yy, true);
					}
					
					if ((yy - 10) % 20 == 0)
					{
						addFieldObject(sign_circle_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, yy, true);
						addFieldObject(sign_speed, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, yy, true);
					}
					else if ((yy - 10) % 10 == 0)
					{
						addFieldObject(sign_circle_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, yy, true);
						addFieldObject(sign_right, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, yy, true);
					}
				}
				else if (yy < 4)
				{
					// C#'s % keeps the sign of the dividend, so (yy + 1) % 8 is zero exactly at -9
					// and -1 in this range.
					if (yy > -18 && ((yy + 1) % 8) == 0)
					{
						addFieldObject(wall_front_8x, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 1, yy, true);
						addFieldObject(wall_back_8x, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 2, yy, true);
					}
					
					if ((yy + 13) % 20 == 0)
					{
						addFieldObject(sign_circle_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, yy, true);
						addFieldObject(sign_speed, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, yy, true);
					}
					else if ((yy + 13) % 10 == 0)
					{
						addFieldObject(sign_circle_back, BigFarmGlobals.MAIN_ROAD_1_CELL_X - 2, yy, true);
						addFieldObject(sign_right, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, yy, true);
					}
				}
			}
			
			// Fixed pieces on rows 5 to 12 beside the second main road column.
			addFieldObject(sign_speed, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, 5, true);
			addFieldObject(sign_board_back, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, 6, true);
			addFieldObject(wall_back_start, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 2, 7, true);
			addFieldObject(wall_back_end, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 2, 10, true);
			addFieldObject(sign_board, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, 11, true);
			addFieldObject(sign_mainroad, BigFarmGlobals.MAIN_ROAD_2_CELL_X + 3, 12, true);
		}
		
		private GameFieldObject addFieldObject(string itemId, int x, int y, bool force = false, int buildingState = -1, bool noMask = false)
		{
			// -1 is the default marker and becomes state 10.
			if (buildingState == -1)
				buildingState = 10;
			
			LibraryItem item = _library.getItemById(itemId);
			
			// Items without fieldData cannot be placed, and null is returned.
			if (item.fieldData == null)
				return null;
				
			
			// Unforced placements need the whole sizeX by sizeY area empty in the mask; otherwise
			// an error event with the viewer id is tracked and nothing is added.
			if (!force && _field.Mask.IsEmpty(x, y, item.fieldData.sizeX, item.fieldData.sizeY) == false)
			{
				Debug.instance.trackEvent("error", "default_object_add_error", SocialManager.instance.socialNetwork.viewerId);
				return null;
			}
			
			GameFieldObject fieldObject = new GameFieldObject(item);
			
			fieldObject.isoX	= x;
			fieldObject.isoY	= y;
			// Default objects do not react to the mouse.
			fieldObject.mouseEnabled = false;
			
			if (fieldObject.buildingData != null)
			{
				// The state is set before updateVisualState so that the visual matches it.
				fieldObject.buildingData.state = buildingState;
				fieldObject.buildingData.updateVisualState();
			}
			
			// noMask is passed through to addObject; the controller is notified only after the
			// object is on the field.
			_field.addObject(fieldObject, noMask);
			
			if (_controller is GameController)
			{
				(_controller as GameController).onFieldObjectAdded(fieldObject);
			}
			else if (_controller is FriendFieldController)
			{
				(_controller as FriendFieldController).onFieldObjectAdded(fieldObject);
			}
			
			if (fieldObject.growData != null)
			{
				// Growable objects get the current rounded server time as their seed time.
				fieldObject.growData.seedTime = EcoFarm.Core.TimeManager.Instance.UnixTimeRound;
			}
			
			return fieldObject;
		}
		
		override public void onActionFinish()
		{
			// Only a GameController run reports progress 60, then 100, then complete; the loading
			// bar moves to 95 for any controller.
			if (_controller is GameController)
			{
				BigFarm.instance.dispatchEvent(new flash.events.ProgressEvent(flash.events.ProgressEvent.PROGRESS, false, false, 60, 100));
				BigFarm.instance.dispatchEvent(new flash.events.ProgressEvent(flash.events.ProgressEvent.PROGRESS, false, false, 100, 100));
				BigFarm.instance.dispatchEvent(new flash.events.FEvent("complete", false, false));
			}
			EcoFarm.Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(95);
		}
		
		override public void onActionKilled()
		{
			// Drops every reference so the killed action holds neither the field, the library nor
			// the controller.
			_library		= null;
			_controller		= null;
			_field			= null;
			_objects		= null;
		}
	}
}
