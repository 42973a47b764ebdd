/*
 * Runs the Action objects that share a name, either one at a time or, with parallelExecution, all
 * at once. On each tick, enterFrame first retires the actions that reported finished or canceled
 * since the last tick. It then updates every started action and starts pending ones, taking
 * non-lazy actions before lazy ones. Finished and canceled events only push the action onto
 * _finishedActions; removing it from the lists and calling finishActionImpl or cancelActionImpl
 * wait for the next tick. With cancelForAllActions set, canceling one action cancels every other
 * action in the queue.
 */
using System;

using UnityEngine;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;
using com.evvidor.utils;
using Debug = com.evvidor.utils.Debug;

namespace com.evvidor.actions
{
	public class ActionQueue
	{
		private String _name;
		
		/// <summary>
		/// Pending non-lazy, pending lazy, running, and reported-but-not-yet-retired actions.
		/// </summary>
		private Vector<Action> _newActions;
		private Vector<Action> _newLazyActions;
		private Vector<Action> _startedActions;
		private Vector<Action> _finishedActions;
		
		/// <summary>
		/// Counters kept in step with the moves between the lists below.
		/// </summary>
		private double _pendingActionsCounter;
		private double _startedActionsCounter;
		private double _finishedActionsCounter;
		private double _processedActionsCounter;
		private double _framesCounter;
		
		private Boolean _parallelExecution;
		
		private Boolean _cancelForAllActions;
		
		public Boolean paused;
		public Boolean debug;
		
		/// <summary>
		/// Nesting depth for debug output: raised when an action starts and lowered when one
		/// finishes or is canceled, even with debug off.
		/// </summary>
		private int _actionLevel;
		
		public ActionQueue(String name)
		{
			_name = name;
			
			_newActions 		= new Vector<Action>();
			_newLazyActions 	= new Vector<Action>();
			_startedActions 	= new Vector<Action>();
			_finishedActions 	= new Vector<Action>();
			
			_pendingActionsCounter 		= 0;
			_startedActionsCounter 		= 0;
			_finishedActionsCounter 	= 0;
			_processedActionsCounter	= 0;
			_framesCounter				= 0;
			
			_parallelExecution = false;
			
			_cancelForAllActions = false;
			
			_actionLevel = 0;
			debug = false;
		}
		
		/// <summary>
		/// A finished action is still counted until the next tick retires it from _startedActions.
		/// </summary>
		public int actionsInQueue()//вернуть количество не законченых экшенов. и новых и в процессе выполнения.
		{
			return _newActions.length + _newLazyActions.length + _startedActions.length;
		}
		
		public String name 
		{
			get {return _name;}
		}
		
		public Boolean parallelExecution 
		{
			set {_parallelExecution = value;}
			get {return _parallelExecution;}
		}

        public bool cancelForAllActions
        {
            set
            {
                _cancelForAllActions = value;
            }
            get
            {
                return _cancelForAllActions;
            }
        }
		

		
		/// <summary>
		/// The order matters: retiring first frees the single slot in sequential mode, so the next
		/// action can start in the same tick.
		/// </summary>
		public void enterFrame(FEvent fevent = null)
		{
			this._framesCounter++;
			
			tryFinishActions();
			tryUpdateActions();
			tryStartNextActions();
		}

		/// <summary>
		/// Marks the action as owned by a queue, so finishing or canceling it leaves the cleanup to
		/// tryFinishActions.
		/// </summary>
		public void addAction(Action action, Boolean lazy = false)
		{
			action.startedFromManager = true;
			action.queue = this;
			
			if(!lazy)
			{
				_newActions.push(action);
			}else{
				_newLazyActions.push(action);
			}
			
			action.addEventListener(ActionEvent.ACTION_FINISHED, handlerActionFinished, false, 0, false);
			action.addEventListener(ActionEvent.ACTION_CANCELED, handlerActionCanceled, false, 0, false);
			_pendingActionsCounter++;
		}

		public void tryUpdateActions()
		{
			for (int i = 0; i<_startedActions.length; i++)
			{
				_startedActions.args[i].updateAction();
			}
		}

		public void tryStartNextActions()
		{
			// In sequential mode this starts at most one action, and only when none is running. An
			// action that finishes waits in _startedActions until the next tick. With A and B
			// pending: tick 1 starts A, A finishes during the update of tick 2, and tick 3 retires
			// A and starts B.
			while  ((_parallelExecution || _startedActions.length == 0) && (_newActions.length > 0 || _newLazyActions.length> 0))
			{
				// Non-lazy actions go first; a lazy one starts only when no non-lazy action is
				// pending.
				Action _nextAction = _newActions.length > 0 ? _newActions.shift() : _newLazyActions.shift();
				
				_startedActions.push(_nextAction);
				_nextAction.startAction();
				_pendingActionsCounter--;
				_startedActionsCounter++;
			}
		}
		
