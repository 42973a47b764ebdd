/*
 * Names the event types that Action dispatches at each lifecycle step; ActionQueue and
 * ComplexAction listen for the finished and canceled ones.
 */
using System;

using flash.events;

using Object = System.Object;

namespace com.evvidor.actions
{
	public class ActionEvent: FEvent
	{
		public static String ACTION_STARTED = "actionStarted";
		public static String ACTION_PAUSED = "actionPaused";
		public static String ACTION_RESUMED = "actionResumed";
		public static String ACTION_FINISHED = "actionFinished";
		public static String ACTION_KILLED = "actionKilled";
		public static String ACTION_CANCELED = "actionCanceled";
		
		public ActionEvent(string eventType, bool bubbles = false, bool cancelable = false):base(eventType, bubbles, cancelable)
		{
			
		}
		
	}
}
