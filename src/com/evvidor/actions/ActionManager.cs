/*
 * A Unity component that drives named ActionQueue objects on every physics step. Queues are
 * created on demand by name and ticked in creation order, with paused ones skipped. Starting an
 * action puts it in a queue and then calls its onActionInit. The component and its GameObject are
 * created lazily by the instance getter, which also builds the queue tables.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using flash.events;

using Object = System.Object;
using Boolean = System.Boolean;

using com.evvidor.runtime;

namespace com.evvidor.actions
{
	public class ActionManager : MonoBehaviour, IRuntime
	{
		public const string DEFAULT_QUEUE_NAME = "default";
		
		private static ActionManager _instance;
		
		/// <summary>
		/// Queue names in creation order; RuntimeUpdate ticks queues in this order.
		/// </summary>
		List<string> _queuesOrder;
		
		Dictionary<string, ActionQueue> _queues;
		
		public ActionManager()
		{
			
		}
		
		public static ActionManager instance
		{
			set 
			{ 
				// Destroys the current manager's GameObject before storing the new value.
				if (_instance != null)
				{
					Destroy(_instance.gameObject);
				}
				_instance = value;
			}
			get 
			{ 
				// The first access builds a GameObject carrying this component and initializes its
				// tables.
				if (_instance == null)
				{
					var gameObject = new GameObject();
					gameObject.name = "ActionManager";
					gameObject.AddComponent<ActionManager>();
					_instance = gameObject.GetComponent<ActionManager>();
					_instance.Initialize();
				}
				return _instance; 
			}
			
		} 
		
		private void Initialize(int initialCapacity = 10)
		{
			_queues = new Dictionary<string, ActionQueue>(initialCapacity);
			_queuesOrder = new List<string>(initialCapacity);
		}

		/// <summary>
		/// Unity calls this once per fixed timestep.
		/// </summary>
		private void FixedUpdate()
		{
			RuntimeUpdate();
		}
		
		/// <summary>
		/// These IRuntime members are empty; the work is driven from FixedUpdate.
		/// </summary>
		public void fixedUpdate(FEvent fevent = null)
		{
		}
		
		public void onGUI(FEvent fevent = null)
		{
		}
		
		public void update(FEvent fevent = null)
		{
		}
		
		public void RuntimeUpdate()
		{
			// The count is read once, so a queue created during this pass waits for the next tick.
			for(int i = _queuesOrder.Count, k = 0; k < i; k++)
			{
				string _id = _queuesOrder[k];
				ActionQueue _queue = _queues[_id];
				
				if(_queue.paused)continue;
				
				_queue.enterFrame();
			}
		}
		
		public void startAction(Action action, string queueName = DEFAULT_QUEUE_NAME, Boolean lazy = false)
		{
			ActionQueue _queue = getQueueByName(queueName);
			_queue.addAction(action, lazy);
			// Runs after the action is queued; the queue marks it startedFromManager, so
			// startAction does not call onActionInit again.
			action.onActionInit();
		}
		
		public void setPauseQueue(string queueName, Boolean paused)
		{
			if(!_queues.ContainsKey(queueName))return;
			
			_queues[queueName].paused = paused;
		}
		
		/// <summary>
		/// Returns false for unknown names.
		/// </summary>
		public Boolean isPausedQueue(string queueName)
		{
			return (_queues.ContainsKey(queueName) && _queues[queueName].paused) ? true : false;
		}
		
		public void cancelCurrActionInQueue(string queueName)
		{
			if(!_queues.ContainsKey(queueName))return;
			
			_queues[queueName].cancelCurrAction();
		}
		
		/// <summary>
		/// Creates and registers the queue the first time a name is used.
		/// </summary>
		public ActionQueue getQueueByName(string queueName)
		{
			if(_queues.ContainsKey(queueName))return _queues[queueName];
			
			_queuesOrder.Add(queueName);
			_queues[queueName] = new ActionQueue(queueName);
			return _queues[queueName];
		}

        /// <summary>
        /// Cancels pending and running actions in every queue; their cleanup happens on each
        /// queue's next tick.
        /// </summary>
        public void CancelAllActions()
        {
            foreach (string key in _queuesOrder)
            {
                ActionQueue queue = _queues[key];
                queue.CancelAllActions();
            }
        }
    }
	
	
}
