/*
 * Represents one placed item on the isometric farm field as a display sprite built from a
 * LibraryItem, whose data decides which helper is attached: grow, building, road or connectable
 * data, or else a custom asset loaded by URL. The visuals sit in _content, which moves between
 * this sprite, a separate ground sprite and a construction-site sprite, depending on display mode
 * and whether the object is held. Assets load asynchronously, and setCustomAsset and
 * handlerAssetLoaded swap between a static bitmap and an instantiated prefab carrying a
 * VisualFieldObject. Outline, alpha and material set before the prefab arrives are reapplied once
 * it does. Placement and state round-trip through serializeParams and deserializeParams, and the
 * object joins the field's update list while a construction site is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.evvidor.bigfarm.field
{
	using Animator = UnityEngine.Animator;
	using GameObject = UnityEngine.GameObject;
	using Material = UnityEngine.Material;
	using Mathf = UnityEngine.Mathf;
	using Object = UnityEngine.Object;
	using ParticleSystem = UnityEngine.ParticleSystem;
	using Rect = flash.geom.Rectangle;
	using Sprite = UnityEngine.Sprite;
	using Time = UnityEngine.Time;
	using Vector2Int = UnityEngine.Vector2Int;
	using Vector3 = UnityEngine.Vector3;
	using Vector3Int = UnityEngine.Vector3Int;
	using Action = System.Action;
	using Array = UnityEngine.Array;
	using Bitmap = flash.display.Bitmap;
	using Debug = UnityEngine.Debug;
	using DisplayObject = flash.display.DisplayObject;
	using DisplayObjectContainer = flash.display.DisplayObjectContainer;
	using FEvent = flash.events.FEvent;
	using FSprite = flash.display.FSprite;
	using GameController = com.evvidor.bigfarm.GameController;
	using LibraryItem = com.evvidor.bigfarm.library.LibraryItem;
	using PriceVO = com.evvidor.bigfarm.data.PriceVO;
	using Asset = com.evvidor.assets.Asset;
	using AssetBitmap = com.evvidor.assets.AssetBitmap;
	using AssetEvent = com.evvidor.assets.AssetEvent;
	using AssetPrefab = com.evvidor.assets.AssetPrefab;
	using AssetsManager = com.evvidor.assets.AssetsManager;
	using System = System;

	
	public class GameFieldObject : FSprite
	{
		/// <summary>
		/// Building states the windows compare buildingData.state with: 3 is built and idle.
		/// </summary>
		public static class FieldElementState
		{
			public const int READY = 3;
		}

		/// <summary>
		/// Values for displayMode. Only DISPLAY_MODE_CONSTRUCTION_SITE has its own setup and
		/// teardown in the setter; the other values only change the stored mode.
		/// </summary>
		public const int DISPLAY_MODE_NONE = 0;
		public const int DISPLAY_MODE_NORMAL = 1;
		public const int DISPLAY_MODE_CONSTRUCTION_SITE = 2;
		/// <summary>
		/// Values held by assetState. setCustomAsset, handlerAssetLoaded and handlerAssetLoadError
		/// move an object between them.
		/// </summary>
		public const int ASSET_NOT_LOADING = 0;
		public const int ASSET_LOADING = 1;
		public const int ASSET_LOAD_ERROR = 2;
		public const int ASSET_LOADED = 3;
		/// <summary>
		/// These match what hideProgress produces at 1: content alpha 1 - 0.9 = 0.1 and effects
		/// alpha 0.5 * 1 = 0.5.
		/// </summary>
		public const double HIDDEN_OBJECT_ALPHA = 0.1d;
		public const double HIDDEN_OBJECT_EFFECT_ALPHA = 0.5d;
        /// <summary>
        /// Shared counter for runtime ids. The constructor pre-increments it, so the first object
        /// gets 1, the next 2, and so on for the life of the process.
        /// </summary>
        public static uint LAST_RUNTIME_ID=0;

		/// <summary>
		/// Integer tile position. isoX, isoY and isoZ write straight into this struct field, which
		/// is why they can change single components in place.
		/// </summary>
		public Vector3Int _isoPosition;
		/// <summary>
		/// Size in tiles, copied from fieldData in the constructor. updateBoundingRect and the
		/// isoSize properties read it.
		/// </summary>
		public Vector3Int _isoSize;
		private uint _runtimeId;
		private uint _objectId;
		private LibraryItem _libraryItem;
		private Asset _asset;
        private int _assetState;

		public Bitmap _bitmap;

		private VisualFieldObject _visualObject;
		private Bitmap _bitmapEffect;
		private double _hideProgress;
		private bool _stroked;
		/// <summary>
		/// Last outline colour key applied. It is kept so a prefab that finishes loading later gets
		/// the same outline in handlerAssetLoaded.
		/// </summary>
		private string _outlineKey;
		private int _displayMode;
		/// <summary>
		/// Holder for every visual of the object: the bitmap or the instantiated prefab. Changing
		/// its parent moves the whole look between layers.
		/// </summary>
		private FSprite _content;
		/// <summary>
		/// Screen-space box of the object's footprint relative to its origin, filled by
		/// updateBoundingRect. It is used for popup and tooltip points and for the in-hand bounce
		/// scale.
		/// </summary>
		private Rect _boundingRect;
		private flash.geom.Point _customAssetOffset;
		private GameFieldObjectGrowData _growData;
        private GameFieldObjectBuildingData _buildingData;
        private GameFieldObjectRoadData _roadData;
		private GameFieldObjectModifiersData _modifiersData;
        private GameFieldObjectConnectable _connectable;
		private gui.StatePopUp _statePopUp;
		private bool _inHand;
		private bool _highlighted;
		private bool _highlightedByColor;
		private uint _highlightColor;
		private GameFieldGroundSprite _groundSprite;
		private field.assets.ConstructionSiteSprite _constructionSiteSprite;
		private GameFieldObjectFriendData _visitedFriendData;
		private GameFieldObjectAdditionalBonusData _additionalBonusData;
		public GameField field;
		public bool fieldNoMask = false;
		public bool isFriendOwner;
		private bool _animationEnabled;
		private Asset _assetStatic;
		private AssetPrefab _assetAnimated;
		/// <summary>
		/// Loose list exposed for other code; nothing in this file reads or writes it.
		/// </summary>
		public Array dependency = new Array();
		public bool isAnimation = false;

        private EcoFarm.ProductionEffect _productionEffect;
        private EcoFarm.EffectFactoryItem _inHandArrows;
        private bool _selected;

        /// <summary>
        /// Amplitude in pixels and angular speed of the bobbing that update applies while the
        /// object is held.
        /// </summary>
        private const float BouncingHeight = 5.0f;
        private const float BouncingSpeed = 2.0f;
        public bool showingAnimation=false;
        public GameFieldObject(LibraryItem libraryItem)
        {
			// Runtime ids come from the static counter and are separate from _objectId, the
			// persistent id handled by setLoadedObjectId and generateObjectId.
			_runtimeId = LAST_RUNTIME_ID = LAST_RUNTIME_ID + 1;

			if (libraryItem == null)
			{
				Debug.LogError("Library item not specified");
			}

			if (libraryItem.fieldData == null)
			{
				Debug.LogError("Library item has now fieldData extension");
			}

			_libraryItem = libraryItem;
			// The footprint size must be known before updateBoundingRect, which derives the screen
			// box from it.
			_isoSize = _libraryItem.fieldData.Size;
			_boundingRect = new Rect(0, 0, 0, 0);
			updateBoundingRect();

			// _content is created before the ground sprite and the data helpers, because those
			// helpers and moveContentToAnotherLayer reach into it.
			addChild(_content = new FSprite());

			if (groundSpriteRequired)
			{
				_groundSprite = new GameFieldGroundSprite(this);
			}

			if (libraryItem.fieldData.Layer == EcoFarm.Field.GameFieldLayer.Legal)
			{
				// Objects on the Legal layer never receive mouse input.
				mouseEnabled = false;
			}

			assetState = ASSET_NOT_LOADING;
			_animationEnabled = true;

			_hideProgress = 0;
			_stroked = false;

			_bitmap = new Bitmap(null);
			_bitmapEffect = new Bitmap(null);

			_content.addChild(_bitmap);
			
			// Modifier data is independent of the kind chosen below, so an object can have it
			// together with any of them.
			if (_libraryItem.modifierData != null)
			{
				_modifiersData = new GameFieldObjectModifiersData(this);
			}

			// Only the first matching kind is attached, checked in the order grow, building, road,
			// connectable. Only when none match is the library URL loaded directly as a custom
			// asset.
			if (_libraryItem.growData != null)
			{
				_growData = new GameFieldObjectGrowData(this);
			}
			else if (_libraryItem.buildingData != null)
			{
				_buildingData = new GameFieldObjectBuildingData(this);
			}
			else if (_libraryItem.roadData != null)
			{
				_roadData = new GameFieldObjectRoadData(this);
			}
			else if (_libraryItem.connectableData != null)
			{
				_connectable = new GameFieldObjectConnectable(this);
			}
			else if (libraryItem.url != null)
			{
				setCustomAssetURL(libraryItem.url, libraryItem.url_anim);
			}
			
			if (groundSpriteRequired)
			{
				// This runs after the data helpers exist, so whatever they put into _content moves
				// onto the ground sprite with it.
				moveContentToAnotherLayer(_groundSprite);
			}

			isFriendOwner = false;
        }

        public void setSelected()
        {
            // The "dirt" item is never outlined as selected.
            if (libraryItem.id == "dirt") { return; }
            // The outline component is added on first use and then reused, set to size 10, rebuilt
            // and recoloured.
            if (_bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>() == null)
            {
                _bitmap.target.AddComponent<FENLEDEX.tools.Outline2D>();
            }

            _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().outlineSize = 10;
            _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().CreateOutline();
            _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeOutline("darkgreen");
            // When the bitmap object has a child, the first child is reparented to the bitmap's
            // own parent so it sits beside the bitmap, not under it.
            if (_bitmap.target.transform.transform.childCount>0)
            {
                UnityEngine.GameObject objectClone = _bitmap.target.transform.GetChild(0).gameObject;
                objectClone.transform.SetParent(_bitmap.target.transform.parent);
            }
            _selected=true;
        }

        public void fadeSelected()
        {
            if (_bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>() != null)
            {
                _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().FadeOut(0);
            }
        }

        public uint runtimeId
       {
			get
			{
				return _runtimeId;
			}
       }

		/// <summary>
		/// True for roads, for items on the Legal or Ground layer, and for the two filler ids.
		/// These objects draw their content on a separate GameFieldGroundSprite, and the x and y
		/// overrides keep that sprite in step with this one.
		/// </summary>
		private bool groundSpriteRequired
        {
			get
			{ 
				return
					_libraryItem.roadData != null ||
					libraryItem.fieldData.Layer == EcoFarm.Field.GameFieldLayer.Legal ||
					libraryItem.fieldData.Layer == EcoFarm.Field.GameFieldLayer.Ground ||
					libraryItem.id == "filler_01" ||
					libraryItem.id == "filler_02";
			}
        }

		/// <summary>
		/// Projects the four footprint corners from iso to screen. Left comes from the bottom-left
		/// corner, right from the top-right, bottom from the bottom-right and top from the
		/// top-left. Top is raised a further 16 pixels per height unit, so an item with z size 2
		/// reaches 32 pixels higher.
		/// </summary>
		private void updateBoundingRect()
		{
			com.evvidor.geom.Point3D point3dOrigin = new com.evvidor.geom.Point3D(0, 0, 0);
			com.evvidor.geom.Point3D point3dTopLeft = GameField.isoToScreen(new com.evvidor.geom.Point3D(point3dOrigin.x, point3dOrigin.y, point3dOrigin.z));
			com.evvidor.geom.Point3D point3dTopRight = GameField.isoToScreen(new com.evvidor.geom.Point3D(point3dOrigin.x + _isoSize.x, point3dOrigin.y, point3dOrigin.z));
			com.evvidor.geom.Point3D point3dBottomRight = GameField.isoToScreen(new com.evvidor.geom.Point3D(point3dOrigin.x + _isoSize.x, point3dOrigin.y + _isoSize.y, point3dOrigin.z));
			com.evvidor.geom.Point3D point3dBottomLeft = GameField.isoToScreen(new com.evvidor.geom.Point3D(point3dOrigin.x, point3dOrigin.y + _isoSize.y, point3dOrigin.z));

			_boundingRect.left = point3dBottomLeft.x;
			_boundingRect.right = point3dTopRight.x;
			_boundingRect.top = point3dTopLeft.y - 16 * _isoSize.z;
			_boundingRect.bottom = point3dBottomRight.y;
		}
		
		public int displayMode
		{
			get
			{
				return _displayMode;
			}
			set
			{
				// Leaving the construction site comes first. The sprite is taken off the field's
				// update list, detached, destroyed and its effect stopped, then _content goes back
				// onto this sprite. Assigning construction site again runs this teardown too, then
				// builds a fresh site below.
				if (_displayMode == DISPLAY_MODE_CONSTRUCTION_SITE)
				{
					if (_constructionSiteSprite != null)
					{
						if (field!=null) field.RemoveObjectFromUpdateList(this);
						if (_constructionSiteSprite.parent != null)
						{
							_constructionSiteSprite.parent.removeChild(_constructionSiteSprite);
						}
						_constructionSiteSprite.destroy();
						_constructionSiteSprite = null;
                        ToggleConstructionAnimation(false);
                    }

					returnContentToPlace();
				}

				_displayMode = value;

				switch (_displayMode)
				{
					case DISPLAY_MODE_CONSTRUCTION_SITE:
						if (_constructionSiteSprite == null)
						{
							// Both the animation flag and the recipe flag are true only when the
							// building state is 6. Entering this mode needs _buildingData to be
							// set.
							bool aniamtionOn = _buildingData.state == 6;
                            bool animationRecipe = _buildingData.state == 6;
                            _constructionSiteSprite = new field.assets.ConstructionSiteSprite(_buildingData, aniamtionOn, animationRecipe);
							_constructionSiteSprite.startAnimation();
							// Joining the update list lets update advance the construction-site
							// sprite every frame.
							if (field!=null)field.AddObjectToUpdateList(this);

                            addChildAt(_constructionSiteSprite, getIndexForContent());
						 }
						
						if (_content != null)
						{
							if (_content.parent != null)
							{
								_content.parent.removeChild(_content);
							}
							// Content is reparented into the site's container and raised 24
							// pixels. returnContentToPlace later resets y to 0.
							_constructionSiteSprite.container.addChild(_content);
							_content.y = -24;
						}
                        ToggleConstructionAnimation(true);
                        break;
				}

				// The prefab animator depends on the building state, so it is reevaluated whenever
				// the mode changes.
				RefreshVisualObjectAnimation();
			}
		}

		/// <summary>
		/// Applies the same colour key to every renderer that may exist: the bitmap's outline
		/// component, a loaded prefab and the construction site. The key is stored so a prefab
		/// loaded later gets it too.
		/// </summary>
		public void setOutline(string key)
        {
            if (_bitmap != null) { 
                if (_bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>() == null)
                {
                    _bitmap.target.AddComponent<FENLEDEX.tools.Outline2D>();
                }
                _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeMainColor(key);
            }
			
			if (_visualObject != null)
			{
				_visualObject.SetOutline(key);
			}

			if (_constructionSiteSprite != null)
			{
				_constructionSiteSprite.filter = key;
			}

			_outlineKey = key;
        }

		/// <summary>
		/// Reverse of setOutline. The stored key becomes empty, so later prefab loads start without
		/// an outline.
		/// </summary>
		public void killOutline()
		{
            if (_bitmap != null && _bitmap.target!=null && _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>() != null)
            {
                _bitmap.target.GetComponent<FENLEDEX.tools.Outline2D>().Kill();
            }

			if (_visualObject != null)
			{
				_visualObject.SetOutline(string.Empty);
			}

			if (_constructionSiteSprite != null)
			{
				_constructionSiteSprite.filter = CLEAR_FILTERS;
			}

			_outlineKey = string.Empty;
		}

		/// <summary>
		/// Always returns 0, so reinserted content and a new construction site go beneath every
		/// other child, for example the state popup.
		/// </summary>
		private int getIndexForContent()
        {            
            int contentIndex = 0;
            return contentIndex;
		}
		
		/// <summary>
		/// Puts _content back as the bottom child of this sprite, with no vertical shift.
		/// </summary>
		private void returnContentToPlace()
        {
            if (_content != null)
            {
                if (_content.parent != null)
                {
                    _content.parent.removeChild(_content);
                }

                addChildAt(_content, getIndexForContent());
                _content.y = 0;
            }
        }

		/// <summary>
		/// Inserts _content at index 0 of the given container, beneath that container's existing
		/// children. setInHand and the constructor call it to move content between this sprite and
		/// the ground sprite.
		/// </summary>
		public void moveContentToAnotherLayer(DisplayObjectContainer cont)
        {
			if (_content != null)
			{
				if (_content.parent != null)
				{
					_content.parent.removeChild(_content);
				}
				cont.addChildAt(_content, 0);
			}
        }

		public FSprite groundSprite
		{
			get
			{
				return _groundSprite;
			}
		}

        public void setContentAlpha(double value)
		{
			// In build mode 4 alpha changes are ignored completely.
			if (GameController.instance.buildMode == 4)
			{
				return;
			}

			// While a construction site exists, the site fades and the content inside it stays
			// fully opaque, since the content is a child of the site.
			if (_constructionSiteSprite != null)
			{
				_constructionSiteSprite.alpha = value;
				_content.alpha = 1;
			}
			else
			{
				_content.alpha = value;
			}
		}

		public void setEffectsAlpha(double value)
        {
			if (_bitmapEffect != null)
			{
				_bitmapEffect.alpha = value;
			}
		}

		/// <summary>
		/// Blend between visible (0) and hidden (1). At 1, content alpha becomes 0.1, the stroke
		/// flag turns on and effects alpha becomes 0.5. At 0, content is fully opaque and effects
		/// are invisible.
		/// </summary>
		public double hideProgress
		{
			get
			{
				return _hideProgress;
			}
			set
			{
				value = Mathf.Max(0, Mathf.Min(1, (int)value));
				
				_hideProgress = value;

				stroked = value > 0;
				
				setContentAlpha(1 - 0.9 * value);
				setEffectsAlpha(0.5 * value);

			}
		}
		
		/// <summary>
		/// Turning the flag off detaches _bitmapEffect from its parent. Turning it on only records
		/// the flag here. Setting the current value again does nothing.
		/// </summary>
		public bool stroked
        {
			get
            {
				return _stroked;

			}
			set
            {
				if (_stroked == value)
				{
					return;
				}

				_stroked = value;
				
				if (_bitmapEffect != null)
				{
					if (!_stroked && _bitmapEffect.parent != null)
					{
						_bitmapEffect.parent.removeChild(_bitmapEffect);
					}
				}
			}
        }

		/// <summary>
		/// True when there is no building data, or when the building state is one of 3, 4, 5, 6, 7,
		/// 13 or 14. For example, states 0, 1 and 2 give false.
		/// </summary>
		public bool isModifiersActiveFinished()
        {
			return _buildingData == null ||
				_buildingData.state == 3 ||
				_buildingData.state == 4 ||
                _buildingData.state == 13 ||
                _buildingData.state == 14 ||
                _buildingData.state == 5 ||
                _buildingData.state == 6 ||
                _buildingData.state == 7;
        }

		/// <summary>
		/// Reads the list produced for saved objects, consuming it from the front. It reads isoX
		/// and isoY, then either building state, building time and extras, or grow state and seed
		/// time. For example, ["4","7","4","120","2"] on a building gives tile (4,7), state 4, time
		/// 120 and recipe index 2.
		/// </summary>
		public void deserializeParams(Array parametrs)
        {
			try
            {
				isoX = int.Parse(parametrs.shift() as string);
				isoY = int.Parse(parametrs.shift() as string);

            }
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}

			if (_buildingData != null)
			{
				// A building with nothing after its coordinates is reset to state 0 and building
				// time 0.
				if (parametrs.length == 0)
				{
					com.evvidor.utils.Debug.Log("Incorrect parameters for object " + _objectId);

					_buildingData.state = 0;
					_buildingData.buildingTime = 0;
				}
				else
				{
					_buildingData.state = int.Parse(parametrs.shift() as string);
					_buildingData.buildingTime = int.Parse(parametrs.shift() as string);
				}

				if (parametrs.length > 0)
				{
					switch (_buildingData.state)
					{
						case 3:
							{
								// Extra field for state 3: only buildings of type 4 carry a
								// collect count.
								if (_buildingData.buildingType == 4)
								{
									int collectCount = int.Parse(parametrs.shift() as string);
									_buildingData.CollectCount = collectCount;
                                }
								break;
							}
						case 4:
                        case 5:
							{
								int recipeIndex = int.Parse(parametrs.shift() as string);

								// For states 4 and 5, an index outside the item's recipe list
								// leaves the current recipe unchanged. With three recipes, for
								// example, index 3 or -1 is ignored.
								if (recipeIndex >= 0 && recipeIndex < _libraryItem.buildingData.recipes.length)
								{
                                    _buildingData.recipe = _libraryItem.buildingData.recipes.args[recipeIndex];
                                }
								break;
							}
						case 1:
						case 2:
                        case 6:
                        case 7:
							{
								if (parametrs.length > 0)
								{
                                    string s = parametrs.shift() as string;
                                    List<int> ids = new List<int>();
									// Recipe ids are separated by semicolons, so "3;5" gives [3,
									// 5]. An empty or null string gives an empty list, which is
									// still passed to SetRecipeIds.
									if (!System.String.IsNullOrEmpty(s))
									{
                                        string[] arrString=s.Split(new string[] { ";" }, System.StringSplitOptions.None);
                                        foreach (string i in arrString)
                                        {
                                            ids.Add(int.Parse(i));
                                        }
                                    }
									
                                    _buildingData.SetRecipeIds(ids);
								}

								if (parametrs.length > 0)
								{
                                    string s = parametrs.shift() as string;
                                    // The next field is a price string, which PriceVO.Parse turns
                                    // into items already delivered to the building.
                                    List<PriceVO> priceVOs = PriceVO.Parse(s);
                                    _buildingData.AddDeliveredItems(priceVOs);
								}
								break;
							}
					}
				}
                // Runs after every field is read, so the visual reflects the final state and
                // recipe.
                _buildingData.restoreVisualState();
              }
            else if (_growData != null)
            {
				// Growing objects always expect two more fields after the coordinates.
				_growData.state = int.Parse(parametrs.shift() as string);
				_growData.seedTime = int.Parse(parametrs.shift() as string);
			}
        }

		/// <summary>
		/// Writes the coordinates, then state and time for a building or grow object.
		/// State-specific extras such as recipe or collect count are not written here.
		/// </summary>
		public Array serializeParams()
        {
			Array parametrs = new Array();
            parametrs.push(isoX);
            parametrs.push(isoY);

			if (_buildingData != null)
			{
				parametrs.push(_buildingData.state.ToString());
				parametrs.push(_buildingData.buildingTime.ToString());
			}
			else if (_growData != null)
			{
				parametrs.push(_growData.state.ToString());
				parametrs.push(_growData.seedTime.ToString());
			}
			return parametrs;
		}

		public uint objectId
		{
			get
			{
				return _objectId;
			}
		}
		
		/// <summary>
		/// Highest persistent id seen so far. It starts at 1000, so generated ids are at least
		/// 1001.
		/// </summary>
		public static uint MAX_OBJECT_ID = 1000;
		
		/// <summary>
		/// Stores an id read from saved data. Ids from 0x12C to 0x166 inclusive turn off mouse
		/// input. The maximum is raised so generateObjectId cannot produce an id already in use;
		/// after loading 1500, the next generated id is 1501.
		/// </summary>
		public void setLoadedObjectId(uint value)
		{
			_objectId = value;
			if (value >= 0x12C && value <= 0x166)
			{
				mouseEnabled = false;
			}
			MAX_OBJECT_ID = (uint)Mathf.Max(MAX_OBJECT_ID, value);
		}

		/// <summary>
		/// Sets the id without touching MAX_OBJECT_ID.
		/// </summary>
		public void setUpgradedObjectId(uint value)
		{
			_objectId = value;
		}

		public void generateObjectId()
        {
			_objectId = ++MAX_OBJECT_ID;
        }

        /// <summary>
        /// Called once the object is on the field. It retries the construction effect, which
        /// ToggleConstructionAnimation skips while the object is inactive in the hierarchy.
        /// </summary>
        public void AddedToField()
        {
            if (_displayMode == DISPLAY_MODE_CONSTRUCTION_SITE)
            {
                ToggleConstructionAnimation(true);
            }
        }

        /// <summary>
        /// Borrows the production effect from the shared factory and parents it under this object.
        /// Disabling returns it to the factory cache. The activeInHierarchy check means an inactive
        /// object gets no effect until AddedToField runs.
        /// </summary>
        private void ToggleConstructionAnimation(bool enabled)
        {
            if (enabled && _productionEffect == null && target.activeInHierarchy)
            {
                _productionEffect = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.ProductionEffect;
                _productionEffect.transform.SetParent(target.transform);
                _productionEffect.transform.position = target.transform.position;
                _productionEffect.StartAnimation(EcoFarm.IsoMath.ObjectCenterWorld(this));
            }
            else if (!enabled && _productionEffect != null)
            {
                EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.ReturnToCache(_productionEffect);
                _productionEffect = null;
            }
        }

        /// <summary>
        /// Like ToggleConstructionAnimation, and it also plays the "Start" trigger on an Animator,
        /// adding one if missing. Any call that does not start the effect while one is held returns
        /// it and disables the animator.
        /// </summary>
        public void ShowProductionAnimation(bool enabled)
        {
            if (enabled && _productionEffect == null && target.activeInHierarchy)
            {
                _productionEffect = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.ProductionEffect;
                _productionEffect.transform.SetParent(target.transform);
                _productionEffect.transform.position = target.transform.position;
                _productionEffect.StartAnimation(EcoFarm.IsoMath.ObjectCenterWorld(this));
                Animator animator = target.GetComponent<Animator>();
                if (animator == null)
                {
                    animator = target.AddComponent<Animator>();
                }
                animator.enabled = true;
                animator.runtimeAnimatorController = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.BuildingShapeAnimatorController;
                animator.SetTrigger("Start");
            }
            else if (_productionEffect != null)
            {
                EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.ReturnToCache(_productionEffect);
				_productionEffect = null;
                Animator animator = target.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.enabled = false;
                }
            }
        }

		/// <summary>
		/// Runs the callback at once if the current asset is already loaded; otherwise it runs on
		/// that asset's ASSET_LOADED event. _asset must be set.
		/// </summary>
		public void ShowEffectAfterLoading(Action onLoadEffect)
        {
			if (_asset.state == Asset.STATE_LOADED)
            {
				onLoadEffect();
			}
            else
            {
				_asset.addEventListener(AssetEvent.ASSET_LOADED, (FEvent Event) =>
				{
					onLoadEffect();
				}, false, 0, true);
			}
        }

		/// <summary>
		/// Plays the "BuildingPop" trigger using the shared animator controller, adding an Animator
		/// to the object if it has none.
		/// </summary>
		public void ShowBuildingPopAnimation()
        {
			Animator animator = target.GetComponent<Animator>();
			if (animator == null)
				animator = target.AddComponent<Animator>();

			animator.enabled = true;
			animator.runtimeAnimatorController = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.GameFieldObjectAnimatorController;
			animator.SetTrigger("BuildingPop");
		}

		public void ShowStartHarvestAnimation()
        {
			ShowChangeStateAnimation();
        }

		/// <summary>
		/// Skipped until the current asset has loaded. When growEffectEnabled is true, it also
		/// plays the factory's grow particles at the object's centre.
		/// </summary>
		public void ShowChangeStateAnimation( bool growEffectEnabled = false)
        {
			if (_asset == null || _asset.state != Asset.STATE_LOADED)
			{
				return;
            }

			Animator animator = target.GetComponent<Animator>();
			if (animator == null)
				animator = target.AddComponent<Animator>();

			animator.enabled = true;
			animator.runtimeAnimatorController = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.GameFieldObjectAnimatorController;
			animator.SetTrigger("ChangeState");
			if (!growEffectEnabled)
				return;

			EcoFarm.EffectFactoryItem item = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.GrowEffect;
			item.transform.SetParent(target.transform);
			item.transform.position = EcoFarm.IsoMath.ObjectCenterWorld(this);
			item.GetComponent<ParticleSystem>().Play();
		}

        /// <summary>
        /// Forwards only changes of the flag, so repeated calls with the same value do not restart
        /// or drop the effect.
        /// </summary>
        public void showWorkingAnimation(bool value)
        {
            if (showingAnimation != value)
            {
                showingAnimation = value;
                ShowProductionAnimation(value);
            }
        }

		public gui.StatePopUp statePopUpIcon
		{
			get
			{
				return _statePopUp;
			}
		}

		/// <summary>
		/// A popup with the same icon, product, player and background is kept as is; filler and
		/// stroke are not compared. Otherwise the old popup is killed first. An icon of 0 only
		/// clears it.
		/// </summary>
		public void setStatePopUp(int icon, int bg, int filler, string product = null, bool animation = false, string playerUid=null, bool stroke=false)
		{
			if (_statePopUp != null)
			{
                if (_statePopUp.icon == icon && _statePopUp.product==product && _statePopUp.playerUid==playerUid && _statePopUp.Background==bg)
                {
                    return;
                }
                _statePopUp.kill();
				_statePopUp = null;
			}

			if (icon != 0)
			{
				_statePopUp = new gui.StatePopUp(icon, bg, filler, product, playerUid, stroke);
				updateStatePopupPosition();
				addChild(_statePopUp);
				
				if (animation)
				{
					_statePopUp.animationUnfolding();
				}
            }
		}

		public void statePopUpRestore()
		{
			if (_statePopUp != null)
			{
				_statePopUp.restore();
			}
		}
		
		private void updateStatePopupPosition()
		{
			if (_statePopUp == null)
			{
				return;
			}

			// The popup is a child of this sprite, so it is placed in local coordinates from the
			// bounding box.
			flash.geom.Point point = getObjectStateIconPoint();
			_statePopUp.x = point.x;
			_statePopUp.y = point.y;
		}

		/// <summary>
		/// Centre of the bounding box in the parent's coordinates, because the object's own x and y
		/// are added.
		/// </summary>
		public flash.geom.Point getObjectToolTipPoint()
		{
			flash.geom.Point point = new flash.geom.Point(x, y);
			point.x += _boundingRect.left + _boundingRect.width / 2;
			point.y += _boundingRect.top + _boundingRect.height / 2;

			return point;
		}

		/// <summary>
		/// Local point about 71% across the box (width / 1.4) and 30 pixels above its vertical
		/// middle. For a box left -60, width 140, top -80, height 100, this gives (40, -60).
		/// </summary>
		public flash.geom.Point getObjectStateIconPoint()
        {
			flash.geom.Point point = new flash.geom.Point(0, 0);
			point.x = _boundingRect.left + _boundingRect.width / 1.4;
			point.y = _boundingRect.top + _boundingRect.height / 2 - 30;
			
			return point;
		}

		public GameFieldObjectGrowData growData
		{
			get
			{
				return _growData;
			}
		}

		public GameFieldObjectBuildingData buildingData
		{
			get
			{
				return _buildingData;
			}
		}

		public GameFieldObjectRoadData roadData
		{
			get
			{
				return _roadData;
			}
		}

        public GameFieldObjectModifiersData modifiersData
        {
			get
            {
				return _modifiersData;
            }
        }

		/// <summary>
		/// Requests a prefab from "prefabs/" and a static asset from "content/" under the same URL.
		/// RefreshCustomAsset then picks one. An empty URL clears both sources, so
		/// RefreshCustomAsset changes nothing and the current asset stays.
		/// </summary>
		public void setCustomAssetURL(string url, string urlAnim = null, flash.geom.Point offsetPoint = null)
		{
			_customAssetOffset = offsetPoint;
            _assetAnimated = null;
            _assetStatic = null;

            if (!string.IsNullOrEmpty(url))
			{
                _assetAnimated = AssetsManager.getInstance().getAsset("prefabs/" + url, "prefab", true) as AssetPrefab;
                if (_assetAnimated.state!=Asset.STATE_LOADED)
                {
                    // When the prefab is still loading, handlerAnimLoaded later swaps the static
                    // asset for it.
                    _assetAnimated.addEventListener(AssetEvent.ASSET_LOADED, handlerAnimLoaded,false,0,false);
                }
                _assetStatic = AssetsManager.getInstance().getAsset("content/" + url, "auto", false);
            }

			RefreshCustomAsset();
		}

        /// <summary>
        /// One-shot listener. It unsubscribes itself, then lets RefreshCustomAsset switch to the
        /// prefab if animation is still enabled.
        /// </summary>
        private void handlerAnimLoaded(FEvent fevent)
        {
            AssetEvent e =fevent as AssetEvent;
            Asset asset = e.target as Asset;
            if (e.target == null) return;
            asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAnimLoaded);
            RefreshCustomAsset();
        }

        private void CallbackPrefabLoaded(UnityEngine.GameObject prefab)
        {
            UnityEngine.GameObject match = Object.Instantiate<UnityEngine.GameObject>(prefab);
            match.transform.parent = target.transform;
        }

        /// <summary>
        /// Replacing the asset first clears the old visuals: the old sprite is kept in
        /// helperSprite, the bitmaps are emptied, the prefab instance goes to the garbage collector
        /// and the old listeners are removed. Passing the current asset does nothing, so the
        /// handlers are never registered twice.
        /// </summary>
        private void setCustomAsset(Asset newAsset, flash.geom.Point offset = null)
		{
			if (ReferenceEquals(newAsset, _asset))
			{
				return;
			}

			if (_asset != null)
			{
				if (_bitmap != null)
				{
                    helperSprite = _bitmap.sprite;
                    _bitmap.bitmapData = null;
					_bitmap.sprite = null;
				}

				if (_bitmapEffect != null)
				{
					_bitmapEffect.bitmapData = null;
				}

				if (_visualObject != null)
				{
					EcoFarm.Core.Singleton<GarbageCollector>.Instance.MoveToGarbage(_visualObject.gameObject.transform);
					_visualObject.gameFieldObject = null;
					_visualObject = null;
				}
				
				_asset.removeEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded);
				_asset.removeEventListener(AssetEvent.ASSET_LOAD_ERROR, handlerAssetLoadError);
				
				_asset = null;
			}

			assetState = ASSET_NOT_LOADING;
			_asset = newAsset;

			// The offset passed here replaces the one stored by setCustomAssetURL.
			_customAssetOffset = offset;

			if (_asset != null)
			{
				// An asset that is already loaded is processed synchronously; otherwise the state
				// stays ASSET_LOADING until one of the two events fires.
				if (_asset.state == Asset.STATE_LOADED)
				{
					handlerAssetLoaded();
				}
				else
				{
					assetState = ASSET_LOADING;
					
					_asset.addEventListener(AssetEvent.ASSET_LOADED, handlerAssetLoaded, false, 0, true);
					_asset.addEventListener(AssetEvent.ASSET_LOAD_ERROR, handlerAssetLoadError, false, 0, true);
				}
			}
		}

		/// <summary>
		/// The prefab wins only when animation is enabled and the prefab has loaded with content.
		/// Otherwise the static asset is used, and when neither exists nothing changes.
		/// </summary>
		private void RefreshCustomAsset()
		{
			if (_animationEnabled && _assetAnimated != null && _assetAnimated.state == Asset.STATE_LOADED && _assetAnimated.prefab != null)
			{
				setCustomAsset(_assetAnimated, _customAssetOffset);
			}
			else if (_assetStatic != null)
			{
				setCustomAsset(_assetStatic, _customAssetOffset);
			}
		}

		public LibraryItem libraryItem
		{
			get
			{
				return _libraryItem;
			}
		}

		Sprite helperSprite;
		flash.geom.Point coordsLoader;
		flash.geom.Point loaderOffset;
		flash.geom.Point bitmapOffset;
		/// <summary>
		/// Builds the visual for the now-loaded asset. Bitmaps are positioned from the item's
		/// offsets, and prefabs are instantiated under _content. A prefab without a
		/// VisualFieldObject component, or any other asset type, ends in ASSET_LOAD_ERROR.
		/// </summary>
		private void handlerAssetLoaded(FEvent fevent = null)
        {
			if (_asset != null && _asset.state == Asset.STATE_LOADED)
			{
                if (_asset is AssetBitmap)
                {
					AssetBitmap bmpAsset = _asset as AssetBitmap;
					// Items with fill mode 1 get no positioning or sprite from this path, but are
					// still marked loaded.
					if (this.libraryItem.fieldData.fillMode==1)
					{
                    } else
					{
						flash.display.Bitmap bmpEffect = _bitmapEffect;
						// The bitmap is placed half its size from the item's offset. With offsetX
						// -40, width 80, offsetY 10 and height 60, it lands at (0, -20), and the
						// effect bitmap gets y 20.
						double num = this.offsetX + bmpAsset.bitmapData.width / 2;
						_bitmap.x = num;
						bmpEffect.x = num;
						_bitmap.y = this.offsetY - bmpAsset.bitmapData.height / 2;
						coordsLoader = new flash.geom.Point(0, 0);
						coordsLoader.x = this.offsetX + bmpAsset.bitmapData.width / 2;
						coordsLoader.y = this.offsetY - bmpAsset.bitmapData.height / 2;

						_bitmapEffect.y = -_bitmap.y;
						if (_bitmap.x == 8d && _bitmap.y == 3d)
						{
							_bitmap.x = -22;
							_bitmap.y = 8;
						}
						// Filler tiles and "opened_territory" are positioned here but never given
						// the asset's sprite.
						if (_libraryItem.id.StartsWith("filler_") || _libraryItem.id == "opened_territory")
						{
						} else
						{
							flash.display.Bitmap bmp = _bitmapEffect;
							Sprite sprite1 = bmpAsset.bitmapData.sprite;

							_bitmap.sprite = sprite1;
							bmp.sprite = sprite1;
						}
						
                        // Toggling off and on re-runs the stroked setter for the new bitmap.
                        if (_stroked)
						{
							stroked = false;
							stroked = true;
						}

						updateStatePopupPosition();
					}
					assetState = ASSET_LOADED;
					// Replays an offset that setCustomOffset stored before the bitmap was ready.
					if (bitmapOffset!=null) setCustomOffset(bitmapOffset.x, bitmapOffset.y);
				
				}
				else if (_asset is AssetPrefab)
				{
					isAnimation = true;
					// The prefab instance is a child of _content's Unity object, so moving content
					// between layers moves the prefab too.
					GameObject obj = Object.Instantiate<GameObject>((_asset as AssetPrefab).prefab, _content.target.transform);
					_visualObject = obj.GetComponent<VisualFieldObject>();

                    if (_visualObject != null)
                    {
                        _visualObject.gameFieldObject = this;
                        // Outline, alpha, material and animator state set while loading are pushed
                        // to the new instance here.
                        _visualObject.SetOutline(_outlineKey);
                        _visualObject.SetAlpha((float)alpha);
                        _visualObject.SetMaterial(this.Material);
                        RefreshVisualObjectAnimation();
                        assetState = ASSET_LOADED;
                    } else
					{
						assetState = ASSET_LOAD_ERROR;
					}
				}
				else
				{
					assetState = ASSET_LOAD_ERROR;
				}
			}
		}

		/// <summary>
		/// The prefab animates unless the object is held or its building is in state 6.
		/// </summary>
		private void RefreshVisualObjectAnimation()
        {
			if (_visualObject != null)
				_visualObject.animatorEnabled = !_inHand && (_buildingData == null || _buildingData.state != 6);
        }

		/// <summary>
		/// With a prefab, the offset shifts its world position, and repeated calls add up. Without
		/// one, the offset is stored and, under main.SD, applied to a loaded bitmap or kept in
		/// bitmapOffset until handlerAssetLoaded replays it.
		/// </summary>
		public void setCustomOffset(double x = 0, double y = 0)
        {
			if (_visualObject!=null)
			{
				Vector3 vector = _visualObject.transform.position;
				vector.x += (float)x;
				vector.y += (float)y;
				_visualObject.transform.position = vector;
            } else
			{
				loaderOffset = new flash.geom.Point(x,y);
				if (main.SD)
                {
					if (_bitmap != null && assetState == ASSET_LOADED)
					{
						_bitmap.x += x;
						_bitmap.y = -(_bitmap.y+y);
					} else
					{
						bitmapOffset = new flash.geom.Point(x, y);
					}
				}

				  
			}
        }

        private void handlerAssetLoadError(FEvent e)
		{
			assetState = ASSET_LOAD_ERROR;
		}

		/// <summary>
		/// Picking up disables the object's Animator and mouse input, and ground-sprite objects
		/// bring their content onto this sprite so it moves with the held object. Dropping sends
		/// the content back to the ground sprite. Dropping does not reset hideProgress; highlighted
		/// = true does.
		/// </summary>
		public void setInHand(bool value)
		{
			_inHand = value;

			Animator animator = target.gameObject.GetComponent<Animator>();
			if (animator != null)
				animator.enabled = !_inHand;

			mouseEnabled = !value;
			
			if (_groundSprite != null)
			{
				if (_inHand)
				{
					moveContentToAnotherLayer(this);
				}
				else
				{
					moveContentToAnotherLayer(_groundSprite);


                }
			}

			if (_inHand && GameController.instance.buildMode != 4)
			{
				// A held object is drawn faded and stroked, except in build mode 4.
				hideProgress = 1;
			}

			RefreshVisualObjectAnimation();
		}

		/// <summary>
		/// Borrows the arrow effect from the factory while on, placed at the object's centre, and
		/// returns it to the cache when off. Repeated calls with the same value do nothing.
		/// </summary>
		public void ShowInHandArrows(bool onoff)
        {
			if (onoff && _inHandArrows == null)
			{
				_inHandArrows = EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.InHandArrows;
				_inHandArrows.transform.SetParent(target.transform);
				_inHandArrows.transform.localPosition = EcoFarm.IsoMath.ToWorld(EcoFarm.IsoMath.ObjectCenterLocalIso(this));
				_inHandArrows.GetComponent<Animator>().enabled = true;
				_inHandArrows.GetComponent<Animator>().SetTrigger("Show");
			}
			else if(!onoff && _inHandArrows != null)
            {
				_inHandArrows.GetComponent<Animator>().enabled = false;
				EcoFarm.Core.Singleton<EcoFarm.EffectFactory>.Instance.ReturnToCache(_inHandArrows);
				_inHandArrows = null;
			}
		}

		/// <summary>
		/// A null uid clears the visit data. Any other uid replaces it, logging an error if data
		/// already existed. For buildings the visit state is set to 1010 and the state icon
		/// refreshed.
		/// </summary>
		public void setFriendVisited(string friendUid)
		{
			if (friendUid == null && _visitedFriendData != null)
			{
				_visitedFriendData = null;
				if (_buildingData != null)
				{
					_buildingData.updateStateIcon();
				}
			}
			else if (friendUid != null)
			{
				if (_visitedFriendData != null)
				{
					Debug.LogError("_visitedFriendData is not null");
				}

				_visitedFriendData = new GameFieldObjectFriendData(this, friendUid);

				if (_buildingData != null)
				{
					_visitedFriendData.state = 1010;
					_buildingData.updateStateIcon();
				}
			}
		}

		/// <summary>
		/// Only buildings collect bonuses. The bonus data is created on first use, and the state
		/// icon changes only when the first bonus is queued; later ones wait behind it.
		/// </summary>
		public void addAdditionalBonus(data.AdditionalBonusVO bonus)
		{
			if (_buildingData == null)
			{
				return;
			}

			if (_additionalBonusData == null)
			{
				_additionalBonusData = new GameFieldObjectAdditionalBonusData(this);
			}

			if (bonus != null && _buildingData != null)
			{
				_additionalBonusData.addBonus(bonus);
				if (_additionalBonusData.getNumOfBonuses() == 1)
				{
					_additionalBonusData.state = data.AdditionalBonusVO.STATE_BONUS_READY_FOR_COLLECT;
					_buildingData.updateStateIcon();
				}
			}
		}

		/// <summary>
		/// Drops the front bonus. If another remains it becomes ready to collect; otherwise the
		/// bonus data is destroyed, so additionalBonusState reports STATE_BONUS_NONE.
		/// </summary>
		public void removeFirstAdditionalBonus()
		{
			if (_additionalBonusData == null)
			{
				return;
			}

			_additionalBonusData.removeFirstBonus();

			if (_additionalBonusData.getFirstBonus() != null)
			{
				_additionalBonusData.state = data.AdditionalBonusVO.STATE_BONUS_READY_FOR_COLLECT;
			}
			else
			{
				_additionalBonusData.destroy();
				_additionalBonusData = null;
			}

			if (_buildingData != null)
			{
				_buildingData.updateStateIcon();
			}
		}

		public data.AdditionalBonusVO additionalBonus
		{
			get
			{
				if (_additionalBonusData == null)
				{
					return null;
				}
				return _additionalBonusData.getFirstBonus();
			}
		}

		public int additionalBonusState
		{
			get
			{
				if (_additionalBonusData == null)
				{
					return data.AdditionalBonusVO.STATE_BONUS_NONE;
				}
				return _additionalBonusData.state;
			}
			set
			{
				if (_additionalBonusData != null)
				{
					_additionalBonusData.state = value;
				}
			}
		}

		/// <summary>
		/// Setting true clears hideProgress, so a highlighted object is fully opaque and unstroked.
		/// Setting false leaves the current fade.
		/// </summary>
		public bool highlighted
		{
			get
			{
				return _highlighted;
			}
			set
			{
				_highlighted = value;

				if (_highlighted)
				{
					hideProgress = 0;
				}
			}
		}

		/// <summary>
		/// Stores the flag and colour only; nothing in this class reads them.
		/// </summary>
		public void setHighlightedByColor(bool value, uint color = 0xffffff)
        {
			_highlightedByColor = value;
			_highlightColor = color;
		}

		/// <summary>
		/// Changing the flag reruns RefreshCustomAsset, swapping between the prefab and the static
		/// asset when both exist.
		/// </summary>
		public bool animationEnabled
		{
			get
			{
				return _animationEnabled;
			}
			set
			{
				_animationEnabled = value;
				RefreshCustomAsset();
			}
		}

		public int assetState
		{
			get
			{
				return _assetState;
			}
			set
			{
				_assetState = value;
			}
		}

		/// <summary>
		/// Advances the construction-site sprite and, while held, bobs the object. deltaY =
		/// sin(time * 2) * 5 stays within 5 pixels either side. The vertical scale is (height +
		/// deltaY) / height, so a 100-pixel box at deltaY 5 scales to 1.05.
		/// </summary>
		public void update()
		{
			if (_constructionSiteSprite != null)
			{
				_constructionSiteSprite.update();
			}

			if (_inHand)
			{
				float deltaY = Mathf.Sin(Time.time * BouncingSpeed) * BouncingHeight;
				float scaleY = ((float)_boundingRect.height + deltaY) / (float)_boundingRect.height;

				target.transform.position = new UnityEngine.Vector3((float)x, (float)y + deltaY);
				target.transform.localScale = new UnityEngine.Vector3(1.0f, scaleY);
			}
		}

		/// <summary>
		/// Converts the tile to a world position with IsoMath and stores both the tile and the
		/// resulting x and y. The x and y setters also move the ground sprite.
		/// </summary>
		public void SetPositionIso(UnityEngine.Vector2Int vector)
		{
			UnityEngine.Vector3 newVector = EcoFarm.IsoMath.ToWorldInverted(vector);

			this.isoX = (int)vector.x;
			this.isoY = (int)vector.y;
			this.x = newVector.x;
			this.y = newVector.y;
		}

		[System.ObsoleteAttribute("Float iso position not supoorted")]
		public void SetPositionIso(UnityEngine.Vector3 vector)
		{
			// Each component is truncated to int for the tile, but the screen position below is
			// then recomputed from the original float vector.
			SetPositionIso((UnityEngine.Vector2Int)new UnityEngine.Vector3Int((int)vector.x, (int)vector.y, (int)vector.z));

			UnityEngine.Vector3 newVector = EcoFarm.IsoMath.ToWorldInverted(vector);

			this.isoX = (int)vector.x;
			this.isoY = (int)vector.y;
			this.x = newVector.x;
			this.y = newVector.y;
		}

		/// <summary>
		/// With a ground sprite, the ground sprite's position is reported as the object's, and
		/// writes go to both sprites so they stay aligned.
		/// </summary>
		public override double x
		{
			get
			{
				if (_groundSprite != null)
				{
					return _groundSprite.x;
				}
				else
				{
					return base.x;
				}
			}
			set
			{
				base.x = value;

				if (_groundSprite != null)
				{
					_groundSprite.x = value;
				}
			}
		}

		public override double y
		{
			get
			{
				if (_groundSprite != null)
				{
					return _groundSprite.y;
				}
				else
				{
					return base.y;
				}
			}
			set
			{
				base.y = value;

				if (_groundSprite != null)
				{
					_groundSprite.y = value;
				}
			}
		}

		public int isoX
		{
			get
			{
				return _isoPosition.x;
			}
			set
			{
				_isoPosition.x = value;
			}
		}

		public int isoY
		{
			get
			{
				return _isoPosition.y;
			}
			set
			{
				_isoPosition.y = value;
			}
		}

		public int isoZ
		{
			get
			{
				return _isoPosition.z;
			}
			set
			{
				_isoPosition.z = value;
			}
		}

		public int isoSizeX
		{
			get
			{
				return _isoSize.x;
			}
		}

		public int isoSizeY
		{
			get
			{
				return _isoSize.y;
			}
		}

		public int isoSizeZ
		{
			get
			{
				return _isoSize.z;
			}
		}

		public double offsetX
        {
			get
            {
				return _libraryItem.fieldData.offsetX;
            }
        }

		public double offsetY
        {
			get
            {
				return _libraryItem.fieldData.offsetY;
            }
        }

		/// <summary>
		/// Index of this sprite among its parent's children, or -1 when it is not attached.
		/// </summary>
		public int depth
		{
			get
			{
				if (parent != null)
				{
					return parent.getChildIndex(this);
				}
				else
				{
					return -1;
				}
			}
		}

		public bool isRoad
		{
			get
			{
				return _roadData != null;
			}
		}

        public bool isConnectable
		{
			get
			{
				return _connectable != null;
			}
		}

		public GameFieldObjectConnectable connectable
		{
			get
			{
				return _connectable;
			}
		}

		public GameFieldObjectFriendData visitedFriendData
		{
			get
			{
				return _visitedFriendData;
			}
		}

		/// <summary>
		/// These read and switch the active state of the underlying Unity object.
		/// </summary>
		public bool isObjectEnabled()
		{
			GameFieldObject obj = this;
			return obj.target.activeInHierarchy;
		}

		public void disableObject()
		{
			GameFieldObject obj = this;
			obj.target.SetActive(false);
        }

		public void enableObject()
		{
			GameFieldObject obj = this;
			obj.target.SetActive(true);
        }

		/// <summary>
		/// Tearing down the construction site first removes it from the field's update list. Then
		/// the building, grow and road helpers are killed and dropped. Modifier and connectable
		/// data are left as they are.
		/// </summary>
		public void kill()
		{
			if (displayMode != DISPLAY_MODE_NONE)
            {
				displayMode = DISPLAY_MODE_NONE;
			}

			if (_buildingData != null)
            {
				_buildingData.kill();
				_buildingData = null;
			}

			if (_growData != null)
            {
				_growData.kill();
				_growData = null;
			}

			if (_roadData != null)
            {
				_roadData.kill();
				_roadData = null;
			}
		}

        /// <summary>
        /// The alpha is mirrored to the prefab instance, if one exists, so both fade together.
        /// </summary>
        public override double alpha
        {
            get { return base.alpha; }
            set
            {
                base.alpha = value;
                if (_visualObject != null)
                    _visualObject.SetAlpha((float)alpha);
            }
        }

        /// <summary>
        /// The material is also passed to the prefab instance. handlerAssetLoaded applies the
        /// current material to instances created later.
        /// </summary>
        public override Material Material
        {
            set
            {
                base.Material = value;
                if (_visualObject != null)
                    _visualObject.SetMaterial(Material);
            }
        }
    }

}