		/// <summary>
		/// Retires each reported action. A finished one leaves _startedActions. A canceled one may
		/// still be pending, since cancel is allowed before start, so all three lists are searched.
		/// The matching Impl method then runs the hook and kills the action.
		/// </summary>
		public void tryFinishActions()
		{
			while (_finishedActions.length > 0)
			{
				Action _finishedAction = _finishedActions.shift();
				if (_finishedAction.state == Action.STATE_FINISHED)
				{
					int i = _startedActions.indexOf(_finishedAction);
					_startedActions.splice(i, 1);
					_startedActionsCounter--;
					
					_finishedAction.finishActionImpl();
				} else if (_finishedAction.state == Action.STATE_CANCELED)
				{
					int indexStarted = _startedActions.indexOf(_finishedAction);
					
					if (indexStarted > -1)
					{
						_startedActions.splice(indexStarted, 1);
						_startedActionsCounter--;
					} else
					{
						int indexNew = _newActions.indexOf(_finishedAction);
						if (indexNew > -1)
						{
							_newActions.splice(indexNew, 1);
							_pendingActionsCounter--;
						
						} else
						{
							int indexNewLazy = _newLazyActions.indexOf(_finishedAction);
							if (indexNewLazy > -1)
							{
								_newLazyActions.splice(indexNewLazy, 1);
								_pendingActionsCounter--;
							
							} else
							{
								// Reached when a canceled action is in none of the lists; it is
								// tracked as an error event and still gets cancelActionImpl.
								Debug.instance.trackEvent("error", "tryFinishActions", "экшна нет ни в одном массиве", 1);
							}
						}
					}
					
					_finishedAction.cancelActionImpl();
				}
				_processedActionsCounter++;
				_finishedActionsCounter--;
			}
		}
		
		private void handlerActionFinished(FEvent fevent)
		{
			Action _finAction = fevent.target as Action;
			// Both listeners are removed, so each action is reported only once.
			_finAction.removeEventListener(ActionEvent.ACTION_FINISHED, handlerActionFinished, false);
			_finAction.removeEventListener(ActionEvent.ACTION_CANCELED, handlerActionCanceled, false);
			
			_finishedActions.push(_finAction);
			_finishedActionsCounter++;
		}

		private void handlerActionCanceled(FEvent e)
		{
			ActionEvent _event = e as ActionEvent;
			Action _finAction = _event.target as Action;
			_finAction.removeEventListener(ActionEvent.ACTION_FINISHED, handlerActionFinished, false);
			_finAction.removeEventListener(ActionEvent.ACTION_CANCELED, handlerActionCanceled, false);
			
			_finishedActions.push(_finAction);
			_finishedActionsCounter++;
			
			// Each cancelAction call here re-enters this handler for that action; the state check
			// skips actions already canceled, including the one being handled.
			if(_cancelForAllActions)
			{
				for (int i = 0; i<_newActions.length; i++)
				{
					if(_newActions.args[i].state != Action.STATE_CANCELED)_newActions.args[i].cancelAction();
				}
				for (int i = 0; i<_newLazyActions.length; i++)
				{
					if(_newLazyActions.args[i].state != Action.STATE_CANCELED)_newLazyActions.args[i].cancelAction();
				}
				for (int i = 0; i<_startedActions.length; i++)
				{
					if(_startedActions.args[i].state != Action.STATE_CANCELED)_startedActions.args[i].cancelAction();
				}
			}
		}
		
		/// <summary>
		/// Cancels every running action, which in parallel mode may be several.
		/// </summary>
		public void cancelCurrAction()
		{
			for (int i = 0; i<_startedActions.length; i++)
			{
				_startedActions.args[i].cancelAction();
			}
		}
		
		public void debugQueueStartAction(Action action)
		{
			if(debug)
			{
				if(_parallelExecution)
				{
					Debug.instance.writeLog("["+_actionLevel+"]Action  started "+ action.toString());
				}else
				{
					Debug.instance.writeLog(str_repeat("---", _actionLevel)+"Action  started "+ action.toString());
				}
			}
			// Raised after logging, so an action started inside this one prints one level deeper.
			_actionLevel++;
		}
		
		public void debugQueueFinishAction(Action action)
		{
			// Lowered before logging, so the finish line lines up with its start line.
			_actionLevel--;
			
			if(debug)
			{
				if(_parallelExecution)
				{
					Debug.instance.writeLog("["+_actionLevel+"]Action  finished "+ action.toString());
				}else
				{
					Debug.instance.writeLog(str_repeat("---",_actionLevel)+"Action  finished "+ action.toString());
				}
			}
		}
		public void debugQueueCancelAction(Action action)
		{
			_actionLevel--;
			
			if(debug)
			{
				if(_parallelExecution)
				{
					Debug.instance.writeLog("["+_actionLevel+"]Action  canceled "+ action.toString());
				}else
				{
					Debug.instance.writeLog(str_repeat("---",_actionLevel)+"Action  canceled "+ action.toString());
				}
			}
		}

        /// <summary>
        /// Does the same cancellation as cancelForAllActions, but on demand; the cleanup still
        /// waits for the next tick.
        /// </summary>
        public void CancelAllActions()
        {
			for (int i = 0; i < _newActions.length; i++)
			{
				if (_newActions.args[i].state != Action.STATE_CANCELED)_newActions.args[i].cancelAction();
			}
			for (int i = 0; i < _newLazyActions.length; i++)
			{
				if (_newLazyActions.args[i].state != Action.STATE_CANCELED)_newLazyActions.args[i].cancelAction();
			}
			for (int i = 0; i < _startedActions.length; i++)
			{
				if (_startedActions.args[i].state != Action.STATE_CANCELED)_startedActions.args[i].cancelAction();
			}
        }

        /// <summary>
        /// ("---", 2) gives "------", and a count of zero or less gives an empty string.
        /// </summary>
        public static String str_repeat(string str, int cnt)
		{
			String st = String.Empty;
			
			for (int i = 0; i < cnt; i++)
			{
				st+=str;
			}
			
			return st;
		}
		
		
	}
	
}
