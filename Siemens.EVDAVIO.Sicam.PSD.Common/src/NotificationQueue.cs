using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Collects notifications and fires each once, in the order first added, when Fire is called.
	/// </summary>
	public class NotificationQueue
	{
		//
		// holds all notification messages to fire after locking of all in charge objects was successful
		//
		private class NotifyData
		{
			public object Sender;
			public IQueueableNotification NotificationEvent;
			public NotificationEventArgs Args;

			public NotifyData(object sender, IQueueableNotification notificationEvent, NotificationEventArgs args)
			{
				// set all data
				Sender = sender;
				NotificationEvent=notificationEvent;
				Args=args;
			}	// c`tor

			/// <summary>
			/// An entry with a null event is dropped silently when the queue fires.
			/// </summary>
			public void Fire()
			{
				//fire the notification message
				if (NotificationEvent != null)
				{
					NotificationEvent.FireEvent(Sender,Args);
				} // if 
			}	// Fire
		}

		// hold all Notify data objects
		private Queue m_NotifyQueue = new Queue(); 

		/// <summary>
		/// Adds a new notification to the queue
		/// </summary>
		/// <param name="sender">The notification sender</param>
		/// <param name="notificationEvent">The notification event itself</param> 
		/// <param name="args">The notification argument(s)</param> 
		public void Add(object sender, IQueueableNotification notificationEvent, NotificationEventArgs args)
		{
			// be sure the args are filled
			if (args == null || sender == null)
				return;

			//loop through the notification queue
			IEnumerator notifyEnum = m_NotifyQueue.GetEnumerator();
			// Duplicate check compares type, sender and event by reference; the data of a
			// duplicate is discarded and the first entry's args are kept.
			while (notifyEnum.MoveNext())
			{ //loop through the notification queue
				//get the next notification
				NotifyData data = notifyEnum.Current as NotifyData;
				//is it the same notification?
				if (data != null
					&& data.Args.Type == args.Type
					&& data.Sender == sender
					&& data.NotificationEvent == notificationEvent)
					// the notification already exists so break and ready
					return;
			}
			//enqueue the new notification
			m_NotifyQueue.Enqueue(new NotifyData(sender,notificationEvent,args) );
		}

		/// <summary>
		/// Clears the notification queue
		/// </summary>
		public void Clear()
		{
			// Discards pending notifications without firing them.
			m_NotifyQueue.Clear();
		}

		
		/// <summary>
		/// Fires the complete queue
		/// </summary>
		public void Fire()
		{
			//loop through the notification queue
			while(m_NotifyQueue.Count > 0)
			{
				//dequeue the next entry
				NotifyData data = m_NotifyQueue.Dequeue() as NotifyData;
				//fire it
				data.Fire();
			}
		}

	}	// class
}	// namespace
