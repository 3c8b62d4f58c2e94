/*
 * Presentation-layer CriticalException that adds nothing to the Common CriticalException; both
 * constructors only pass their arguments to the base.
 */
using System;
using Siemens.EVDAVIO.Sicam.PSD.Common;
namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// Some base Exceptions for UI.Presentation
	/// </summary>
	public class CriticalException : Siemens.EVDAVIO.Sicam.PSD.Common.CriticalException
	{
		public CriticalException(string p_message)
			: base(p_message)
		{

		}
		/// <summary>
		/// Use this overload to keep the causing exception attached.
		/// </summary>
		public CriticalException(string p_message, System.Exception p_innerException)
			: base(p_message, p_innerException)
		{

		}
	}
}
