/*
 * Gives a unit of game work a lifecycle of new, started, paused, finished, canceled and killed
 * states, with an empty virtual hook at each step for subclasses. Each public transition checks
 * the current state, sets the new one, dispatches the matching ActionEvent, then calls the hook.
 * The startedFromManager flag decides who completes an action. When it is false, finishAction and
 * cancelAction run the hook and kill the action at once; when it is true, an ActionQueue does so
 * on its next tick. The queue reference is used for debug depth logging and is cleared on kill.
 */
using System;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;

namespace com.evvidor.actions
{
	public class Action : EventDispatcher
	{
		/// <summary>
		/// Has no initializer, so its value is 0, which no other state uses.
		/// </summary>
		public static int STATE_NEW;
		public static int STATE_STARTED = 1;
		public static int STATE_PAUSED = 2;
		public static int STATE_FINISHED = 3;
		public static int STATE_KILLED = 4;
		public static int STATE_CANCELED = 5;
		
		protected int _state;
		
		/// <summary>
		/// Set by ActionQueue.addAction. It also stops startAction from calling onActionInit,
		/// because ActionManager.startAction has already called it.
		/// </summary>
		public Boolean startedFromManager;
		
		public ActionQueue queue;
		
		public Action()
		{
			_state = STATE_NEW;
			startedFromManager = false;
		}
		
		public int state
		{
			get{return  _state;}
			set{_state = value;}
		}
		
		public Boolean isNew
		{
			get{return  _state == STATE_NEW;}
		}
		
		public Boolean isStarted
		{
			get {return _state == STATE_STARTED;}
		}
		
		public Boolean isPaused
		{
			get {return _state == STATE_PAUSED;}
		}
		
		public Boolean isCanceled
		{
			get {return _state == STATE_CANCELED;}
		}
		
		public Boolean isFinished
		{
			get {return _state == STATE_FINISHED;}
		}
		
		public Boolean isKilled
		{
			get {return _state == STATE_KILLED;}
		}
		
		public void startAction()
		{
			if((!isNew || isCanceled) )return; //только новый
			
			if(!startedFromManager)onActionInit(); 
			state = STATE_STARTED;
			
			if(queue!= null)queue.debugQueueStartAction(this);
			
			// The event goes out before onActionStart, so listeners see the start even if the hook
			// finishes the action at once.
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_STARTED));
			onActionStart();
		}
		
		public void pauseAction()
		{
			if(!isStarted)return; //только стартованный
			state = STATE_PAUSED;
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_PAUSED));
			
			onActionPause();
		}
		
		public void resumeAction()
		{
			if(!isPaused)return; //только на паузе
			state = STATE_STARTED;
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_RESUMED));
			onActionResume();
		}
		
		public void updateAction()
		{
			if(!isStarted || isCanceled)return; //только если стартанул и не отменился
			
			onActionUpdate();
		}
		
		public void cancelAction()
		{
			if(isCanceled || isFinished || isKilled)return; // если уже законченна или убита или отменено
			
			// The state is set before the event, so queue handlers read CANCELED when they sort
			// the action out.
			state = STATE_CANCELED;
			
			if(queue!= null)queue.debugQueueCancelAction(this);
			
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_CANCELED));
			
			// Inside a queue, ActionQueue.tryFinishActions calls cancelActionImpl on the next tick
			// instead.
			if(!startedFromManager) cancelActionImpl();
		}
		
		public void cancelActionImpl()
		{
			onActionCanceled();
			kill();
		}
		
		public void finishAction()
		{
			// Only a started or paused action can finish; a new one is ignored.
			if(!isStarted && !isPaused )return;
			
			state = STATE_FINISHED;
			
			if(queue!= null)queue.debugQueueFinishAction(this);
			
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_FINISHED));
			
			// Inside a queue, finishActionImpl runs later from tryFinishActions.
			if(!startedFromManager)finishActionImpl();
		}
		
		public void finishActionImpl()
		{
			onActionFinish();
			kill();
		}
		
		/// <summary>
		/// Killed is the last state; a second call returns early, so onActionKilled runs once.
		/// </summary>
		public void kill()
		{
			if(isKilled)return;
			
			state = STATE_KILLED;
			dispatchEvent(new ActionEvent(ActionEvent.ACTION_KILLED));
			onActionKilled();
			queue = null;
		}
		
		
		virtual public void onActionInit()
		{
		}
		
		virtual public void onActionStart()
		{
		}
		
		virtual public void onActionPause()
		{
		}
		
		virtual public void onActionResume()
		{
		}
		
		virtual public void onActionUpdate()
		{
		}
		
		virtual public void onActionCanceled()
		{
		}
		
		virtual public void onActionFinish()
		{
		}
		
		virtual public void onActionKilled()
		{
		}
		
		
	}
	
}
