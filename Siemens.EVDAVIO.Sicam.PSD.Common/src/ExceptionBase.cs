/*
 * Base for application exceptions. Each one is traced through Reporter.Singleton at Info level
 * when built. Message reads a private field, so ChangeMessage can replace the text after
 * construction.
 */
using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public abstract class ExceptionBase : ApplicationException
	{
		public ExceptionBase (string message) : base (message)
		{
			Reporter.Singleton.Trace (this, ReportType.Info, message);
			m_Message = message;
		}

		public ExceptionBase (string message, Exception innerException) : base (message, innerException)
		{
			// The inner exception's text is appended with no separator, and a null inner exception
			// throws here.
			Reporter.Singleton.Trace (this, ReportType.Info, message + innerException.ToString ());
			m_Message = message;
		}

		public override string Message
		{
			get { return m_Message; }
		}

		public void ChangeMessage (string message)
		{
			m_Message = message;
		}

		private string m_Message;
	}
}
