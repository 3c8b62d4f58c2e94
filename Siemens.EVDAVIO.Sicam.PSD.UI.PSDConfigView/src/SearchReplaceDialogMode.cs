/*
 * Values that pick whether the search dialog only searches or also replaces.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
   public enum SearchReplaceDialogMode
   {
      Search = 0,
      Replace = 1
   }
}
