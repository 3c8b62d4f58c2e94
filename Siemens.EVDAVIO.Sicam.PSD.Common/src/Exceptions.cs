using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// An error the user is told about; the application goes on.
	/// </summary>
	public class InfoException : ExceptionBase
	{
		public InfoException (string message) : base (message) { }
		public InfoException (string message, Exception innerException) : base (message, innerException) { }
	}

	/// <summary>
	/// An error that leaves the application in a state it cannot go on from.
	/// </summary>
	public class CriticalException : ExceptionBase
	{
		public CriticalException (string message) : base (message) { }
		public CriticalException (string message, Exception innerException) : base (message, innerException) { }
	}

	/// <summary>
	/// The database failed; the application is shut down after the message.
	/// </summary>
	public class ApplicationShutDownException : ExceptionBase
	{
		public ApplicationShutDownException (string message, Exception innerException) : base (message, innerException) { }
	}
}
