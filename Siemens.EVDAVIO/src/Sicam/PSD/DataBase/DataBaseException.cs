using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.DataBase
{	
	/// <summary>
	/// DataBaseException is a specialized exception class for
	/// database errors. It includes a parameter for storing 
	/// the database error code.
	/// </summary>
	public class DataBaseException : ExceptionBase
	{
		/// <summary>
		/// Zero is the default code; the transaction and connection paths always pass zero.
		/// </summary>
		private int m_DBErrorCode = 0;

		///<summary>
		///Gets the database error code for recognising specyfic 
		///database problems.
		///</summary>
		public int DBErrorCode
		{
			get{return m_DBErrorCode;}
		}

		/// <summary>
		/// Initializes a new instance of the DataBaseException class.
		/// </summary>
		/// <param name="message">A string that describes the exception. </param>
		/// <param name="innerException">The inner exception.</param>
		/// <param name="dbErrorCode">A specific database error code.</param>
        public DataBaseException(string message, Exception innerException, int dbErrorCode)
            : base(message, innerException)
		{
            m_DBErrorCode = dbErrorCode;
		}

		/// <summary>
		/// Initializes a new instance of the DataBaseException class.
		/// </summary>
		/// <param name="message">A string that describes the exception. </param>
		/// <param name="innerException">The inner exception.</param>
        public DataBaseException(string message, Exception innerException)
            : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DataBaseException class.
		/// </summary>
		/// <param name="message">A string that describes the exception. </param>
		/// <param name="dbErrorCode">A specific database error code.</param>
        public DataBaseException(string message, int dbErrorCode)
            : base(message)
		{
            m_DBErrorCode = dbErrorCode;
		}
	}
}
