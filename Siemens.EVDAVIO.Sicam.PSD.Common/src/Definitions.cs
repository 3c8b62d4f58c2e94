/*
 * Holds static path fragments, names and argument strings, plus computed properties; the private
 * constructor prevents instances.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class Definitions
	{
		private Definitions ()
		{
		}

		/// <summary>
		/// These relative paths start with a backslash because ApplicationPath drops its trailing
		/// separator. For "C:\App\" it returns "C:\App", and appending gives
		/// "C:\App\resources\graphics\".
		/// </summary>
		public static readonly string RelIconPath = "\\resources\\graphics\\";
		public static readonly string RelLanguagePath = "\\resources\\languages\\";
		public static readonly string PasConfigLangFileName = "psdconfig.xml";
		public static readonly string LanguageAttributeName = "Language";
		public static readonly string SICAM_PAS_RegistryKey = "SOFTWARE\\SIEMENS\\SICAM PAS";
		public static readonly string DemoVersionSubPath = "DemoVersion";
    public static readonly string PrimaryKeyProperty = "PrimaryKey";
    public static readonly string DeflateArguments = "a -tzip -mfb=8 -y -r0";
    public static readonly string PPMdArguments = "a -t7z -mx=9 -mhe=on -m0=PPMd:mem=64m:o=32 -y -r0";

    public static string TempFolderPath
    {
      get
        {
        // Any failure gives "", including a missing key. OpenSubKey then returns null, and the
        // GetValue call throws into the catch-all. A value that isn't a string also gives "".
        try
          {
          RegistryKey registry = Registry.LocalMachine.OpenSubKey (SICAM_PAS_RegistryKey + "\\Paths");
          string tempPath = registry.GetValue ("TEMP_DIR") as string;
          if (tempPath == null)
            tempPath = "";
          return tempPath;
          }
          catch
          {
          return "";
          }
        }
    }

    public static string ExceptionLogFileName
      {
      get { return "PasUIException.log"; }
      }

    public static string ApplicationPath
    {
      get
      {
        // The domain's base folder is the executable's folder, with or without a trailing
        // separator ('/' on Linux). (Application.ExecutablePath is a test host's under a runner.)
        string applicationDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        return applicationDir;
      }
    }
    
  }
}
