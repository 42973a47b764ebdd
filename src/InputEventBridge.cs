/*
 * Ties a Unity GameObject to the display object or field object behind it, so that a Unity mouse
 * press on it feeds the display object's event chain.
 */
using UnityEngine;
using com.evvidor.bigfarm.field;
using flash.display;
using flash.events;

public class InputEventBridge : MonoBehaviour
{
	public DisplayObject dispObj;
	public VisualFieldObject vfObject;

	void Awake() {
	}
	
	public GameFieldObject GetGameFieldObject() {
		if(dispObj != null) {
			DisplayObject t = dispObj;
			int inc = 0;
			// Checks at most six objects, this one and five ancestors; a hidden ground sprite is
			// skipped and the walk goes on upward.
			while(t != null && inc++ < 6) {
				if(t is GameFieldObject) {
					return t as GameFieldObject;
				}
				if(t is GameFieldGroundSprite && t.visible){
					return (t as GameFieldGroundSprite).gameFieldObject;
				}
				t = t.parent;
			}
		}else if(vfObject != null) {
			return vfObject.gameFieldObject;
		}
		return null;
	}
	
	Vector3 swipePosition;
	Vector3 lastMousePosition;
	bool waitDoubleClick = false;
	bool waitClick = false;
	float time;
	
	void OnMouseDown() {
		// A press that resolves to a field object raises no click here; other presses send a
		// bubbling click.
		if(GetGameFieldObject() == null && dispObj != null) {
			dispObj.processMouseEvent(new MouseEvent ("click", true , false , null , false ,false , false , false , 0));
		}
	}
}
