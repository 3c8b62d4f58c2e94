using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{

	public abstract class NotificationBase
	{

		private static ArrayList s_NotificationObjects = new ArrayList();
	

		public NotificationBase()
		{
			// Every instance stays referenced in this static list until Dispose or
			// RemoveAllEventTargets runs.
			s_NotificationObjects.Add(this);
		}

		public virtual void Dispose()
		{
			s_NotificationObjects.Remove(this);
		}

		private static PerformanceCounterManager.WrappedCounter s_PerfCountEventHandlerConnected;

		/// <summary>
		/// Performance counter instance for number of connected event handlers. 
		/// Counter will be assigned lazily when first used
		/// </summary>
		private static PerformanceCounterManager.WrappedCounter PerfCountEventHandlerConnected
		{
			get 
			{
				if (s_PerfCountEventHandlerConnected == null)
				{
					s_PerfCountEventHandlerConnected = PerformanceCounterManager.Singleton.GetCounter(PerformanceCounterManager.CounterId.EventHandlerConnected);
					// The counter is reset to zero on first use, so it counts only handlers
					// connected since then.
					s_PerfCountEventHandlerConnected.RawValue = 0;
				}
				return s_PerfCountEventHandlerConnected; 
			}
		}

		protected event NotificationHandler m_Event;

		/// <summary>
		/// Add a handler
		/// </summary>
		/// <param name="p_Handler">Handler</param>
		public virtual void Add(NotificationHandler p_Handler)
		{
			// A handler with the same target and method is connected at most once, keeping the
			// counter one per handler.
			if (IsConnected(p_Handler))
				return;
			m_Event += p_Handler;
			PerfCountEventHandlerConnected.Increment();
		}

		/// <summary>
		/// Remove a handler
		/// </summary>
		/// <param name="p_Handler">Handler</param>
		public virtual void Remove(NotificationHandler p_Handler)
		{
			// Decrements only for a handler that was actually connected, so removing an unknown
			// handler leaves the count unchanged.
			if (m_Event != null && IsConnected(p_Handler))
			{
				m_Event -= p_Handler;
				PerfCountEventHandlerConnected.Decrement();
			}
		}


		/// <summary>
		/// Fires the event
		/// </summary>
		/// <param name="sender">Source of event</param>
		/// <param name="e">NotificationEventArgs</param>
		protected void Fire(object sender, NotificationEventArgs e)
		{
			if (m_Event != null)
			{
				// Handlers run from a snapshot, so one that adds or removes handlers while firing
				// does not change this round; an exception from a handler stops the remaining
				// calls.
				Delegate[] events = m_Event.GetInvocationList();
				Delegate[] eventsCopy = new Delegate[events.GetLength(0)]; 
				events.CopyTo(eventsCopy, 0);
				for (int index = 0; index < eventsCopy.Length; ++index)
				{
					Delegate dlgt = eventsCopy[index] ;
					((NotificationHandler)dlgt)(sender, e);
				}
			}
		}

		/// <summary>
		/// Indicate whether a specific handler has been connected
		/// </summary>
		/// <param name="p_Handler">Handler</param>
		/// <returns>True: connected - false: not connected</returns>
		public bool IsConnected(NotificationHandler p_Handler)
		{
			if (m_Event == null)
				return false;
			foreach (Delegate Del in m_Event.GetInvocationList())
			{
				// Matching on target and method treats separately created delegates for the same
				// method and object as one handler.
				if (Del.Target == p_Handler.Target && Del.Method == p_Handler.Method)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Indicate whether there are any connected handlers
		/// </summary>
		public bool HasConnections
		{
			get { return !(null == m_Event); }
		}

		/// <summary>
		/// Remove all event targtes for all notified objects.
		/// </summary>
		public static void RemoveAllEventTargets()
		{
			for (int index = 0;	index < s_NotificationObjects.Count; index++)
			{
				NotificationBase nB = s_NotificationObjects[index] as NotificationBase;
				if (nB.m_Event != null)
				{
					Delegate[] dlgts = nB.m_Event.GetInvocationList();
					foreach(Delegate dlgt in dlgts)
					{
						NotificationHandler nH = (NotificationHandler)dlgt; 
						// Removing through Remove keeps the performance counter in step with each
						// disconnected handler.
						nB.Remove(nH);
					}
				}
			}
			// Clears the registry so later calls only see instances created afterwards.
			s_NotificationObjects.Clear();
		}

	}

}
