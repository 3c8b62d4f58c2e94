/*
 * Presentation-layer InfoException that adds nothing to the Common InfoException; both
 * constructors only forward the message and optional inner exception to the base.
 */
using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;
namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// Some base Exceptions for UI.Presentation
	/// </summary>
	public class InfoException : Siemens.EVDAVIO.Sicam.PSD.Common.InfoException
	{
		public InfoException(string p_message)
			: base(p_message)
		{

		}
		public InfoException(string p_message, System.Exception p_innerException)
			: base(p_message, p_innerException)
		{

		}
	}
}
