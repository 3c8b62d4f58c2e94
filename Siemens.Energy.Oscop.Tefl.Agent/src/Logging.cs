/*
 * Writes trace messages to rotating text files in a LOG folder beside the application folder, to
 * an optional recording window, and to message boxes. Each output is gated by a class bitmask, and
 * file and window output are also gated by a level. Construction makes sure a chain of Settings
 * keys exists under HKEY_LOCAL_MACHINE, sets hard-coded defaults, and then reads the level, line
 * limit, file count, line-number flag and saved line counter from that key, writing defaults back
 * where values are missing or stored as strings. Trace builds one tab-separated line, drops it
 * when it equals the previous one, and hands it to TraceToFile, which moves through numbered files
 * using a file index kept in the registry. The line counter is written back to the registry only
 * by the finalizer, and several helpers report their own failures through Trace, so a file error
 * can re-enter the writing path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    /// <summary>
    /// Class for logging of errors, status information etc.
    /// </summary>
    public class Logging
    {
        #region Properties
        /// <summary>
        /// Mask of the trace classes shown in a message box.
        /// </summary>
        public int BoxTraceMask
        {
            get
            {
                return m_BoxTraceMask;
            }
            set
            {
                // Any class bit set here makes Trace show a message box for that class, with no
                // level check; InitVariables starts it at TraceClasses.None.
                m_BoxTraceMask = value;
            }
        }
        #endregion Properties

        #region Member variables
        /// <summary>
        /// Window that receives trace lines through DisplayMsg; it stays null with the
        /// parameterless constructor, and window output is then skipped.
        /// </summary>
        private ShowRecordingForm m_ShowRecForm = null;
        /// <summary>
        /// Class bitmask for file output; it is 0 until InitVariables sets it, so Trace calls made
        /// before then write nothing to a file.
        /// </summary>
        private int m_FileTraceMask = 0;
        /// <summary>
        /// Highest level let through to file and window output: Trace accepts a levelNo that is not
        /// 0 and not above this value. The initializer 1 is replaced by the default and then by the
        /// registry value.
        /// </summary>
        private int m_LevelNo = 1;
        /// <summary>
        /// Class bitmask for window output; like the file mask, it is 0 until InitVariables runs.
        /// </summary>
        private int m_WindowTraceMask = 0;
        /// <summary>
        /// Backing field of BoxTraceMask; its initial 0 means no message boxes during early
        /// initialization.
        /// </summary>
        private int m_BoxTraceMask = 0;
        /// <summary>
        /// Log folder path after SetTraceDirectory has doubled its backslashes; every log file name
        /// is built from it.
        /// </summary>
        private string m_TraceDirectory = "";
        /// <summary>
        /// True when the next write must first create a log file; TraceToFile recomputes it on
        /// every call from whether the current file exists.
        /// </summary>
        private bool m_FileNew = true;
        /// <summary>
        /// Number of lines written to the current file, printed as the padded prefix of each line;
        /// it is restored from the registry at start and saved by the finalizer.
        /// </summary>
        private int m_TraceCounter = 0;
        /// <summary>
        /// Full path of the file that TraceToFile appends to; ExistCurrentFile sets it to the
        /// indexed file or clears it to empty.
        /// </summary>
        private string m_FileName = "";
        /// <summary>
        /// Last composed trace line, which Trace compares with the next one to drop an immediate
        /// repeat.
        /// </summary>
        private string m_RememberLastErrorText = "";
        /// <summary>
        /// Default size of the file rotation, used when the registry value is missing, 0 or a
        /// string, or when the key cannot be opened.
        /// </summary>
        private int DEFAULT_LIMITED_FILES = 2;
        /// <summary>
        /// Default number of lines per file before rotation, with the same fallback rules as the
        /// file count.
        /// </summary>
        private int DEFAULT_LIMITED_LINES_IN_FILE = 10000;
        /// <summary>
        /// Default maximum level, also the result of GetLevel when reading the value fails.
        /// </summary>
        private int DEFAULT_LEVEL = 3;
        /// <summary>
        /// Rotation size: GetNextTraceFileIndex wraps indexes so that files are numbered from 1 up
        /// to this value.
        /// </summary>
        private int m_LimitedNoOfFiles = 0;
        /// <summary>
        /// Line count after which TraceToFile moves on to the next file index.
        /// </summary>
        private int m_LimitedLinesInFile = 0;
        /// <summary>
        /// When true, Trace adds the caller's line number as the last tab field of each line.
        /// </summary>
        private bool m_TraceLines = true;
        #endregion Member variables
                
        #region Constructors and Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Logging()
        {
            // Loads defaults and registry settings; window output stays off because no form is
            // assigned.
            InitVariables();
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public Logging(ref ShowRecordingForm recForm)
        {
            // InitVariables runs before the form is stored, so any Trace issued during
            // initialization never reaches the window.
            InitVariables();
            m_ShowRecForm = recForm;
        }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~Logging()
        {
            SetTraceCounterIndex();
        }
        #endregion Constructors and Destructors
        
        #region Init methods
        /// <summary>
        /// Two-phase setup: hard-coded defaults first, then registry values. Because the masks,
        /// limits and level are set before the registry reads, a Trace issued by one of the Get
        /// helpers already writes to file under working defaults.
        /// </summary>
        private void InitVariables()
        {
            // Runs first so that the Get helpers below find the Settings key; any instance Trace
            // it issues still sees all masks at 0 and produces no output.
            CheckRootRegistry();
            
            m_FileNew = true;
            m_TraceCounter = 0;
            m_FileName = "";
            m_RememberLastErrorText = "";
            m_LimitedNoOfFiles = DEFAULT_LIMITED_FILES;
            m_LimitedLinesInFile = DEFAULT_LIMITED_LINES_IN_FILE;
            m_LevelNo = DEFAULT_LEVEL;
            // The class values are added rather than ORed; the sum equals the bitwise OR as long
            // as the values share no bits.
            m_FileTraceMask = (int)TraceClasses.Std + (int)TraceClasses.Error + (int)TraceClasses.Info + (int)TraceClasses.Debug;
            m_WindowTraceMask = (int)TraceClasses.Std + (int)TraceClasses.Error + (int)TraceClasses.Info + (int)TraceClasses.Debug;
            m_BoxTraceMask = (int)TraceClasses.None;
            
            // The directory is taken from the startup path, then rewritten by SetTraceDirectory,
            // which overwrites m_TraceDirectory itself with the backslash-doubled form.
            m_TraceDirectory = GetTraceDirectory();
            SetTraceDirectory(m_TraceDirectory);

            // Resumes the line count saved by an earlier instance's finalizer, so the line limit
            // of a file also counts lines written before a restart.
            m_TraceCounter = GetTraceCounterIndex();
            // These reads replace the defaults set above; each helper writes its default back to
            // the registry when the value is missing.
            m_LimitedNoOfFiles = GetLimitedNumberOfFiles();
            m_LimitedLinesInFile = GetLimitedNumberOfLines();
            m_LevelNo = GetLevel();
            m_TraceLines = GetTraceLines();
        }
        #endregion Init methods
        
        #region Registry methods
        /// <summary>
        /// Check if entries in registry is empty
        /// </summary>
        private void CheckRootRegistry()
        {
            // Makes sure the three-level key chain exists under HKEY_LOCAL_MACHINE, one depth at a
            // time: when opening a level with write access returns null, that level is created.
            // Each opened or created key is closed before the next check. Writing below
            // HKEY_LOCAL_MACHINE usually needs administrative rights; failures end in the catch
            // blocks below and are only logged.
            try
            {
                RegistryKey   rkBaseKey  = Registry.LocalMachine;
                // Opened writable only to test whether it exists; it is closed again right after
                // the check.
                RegistryKey   rkRunKey   = rkBaseKey.OpenSubKey("SOFTWARE\\Siemens", true);
                if (rkRunKey == null)
                {
                    // When the top level is missing, this branch also creates the two levels below
                    // it, so the next two checks find them already present.
                    RegistryKey   rkR1 = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Siemens");
                    if (rkR1 != null)
                    {
                        RegistryKey   rkR2 = rkR1.CreateSubKey("TeflAgent");
                        if (rkR2 != null)
                        {
                            RegistryKey   rkR3 = rkR2.CreateSubKey("Settings");
                            if (rkR3 != null)
                            {
                                rkR3.Close();
                            }
                        }
                        if (rkR2 != null)
                        {
                            rkR2.Close();
                        }
                    }
                    if (rkR1 != null)
                    {
                        rkR1.Close();
                    }
                }
                if (rkRunKey != null)
                {
                    rkRunKey.Close();
                }

                // Second check covers a top level that exists without the middle key.
                rkRunKey = rkBaseKey.OpenSubKey("SOFTWARE\\Siemens\\TeflAgent", true);
                if (rkRunKey == null)
                {
                    RegistryKey   rkR1 = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Siemens\\TeflAgent");
                    if (rkR1 != null)
                    {
                        RegistryKey   rkR2 = rkR1.CreateSubKey("Settings");
                        if (rkR2 != null)
                        {
                            rkR2.Close();
                        }
                    }
                    if (rkR1 != null)
                    {
                        rkR1.Close();
                    }
                }
                if (rkRunKey != null)
                {
                    rkRunKey.Close();
                }

                // Third check covers the Settings key alone being absent.
                rkRunKey = rkBaseKey.OpenSubKey("SOFTWARE\\Siemens\\TeflAgent\\Settings", true);
                if (rkRunKey == null)
                {
                    RegistryKey   rkR3 = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Siemens\\TeflAgent\\Settings");
                    if (rkR3 != null)
                    {
                        rkR3.Close();
                    }
                }
                if (rkRunKey != null)
                {
                    rkRunKey.Close();
                }
            }
            catch (ArgumentNullException e)
            {
                // Each handler formats a resource text with the exception type name and logs it;
                // nothing is rethrown, so construction continues and later reads fall back to
                // their defaults if the key still cannot be opened.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/CreateSubKey/ArgumentNullException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::CheckRootRegistry", "", "");
            }
            catch (ArgumentException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/CreateSubKey/ArgumentException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::CheckRootRegistry", "", "");
            }
            catch (ObjectDisposedException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/CreateSubKey/ObjectDisposedException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::CheckRootRegistry", "", "");
            }
            catch (System.Security.SecurityException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/CreateSubKey/SecurityException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Session::DeleteRuntimeFolder", "", "");
            }
            catch (UnauthorizedAccessException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/CreateSubKey/UnauthorizedAccessException");
                string text = string.Format(resText, e.GetType().Name);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CheckRootRegistry", "", "");
            }
        }

        /// <summary>
        /// Opens the settings key for writing. Returns null when access is denied.
        /// </summary>
        private RegistryKey OpenSettingsKey(string keyName)
        {
            try
            {
                // OpenSubKey returns null for a missing key, and the writable open throws
                // SecurityException when write access is denied; callers receive null in both
                // cases and use their default. Other exceptions pass to the caller, because
                // callers open the key outside their try blocks.
                return Registry.LocalMachine.OpenSubKey(keyName, true);
            }
            catch (System.Security.SecurityException)
            {
                return null;
            }
        }
        #endregion Registry methods
                
        #region Private methods
        /// <summary>
        /// Create the directory, unless it already exists.
        /// </summary>
        private bool CreateLogDir(string dirName)
        {
            bool ret = true;
            try
            {
                // An existing directory returns true at once, without the informational trace at
                // the end.
                if ( System.IO.Directory.Exists(dirName) )
                {
                    return ret;
                }
                // CreateDirectory also creates any missing parent folders.
                System.IO.Directory.CreateDirectory(dirName);
            }
            catch (UnauthorizedAccessException e)
            {
                // Every handler sets the result to false and reports through Trace. Since Trace
                // can call TraceToFile, which calls this method again, a repeated failure produces
                // the same text, and the duplicate check in Trace stops the second round.
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/UnauthorizedAccessException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (DirectoryNotFoundException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/DirectoryNotFoundException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (ArgumentNullException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentNullException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (ArgumentException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (PathTooLongException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/PathTooLongException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (NotSupportedException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/NotSupportedException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }
            catch (System.IO.IOException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/IOException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogDir", "", "");
            }

            // Reached only after the directory was actually created, because an existing one
            // returned earlier.
            if (ret == true)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/CreateDir");
                string text = string.Format(resText, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "IniFile::CreateFile", "", "");
            }

            return ret;
        }

        /// <summary>
        /// Create new log file.
        /// </summary>
        private bool CreateLogFile(string fileName)
        {
            bool ret = true;
            try
            {
                // File.Create creates the file or truncates an existing one, and the stream is
                // disposed at once, so an empty file remains for TraceText to append to. When the
                // rotation comes back to an index used before, this empties the old file.
                using (FileStream fs = File.Create(fileName))
                {
                    fs.Close();
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // A false result keeps m_FileNew true in TraceToFile, so the registry index is not
                // advanced and the next call tries again.
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (DirectoryNotFoundException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (ArgumentNullException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (ArgumentException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (PathTooLongException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (NotSupportedException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            catch (System.IO.IOException e)
            {
                ret = false;
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
                string text = string.Format(resText, e.GetType().Name, m_FileName);
                Trace((int)TraceClasses.Error, 1, text, "Logging::CreateLogFile", "", "");
            }
            // False means at least one handler above ran; true means the file now exists and is
            // empty.
            return ret;
        }

        /// <summary>
        /// Append the trace line.
        /// </summary>
        private bool TraceText(string fileName, string traceText, string dateTimeNow)
        {
            // The file is opened for appending on every line and closed in finally, so no handle
            // is held between calls.
            System.IO.StreamWriter sw = null;
            try
            {
                // AppendText creates the file if it is missing. Each line holds the counter padded
                // to four digits, the timestamp, then the composed text, separated by tabs; a
                // counter of 7 prints as 0007, and values above 9999 just print wider.
                sw = File.AppendText(fileName);
                // Insert trace line!
                sw.WriteLine("{0:0000}\t{1}\t{2}", m_TraceCounter, dateTimeNow, traceText);
                      
            }
            catch (UnauthorizedAccessException e)
            {
                // Errors here go to the static Trace of the frame class, not to this instance, and
                // they do not change the return value.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (DirectoryNotFoundException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (ArgumentNullException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (ArgumentException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (PathTooLongException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (NotSupportedException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            catch (System.IO.IOException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
                string text = string.Format(resText, e.GetType().Name, fileName);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::TraceText", "", "");
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
            // The result is true on every path, including after a caught exception.
            return true;
        }

        /// <summary>
        /// Trace text in file.
        /// </summary>
        private void TraceToFile(string text, string dateTimeNow)
        {
            // Steps run in a fixed order: count the line, look up the current file, check the line
            // limit, create a file if needed, then append. The limit check must follow
            // ExistCurrentFile because that call resets m_FileName.
            int backupIndex = 0;
            bool ret = false;
            string newFilename = "";

            /***** Count lines in _TraceCounter! *****/
            m_TraceCounter++;

            /***** Check if current file still exists! *****/
            if (ExistCurrentFile())
            {
                // ExistCurrentFile has already set m_FileName to the file named by the stored
                // index, so appending continues there.
                m_FileNew = false;
            }
            else
            {
                m_FileNew = true;
            }

            /***** Directory still exists? *****/
            if (m_FileNew)
            {
                // Missing current file: the folder is made again and the next index is chosen. The
                // returned flag is overwritten below, so a failed folder creation only shows up as
                // a failed file creation.
                ret = CreateLogDir(m_TraceDirectory);
                backupIndex = GetNextTraceFileIndex();
                newFilename = String.Format("{0}\\TeflAgent{1}.txt", m_TraceDirectory, backupIndex);
            }

            /***** Start a new file on maximal count lines? *****/
            if (m_TraceCounter > m_LimitedLinesInFile)
            {
                m_TraceCounter = 1;
                // If the current file was also missing, this returns the same index as the call
                // above, because the registry index has not changed yet. With 2 files and stored
                // index 2 the result is 1, and file 1 is then truncated by CreateLogFile.
                backupIndex = GetNextTraceFileIndex();
                m_FileNew = true;

            }

            /***** Create file if it not exists! *****/
            if (m_FileNew)
            {
                // The name is rebuilt here because the limit branch may have chosen an index
                // without setting newFilename.
                newFilename = String.Format("{0}\\TeflAgent{1}.txt", m_TraceDirectory, backupIndex);
                m_FileName = newFilename;
                // On failure m_FileName keeps the attempted path, and the append below still tries
                // it; AppendText creates the file if the folder exists.
                ret = CreateLogFile(m_FileName);
                if (ret)
                {
                    /***** Set Index for recenlty created backup file *****/
                    SetTraceFileIndex(backupIndex);
                    // The index is stored only after the file was created, so the registry index
                    // always names a file this code has created.
                    m_FileNew = false;
                }
            }

            /***** Append new text line to file! *****/
            ret = TraceText(m_FileName, text, dateTimeNow);
        }
        #endregion Private methods

        #region Trace helper methods
        /// <summary>
        /// Get the path of the log directory (next to app directory)
        /// </summary>
        private string GetTraceDirectory()
        {
            // StartupPath is the executable's folder without a trailing separator, so cutting at
            // the last separator gives its parent. A startup path ending in \app\bin yields
            // ...\app\LOG.
            string pathToDir = System.Windows.Forms.Application.StartupPath;
            // The folder may be given with either separator (a slash on Linux).
            int pos = pathToDir.LastIndexOfAny(new char[] { '\\', '/' });
            string dir = pathToDir.Substring(0, pos);
            // A backslash is appended whichever separator was found above.
            dir += "\\LOG";
            return dir;
        }

        /// <summary>
        /// Get the logging level from registry.
        /// </summary>
        private int GetLevel()
        {
            const string  keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string  valueName = "LoggingLevel";
            // This default is also the result when the key cannot be opened or reading throws.
            int lValue = DEFAULT_LEVEL;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if(rkRunKey == null)
            {
                return lValue;
            }
            
            try
            {
                // The default of 0 makes a missing value and a stored DWORD 0 look the same:
                // Equals on the boxed int matches both, and in either case the default is written
                // back and logged as a wrong value.
                object o = rkRunKey.GetValue(valueName, 0);
                if (o.Equals(0))
                {
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(lValue));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongValue");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Error, 1, text, "Logging::GetLevel", "", "");
                }
                else if (o is string)
                {
                    // String values are deprecated, correct registry in this case
                    rkRunKey.SetValue(valueName, lValue);
                    // A string value, even a numeric one, is replaced by the default as a DWORD,
                    // and the level falls back to the default for this run.
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKeyType");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Info, 1, text, "Logging::GetLevel", "", "");
                }
                else
                {
                    // Value is ok.
                    lValue = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                // Every handler leaves lValue at its default, because it is assigned only on the
                // paths that succeed.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLevel", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLevel", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetLevel", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            // The value is not range-checked here; Trace compares each levelNo directly against
            // it.
            return lValue;
        }

        /// <summary>
        /// Get the flag, indicating whether the trace lines shall contain line numbers or not
        /// </summary>
        public bool GetTraceLines()
        {
            // Public, although it is also called from InitVariables; it reads the key again on
            // every call.
            const string  keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string  valueName = "TraceLines";
            int lValue = 1;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if(rkRunKey == null)
            {
                // Without the key, line numbers stay on.
                return true;
            }
            
            try
            {
                // A sentinel string is used as the default instead of 0, so a stored 0 can be told
                // apart from a missing value; a missing value is created as 1.
                object o = rkRunKey.GetValue(valueName, "Not valid");
                if (o.Equals("Not valid"))
                {
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(lValue));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKey");
                    string text = string.Format(resText, valueName, lValue);
                    TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceLines", "", "");
                }
                else if (o is string)
                {
                    // Get value from registry
                    lValue = Convert.ToInt32(o);
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, lValue);
                }
                else
                {
                    // A numeric string such as "0" is converted first and then rewritten as a
                    // DWORD, so its setting is kept, unlike in the other Get helpers, which
                    // discard strings.
                    lValue = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                // A non-numeric string ends here before it is rewritten, leaving lValue at 1 and
                // the string unchanged in the registry.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceLines", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceLines", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("{0}: {1}", e.GetType().Name, e.Message);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceLines", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            // Only the value 0 turns line numbers off; any other number keeps them on.
            if (lValue == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get limited number of lines.
        /// </summary>
        private int GetLimitedNumberOfLines()
        {
            const string  keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string  valueName = "LimitedNoOfLines";
            // Starts at 0 rather than the default, so an exception during the read makes the
            // method return 0.
            int lValue = 0;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if(rkRunKey == null)
            {
                // Without the key the default line limit is returned and nothing is written.
                return DEFAULT_LIMITED_LINES_IN_FILE;
            }

            try
            {
                object o = rkRunKey.GetValue(valueName, 0);
                // A missing value and a stored 0 both give the default, which is written back and
                // logged.
                if (o.Equals(0))
                {
                    // Default value for logfile
                    lValue = DEFAULT_LIMITED_LINES_IN_FILE;
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(lValue));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongValue");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfLines", "", "");
                }
                else if (o is string)
                {
                    // Default value for logfile
                    lValue = DEFAULT_LIMITED_LINES_IN_FILE;
                    // Wrong type in registry, value deprecated, correct type
                    rkRunKey.SetValue(valueName, lValue);
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKeyType");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Info, 1, text, "Logging::GetLimitedNumberOfLines", "", "");
                }
                else
                {
                    // Value is ok.
                    lValue = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfLines", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfLines", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfLines", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            // The value is not range-checked before TraceToFile compares the line counter against
            // it.
            return lValue;
        }

        /// <summary>
        /// Get limited number of files.
        /// </summary>
        private int GetLimitedNumberOfFiles()
        {
            const string  keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string  valueName = "LimitedNoOfFiles";
            // As with the line limit, an exception during the read leaves 0 as the result.
            int lValue = 0;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if(rkRunKey == null)
            {
                return DEFAULT_LIMITED_FILES;
            }

            try
            {
                object o = rkRunKey.GetValue(valueName, 0);
                // A missing value or 0 gives the default rotation size, written back and logged.
                if (o.Equals(0))
                {
                    // Default value for logfile
                    lValue = DEFAULT_LIMITED_FILES;
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(lValue));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongValue");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfFiles", "", "");
                }
                else if (o is string)
                {
                    // Default value for logfile
                    lValue = DEFAULT_LIMITED_FILES;
                    // Wrong type in registry, value deprecated, correct type
                    rkRunKey.SetValue(valueName, lValue);
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKeyType");
                    string text = string.Format(resText, valueName, lValue);
                    Trace((int)TraceClasses.Info, 1, text, "Logging::GetLimitedNumberOfFiles", "", "");
                }
                else
                {
                    // Value is ok.
                    lValue = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfFiles", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfFiles", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetLimitedNumberOfFiles", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            // The result bounds the indexes produced by GetNextTraceFileIndex.
            return lValue;
        }

        /// <summary>
        /// Check if there is the latest trace file with the current trace file index.
        /// </summary>
        /// <returns></returns>
        private bool ExistCurrentFile()
        {
            // Uses the stored index as it is, without the wrap that GetNextTraceFileIndex applies.
            int backup = GetCurrentTraceFileIndex();
            string fileName = String.Format("{0}\\TeflAgent{1}.txt", m_TraceDirectory, backup);
            if ( System.IO.File.Exists(fileName) )
            {
                // Side effect: on success the path becomes the file TraceToFile appends to.
                m_FileName = fileName;
                return true;
            }
            // Cleared so that no stale path survives when the indexed file has been removed.
            m_FileName = "";
            return false;
        }

        /// <summary>
        /// Sets the current index for log file
        /// </summary>
        /// <param name="index"></param>
        private void SetTraceFileIndex(int index)
        {
            const string  keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string  valueName = "TraceFileIndex";
        
            RegistryKey rkBaseKey = Registry.LocalMachine;
            RegistryKey rkRunKey = null;

            try
            {
                // CreateSubKey opens the key writable and creates it if needed, so this does not
                // depend on CheckRootRegistry having succeeded.
                rkRunKey = rkBaseKey.CreateSubKey(keyName);
                if (rkRunKey == null)
                {
                    return;
                }
                // Called only after CreateLogFile succeeded, so the stored index names a file that
                // was created.
                rkRunKey.SetValue(valueName, Convert.ToInt32(index));
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceFileIndex", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceFileIndex", "", "");
            }
            catch (Exception e)
            {
                // Converting an int cannot fail, so in practice registry errors end up in this
                // general handler.
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceFileIndex", "", "");
            }
            finally
            {
                if (rkRunKey!= null)
                rkRunKey.Close();
            }

            return;
        }

        /// <summary>
        /// Reads the current index of current log file
        /// </summary>
        private int GetCurrentTraceFileIndex()
        {
            const string keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string valueName = "TraceFileIndex";
            // Returns 0 when the key is unavailable or the value is missing. GetNextTraceFileIndex
            // normally yields 1 or more, so on a first run ExistCurrentFile finds no file and
            // TraceToFile starts a new one.
            int backup = 0;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if (rkRunKey == null)
            {
                return backup;
            }

            try
            {
                object o = rkRunKey.GetValue(valueName, "Not valid");
                // A missing value is written as 0 without a log entry, unlike the same case in
                // GetNextTraceFileIndex.
                if (o.Equals("Not valid"))
                {
                    // Default value for logfile
                    backup = 0;
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(backup));
                }
                else if (o is string)
                {
                    // Save value from registry
                    backup = Convert.ToInt32(o);
                    // Wrong type in registry, value corrected
                    rkRunKey.SetValue(valueName, backup);
                }
                else
                {
                    // Value is ok.
                    backup = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetCurrentTraceFileIndex", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetCurrentTraceFileIndex", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetCurrentTraceFileIndex", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            return backup;
        }

        /// <summary>
        /// Returns the index of the next log file
        /// </summary>
        private int GetNextTraceFileIndex()
        {
            const string keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string valueName = "TraceFileIndex";
            // Without the key the method returns 0 directly and skips the wrap at the end, so a
            // file with index 0 is used.
            int backup = 0;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if (rkRunKey == null)
            {
                return backup;
            }

            try
            {
                object o = rkRunKey.GetValue(valueName, "Not valid");
                // Reads the same value as GetCurrentTraceFileIndex; a missing one is created as 0
                // and logged.
                if (o.Equals("Not valid"))
                {
                    // Default value for logfile
                    backup = 0;
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(backup));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongValue");
                    string text = string.Format(resText, valueName, backup);
                    Trace((int)TraceClasses.Error, 1, text, "Logging::GetNextTraceFileIndex", "", "");
                }
                else if (o is string)
                {
                    // Save value from registry
                    backup = Convert.ToInt32(o);
                    // Wrong type in registry, value deprecated, correct type
                    rkRunKey.SetValue(valueName, backup);
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKeyType");
                    string text = string.Format(resText, valueName, backup);
                    Trace((int)TraceClasses.Info, 1, text, "Logging::GetNextTraceFileIndex", "", "");
                }
                else
                {
                    // Value is ok.
                    backup = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetNextTraceFileIndex", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetNextTraceFileIndex", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetNextTraceFileIndex", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            // The stored index is not changed here; SetTraceFileIndex writes the new one after the
            // file exists. With a limit of 2: stored 0 gives 1, stored 1 gives 2, stored 2 gives
            // 1, and a stored 5 also wraps to 1.
            if (backup >= m_LimitedNoOfFiles)
            {
                backup = 0;
            }
            backup++;
            return backup;
        }

        /// <summary>
        /// Sets the current counter for trace lines
        /// </summary>
        private void SetTraceCounterIndex()
        {
            const string keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string valueName = "TraceCounterIndex";

            RegistryKey rkBaseKey = Registry.LocalMachine;
            RegistryKey rkRunKey = null;

            try
            {
                // Within this class it is called only by the finalizer; CreateSubKey opens or
                // creates the key writable.
                rkRunKey = rkBaseKey.CreateSubKey(keyName);
                if (rkRunKey == null)
                {
                    return;
                }
                // Saves the counter of the current file so that GetTraceCounterIndex can resume it
                // in a later instance.
                rkRunKey.SetValue(valueName, Convert.ToInt32(m_TraceCounter));
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceCounterIndex", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceCounterIndex", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::SetTraceCounterIndex", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            return;
        }

        /// <summary>
        /// Reads the current counter of trace lines
        /// </summary>
        private int GetTraceCounterIndex()
        {
            const string keyName = "SOFTWARE\\Siemens\\TeflAgent\\Settings";
            const string valueName = "TraceCounterIndex";
            // Stays 0 when the key is unavailable, the value is missing, or conversion fails, so
            // the count then starts over.
            int counter = 0;

            RegistryKey rkRunKey = OpenSettingsKey(keyName);
            if (rkRunKey == null)
            {
                return counter;
            }

            try
            {
                object o = rkRunKey.GetValue(valueName, "Not valid");
                // A missing value is created as 0 and logged.
                if (o.Equals("Not valid"))
                {
                    // Write default value in registry if no exists.
                    rkRunKey.SetValue(valueName, Convert.ToInt32(counter));
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongValue");
                    string text = string.Format(resText, valueName, counter);
                    Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceCounterIndex", "", "");
                }
                else if (o is string)
                {
                    // Save value from registry, in case of wrong registry type
                    counter = Convert.ToInt32(o);
                    // Wrong type in registry, value deprecated, correct type
                    rkRunKey.SetValue(valueName, counter);
                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKeyType");
                    string text = string.Format(resText, valueName, counter);
                    Trace((int)TraceClasses.Info, 1, text, "Logging::GetTraceCounterIndex", "", "");
                }
                else
                {
                    // Value is ok.
                    counter = Convert.ToInt32(o);
                }
            }
            catch (System.FormatException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceCounterIndex", "", "");
            }
            catch (System.OverflowException e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string text = string.Format(resText, e.GetType().Name);
                TeflAgentFrame.Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceCounterIndex", "", "");
            }
            catch (Exception e)
            {
                string text = string.Format("Exception: {0}", e.Message);
                Trace((int)TraceClasses.Error, 1, text, "Logging::GetTraceCounterIndex", "", "");
            }
            finally
            {
                if (rkRunKey != null)
                rkRunKey.Close();
            }
            return counter;
        }
        #endregion Trace helper methods
                
        #region Public methods
        /// <summary>
        /// Double the backslashes of the trace directory.
        /// </summary>
        private void SetTraceDirectory(string traceDirectory)
        {
            // Copies the path one character at a time, writing each backslash twice, so a path
            // with three backslashes ends up with six; slashes and all other characters are copied
            // unchanged. The result is stored in the field directly, and the parameter is only
            // read.
            string correctedBackslash = "";
            int len = traceDirectory.Length;
            for (int index = 0; index < len; index++)
            {
                if (traceDirectory[index] == '\\')
                {
                    correctedBackslash += "\\\\";
                }
                else
                {
                    correctedBackslash += traceDirectory[index];
                }
            }
            m_TraceDirectory = correctedBackslash;
        }
        
        /// <summary>
        /// Trace writes a textline to a messagebox, to harddisk and to a window.
        /// </summary>
        /// <param name="classNo">Number of the message type. The type can be none1, std, error, info, debug. Or combinations of the message types are possible as well.</param>
        /// <param name="levelNo">Levelnumber should be 0 (for errors), 1, 2 or 3 to check which max level is the logging level given in registry.</param>
        /// <param name="text">The logging text.</param>
        /// <param name="topic">The name of the class and the function that logs the text.</param>
        /// <param name="values">Some optional values.</param>
        /// <param name="line">Line number of the calling instruction. If the line number cannot be determined from outside, pass an empty string and the Trace Method itself tries to determine the line number.</param>
        public void Trace(int classNo, int levelNo, string text, string topic, string values, string line)
        {
            //try to calculate line number if line number is not passed to method
            if (line.Length < 1)
            {
                // When no line is passed, the line is taken from the stack frame of the direct
                // caller of Trace. GetFileLineNumber gives 0 when no debug symbols are available;
                // -1 appears only if building the frame throws.
                try
                {
                    System.Diagnostics.StackFrame stackFrame = new System.Diagnostics.StackFrame(1, true);
                    int lineNumber = stackFrame.GetFileLineNumber();
                    line = lineNumber.ToString();
                }
                catch
                {
                    line = "-1";
                }
            }
            
            string strClass = "";
            string totalText = "";

            // Only exact single class values get a name; a combined classNo is written as UNKNOWN,
            // even though the mask checks below may still accept it.
            switch(classNo)
            {
                case (int)TraceClasses.Error:
                    strClass = "ERROR";
                    break;
                case (int)TraceClasses.Std:
                    strClass = "STD";
                    break;
                case (int)TraceClasses.Info:
                    strClass = "INFO";
                    break;
                case (int)TraceClasses.Debug:
                    strClass = "DEBUG";
                    break;
                default:
                    strClass = "UNKNOWN";
                    break;
            }

            bool informPossible = false;
            // With m_LevelNo at 3, levelNo 1 to 3 pass and 4 is dropped; 0 never passes, so
            // level-0 messages can reach only the message box.
            if (levelNo <= m_LevelNo && levelNo != 0)
            {
                informPossible = true;
            }

            if ( m_TraceLines )
            {
                // The caller's line is the last tab field; with m_TraceLines off the line is left
                // out, and so is the final tab.
                totalText = strClass + "\t" + text + "\t" + topic + "\t" + values + "\t" + line;
            }
            else
            {
                totalText = strClass + "\t" + text + "\t" + topic + "\t" + values;
            }
            
            // Do not trace consecutively the same line to avoid flooding the trace
            if (m_RememberLastErrorText == totalText)
                return;
            // The comparison runs before the level and mask checks, so a line that is filtered out
            // still becomes the remembered one, and a repeat is dropped from every output,
            // including the message box.
            m_RememberLastErrorText = totalText;
            
            DateTime now = DateTime.Now;
            // Local time, zero-padded as day.month.year hour:minute:second,millisecond, with a
            // comma before the milliseconds.
            string dateTimeNow = String.Format("{0:00}.{1:00}.{2:0000} {3:00}:{4:00}:{5:00},{6:000}",
                now.Day, now.Month, now.Year, now.Hour, now.Minute, now.Second, now.Millisecond);

            // Bitwise AND: a classNo passes if it shares any bit with the mask. TraceToFile also
            // advances the counter that the window shows below.
            if((classNo & m_FileTraceMask) != 0)
            {
                if (informPossible)
                {
                    TraceToFile(totalText, dateTimeNow);
                }
            }
            
            if((classNo & m_WindowTraceMask) != 0)
            {
                if (informPossible)
                {
                    // The window also needs a form that exists and is not disposed; it is given
                    // the counter as it stands after any file write, so classes without file
                    // output show the last file line number.
                    if (m_ShowRecForm != null && !m_ShowRecForm.IsDisposed)
                    {
                        m_ShowRecForm.DisplayMsg(m_TraceCounter.ToString(), dateTimeNow, text, topic, values, line);
                    }
                }
            }
            
            if((classNo & m_BoxTraceMask) != 0)
            {
                // Shown for any matching class whatever its level, and MessageBox.Show blocks the
                // calling thread until the box is closed.
                System.Windows.Forms.MessageBox.Show(text);
            }
        }
        #endregion Public methods
    }
}
