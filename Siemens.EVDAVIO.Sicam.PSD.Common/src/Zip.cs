/*
 * Runs the 7za.exe command-line archiver from a ZIP folder under the path read from the registry.
 * The static constructor sets that folder once. A caller may set Password and then call
 * UnzipArchive or CreateZipArchive. Each of these builds the arguments, runs 7za with no window,
 * waits for it to exit and returns its exit code. The password is shared static state cleared
 * after each run, so it must be set again before every protected call.
 */
using System.Diagnostics;
using System.Text;

using Microsoft.Win32;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	#region header
	/**
	* <summary>
	* Item     : class Zip
	* </summary> 
	*/
	#endregion header
	public enum CompressionMethod{Deflate, PPMd};
	public class Zip
	{
		#region private members

		private static string m_ZipDir;
		private static string m_Password = string.Empty ;

		#endregion

		#region constructor
		// Static constructor.
		static Zip()
		{
			// Determine working directory from registry
			RegistryKey regKey = Registry.LocalMachine.OpenSubKey(
				Siemens.EVDAVIO.Sicam.PSD.Common.Definitions.SICAM_PAS_RegistryKey);
			string path = regKey.GetValue("Path") as string;

			m_ZipDir = path + @"\ZIP\";
		}
		#endregion constructor

		#region property routines
		public static string Password
		{
			set{m_Password = value;}
		}
		#endregion property routines

		public static int  UnzipArchive(string archiveFileName, string destinationPath)
		{
			// x extracts with full paths, -aoa overwrites existing files and -y answers every
			// prompt, so the wait below never blocks on input.
			string strArguments = "x -aoa -y";

			if (m_Password != string.Empty)
			{
				strArguments += " -P" + QuoteArgument(m_Password);
			}
			// .zip is appended to archiveFileName, and both paths are wrapped in quotes so names
			// with spaces stay single arguments.
			strArguments += string.Format(" -o\"{0}\" \"{1}.zip\"", destinationPath, archiveFileName);
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = m_ZipDir + @"7za.exe";
			startInfo.Arguments = strArguments;
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			startInfo.WorkingDirectory = destinationPath;
			Process p = Process.Start(startInfo);
			p.WaitForExit();

			m_Password = string.Empty;
			return p.ExitCode;
		}

		public static int CreateZipArchive(string archiveFileName, string fileList, string workingDir, CompressionMethod method)
		{
			StringBuilder parameter = new StringBuilder();

            if (CompressionMethod.PPMd == method) 
			{
				parameter.Append(Definitions.PPMdArguments); //Method: use PPMd for fast and high compression
			}
			else
			{
				parameter.Append(Definitions.DeflateArguments); //Method: use deflate for maximum compatibility
			}

			if (m_Password.Length > 0) //Password
			{
				parameter.Append(" -P");
				parameter.Append(QuoteArgument(m_Password));
			}

			parameter.AppendFormat(" \"{0}.zip\" {1}", archiveFileName, fileList);
			
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.FileName = m_ZipDir + @"7za.exe";
			startInfo.Arguments = parameter.ToString();
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			startInfo.WorkingDirectory = workingDir;

			Process p = Process.Start(startInfo);
			p.WaitForExit();
			
			// clear parameter
			parameter = null;
			m_Password = string.Empty;
			return p.ExitCode;
		}

		// Quotes a value as a single command line argument
		private static string QuoteArgument(string value)
		{
			if (value == null)
			{
				value = string.Empty;
			}

			StringBuilder quoted = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char c in value)
			{
				// Backslashes are only counted here, because the next character decides whether
				// they must be doubled.
				if (c == '\\')
				{
					backslashes++;
					continue;
				}
				if (c == '"')
				{
					// Before a quote, each backslash is doubled and one more escapes the quote, so
					// a\"b is written as "a\\\"b".
					quoted.Append('\\', backslashes * 2 + 1);
				}
				else
				{
					quoted.Append('\\', backslashes);
				}
				quoted.Append(c);
				backslashes = 0;
			}
			// Trailing backslashes are doubled so they cannot escape the closing quote, so ab\
			// becomes "ab\\".
			quoted.Append('\\', backslashes * 2);
			quoted.Append('"');
			return quoted.ToString();
		}
	}
}
