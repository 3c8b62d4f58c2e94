/*
 * Three groups of helpers share the agent's error-reporting path. Exception types carry a message,
 * a value and a line, and the message can be replaced after construction. ConvertFile opens one
 * text file for line-by-line reading or writing and escapes or unescapes a fixed set of characters
 * as percent codes. IniFile reads and writes keys through the Win32 profile-string functions while
 * the thread culture is set to en-US, checks the file's encoding, rewrites a file as UTF-16 and
 * creates empty files. Most file errors are formatted from resource texts and passed to
 * TeflAgentFrame.Trace rather than rethrown, so callers learn of failure through return values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	// ********************************************************************************************************
	// *                                            Exceptions																						*
	// ********************************************************************************************************

	#region Exceptions

	public abstract class ExceptionBase : ApplicationException
	{
		/// <summary>
		/// These fields hold the exception's state; the Message override returns m_Message, so
		/// ChangeMessage alters what callers read while the base Exception keeps the constructor
		/// text.
		/// </summary>
		private string m_Message;
		private string m_Value;
		private string m_Line;

		public ExceptionBase(string message, string stringValue, string stringLine) : base(message)
		{
			m_Message = message;
			m_Value = stringValue;
			m_Line = stringLine;
		}

		public ExceptionBase(string message, string stringValue, string stringLine, Exception innerException) : base(message, innerException)
		{
			m_Message = message;
			m_Value = stringValue;
			m_Line = stringLine;
		}

		/// <summary>
		/// Reads m_Message rather than the base message, so after ChangeMessage the two can differ.
		/// </summary>
		public override string  Message
		{
			get
			{
				return m_Message;
			}
		}

		public string  Value
		{
			get
			{
				return m_Value;
			}
		}

		public string  Line
		{
			get
			{
				return m_Line;
			}
		}

		/// <summary>
		/// Only the stored field changes; the inner exception and the base message are untouched.
		/// </summary>
		public void ChangeMessage(string message)
		{
			m_Message = message;
		}

		public void ChangeValue(string val)
		{
			m_Value = val;
		}

		public void ChangeLine(string line)
		{
			m_Line = line;
		}
	}



	public class InfoException : ExceptionBase
	{
		public InfoException(string message, string stringValue, string stringLine) : base(message, stringValue, stringLine)
		{
		}

		public InfoException(string message, string stringValue, string stringLine, Exception innerException) : base(message, stringValue, stringLine, innerException)
		{
		}
	}



	/// <summary>
	/// Passes empty strings for Value and Line. The private fields below belong to this class alone
	/// and do not replace ExceptionBase's fields of the same name, so Message still reads the base
	/// field.
	/// </summary>
	public class ErrorResultException : ExceptionBase
	{
		private string m_Message													= "";
		private int m_MessageNr														= 0;
		private string m_Module														= "";

		public ErrorResultException(string message, int messageNr) : base(message, "", "")
		{
			m_Message = message;
			m_MessageNr = messageNr;
			// GetType returns the runtime type, so a subclass records its own name here, not this
			// class's name.
			m_Module = GetType().Name;
		}

		public ErrorResultException(string message, int messageNr, Exception innerException) : base(message, "", "", innerException)
		{
			m_Message = message;
			m_MessageNr = messageNr;
			m_Module = GetType().Name;
		}
	}

	#endregion // Exceptions



	// ********************************************************************************************************
	// *                                            															Converting													*
	// ********************************************************************************************************

	#region Converting

	public class ConvertFile 
	{
		/// <summary>
		/// The constructor sets at most one of reader and writer, chosen by the write flag;
		/// m_FileOpen turns true only after that open succeeds.
		/// </summary>
		private StreamWriter m_FileWriter											= null;
		private StreamReader m_FileReader											= null;
		private bool m_FileOpen														= false;
		private string m_FileName													= "";

		/// <summary>
		/// A failed open is only traced and never rethrown. m_FileOpen stays false, the reader and
		/// writer stay null, and a later WriteLine or ReadLine throws an IOException.
		/// An empty name opens nothing at all.
		/// </summary>
		public ConvertFile(string fileName, bool write)
		{
			try
			{
				// With an empty name both streams stay null and m_FileOpen stays false, so the
				// object can still be used for Convert and UnConvert.
				if (fileName.Length > 0)
				{
					if (write)
					{
						m_FileWriter = new StreamWriter(fileName);
					}
					else
					{
						m_FileReader = new StreamReader(fileName);
					}

					// set file opened
					m_FileName = fileName;
					// m_FileName is set only on success and is later used only as the file name in
					// Convert and UnConvert trace texts.
					m_FileOpen = true;
				}
			}
			catch(UnauthorizedAccessException exc)
			{
				m_FileOpen = false;

				// The resource text is a format string: {0} receives the exception type name and
				// {1} the file name. Every handler below follows the same pattern.
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
			catch(DirectoryNotFoundException exc)
			{
				m_FileOpen = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
			catch(ArgumentNullException exc)
			{
				m_FileOpen = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
			catch(ArgumentException exc)
			{
				m_FileOpen = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
			catch(PathTooLongException exc)
			{
				m_FileOpen = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
			catch(NotSupportedException exc)
			{
				m_FileOpen = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
				string msg1 = String.Format(msg, exc.GetType().Name, fileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::ConvertFile", "", "");
			}
		}

        /// <summary>
        /// The finalizer closes only if still open; Close resets the flag, so an explicit Close
        /// followed by finalization does not close twice.
        /// </summary>
        ~ConvertFile()
		{
			if (m_FileOpen)
				Close();
		}

		public void WriteLine(string text)
		{
			try
			{
				// A reader-mode object, or one whose open failed, has no writer and gets a bare
				// IOException here.
				if (m_FileWriter == null)
					throw new IOException();
				m_FileWriter.WriteLine(text);
			}
			catch (IOException exc)
			{
				throw exc;
			}
			catch (ObjectDisposedException exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// Returns true with the next line, or false with text set to empty once Peek reports the
		/// end. For a file holding "a" and "b" on two lines, three calls yield true/"a", true/"b",
		/// false/"".
		/// </summary>
		public bool ReadLine(ref string text)
		{
			text = String.Empty;

			try
			{
				if (m_FileReader == null)
					throw new IOException();
				if (m_FileReader.Peek() >= 0)
				{
					text = m_FileReader.ReadLine();
				}
				else
				{
					return false;
				}
			}
			catch (IOException exc)
			{
				throw exc;
			}
			catch (OutOfMemoryException exc)
			{
				throw exc;
			}

			return true;
		}

		/// <summary>
		/// The writer is flushed before closing so buffered lines reach the file; the flag is
		/// cleared even when nothing was open, so repeated calls are harmless.
		/// </summary>
		public void Close()
		{
			if (m_FileOpen)
			{
				if (m_FileReader != null)
					m_FileReader.Close();

				if (m_FileWriter != null)
				{
					m_FileWriter.Flush();
					m_FileWriter.Close();
				}
			}

			m_FileOpen = false;
		}

		//	Funktion:			Einen Text in den "formatieren Text" konvertieren.
		//	Input:				text
		//	Output:				umgewandelter text
		//	Bemerkung:		konvertierung
		public string Convert(string text)
		{
			if (text.Length < 1) 
				return text;
			
			// Folgende Zeichen sind im Offisyst Textfeld nicht zugelässig:
			// % , = : \ / * " ' < > | ° § € µ ß Ä Ä ö ö Ü ü é ó í

			try
			{
				// "%" must be doubled first, or the percent signs introduced by the later codes
				// would be doubled too. Example: "a,b%" becomes "a,b%%", then "a%cmb%%".
				text = text.Replace("%", "%%");
				text = text.Replace(",", "%cm");
				text = text.Replace("=", "%eq");
				text = text.Replace(":", "%dp");
				text = text.Replace(@"\", "%bs");
				text = text.Replace("/", "%sl");
				text = text.Replace("*", "%st");
				text = text.Replace("\"", "%ap");
				text = text.Replace("'", "%da");
				text = text.Replace("<", "%la");
				text = text.Replace(">", "%ra");
				text = text.Replace("|", "%pi");
				text = text.Replace("°", "%ci");
				text = text.Replace("§", "%pa");
				text = text.Replace("€", "%do");
				text = text.Replace("µ", "%mu");
				text = text.Replace("ß", "%be");
				text = text.Replace("Ä", "%Ae");
				text = text.Replace("ä", "%ae");
				text = text.Replace("Ö", "%Oe");
				text = text.Replace("ö", "%oe");
				text = text.Replace("Ü", "%Ue");
				text = text.Replace("ü", "%ue");
				text = text.Replace("é", "%de");
				text = text.Replace("ó", "%dl");
				text = text.Replace("í", "%di");
			}
			catch(ArgumentNullException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::Convert", "", "");
			}
			catch(ArgumentException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::Convert", "", "");
			}

			return text;
		}

		//	Funktion:			Einen Text aus den konviergierden Format in den Ursprungsformat rückwandeln.
		//	Input:				text
		//	Output:				umgewandelter text
		//	Bemerkung:		rückkonvertierung
		public string UnConvert(string text)
		{
			if (text.Length < 1)
				return text;
			
			try
			{
				// Each code from Convert's table is mapped back to its character, working through
				// the same order, beginning with "%%".
				text = text.Replace("%%", "%");
				text = text.Replace("%cm", ",");
				text = text.Replace("%eq", "=");
				text = text.Replace("%dp", ":");
				text = text.Replace("%bs", @"\");
				text = text.Replace("%sl", "/");
				text = text.Replace("%st", "*");
				text = text.Replace("%ap", "\"");
				text = text.Replace("%da", "'");
				text = text.Replace("%la", "<");
				text = text.Replace("%ra", ">");
				text = text.Replace("%pi", "|");
				text = text.Replace("%ci", "°");
				text = text.Replace("%pa", "§");
				text = text.Replace("%do", "€");
				text = text.Replace("%mu", "µ");
				text = text.Replace("%be", "ß");
				text = text.Replace("%Ae", "Ä");
				text = text.Replace("%ae", "ä");
				text = text.Replace("%Oe", "Ö");
				text = text.Replace("%oe", "ö");
				text = text.Replace("%Ue", "Ü");
				text = text.Replace("%ue", "ü");
				text = text.Replace("%de", "é");
				text = text.Replace("%dl", "ó");
				text = text.Replace("%di", "í");
			}
			catch(ArgumentNullException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::UnConvert", "", "");
			}
			catch(ArgumentException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "ConvertFile::UnConvert", "", "");
			}

			return text;
		}
	}

	#endregion // Converting



	// ********************************************************************************************************
	// *                                            															IniFile															*
	// ********************************************************************************************************

	#region IniFile

	public partial class IniFile
	{
		/// <summary>
		/// Every Win32 call and stream in this class uses this path; the setter can point the
		/// object at another file between calls.
		/// </summary>
		private string m_FileName;

		public string FileName
		{
			get
			{
				return m_FileName;
			}
			set
			{
				m_FileName = value;
			}
		}


		public IniFile(string fileName)
		{
			m_FileName = fileName;
		}


		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern unsafe int FormatMessage(int dwFlags, ref IntPtr lpSource, int dwMessageId, int dwLanguageId, ref string lpBuffer, int nSize, IntPtr* Arguments);


		public string ReadIniValue(string section, string key)
		{
			int res = 0;

			// The builder is capped at 255 characters and that cap is passed as the buffer size,
			// so the API truncates longer values to fit, leaving room for its terminating null.
			StringBuilder retunCode = new StringBuilder(255, 255);

			// the UI of windows was wrong because of float number (,) or (.)
			CultureInfo oActualCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			try
			{
				// The culture is switched to en-US around the call; the finally block restores it on
				// every path.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
				// The default is empty, so a missing section or key yields an empty string rather
				// than an error.
				int lenRetrunCode = GetPrivateProfileString(section, key, "", retunCode, retunCode.MaxCapacity, m_FileName);
				if (0 > lenRetrunCode)
				{
					res = Marshal.GetLastWin32Error();
					string msg = GetErrorMessage(res);
					TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ReadIniValue", res.ToString(), "");
					
					return null;
				}

				// Check encoding of the ini file
				string encoding = GetFileEncoding();
				// GetFileEncoding opens the file again on each read. A StreamReader opened with
				// BOM detection and no BOM reports its default UTF-8, so BOM-less files take the
				// byte path below as well. Any other name, including the empty string
				// GetFileEncoding returns on failure, returns the raw text.
				if (encoding != System.Text.Encoding.UTF8.EncodingName)
				{
					return retunCode.ToString();
				}

				// convert retrunCode into byteArray
				// because the characters like ä, ü, ö were false
				byte[] bytesBuffer = new byte[retunCode.Length];

				int i = 0;
				for (i = 0; i < retunCode.Length; i++)
				{
					// A character with code 195 that has a successor is replaced, together with
					// that successor, by two 'X' bytes. Example: 'a', char 195, char 164 gives
					// bytes 'a','X','X'. Convert.ToByte throws OverflowException for any other
					// character above 255, which the general handler turns into an empty result.
					if ((retunCode[i] == 195) && ((i + 1) < retunCode.Length))
					{
						bytesBuffer[i] = Convert.ToByte('X');
						i++;
						bytesBuffer[i] = Convert.ToByte('X');
					}
					else
					{
						bytesBuffer[i] = Convert.ToByte(retunCode[i]);
					}
				}

				// Converts System.Byte[] into System.Char[]
				System.Text.Decoder utf8Decoder = System.Text.Encoding.Default.GetDecoder();
				char[] retCharBuffer = new char[utf8Decoder.GetCharCount(bytesBuffer, 0, bytesBuffer.Length)];
				int retCharCount = utf8Decoder.GetChars(bytesBuffer, 0, bytesBuffer.Length, retCharBuffer, 0);

				// Converts System.Char[] into System.String
				string returnString = "";
				// Both branches return returnString; zero decoded characters leave it empty.
				if (0 < retCharCount)
				{
					returnString = new string(retCharBuffer);

					// return the value
					return returnString;
				}
				else
				{
					// return the value
					return returnString;
				}
			}
			catch (ArgumentOutOfRangeException exc)
			{
				string msg = string.Format("{0}: {1}", exc.GetType().Name, exc.Message);
				TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ReadIniValue", "", "");
			}
			catch (Exception exc)
			{
				string msg = string.Format("{0}: {1}", exc.GetType().Name, exc.Message);
				TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::ReadIniValue", res.ToString(), "");
			}
			finally
			{
				// Runs on every exit, including the early returns, so the caller's culture is
				// always restored.
				System.Threading.Thread.CurrentThread.CurrentCulture = oActualCulture;
			}

			return "";
		}

		public void WriteIniValue(string section, string key, string val)
		{
			// the UI of windows was wrong because of float number (,) or (.)
			CultureInfo oActualCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Unlike ReadIniValue there is no try/finally here; the culture is restored on the
			// next line after the call returns.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
			long lenRetrunCode = WritePrivateProfileString(section, key, val, m_FileName);
			System.Threading.Thread.CurrentThread.CurrentCulture = oActualCulture;

			// A zero result signals failure. The error code is fetched and traced, but the caller
			// is not told, since the method returns void.
			if (0 == lenRetrunCode)
			{
				int res = Marshal.GetLastWin32Error();
				try
				{
					string msg = GetErrorMessage(res);
					TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::WriteIniValue", res.ToString(), "");
				}
				catch (Exception exc)
				{
					string msg = string.Format("{0}: {1}", exc.GetType().Name, exc.Message);
					TeflAgentFrame.Trace(1, 1, msg, "ProgressFile::WriteIniValue", res.ToString(), "");
				}
			}

			// publish file changes
			WritePrivateProfileString("", "", "", "");
		}


		/// <summary>
		/// Returns the EncodingName of the encoding the reader settles on, or empty on argument
		/// errors. Other exceptions, such as a missing file, propagate; inside ReadIniValue they
		/// reach its general handler and yield "".
		/// </summary>
		public string GetFileEncoding()
		{
			string encoding = String.Empty;

			try
			{
				// The [true] in Constructor is important to detect exactly encoding
				StreamReader r = new StreamReader(m_FileName, true);

				// before read read first Line to get info about encoding
				r.ReadLine();
				encoding = r.CurrentEncoding.EncodingName;

				r.Close();

			}
			catch(ArgumentNullException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::GetFileEncoding", "", "");
				return string.Empty;
			}
			catch(ArgumentException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::GetFileEncoding", "", "");
				return string.Empty;
			}

			return encoding;
		}


		/// <summary>
		/// Reads the whole file, using Encoding.Default unless a byte order mark says otherwise,
		/// then overwrites the same path as UTF-16 little-endian with a byte order mark. Returns
		/// false on the caught errors.
		/// </summary>
		public bool ConvertFileToUnicodeFile()
		{
			string encoding = String.Empty;

			try
			{
				// The [true] in Constructor is important to detect exactly encoding
				StreamReader r = new StreamReader(m_FileName, Encoding.Default, true);

				// Read whole file
				string text = r.ReadToEnd();
				encoding = r.CurrentEncoding.EncodingName;

				// The reader must be closed before the same path is reopened with FileMode.Create
				// and FileShare.None; while the reader is still open, that open would fail.
				r.Close();

				// FileMode.Create truncates the existing file, so the text read above is the only
				// copy until Write and Flush finish.
				FileStream fileStream = new FileStream(m_FileName, FileMode.Create, FileAccess.Write, FileShare.None);
				StreamWriter writer = new StreamWriter(fileStream, Encoding.Unicode);

				writer.Write(text);

				writer.Flush();
				writer.Close();

			}
			catch(DirectoryNotFoundException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::ConvertFileToUnicodeFile", "", "");

				return false;
			}			
			catch(ArgumentNullException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::ConvertFileToUnicodeFile", "", "");

				return false;
			}
			catch(ArgumentException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::ConvertFileToUnicodeFile", "", "");

				return false;
			}
			catch(FileNotFoundException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/FileNotFoundException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::ConvertFileToUnicodeFile", "", "");

				return false;
			}
			catch(IOException exc)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::ConvertFileToUnicodeFile", "", "");

				return false;
			}

			return true;
		}


		//	Funktion:			Erstellt eine neue Datei.
		//	Input:				-
		//	Output:				True/False
		public bool CreateFile()
		{
			bool success = true;
			try
			{
				// File.Create creates the file or truncates an existing one to zero length, so
				// calling this on a populated INI file empties it.
				using (FileStream fileStream = System.IO.File.Create(m_FileName)) 
				{
					fileStream.Close();
				}
			}
			catch(UnauthorizedAccessException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(DirectoryNotFoundException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(ArgumentNullException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(ArgumentException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(PathTooLongException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(NotSupportedException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}
			catch(IOException exc)
			{
				success = false;

				string msg = TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
				string msg1 = String.Format(msg, exc.GetType().Name, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}

			// A success message is traced only when no handler ran, and it names the created file.
			if (success)
			{
				string msg = TeflAgentFrame.GetResText("##/Resources/ProgressFile/CreateFile");
				string msg1 = String.Format(msg, m_FileName);
				TeflAgentFrame.Trace(1, 1, msg1, "IniFile::CreateFile", "", "");
			}

			return success;
		}
	}

	#endregion // IniFile
}
