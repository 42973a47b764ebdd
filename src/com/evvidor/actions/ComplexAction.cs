/*
 * Runs its child actions in order, one at a time, as a single action. The children are not put in
 * a queue. startNextAction starts the first child from onActionStart, and each later one from
 * onActionUpdate once the current child has reported finished or canceled. The children share the
 * parent's queue reference only for debug logging, and because they are not startedFromManager
 * they clean up as soon as they end. When no child is left, the composite finishes itself.
 */
using System;

using UnityEngine;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;

namespace com.evvidor.actions
{
	public class ComplexAction: Action
	{
		private Vector<Action> _actions;
		
		/// <summary>
		/// Counts children that ended either way, against the total added.
		/// </summary>
		private int _actionsCompleted;
		private int _actionsTotal;
		
		private Action _currentAction;
		
		
		public ComplexAction():base()
		{
			
			_actions = new Vector<Action>();
			
			_actionsCompleted = 0;
			_actionsTotal = 0;
			
			_currentAction = null;
		}
		
		/// <summary>
		/// Children are taken from the front, in the order they were added.
		/// </summary>
		public void addAction(Action action)
		{
			_actions.push(action);
			_actionsTotal++;
		}

		override public void onActionStart()
		{
			startNextAction();
		}
		
		/// <summary>
		/// Clears _currentAction so the next onActionUpdate starts the following child; a child
		/// that finishes while it is starting is handled the same way.
		/// </summary>
		private void currentActionFinished(FEvent fevent = null)
		{
			_currentAction.removeEventListener(ActionEvent.ACTION_FINISHED, currentActionFinished, false);
			_currentAction.removeEventListener(ActionEvent.ACTION_CANCELED, currentActionCanceled, false);
			
			_currentAction = null;
			_actionsCompleted++;
			
		}
		
		/// <summary>
		/// Calls the onCurrentActionCanceled hook, then moves on as for a finish, so one canceled
		/// child does not stop the rest.
		/// </summary>
		private void currentActionCanceled(FEvent e = null)
		{
			_currentAction.removeEventListener(ActionEvent.ACTION_FINISHED, currentActionFinished, false);
			_currentAction.removeEventListener(ActionEvent.ACTION_CANCELED, currentActionCanceled, false);
			
			onCurrentActionCanceled(_currentAction);
			
			_currentAction = null;
			_actionsCompleted++;
			
		}
		
		private void startNextAction(FEvent fevent = null)
		{
			if(_actions.length > 0)
			{
				_currentAction = _actions.shift();
				_currentAction.addEventListener(ActionEvent.ACTION_FINISHED, currentActionFinished, false,0,false);
				_currentAction.addEventListener(ActionEvent.ACTION_CANCELED, currentActionCanceled, false,0,false);
				// Shares the parent's queue, so debug depth logging nests the child under the
				// parent.
				_currentAction.queue = queue;
				_currentAction.startAction();
			}else{
				// With no children left, the composite finishes; with none added at all, it
				// finishes during its own start.
				finishAction();
			}
		}
		
		override public void onActionUpdate()
		{
			
			if(_currentAction != null)
			{
			 _currentAction.updateAction();
			}else{
				startNextAction();
			}
		}
		
		override public void onActionFinish()
		{
			
		}
		
		/// <summary>
		/// Drops the children that never started; they are not killed here.
		/// </summary>
		override public void onActionKilled()
		{
			
			while(_actions.length > 0)_actions.shift();
			_actions = null;
			
			_currentAction = null;
			
		}
		
		virtual protected void onCurrentActionCanceled(Action currAction)
		{
			
		}
		
	}
	
}
