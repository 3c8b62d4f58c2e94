using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Compares two numeric objects in an descending order. 
	/// The objects must be of the type string and convertible to double.
	/// </summary>
	public class CompareNumericDescending : IComparer
	{
		/// <summary>
		/// Arguments are swapped to reverse the order; parsing follows the current culture as well.
		/// </summary>
		public int Compare(object x, object y)
		{
			return Double.Parse ((string)y).CompareTo (Double.Parse ((string)x));
		}
	}
}
