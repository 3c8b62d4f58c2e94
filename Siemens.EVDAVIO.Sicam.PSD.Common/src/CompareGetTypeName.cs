/*
 * Orders objects by their runtime type's short name; null arguments throw.
 */
using System;
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class CompareGetTypeName : IComparer
	{
		public int Compare (object x, object y)
		{
			return x.GetType ().Name.CompareTo(y.GetType().Name);
		}
	}
}
