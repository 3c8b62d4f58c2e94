using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Compares two alpa numeric objects in an ascending order. 
	/// The objects must be of the type string.
	/// </summary>
	public class CompareAlphaNumericAscending : IComparer
	{
		/// <summary>
		/// Culture-sensitive string order; a non-string argument throws InvalidCastException.
		/// </summary>
		public int Compare(object x, object y)
		{
			return ((string)x).CompareTo((string)y);
		}
	}
}
