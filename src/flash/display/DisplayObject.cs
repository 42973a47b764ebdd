/*
 * Mirrors a Flash-style display object onto a Unity GameObject. Each instance builds its target
 * GameObject lazily, on first use: a sprite or alpha assignment, a parent assignment, or being
 * added to a container. The target is tagged and given an InputEventBridge that points back to the
 * instance. Property setters keep the managed state (position, scale, rotation, alpha, filter,
 * sorting) and push it onto the target's Transform, SpriteRenderer, UI Text or Outline2D once the
 * target exists. Parenting moves the GameObject under the parent's target. Container alpha and
 * filter changes cascade to children, and mouse events bubble through the parent chain.
 */
using System;
using System.Collections.Generic;
using flash.events;
using flash.geom;
using UnityEngine;
using EcoFarm.Core;

namespace flash.display
{
	public class DisplayObject : EventDispatcher
	{
		/// <summary>
		/// Scale from screen pixels, measured from the screen centre, to stage coordinates for
		/// mouseX and mouseY; CastCoord replaces it with a value computed from the device display
		/// metrics.
		/// </summary>
		public static double coordFix = 1.5;
		
		// Specify to place objects on top of others or not
		public bool AlwaysOnTop = false;
		
		// Properties
		public GameObject target = null;
		/// <summary>
		/// Added to the target in initGameObject; its dispObj points back here, so Unity input on
		/// the GameObject reaches this object.
		/// </summary>
		public InputEventBridge targetBridge = null;
		/// <summary>
		/// Stops initGameObject from running twice; the parent setter clears it when target is
		/// gone, so that a new GameObject is built.
		/// </summary>
		public bool isGameObjectCreated = false;

		public Vector<DisplayObject> dobjs = new Vector<DisplayObject>(new DisplayObject[0]);

		public DisplayObject() : base(null)
		{
		}
		
		/// <summary>
		/// Хранит инстанс отображаемого материала.
		/// </summary>
		private Material _material;
		public virtual Material Material {
			get {
				return _material;
			}
			// Stores the material even before a target or SpriteRenderer exists, and setupSprite
			// applies the stored value when it adds the renderer. A null value is stored but
			// leaves the renderer's current material in place.
			set {
				_material = value;
				if (target == null) {
					return;
				}
				SpriteRenderer spriteRenderer = target.GetComponent<SpriteRenderer> ();
				if (spriteRenderer == null) {
					return;
				}
				if (_material == null) {
					return;
				}
				spriteRenderer.material = _material;
			}
		}
		
		public double _alpha = 1;
		public Sprite _sprite = null;
		public Sprite sprite
		{
			get{
				return (_sprite);
			}
			// Assigning the same sprite again does nothing. With an existing SpriteRenderer, the
			// sprite is swapped and the PolygonCollider2D is destroyed and added again, so Unity
			// regenerates its shape from the new sprite. Without a renderer, setupSprite builds
			// one. In both cases the parent flags the stage for an update.
			set{
				if (_sprite == value) return;
				_sprite = value;
				if (isGameObjectCreated == false) initGameObject ();
				
				if(target.GetComponent<SpriteRenderer> () != null){
					target.GetComponent<SpriteRenderer> ().sprite = _sprite;

					if (_sprite != null)
					{
						PolygonCollider2D animCol = target.GetComponent<PolygonCollider2D>();
						UnityEngine.Object.Destroy(animCol);
						target.AddComponent<PolygonCollider2D>();
					}
				}
				else setupSprite ();

				if (parent != null) parent.updateTree ();
			}
		}

		/// <summary>
		/// Turns a triangle list into one collider path per triangle; triangles holds vertex
		/// indices in groups of three. For example, 6 indices give pathCount 2, and each path holds
		/// the three vertices those indices reference.
		/// </summary>
		static void SetColliderPath(PolygonCollider2D collider, Vector2[] vertices, ushort[] triangles)
		{
			int i = 0;
			collider.pathCount = triangles.Length / 3;
			for (int currentIndex = 0; currentIndex < triangles.Length; currentIndex += 3)
			{
				collider.SetPath(i++, new Vector2[]
				                 {
					vertices[triangles[currentIndex]],
					vertices[triangles[currentIndex + 1]],
					vertices[triangles[currentIndex + 2]]
				});
			}
		}

