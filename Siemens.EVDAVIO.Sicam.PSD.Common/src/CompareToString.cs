/*
 * Orders objects by their ToString text; null arguments throw.
 */
using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class CompareToString : IComparer
	{
		public int Compare (object x, object y)
		{
			return x.ToString ().CompareTo (y.ToString ());
		}
	}
}
