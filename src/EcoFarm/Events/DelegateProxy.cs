/*
 * Wraps a one-argument event. Invoke raises it only when it has subscribers, and RemoveAll
 * unsubscribes every handler in its invocation list.
 */
using System;
using com.evvidor.utils;

namespace EcoFarm.Events
{
	public class DelegateProxy<T> : IDelegateProxy
	{
		public event Action<T> Event;

		public void Invoke(T p)
		{
			if (Event != null)
				Event(p);
		}

		public void RemoveAll()
		{
			if (Event == null)
				return;
			
			lock (Event)
			{
				Delegate[] delegates = Event.GetInvocationList();
				foreach (Action<T> del in delegates)
				{
					Event -= del;
				}	
			}
		}
	}

}
