using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.DataBase
{
	/// <summary>
	/// The Connection class helps to establish and maintain 
	/// connection to the database through the SQL wraper
	/// DLL.
	/// </summary>

	public abstract class Connection
	{
		/// <summary>
		/// Static flag shared by all callers, so the database is opened at most once per process
		/// until it is closed.
		/// </summary>
		protected static bool m_DataBaseConnected = false;

		/// <summary>
		/// Opens a connection to the database.
		/// </summary>
		public static void OpenDataBaseConnection()
		{
            if (!m_DataBaseConnected)
            {
                try
                {
                    Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Connect.ConnectToDB();
                }
                catch (Exception exception)
                {
                    throw new DataBaseException(exception.Message, exception, 0);
                }

                // The flag is set only after ConnectToDB returns, so a failed connect can be
                // retried.
                m_DataBaseConnected = true;
            }
		}

		/// <summary>
		/// Closes the database connection if was opened.
		/// </summary>
		public static void CloseDataBaseConnection()
		{
			if(m_DataBaseConnected)
			{
				// The flag is cleared before disconnecting, so a failed disconnect is not retried
				// and a later open connects again.
				m_DataBaseConnected = false;
                try
                {
                    Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Connect.DisconnectDB();
                }
                catch (Exception exception)
                {
                    throw new DataBaseException(exception.Message, exception, 0);
                }
      		}
		}
	}
}
