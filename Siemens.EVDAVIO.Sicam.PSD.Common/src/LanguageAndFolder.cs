/*
 * Pairs a language with a folder; ToString returns only Language.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
public struct LanguageAndFolder
	{
	public override string ToString ()
		{
		return Language;
		}

	public string Language;
	public string Folder;
	} 
}
