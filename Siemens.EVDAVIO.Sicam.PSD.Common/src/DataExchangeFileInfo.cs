/*
 * Holds a result in public fields. The full constructor sets every field except
 * OnlyOneElementAllowed, which stays false unless a caller assigns it. The parameterless
 * constructor leaves each field false or null.
 */
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Returns the result of GetDataExchangeFileInfo
	/// </summary>
	public class DataExchangeFileInfo
	{
		public DataExchangeFileInfo (bool isWellBalanced, ArrayList elements, ArrayList existingElements, object dataExchangeBaseObject, object specialInfo)
		{
			IsWellBalanced = isWellBalanced;
			Elements = elements;
			ExistingElements = existingElements;
			DataExchangeBaseObject = dataExchangeBaseObject;
			SpecialInfo = specialInfo;
		}

    public DataExchangeFileInfo (){}

		public bool IsWellBalanced = false;
		public ArrayList Elements = null;
		public ArrayList ExistingElements = null;
		public object DataExchangeBaseObject = null;
		public object SpecialInfo = null;
    public bool OnlyOneElementAllowed = false;
	}
}
