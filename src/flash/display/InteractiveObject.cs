/*
 * Adds Flash interaction flags, which are only stored, and the input dispatch path. A mouse event
 * gets this object as target and is dispatched from the outermost ancestor down to this object.
 * Each level sets itself as currentTarget before dispatching. Back events are dispatched on this
 * object alone.
 */
using flash.events;
using UnityEngine;

namespace flash.display
{
	public class InteractiveObject : DisplayObject
	{	
		public InteractiveObject () 
		{
			_constructInteractiveObject();
		}

		private bool _tabEnabled = false;
		public virtual bool tabEnabled {
			get{
				return _tabEnabled;
			}
			set{
				_tabEnabled = value;
			}
		}
		
		private int _tabIndex = 0;
		public virtual int tabIndex {
			get{
				return _tabIndex;
			}
			set{
				_tabIndex = value;
			}
		}
				
		private object _focusRect = null;
		public virtual object focusRect {
			get{
				return _focusRect;
			}
			set{
				_focusRect = value;
			}
		}
		
		private bool _mouseEnabled = false;
		public virtual bool mouseEnabled {
			get{
				return _mouseEnabled;
			}
			set{
				_mouseEnabled = value;
			}
		}

		private bool _doubleClickEnabled = false;
		public bool doubleClickEnabled {
			get{
				return _doubleClickEnabled;
			}
			set{
				_doubleClickEnabled = value;
			}
		}
		
		private ContextMenu _contextMenu = null;
		public virtual ContextMenu contextMenu {
			get{
				return _contextMenu;
			}
			set{
				_contextMenu = value;
			}
		}
		
		private void _constructInteractiveObject()
		{		
					
		}	
		
		public virtual void escalatedDispatch(FEvent someEvent)
		{  
			// Recursing before dispatching means ancestors see the event first, for example
			// grandparent, then parent, then this object.
			if(parent != null) parent.escalatedDispatch(someEvent);
			someEvent.currentTarget = this;
			this.dispatchEvent(someEvent);
		}

		public override void processMouseEvent (MouseEvent evt)
		{
			evt.target = this;
			escalatedDispatch(evt);
			
		}
		
		public override void processBackEvent (AndroidEvent evt)
		{
			evt.target = this;
			evt.currentTarget = this;
			dispatchEvent(evt);
		}
	}
}
