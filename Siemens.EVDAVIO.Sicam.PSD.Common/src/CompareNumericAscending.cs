using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Compares two numeric objects in an ascending order. 
	/// The objects must be of the type string and convertible to double.
	/// </summary>
	public class CompareNumericAscending : IComparer
	{
		/// <summary>
		/// Parses with the current culture, so "1,5" and "1.5" parse differently; an unparsable
		/// string throws.
		/// </summary>
		public int Compare(object x, object y)
		{
			return Double.Parse ((string)x).CompareTo (Double.Parse ((string)y));
		}
	}
}