		protected int _sortingOrder = 0;
		public virtual int sortingOrder
		{
			get
			{
				// Reports 0 until setupSprite has created a SpriteRenderer and set spriteRender to
				// true; the stored order is still kept and applied when the renderer appears.
				System.Nullable<bool> value = spriteRender;
				return (!value.GetValueOrDefault() ? 0 : this._sortingOrder);
			}
			set
			{
				_sortingOrder = value;
				if (render != null)
				{
					render.sortingOrder = _sortingOrder;
				}
			}
		}

		public virtual double alpha
		{ 
			get {
				return _alpha;
			}
			set{
				// Under the inactive filter, alpha assignments are ignored entirely, including the
				// stored value.
				if (filter == DisplayObject.FILTER_INACTIVE_OBJECT) return;//hardcode
				
				// The target's components decide the branch: a SpriteRenderer wins over a UI Text,
				// and with neither present only the children are updated.
				string typeObj = "sprite";
				this._alpha = value;
				if (this.isGameObjectCreated == false) this.initGameObject ();
				if(target.GetComponent<SpriteRenderer> () == null)
				{
					typeObj = "text";
					if(target.GetComponent<UnityEngine.UI.Text> () == null) typeObj = "nothing";
				}

				if(typeObj == "sprite"){
					Color originalColor = target.GetComponent<SpriteRenderer>().color;
					// Only the alpha channel changes; red, green and blue are kept from the
					// current color.
					target.GetComponent<SpriteRenderer>().color = new UnityEngine.Color((float)originalColor.r , (float)originalColor.g , (float)originalColor.b , (float)this._alpha);
					// A container pushes the same alpha to every child, and each child container
					// repeats this down the tree.
					if (this is DisplayObjectContainer)
						for (int i = 0; i < (this as DisplayObjectContainer).childsList.Count; i++)
							(this as DisplayObjectContainer).childsList[i].alpha = this.alpha;			
				}
				
				if(typeObj == "text"){
					Color originalColor = target.GetComponent<UnityEngine.UI.Text>().color;
					target.GetComponent<UnityEngine.UI.Text>().color = new UnityEngine.Color((float)originalColor.r , (float)originalColor.g , (float)originalColor.b , (float)this._alpha);
					
					if(target.GetComponent<UnityEngine.UI.Outline>() != null){
						// useGraphicAlpha is turned off so the outline uses its own alpha. That
						// alpha is half the text alpha, for example 0.8 gives 0.4, and a negative
						// result clamps to 0.
						target.GetComponent<UnityEngine.UI.Outline> ().useGraphicAlpha = false;
						Color effectColor = target.GetComponent<UnityEngine.UI.Outline> ().effectColor;
						target.GetComponent<UnityEngine.UI.Outline> ().effectColor = new UnityEngine.Color(
							(float)effectColor.r , (float)effectColor.g , (float)effectColor.b, ((float)this._alpha/2)>0 ? ((float)this._alpha/2):0 );
					}
					
					if (this is DisplayObjectContainer)
						for (int i = 0; i < (this as DisplayObjectContainer).childsList.Count; i++)
							(this as DisplayObjectContainer).childsList[i].alpha = this.alpha;
				}

				if(typeObj == "nothing"){
					if (this is DisplayObjectContainer)
						for (int i = 0; i < (this as DisplayObjectContainer).childsList.Count; i++)
							(this as DisplayObjectContainer).childsList[i].alpha = this.alpha;
				}

				// A button also sets alpha on each display object reached through an
				// InputEventBridge on the direct child GameObjects of its target.
				if(this is SimpleButton){
					for (int i = target.transform.childCount - 1; i >= 0; --i) 
						if(target.transform.GetChild(i).gameObject.GetComponent<InputEventBridge> () != null)
							target.transform.GetChild(i).gameObject.GetComponent<InputEventBridge> ().dispObj.alpha = this.alpha;
				}
			} 
		}

		private string _sortLayer = "Default";
		public virtual string sortLayer{
			get{
				return _sortLayer;
			}
			set{
				_sortLayer = value;
				// The renderer exists only after setupSprite, which applies the stored layer name
				// itself; until then the name is only stored.
				if(render != null)
				render.sortingLayerName = value;
			}
		}

		/// <summary>
		/// Stays null until setupSprite adds a SpriteRenderer, then becomes true; the sortingOrder
		/// getter reads it.
		/// </summary>
		public System.Nullable<bool> spriteRender = null;
		private SpriteRenderer render = null; 
		public bool isLayout = false;	
		
