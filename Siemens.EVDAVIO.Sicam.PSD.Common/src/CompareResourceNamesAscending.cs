/*
 * Orders resource names without regard to case. Two "com" names, or two "cp5613 (" names, compare
 * by their number, so "COM10" follows "COM2". Any other pair falls back to lowercase string order.
 */
using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class CompareResourceNamesAscending : IComparer
	{
		public int Compare(object x, object y)
		{
			string resourceNameX = ((string)x).ToLower();
			string resourceNameY = ((string)y).ToLower();

			if (resourceNameX.StartsWith ("com") && resourceNameY.StartsWith ("com"))
			{
				// Replace removes every "com" occurrence: "COM 3" becomes " 3" and then 3. A
				// remainder that isn't an integer makes Int32.Parse throw FormatException.
				int x1 = Int32.Parse (resourceNameX.Replace ("com", "").Trim ());
				int x2 = Int32.Parse (resourceNameY.Replace ("com", "").Trim ());
				return x1.CompareTo (x2);
			}
			else if (resourceNameX.StartsWith ("cp5613 (") && resourceNameY.StartsWith ("cp5613 ("))
			{
				int x1 = Int32.Parse (resourceNameX.Replace ("cp5613 (", "").Trim ().TrimEnd(new char[] { ')' }));
				int x2 = Int32.Parse (resourceNameY.Replace ("cp5613 (", "").Trim ().TrimEnd(new char[] { ')' }));
				return x1.CompareTo (x2);
			}
			else
				return resourceNameX.CompareTo (resourceNameY);
		}
	}
}
