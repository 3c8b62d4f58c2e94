using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Carries the notification type and optional data; both are read-only after construction.
	/// </summary>
	public class NotificationEventArgs : EventArgs
	{
		//members of class
		private NotificationType m_NotificationType;
		public NotificationType Type
		{
			get{return m_NotificationType;}
		}
		//additional data
		private object m_NotificationData = null;

		//object data of notification
		public object Data
		{
			// Null when the single-argument constructor was used.
			get{ return m_NotificationData;}
		}

		/// <summary>
		/// Creates a new notification message
		/// </summary>
		/// <param name="type">a notification message type</param>
		public NotificationEventArgs(NotificationType type)
		{
			this.m_NotificationType = type;
		}

		
		/// <summary>
		/// Creates a notification messsage that contains a data (object) 
		/// </summary>
		/// <param name="type">a notification message type</param>
		public NotificationEventArgs(NotificationType type, object data)
		{
			this.m_NotificationType = type;
			m_NotificationData = data;
		}								
	}	// class
}	// namespace
