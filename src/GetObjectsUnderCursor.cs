/*
 * Picks the one game-field object under a screen point. Raycast converts the point to world space
 * and climbs from each 2D hit collider to a named root. It gathers object roots and pickable road
 * ground roots, keeps the nearest by isometric depth unless a StatePopUp is present, and stores
 * that object's display object in ObjectsUnderCursor. The finder methods report through the
 * _fieldObjectRoot and _groundRoot fields instead of return values, so each result has to be read
 * right after its call.
 */
using System.Collections.Generic;
using UnityEngine;
using com.evvidor.bigfarm.field;

public class GetObjectsUnderCursor : MonoBehaviour
{
    /// <summary>
    /// These scratch lists are rebuilt on every Raycast, and the capacities are only starting
    /// sizes.
    /// </summary>
    List<GameObject> _listOfObjects;
    List<GameObject> _listOfGrounds;
    List<flash.display.DisplayObject> _objectsUnderCursor;

    GameObject _fieldObjectRoot;
    GameObject _groundRoot;
    bool _pressed;

    private void Awake()
    {
        _listOfObjects = new List<GameObject>(5);
        _listOfGrounds = new List<GameObject>(5);
        _objectsUnderCursor = new List<flash.display.DisplayObject>(10);
    }

    /// <summary>
    /// After a Raycast this holds at most one entry, and the next call replaces it. It is empty
    /// when nothing pickable was hit.
    /// </summary>
    public List<flash.display.DisplayObject> ObjectsUnderCursor { get { return _objectsUnderCursor; } }

    public void Raycast(Vector3 position)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(position);

        _objectsUnderCursor.Clear();
        _listOfObjects.Clear();
        _listOfGrounds.Clear();

        RaycastHit2D[] list = Physics2D.RaycastAll(pos, Vector3.forward);

        for (int i = 0; i < list.Length; i++)
        {
            FindFieldObjectRoot(list[i].collider.gameObject);
            // A hit whose parent chain has no named root adds nothing.
            if (_fieldObjectRoot == null) continue;
            _listOfObjects.Add(_fieldObjectRoot);
        }

        // Ground hits are collected in a second pass, so any road tiles AddPickableRoad adds land after
        // every object from the first pass.
        for (int i = 0; i < list.Length; i++)
        {
            FindGroundRoot(list[i].collider.gameObject);
            if (_groundRoot == null) continue;
            _listOfGrounds.Add(_groundRoot);
        }

        if (_listOfObjects.Count > 0)
        {
            // The candidate starts as the last entry, then every entry is checked in turn. The
            // candidate is replaced whenever its own field object is null or entry i is closer.
            // Example with [A, B] and A closer: start at B; at i=0 A is closer, so A is taken; at
            // i=1 B is not closer, so A stays.
            GameObject closestObject = _listOfObjects[_listOfObjects.Count - 1];
            for (int i = 0; i < _listOfObjects.Count; i++)
            {
                var current = closestObject.GetComponent<InputEventBridge>().GetGameFieldObject();
                var next = _listOfObjects[i].GetComponent<InputEventBridge>().GetGameFieldObject();

                if (current == null || next != null && EcoFarm.IsoMath.IsCloserThan(next, current))
                {
                    closestObject = _listOfObjects[i];
                }
            }

            // A StatePopUp overrides depth order. If there are several, the last one in the list
            // wins.
            foreach (var g in _listOfObjects)
            {
                if(g.name == "StatePopUp")
                {
                    closestObject = g;
                }
            }
            if (closestObject.GetComponent<InputEventBridge>() != null)
                _objectsUnderCursor.Insert(0, closestObject.GetComponent<InputEventBridge>().dispObj);
        }
    }

    /// <summary>
    /// Climbs toward the root until it meets a GameFieldObject or StatePopUp; a root object is
    /// never matched, and no match leaves _fieldObjectRoot null.
    /// </summary>
    void FindFieldObjectRoot(GameObject gobj)
    {
        while(true)
        {
            if(gobj.transform.parent == null)
            {
                _fieldObjectRoot = null;
                return;
            }
            if (gobj.name == "GameFieldObject" || gobj.name == "StatePopUp") break;
            gobj = gobj.transform.parent.gameObject;
        }

        _fieldObjectRoot = gobj;
    }

    /// <summary>
    /// Same climb for ground sprites; a match is then checked by AddPickableRoad to see whether it may be
    /// picked.
    /// </summary>
    void FindGroundRoot(GameObject gobj)
    {
        while(true)
        {
            if (gobj.transform.parent == null)
            {
                _groundRoot = null;
                return;
            }
            if (gobj.name == "GameFieldGroundSprite") break;
            gobj = gobj.transform.parent.gameObject;
        }

        _groundRoot = gobj;

        AddPickableRoad();
    }

    void AddPickableRoad()
    {
        if(_groundRoot.GetComponent<InputEventBridge>() == null)
        {
            return;
        }
        com.evvidor.bigfarm.field.GameFieldGroundSprite gfgs = _groundRoot.GetComponent<InputEventBridge>().dispObj as com.evvidor.bigfarm.field.GameFieldGroundSprite;
        // Only a ground sprite whose item id is road_2x2 becomes pickable. It joins
        // _listOfObjects, so the depth comparison in Raycast treats it like any field object.
        if (gfgs != null && gfgs.gameFieldObject.libraryItem.id == "road_2x2" && _objectsUnderCursor.Count == 0)
        {
            _listOfObjects.Add (_groundRoot);
        }
    }
}
