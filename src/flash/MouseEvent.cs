/*
 * Two pieces work together here. MouseEventCatch is a MonoBehaviour that copies the pointer
 * position into public fields every frame. MouseEvent carries button, key and wheel state, and it
 * reads stageX and stageY from the MouseEventCatch on the scene object named Stage. That lookup
 * happens lazily on the first coordinate read and is cached in the stage field, which clone passes
 * on. Each MouseEvent also takes a sequential id from a static counter.
 */
using UnityEngine;
using flash.display;

public class MouseEventCatch : MonoBehaviour
{
	public MouseEventCatch ()
	{
	}

	public double stageX;
	public double stageY;

	void Update ()
	{
		// Input.mousePosition is in screen pixels with its origin at the bottom left, so stageY
		// grows upward.
		stageX = UnityEngine.Input.mousePosition.x;
		stageY = UnityEngine.Input.mousePosition.y;
	}

	bool catchClick;
}

namespace flash
{
	namespace events
	{


		public class MouseEvent : flash.events.FEvent
		{
			public MouseEventCatch stage;

			/// <summary>
			/// The counter is shared by every MouseEvent and subclass, so ids count up across all
			/// of them in construction order: the first event gets 0 and the next gets 1.
			/// </summary>
			private static int idCounter;
			public int id;

			/// <summary>
			/// bubbles defaults to true here, unlike the other event constructors shown, which
			/// default it to false or take no default.
			/// </summary>
			public MouseEvent (string type,
			                  bool bubbles = true,
			                  bool cancelable = false,
			                  flash.display.InteractiveObject relatedObject = null,
			                  bool ctrlKey = false,
			                  bool altKey = false,
			                  bool shiftKey = false,
			                  bool buttonDown = false,
			                  int delta = 0)
					: base (type, bubbles, cancelable)
			{
				m_relatedObject = relatedObject;
				m_ctrlKey = ctrlKey;
				m_altKey = altKey;
				m_shiftKey = shiftKey;
				m_buttonDown = buttonDown;
				m_delta = delta;
				// The id is read before the increment, so the counter always holds the id the next
				// event will get.
				id = idCounter;
				idCounter++;
			}

			/// <summary>
			/// No Unity call reaches this, because the class is not a MonoBehaviour, so the stage
			/// getters call it on their first read.
			/// </summary>
			void Start ()
			{
				stage = GameObject.Find ("Stage").GetComponent<MouseEventCatch> ();
			}

			/// <summary>
			/// The clone copies stage, deltaMove and startPoint but not the inaccessible flag, and
			/// it gets a new id.
			/// </summary>
			public override FEvent clone ()
			{
				MouseEvent copy = new MouseEvent (type, bubbles, cancelable, m_relatedObject, m_ctrlKey, m_altKey, m_shiftKey, m_buttonDown, m_delta);
				copy.stage = stage;
				copy.deltaMove = deltaMove;
				copy.startPoint = startPoint;
				return copy;
			}

			/// <summary>
			/// EventDispatcher compares types with ==, which compares string contents, so a
			/// listener added for "click" receives only events whose type is exactly "click".
			/// </summary>
			public const string CLICK = "click";
			public const string DOUBLE_CLICK = "doubleClick";
			public const string SWIPE = "swipe";
			public const string MOUSE_DOWN = "mouseDown";
			public const string MOUSE_MOVE = "mouseMove";
			public const string MOUSE_OUT = "mouseOut";
			public const string MOUSE_OVER = "mouseOver";
			public const string MOUSE_UP = "mouseUp";
			public const string MOUSE_WHEEL = "mouseWheel";
			public const string MOUSE_LONGCLICK = "longclick";

			public const string DRAG = "drag";

			public const string ROLL_OUT = "rollOut";
			public const string ROLL_OVER = "rollOver";

			public const string MIDDLE_MOUSE_DOWN = "middleMouseDown"; 
			public const string MIDDLE_MOUSE_UP = "middleMouseUp"; 

			public override string toString ()
			{
				return formatToString (new object[] {
				"MouseEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
					
                    "localX",
                    "localY",
					
                    "stageX",
                    "stageY",
                    "relatedObject",
                    "ctrlKey",
                    "altKey",
                    "shiftKey",
                    "buttonDown",
					"delta"
				});
			}

			private InteractiveObject m_relatedObject;
			public InteractiveObject relatedObject {
				get {
					return m_relatedObject;
				}
				set {
					m_relatedObject = value;
				}
			}
			private bool m_ctrlKey;
			private bool m_altKey;
			private bool m_shiftKey;
			private bool m_buttonDown;
			private int m_delta;

			public int delta {
				get {
					return m_delta;
				}
				set {
					m_delta = value;
				}
			}

			/// <summary>
			/// deltaMove and startPoint are plain fields that start at zero; the only code here
			/// that touches them is clone, which copies them.
			/// </summary>
			public Vector2 deltaMove = new Vector2 (0f, 0f);
			public Vector2 startPoint = new Vector2 (0f, 0f);

			/// <summary>
			/// Reads the current mouse position when accessed, not the position when the event was
			/// made. It throws if the Stage object carries no MouseEventCatch.
			/// </summary>
			public double stageX {
				get {
					return getStageX ();
				}
			}
			public double stageY {
				get {
					return getStageY ();
				}
			}

			public void updateAfterEvent ()
			{
			}

			private double getStageX ()
			{
				// The null check makes the Find lookup run once; later reads reuse the cached
				// component.
				if (stage == null) Start ();
				return stage.stageX;
			}


			private double getStageY ()
			{
				if (stage == null) Start ();
				return stage.stageY;
			}

			private bool m_isRelatedObjectInaccessible;

			/// <summary>
			/// This flag is plain storage and has no effect on relatedObject.
			/// </summary>
			public bool isRelatedObjectInaccessible {
				get {
					return m_isRelatedObjectInaccessible;
				}
				set {
					m_isRelatedObjectInaccessible = value;
				}
			}
		}
	}
}
