/*
 * Pairs a file extension with whether the format handles several elements; the constructor sets
 * both public fields.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
  /// <summary>
  /// Returns the result of GetDataExchangeFormatInfo
  /// </summary>
  public class DataExchangeFormatInfo
  {
    public DataExchangeFormatInfo (string fileExtension, bool canManyElements)
    {
      FileExtension = fileExtension;
      CanManyElements = canManyElements;
    }

    public string FileExtension = "";
    public bool CanManyElements = false;
    } 
}
