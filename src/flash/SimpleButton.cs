/*
 * A button built from up, down and over display objects, each of which becomes a child game
 * object, plus one shared hit-test child that holds the button's colliders. Assigning upState
 * copies every BoxCollider2D under the up object into trigger colliders on the hit-test child and
 * then destroys the originals. Down and over states only lose their colliders, so only the up
 * state's shape is clickable. setPressed and setUnpressed toggle which of the up and down objects
 * is active, and escalatedDispatch drops every event while enabled is false.
 */
using UnityEngine;

namespace flash
{
    namespace display
    {
        public class SimpleButton : DisplayObjectContainer
        {


            public SimpleButton(DisplayObject up = null, DisplayObject over = null, DisplayObject down = null, DisplayObject hit = null)
            {
                spriteRender = true;
            }

            public SimpleButton(string upRes, string downRes)
            {
                spriteRender = true;
                // Each state goes through its setter, so the up state is parented and given a hit
                // area before the down state is created.
                this.upState = new DisplayObject() { name = "UpState", sprite = Resources.Load<Sprite>(upRes) };
                this.downState = new DisplayObject() { name = "DownState", sprite = Resources.Load<Sprite>(downRes) };
            }
            public override int sortingOrder
            {
                get { return base.sortingOrder; }
                // Only the two states receive the value; the button's own order, which the getter
                // reads, is left as it was.
                set
                {
                    downState.sortingOrder = value;
                    upState.sortingOrder = value;
                }
            }

            public bool enabled = true;
            DisplayObject _upState = new DisplayObject();
            DisplayObject _downState = new DisplayObject();
            DisplayObject _overState = new DisplayObject();
            /// <summary>
            /// The hit-test state is a container created along with the button, and every setHit
            /// call reuses it.
            /// </summary>
            DisplayObject _hitTestState = new DisplayObjectContainer();

            void setHit()
            {
                _hitTestState.name = "HitTest";

                _hitTestState.initGameObject();

                _hitTestState.parent = this;

                _hitTestState.target.SetActive(true);

                // This moves the hit area one unit toward negative z along its own axes.
                _hitTestState.target.transform.Translate(0, 0, -1);

                // The search includes inactive children, so colliders on hidden parts of the up
                // state are copied too.
                Transform[] objs = upState.target.GetComponentsInChildren<Transform>(true);
                foreach (Transform tr in objs)
                {
                    if (tr.gameObject.GetComponent<BoxCollider2D>() != null)
                    {
                        BoxCollider2D col = tr.gameObject.GetComponent<BoxCollider2D>();
                        BoxCollider2D hit = _hitTestState.target.AddComponent<BoxCollider2D>();
                        // Size is scaled by the child's local scale and the offset is shifted by
                        // its local position; for a child with size (10, 4), scale (2, 1) and
                        // offset (0, 0) at (3, 0), the hit collider gets size (20, 4) and offset
                        // (3, 0).
                        hit.size = new Vector2(col.size.x * tr.localScale.x, col.size.y * tr.localScale.y);
                        hit.offset = col.offset + new Vector2(tr.localPosition.x, tr.localPosition.y);
                        hit.isTrigger = true;
                    }
                }
            }

            /// <summary>
            /// changeMainZ moves the button itself, while the z setter below moves only the
            /// hit-test child.
            /// </summary>
            public void changeMainZ(float z)
            {
                if (target != null) target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, z);
            }

            public override double z
            {
                get
                {
                    return base.z;
                }
                set
                {
                    _z = value;
                    if (target != null) _hitTestState.target.transform.localPosition = new Vector3(_hitTestState.target.transform.localPosition.x, _hitTestState.target.transform.localPosition.y, (float)_z);
                }
            }

            public void setPressed()
            {
                // A disabled button cannot be pressed, but setUnpressed has no such check, so a
                // disabled button can still be released.
                if (!enabled)
                {
                    return;
                }
                upState.target.SetActive(false);
                downState.target.SetActive(true);
                updateTree();
            }

            public void setUnpressed()
            {
                upState.target.SetActive(true);
                downState.target.SetActive(false);
                updateTree();
            }

            public DisplayObject upState
            {
                get
                {
                    return _upState;
                }
                set
                {
                    _upState = value;

                    // Game objects are created only when missing, for both the state and the
                    // button, so the state can be parented below.
                    if (!_upState.isGameObjectCreated)
                    {
                        _upState.initGameObject();
                    }

                    if (!isGameObjectCreated)
                    {
                        initGameObject();
                    }

                    _upState.parent = this;

                    _upState.target.SetActive(true);
                    // setHit must run before the loop below, since it reads the very colliders
                    // that the loop destroys.
                    setHit();
                    Transform[] objs = upState.target.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tr in objs)
                    {
                        if (tr.gameObject.GetComponent<BoxCollider2D>() != null)
                        {
                            // Destroy is deferred to the end of the frame, so these components
                            // still exist for the rest of this call.
                            GameObject.Destroy(tr.gameObject.GetComponent<BoxCollider2D>());
                        }
                    }

                }
            }

            public DisplayObject downState
            {
                get
                {
                    return _downState;
                }
                set
                {
                    // Unlike upState, this state gets no hit area built from it and is not
                    // activated here.
                    _downState = value;

                    if (!_downState.isGameObjectCreated)
                    {
                        _downState.initGameObject();
                    }

                    if (!isGameObjectCreated)
                    {
                        initGameObject();
                    }

                    _downState.parent = this;

                    Transform[] objs = _downState.target.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tr in objs)
                    {
                        if (tr.gameObject.GetComponent<BoxCollider2D>() != null)
                        {
                            GameObject.Destroy(tr.gameObject.GetComponent<BoxCollider2D>());
                        }
                    }


                }
            }

            public DisplayObject overState
            {
                get
                {
                    return _overState;
                }
                set
                {
                    _overState = value;

                    if (!_overState.isGameObjectCreated)
                    {
                        _overState.initGameObject();
                    }

                    if (!isGameObjectCreated)
                    {
                        initGameObject();
                    }

                    _overState.parent = this;
                    Transform[] objs = _overState.target.GetComponentsInChildren<Transform>(true);
                    foreach (Transform tr in objs)
                    {
                        if (tr.gameObject.GetComponent<BoxCollider2D>() != null)
                        {
                            GameObject.Destroy(tr.gameObject.GetComponent<BoxCollider2D>());
                        }
                    }
                }
            }

            public DisplayObject hitTestState
            {
                get
                {
                    return _hitTestState;
                }

            }

            public override void escalatedDispatch(flash.events.FEvent someEvent)
            {
                if (!enabled)
                {
                    return;
                }
                // The button replaces both target and currentTarget before the base dispatch, so
                // handlers see the button instead of whatever object the event carried before.
                someEvent.target = someEvent.currentTarget = this;
                base.escalatedDispatch(someEvent);
            }

            public override void fixRotationY(double v)
            {
                // rotate is 1 only when v is strictly between 90 and 270, so v of exactly 90 or
                // 270 gives -1.
                int rotate = (90 < v && v < 270) ? 1 : -1;
                // The shift is the hit area's world z plus rotate, along its own axes; with world
                // z at -1, v of 180 moves it by 0 and v of 0 moves it by -2.
                hitTestState.target.transform.Translate(0, 0, hitTestState.target.transform.position.z + rotate);
            }
        }
    }
}