		public string _blendMode = null;
		public virtual string blendMode {
			get{
				return _blendMode;
			}
			set{
				_blendMode = value;
			}
		}
		
		public bool _cacheAsBitmap = false;
		public virtual bool cacheAsBitmap {
			get{
				return _cacheAsBitmap;
			}
			set{
				_cacheAsBitmap = value;
			}
		}
		
		public string _filter = null;
		public const string CLEAR_FILTERS = "clear";
		public const string FILTER_INACTIVE_OBJECT = "inactive";
		public const string FILTER_SELECTED_OBJECT = "selected";
		public const string FILTER_GREEN_COLOR = "green";
		public const string FILTER_RED_COLOR = "red";
		
		public virtual string filter {
			get{
				// A null or empty value reads as CLEAR_FILTERS, so callers and child cascades get
				// a named filter.
				if (_filter == string.Empty || _filter == null) return CLEAR_FILTERS;
				return _filter;
			}
			set{
				_filter = value;
				// Without a target, only the value is stored; initGameObject and setupSprite apply
				// it later.
				if (target != null) {
					switch (value) {
					case CLEAR_FILTERS:
					{
						// _filter is already updated above, so the alpha setter's inactive guard
						// no longer blocks this reset to 1, which also cascades to children.
						if(target.GetComponent<FENLEDEX.tools.Outline2D>() != null) target.GetComponent<FENLEDEX.tools.Outline2D>().Kill();
						alpha = 1f;
					} break;
					case FILTER_INACTIVE_OBJECT:
					{ 
						// Each non-clear filter adds an Outline2D only if one is missing and then
						// changes its color, so switching between filters reuses one component.
						if(target.GetComponent<FENLEDEX.tools.Outline2D>() == null) target.AddComponent<FENLEDEX.tools.Outline2D>();
							target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeMainColor("ablack");
					} break;
					case FILTER_SELECTED_OBJECT:
					{
						if(target.GetComponent<FENLEDEX.tools.Outline2D>() == null) target.AddComponent<FENLEDEX.tools.Outline2D>();
							target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeMainColor("yellow");
					} break;
					case FILTER_GREEN_COLOR:
					{
						if(target.GetComponent<FENLEDEX.tools.Outline2D>() == null) target.AddComponent<FENLEDEX.tools.Outline2D>();
							target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeMainColor(DisplayObject.FILTER_GREEN_COLOR);
					} break;
					case FILTER_RED_COLOR:
					{
						if(target.GetComponent<FENLEDEX.tools.Outline2D>() == null) target.AddComponent<FENLEDEX.tools.Outline2D>();
							target.GetComponent<FENLEDEX.tools.Outline2D>().ChangeMainColor(DisplayObject.FILTER_RED_COLOR);
					} break;
					}
					
					// Children receive this.filter, so a null value reaches them as CLEAR_FILTERS.
					if (this is DisplayObjectContainer) 					
						for (int i = 0; i < (this as DisplayObjectContainer).childsList.Count; i++)
							(this as DisplayObjectContainer).childsList[i].filter = this.filter;
					
					// A button copies the filter to its up and down states as well.
					if (this is SimpleButton) {
						DisplayObject upState = (this as SimpleButton).upState;
						string temp = this.filter;
						(this as SimpleButton).downState.filter = temp;
						upState.filter = temp;
					}
				}
			}
		}
					
		/// <summary>
		/// Builds the target only once. It is tagged flashObj, named after name (or the type name
		/// when name is empty), and given an InputEventBridge pointing back here.
		/// </summary>
		public virtual void initGameObject() {
			if (this.isGameObjectCreated) return;
			this.isGameObjectCreated = true;
			this.target = new GameObject ();
			this.target.tag = "flashObj";
			//ADD NAME
			if (this.name == string.Empty || this.name == null) this.name = GetType().Name;
			this.target.name = this.name;
			targetBridge = this.target.AddComponent<InputEventBridge>();
			targetBridge.dispObj = this;
			
			// A parentless non-stage object created while a stage exists is placed under
			// stage.notActive and deactivated. target is already assigned, so this parent
			// assignment does not call back into initGameObject.
			if (!(this is Stage) && this.parent == null && this.stage != null){ // hardcode
				this.parent = stage.notActive;	
				this.target.SetActive(false);
			}
			
			this.transform = new FTransform (this);
			this.lastPosition = new Point (0, 0);
			// Applies a filter that was set before the target existed; clear is skipped, which
			// avoids the alpha reset it would cause.
			if(filter != CLEAR_FILTERS) filter = filter;
		}
		
