using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Compares two alpa numeric objects in an descending order. 
	/// The objects must be of the type string.
	/// </summary>
	public class CompareAlphaNumericDescending : IComparer
	{
		/// <summary>
		/// Arguments are swapped to reverse the order; a non-string argument throws
		/// InvalidCastException.
		/// </summary>
		public int Compare(object x, object y)
		{
			return ((string)y).CompareTo((string)x);
		}
	}
}
