/*
 * Opens a help topic for a control from a key of the form file:topic, looking for the file under
 * the current language folder and showing an error box when the file is missing or the key is
 * malformed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Provides helper functions to associate help files with controls.
	/// </summary>
	public class HelpManager
	{
		#region Methods
		public static void ShowHelp(Control control, string HelpKey)
		{
			// For example, "guide.chm:intro" splits into two parts and is used, while "a:b:c"
			// gives three parts and is rejected as incorrect.
			string []keys = HelpKey.Split(':');
			// An empty key does nothing and shows no message.
			if (HelpKey != "")
			{
				if (keys.Length == 2)
				{
					string file = keys[0];
					string key = keys[1];

					string HelpPath = Definitions.ApplicationPath  + Definitions.RelLanguagePath + ResourceManager.LanguageFolderPath + file;
					string HelpKey2 = key;

					if (File.Exists(HelpPath) == false)
					{
						MessageBox.Show(control, "Help file not found !\n\n[" + HelpKey2 + "@" + HelpPath + "]", "Error", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					Help.ShowHelp(control, HelpPath, HelpKey2);									
				}
				else if (HelpKey != "")
				{
					MessageBox.Show(control, "Incorrect helpkey : >>" + HelpKey + "<<", "Error", 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		#endregion
	}
}