		/// <summary>
		/// Does nothing without a sprite or when a SpriteRenderer already exists. Otherwise it
		/// creates the renderer and copies every stored render setting onto it: size, visibility,
		/// layer, order, material, alpha and filter. It also adds a trigger PolygonCollider2D if
		/// none exists.
		/// </summary>
		public void setupSprite() {
			if (this.sprite == null) return;		
			if (target.GetComponent<SpriteRenderer>() != null) return;
			target.AddComponent<SpriteRenderer>().sprite = this.sprite;
			_width = sprite.rect.width;
			_height = sprite.rect.height;
			spriteRender = new System.Nullable<bool>(true);
			render = target.GetComponent<SpriteRenderer>();
			render.enabled = visible;
			render.sortingLayerName = _sortLayer;
			render.sortingOrder = _sortingOrder;
			
			if (_material != null) {
				render.material = _material;
			}
			
			Color originalColor = target.GetComponent<SpriteRenderer>().color;
			render.color = new UnityEngine.Color((float)originalColor.r, (float)originalColor.g, (float)originalColor.b, (float)this.alpha);
			
			if(target.GetComponent<PolygonCollider2D>() == null) 
			{
				target.AddComponent<PolygonCollider2D>().isTrigger = true;
			}
			
			// Runs the filter setter again now that the renderer exists. A null _filter matches no
			// case, so only the child and button cascade runs.
			filter = _filter;	
		}	

		public virtual void updatePosition() {
			if (this.isGameObjectCreated == false) return;
			if (!(this is SimpleButton)) {
				// An object with gui set or any non-empty guiPosition is placed in world space;
				// others are placed relative to their parent. Buttons skip positioning here.
				if (gui || guiPosition != string.Empty) this.target.transform.position = new UnityEngine.Vector3((float)x, (float)y, (float)z);
				else this.target.transform.localPosition = new UnityEngine.Vector3((float)x, (float)y, (float)z);
			}
			// A NaN or infinite scale is not applied; the width and height setters can produce one
			// by dividing by a zero texture size.
			if(!Double.IsInfinity(this.scaleX) && !Double.IsInfinity(this.scaleY) &&  !Double.IsNaN(this.scaleX) && !Double.IsNaN(this.scaleY))
				this.target.transform.localScale = new UnityEngine.Vector3( (float)scaleX , (float)scaleY , (float)scaleZ );			
			// Rebuilds the rotation from the three stored axis angles, overwriting any Transform
			// rotation set elsewhere.
			this.target.transform.rotation = Quaternion.Euler((float)rotationX, (float)rotationY, (float)rotationZ);//hardcode
		}

		public double _width=0;
		public virtual double width {
			get{ 
				// With a sprite, width is the texture width rather than the stored _width.
				return ( sprite != null ) ? (sprite.texture.width) : (_width);
			}
			// With a sprite, the requested width becomes scaleX, for example 200 on a 100-pixel
			// texture gives 2. _width is stored in either case.
			set{
				if (sprite != null) {
					_scaleX = value / (width);
					updatePosition ();
				}
				_width = value;
			}
		}

		public double _height = 0;
		public virtual double height {
			get{ 
				return ( sprite != null ) ? (sprite.texture.height) : (_height);
			}
			// Like width, but for scaleY; the stored _height changes only when no sprite is set.
			set{
				if (sprite != null) {
					_scaleY = (value) / (height);
					updatePosition ();
				} else _height = value;
			}
		}

		public string guiPosition = String.Empty;
		public const string GUI_UPPERLEFT = "upleft";
		public const string GUI_DOWNLEFT =  "downleft";
		public const string GUI_UPPERRIGHT =  "upright";
		public const string GUI_DOWNRIGHT =  "downright";
		public const string NONE_GUI = "none";
		
		public object _metaData = null;
		public virtual object metaData{
			get{
				return _metaData;
			}
			set{
				_metaData = value;
			}
		}

