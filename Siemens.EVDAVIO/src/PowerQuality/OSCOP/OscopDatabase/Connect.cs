/*
 * Opens and closes the native database connection, turning any status other than DB_OK into an
 * exception whose message includes the error code.
 */
using System;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{
	/// <summary>
	/// Summary description for Connect.
	/// </summary>
	public class Connect
	{
        #region Public methods

        public static void ConnectToDB()
        {
            short errorCode = OsDat.connect_db();

            if (errorCode != OsDat.DB_OK)
            {
                string msg = String.Format(
                    "Not connected to database (ErrorCode:{0}!",
                    errorCode);
                    
                throw new Exception(msg);
            }
        }

        public static void DisconnectDB()
        {
            // A failed disconnect is reported the same way, with the native code in the message.
            short errorCode = OsDat.disconnect_db();

            if (errorCode != OsDat.DB_OK)
            {
                string msg = String.Format(
                    "Disconnection fault (ErrorCode:{0})!",
                    errorCode);

                throw new Exception(msg);
            }
        }
        #endregion
	}
}
