/*
 * Names a file and its elements; the constructor sets only FileName and Elements, and the other
 * fields stay null or false until callers assign them.
 */
using System.Collections;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class DataExchangeIdentifier
	{
    public DataExchangeIdentifier (string fileName, ArrayList elements)
    {
      FileName = fileName;
      Elements = elements;
    }

    public string FileName;
    public ArrayList Elements = null;
    public ArrayList ExistingElements = null;
    public object DataExchangeBaseObject = null;
    public object DataExchangeDataObject = null;
    public bool IsUpdate = false;
	}
}