		/// <summary>
		/// Logs screen and Android display metrics, then replaces coordFix. For 1080 by 1920
		/// pixels, deviceRation = 2.6 - 0.5625 = 2.0375, baseRation = 1800 / 3000 = 0.6, and
		/// coordFix becomes about 0.294.
		/// </summary>
		public static void CastCoord() {
			UnityEngine.Debug.Log("w/h/dpi: " + UnityEngine.Screen.width + "/" + UnityEngine.Screen.height + "/" + UnityEngine.Screen.dpi);
			Debug.Log ("Test parametrs");
			Debug.Log("Density: " + DisplayMetricsAndroid.Density);
			Debug.Log("Density DPI: " + DisplayMetricsAndroid.DensityDPI);
			Debug.Log("Scaled density: " + DisplayMetricsAndroid.ScaledDensity);
			Debug.Log("X DPI: " + DisplayMetricsAndroid.XDPI);
			Debug.Log("Y DPI: " + DisplayMetricsAndroid.YDPI);
			Debug.Log("Height: " + DisplayMetricsAndroid.HeightPixels);
			Debug.Log("Width : " + DisplayMetricsAndroid.WidthPixels);
			
			float deviceRation = 2.6f - ((float)DisplayMetricsAndroid.WidthPixels / (float)DisplayMetricsAndroid.HeightPixels);
			float baseRation = 1800f / (DisplayMetricsAndroid.HeightPixels + DisplayMetricsAndroid.WidthPixels);
			float newRatio = baseRation / deviceRation;
			coordFix = newRatio;
			
			Debug.Log("Coords: " + coordFix);
		}

		public Point lastPosition;
		public virtual double mouseX {
			get{
				// Reads the first touch, shifted so the screen centre is 0 and scaled by coordFix.
				// With no touch, it returns the last value seen, which initGameObject starts at 0.
				if(Input.touchCount > 0) lastPosition.x = (Input.GetTouch(0).position.x - Screen.width/2) *  coordFix;
				return lastPosition.x;
			} 			
		}
		
		public virtual double mouseY {
			get{
				// The sign is flipped, so a touch 100 pixels above centre with coordFix 1.5 gives
				// -150.
				if(Input.touchCount > 0) lastPosition.y = -(Input.GetTouch(0).position.y - Screen.height/2) *  coordFix;
				return lastPosition.y;
			} 
		}

		public string _name = null;
		public virtual string name{
			get{
				return _name;
			}
			set{
				_name = value;
				
				// Mirrored onto the GameObject name once a target exists.
				if (target != null) this.target.name = _name;
			}
		}
		
		public object _opaqueBackground = null;
		public virtual object opaqueBackground{
			get{
				return _opaqueBackground;
			}
			set{
				_opaqueBackground = value;
			}
		}
		
		private DisplayObjectContainer _parent = null;
		public DisplayObjectContainer parent
		{
			get{
				return _parent;
			}
			// Assigning a parent forces a GameObject to exist; Unity's null check on target is
			// also true for a destroyed GameObject. The target's Transform then moves under the
			// parent's target. Assigning null leaves the GameObject where it sits in the Unity
			// hierarchy.
			set{
				_parent = value;
				if (this.target == null) {
					this.isGameObjectCreated = false;  //hardcode
					this.initGameObject();
				}
				if (this.parent != null) { //hardcode
					this.target.transform.SetParent(_parent.target.transform);
				}
			}			
		}
		
		public DisplayObject _root = null;
		public DisplayObject root {
			get{
				return _root;
			}
		}
		
		public double _rotation = 0;
		public virtual double rotation {
			get{
				return _rotation;
			}
			set{
				_rotation = value;
			}
		}
		
		public double _rotationX = 0;
		public virtual double rotationX {
			get{
				return _rotationX;
			}
			set{
				_rotationX = value;
				// Each axis setter rebuilds the rotation from all three stored angles, so setting
				// one axis keeps the other two.
				if(this.target != null) this.target.transform.rotation = Quaternion.Euler((float)_rotationX, (float)_rotationY, (float)_rotationZ);
			}
		}
		
		public double _rotationY = 0;
		public virtual double rotationY {
			get{
				return _rotationY;
			}
			set{
				_rotationY = value;
				if(this.target != null) this.target.transform.rotation = Quaternion.Euler((float)_rotationX, (float)_rotationY, (float)_rotationZ);
				// After the rotation is applied, fixRotationY gives subclasses a hook; containers
				// pass it to their children.
				fixRotationY(value);
			}
		}

		public double _rotationZ = 0;
		public virtual double rotationZ {
			get{
				return _rotationZ;
			}
			set{
				_rotationZ = value;
				if(this.target != null) this.target.transform.rotation = Quaternion.Euler((float)_rotationX, (float)_rotationY, (float)_rotationZ);
			}
		}

		public virtual void fixRotationY(double v) {
		}
		
		public Rectangle _scale9Grid = null;
		public virtual Rectangle scale9Grid {
			get{
				return _scale9Grid;
			}
			set{
				_scale9Grid = value; 
			}
		}

		public double _scaleX = 1;
		public virtual double scaleX {
			get{
				return _scaleX;
			}
			set{
				_scaleX = value;
				// updatePosition does nothing before the target exists, so an early scale is only
				// stored until the object is added to a container.
				this.updatePosition();
			}
		}
		
		public double _scaleY = 1;
		public virtual double scaleY {
			get{
				return _scaleY;
			}
			set{
				_scaleY = value;
				this.updatePosition();
			}
		}
		
		public double _scaleZ = 1;
		public virtual double scaleZ {
			get{
				return _scaleZ;
			}
			set{
				_scaleZ = value;
				this.updatePosition();
			}
		}
		
		public Rectangle _scrollRect = null;
		public virtual Rectangle scrollRect{
			get{
				return _scrollRect;
			}
			set{
				_scrollRect = value;
			}
		}
		
		public Stage stage
		{
			get{
				return main.stage;
			}
		}

		public bool _visible = true;
		public virtual bool visible
		{
			get{
				return _visible;
			}
			set{
				// The flag is always stored. The target is shown or hidden only when it has a
				// parent not named "Disabled items".
				_visible = value;

				if (this.target != null)
				{
					if (parent != null && parent.name != "Disabled items") {
						this.target.SetActive(value);
					}
				}
			}			
		}

		public FTransform _transform;
		public virtual FTransform transform {			
			get{
				return _transform;				
			}
			set{
				_transform = value;
			}			
		}
		
		public double _x = 0;
		public virtual double x {
			get{
				return _x;
			}
			set{
				// gui is turned off before the value is applied, so the value goes to
				// localPosition.
				gui = false;
				_x = value;
				if (this.target != null && !gui) this.target.transform.localPosition = new Vector3((float)_x, this.target.transform.localPosition.y, this.target.transform.localPosition.z);
				if (this.target != null && gui) this.target.transform.position = new Vector3((float)_x, this.target.transform.position.y, this.target.transform.position.z);
			}
		}
		
		public double _y = 0;
		public virtual double y {
			get{
				return _y;
			}
			set{
				gui = false;
				// Flash y grows downward and Unity y grows upward, so the value is negated before
				// storing; _y and the getter both hold the negated value.
				_y = -value;
				if (this.target != null && !gui) this.target.transform.localPosition = new Vector3(this.target.transform.localPosition.x, (float)_y, this.target.transform.localPosition.z);
				if (this.target != null && gui) this.target.transform.position = new Vector3(this.target.transform.position.x, (float)_y, this.target.transform.position.z);
			}
		}
		
		public double _z = 0;
		public virtual double z {
			get{
				return _z;
			}
			set{
				_z = value;
				// z always goes to localPosition.
				if (this.target != null) this.target.transform.localPosition = new Vector3(this.target.transform.localPosition.x, this.target.transform.localPosition.y, (float)_z);
			}
		}
		
		public virtual Point globalPoint {
			get{
				Vector3 globalPosition = target.transform.position;
				return new Point(globalPosition.x, target.transform.position.y);
			}
			set{
				// Sets world x and y and keeps the current world z.
				if (target != null) target.transform.position = new Vector3((float)value.x, (float)value.y, target.transform.position.z);
			}
		}
		
		public Point globalToLocal (Point point){
			return point;
		}
		
		public Point localToGlobal (Point point){
			return point;
		}
		
		public Rectangle getBounds(DisplayObject param1){
			return new Rectangle(0,0,0,0);
		}

		public bool gui = false;
		/// <summary>
		/// The base class does not dispatch; it hands the event to the parent, whose
		/// InteractiveObject override dispatches it.
		/// </summary>
		public virtual void processMouseEvent (MouseEvent evt)
		{
			if (parent != null) parent.processMouseEvent (evt);
		}
		
		public virtual void processBackEvent (AndroidEvent evt)
		{

		}
	}
}
