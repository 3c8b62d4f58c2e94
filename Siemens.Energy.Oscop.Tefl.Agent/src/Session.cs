/*
 * Runs one numbered session of the native XpEva interface over recorded data, using a working
 * folder named after a counter kept in the HKLM registry hive. CreateSession must run first: it
 * stores the Job, reads the counter and derives every folder and file path that the later steps
 * read. The later steps write COMTRADE input files, copy runtime files into the folder, initialize
 * and start the native session, load the input records, run the diagnostic and import the produced
 * ini result file into a ResultManager. EndSession writes the counter plus one back, and
 * DeleteRuntimeFolder removes the folders. Each native call first clears m_CallbackErrorString,
 * which CallbackFunction fills from native messages, so a failure report carries only text raised
 * during that call.
 */
using System;
using System.Windows.Forms;     // zum Zugriff auf Application.StartupPath
using System.Runtime.InteropServices;
//
using Siemens.EVDAVIO.Sicam.PSD.DataBase;
//
using Siemens.Energy.Oscop.Tefl.Agent;

//--------------------------------------------------
namespace Siemens.Energy.Oscop.Tefl.Agent
{
    /// <summary>
    /// Session
    /// </summary>
    public class Session
    {
        // Windows codes
        private const int ERROR_FILE_NOT_FOUND = 2;
        /// <summary>
        /// Both constants are compared with Win32Exception.NativeErrorCode in startProcess to pick
        /// the resource text that is traced when the process cannot be started.
        /// </summary>
        private const int ERROR_ACCESS_DENIED = 5;

        /// <summary>
        /// SessionNumber
        /// </summary>
        public int SessionNumber
        {
            // Filled by GetSessionNumber through the field and then formatted into every path in
            // GetSessionPath, so assigning a new value later does not move paths already built.
            get { return m_SessionNumber; }
            set { m_SessionNumber = value; }
        }

        /// <summary>
        /// ResultFile
        /// </summary>
        public string ResultFile
        {
            // GetSessionPath sets this to Output\XpNNNNNN.ini under the startup directory, with
            // the session number padded to six digits; PickUpResults passes it to
            // ResultManager.AddResults.
            get { return m_ResultFile; }
            set { m_ResultFile = value; }
        }


        /// <summary>
        /// SessionFolder
        /// </summary>
        public string SessionFolder
        {
            // Stays empty until CreateSession has run; every later step that touches files builds
            // its paths from it.
            get { return m_SessionFolder; }
        }

        /// <summary>
        /// CurrentDir
        /// </summary>
        public string CurrentDir
        {
            // Holds Application.StartupPath once GetSessionPath has run; runtime files are copied
            // from here, and the session and Output folders sit directly below it.
            get { return m_CurrentDir; }
        }

        #region private Variables

        /// <summary>
        /// Held in a static field so the delegate handed to SetCallBackPointer stays reachable for
        /// the garbage collector while native code may still call it; a delegate kept only in a
        /// local could be collected and the native side would then call into freed code. Each
        /// XpInit call replaces it.
        /// </summary>
        private static XpEva.CallBackDelegate m_CallBackDelegate = null;

        private delegate void CallBackDelegate();


        // Number of current session
        private int m_SessionNumber = 0;

        // Current job
        private Job m_Job = null;

        // Session
        private string m_XpEvaInterfaceDllPath = "";
        /// <summary>
        /// Set by Initialize to XpEva.dll inside the session folder, which is where
        /// CopyRuntimeFiles places its copy, and passed to XpEva.XpInit.
        /// </summary>
        private string m_XpEvaDllSessionPath = "";

        // ComTrade input files
        private string m_FileNameCFG = "";
        /// <summary>
        /// Main COMTRADE pair: GetSessionPath fixes both paths, Job.ExportComtrade writes them, and
        /// LoadInputData loads the pair only when both files exist.
        /// </summary>
        private string m_FileNameDAT = "";
        // ComTrade input files for secondary side
        private string m_FileNameRemoteCFG = "";
        /// <summary>
        /// Remote COMTRADE pair, handled the same way through Job.ExportComtradeRemote and
        /// Job.RemoteJobRec.
        /// </summary>
        private string m_FileNameRemoteDAT = "";

        // all files of a session are in this session folder
        private string m_SessionFolder = "";
        
        // Language selected in OSCOP
        private string m_LanguageFromOSCOP = "";
        // Language for TeflAgent und XpEva
        private string m_LanguageCodeXpEva = "";
        // Current Directory.
        private string m_CurrentDir = "";
        // for XpEvaInterface
        private string m_ResultFile = "";
        // extended string for Result message
        private string m_CallbackErrorString = "";
      
        #endregion //private Variables


        /// <summary>
        /// Session
        /// </summary>
        public Session()
        {
            //Language from OSCOP
            m_LanguageFromOSCOP = GetLanguageFromOscopIni();
            
            // Language for DataBaseImport and TeflAgent.
            m_LanguageCodeXpEva = TeflAgentFrame.GetLanguageCodeXpEva();
            // An empty code from the frame falls back to the code mapped from the ini language;
            // XpInit checks the result again and replaces anything other than Eng, Deu or Fra with
            // Eng.
            if (m_LanguageCodeXpEva.Length <= 0)
            {
                m_LanguageCodeXpEva = m_LanguageFromOSCOP;
            }
        }

        /// <summary>
        /// CreateSession
        /// </summary>
        /// <param name="job">Job</param>
        public void CreateSession(ref Job job)
        {
            // Later methods read m_Job and the paths set here, so this must run before them;
            // without it m_Job is null and every path is empty.
            m_Job = job; 
            // The job is stored before GetSessionPath because GetSessionPath writes the session
            // number and folder into it.
            GetSessionPath(); 
        }

      
        #region private Methods

        private void GetSessionPath()
        {
            // The counter is read first so SessionNumber is final before it is formatted into the
            // names below; if the registry read fails the number stays 0, giving folder "0" and
            // result file Xp000000.ini.
            GetSessionNumber();

            // where TeflAgent runs
            m_CurrentDir = Application.StartupPath;
            // xpeva interface.dll
            m_XpEvaInterfaceDllPath = m_CurrentDir + "\\XpEvaInterface.dll";

            // Example: with session number 7 the folder is the startup directory followed by \7.
            m_SessionFolder = string.Format("{0}\\{1}", m_CurrentDir, SessionNumber);
            // The job gets the same number and folder, so files it writes itself land in this
            // session's folder.
            m_Job.SessionNumber = SessionNumber;
            m_Job.SessionFolder = m_SessionFolder;

            // These four paths lie inside the session folder; ExportComtrade creates that folder
            // before the job writes them.
            m_FileNameCFG = string.Format("{0}\\{1}\\Comtrade.cfg", m_CurrentDir, SessionNumber);
            m_FileNameDAT = string.Format("{0}\\{1}\\Comtrade.dat", m_CurrentDir, SessionNumber);

            m_FileNameRemoteCFG = string.Format("{0}\\{1}\\ComtradeRemote.cfg", m_CurrentDir, SessionNumber);
            m_FileNameRemoteDAT = string.Format("{0}\\{1}\\ComtradeRemote.dat", m_CurrentDir, SessionNumber);

            // Creates the result file Xp from the current session number 
            // in the directory Output\directory in the XpEva.dll.
            // The result file ini will be transfered to the resultManager.
            // It will be deleted after the import to the resultManager.
            ResultFile = string.Format("{0}\\Output\\Xp{1:000000}.ini", m_CurrentDir, SessionNumber);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        public bool Initialize(ref ResultManager resultManager)
        {
            // xpeva.dll in session folder
            m_XpEvaDllSessionPath = string.Format("{0}\\XpEva.dll", m_SessionFolder);
            // When the job has IsSEFL or IsDLFL set, the SEFL variant of DIAGNOSE.INI is copied,
            // otherwise the TEFL one; a failed copy returns before any native call, so XpInit is
            // never pointed at a folder without its XpEva.dll.
            if (!CopyRuntimeFiles(m_Job.IsSEFL || m_Job.IsDLFL))
            {
                return false;
            }

            // XpEvaInit und XpEvaStartSession
            bool checkResult = true;

            string resText;
            string logText;

            try
            {
                // XpInit traces and records its own failure, so a false result here only needs to
                // skip XpStartSession.
                if (!XpInit(ref resultManager))
                {
                    return false;
                }

                // XpEva session beginnt
                resText = TeflAgentFrame.GetResText("##/Resources/StartSession/Beginning");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::Open");

                // Cleared so that message text collected during XpInit cannot show up in a
                // XpStartSession error.
                m_CallbackErrorString = "";

                // Any nonzero return counts as failure; the code is kept both in the
                // ErrorResultException and in the formatted message.
                int xpRet = XpEva.XpStartSession(SessionNumber);
                if (xpRet != 0)
                {
                    // test error messages in the resultManager.
                    ErrorResultException errorResultException = new ErrorResultException(m_CallbackErrorString, xpRet);
                    // The error result is added to the ResultManager before the throw, so it is
                    // kept even though the caller only sees false.
                    resultManager.AddErrorResult(m_Job, errorResultException);

                    resText = TeflAgentFrame.GetResText("##/Resources/StartSession/Error");
                    string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                    // Thrown only to reach the catch below, which traces it and turns it into
                    // false; exceptions of other types still leave the method.
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // XpEva session finished successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/StartSession/Finish");
                logText = string.Format(resText, SessionNumber);
                // Reached only when XpStartSession returned 0.
                TeflAgentFrame.SetResultStatus(logText, "Session::Open", ResultStatus.OK);
            }

            catch (InfoException ie)
            {
                // Only InfoException is caught; it comes from the XpStartSession check, because
                // XpInit catches its own.
                checkResult = false;
                // reset call back error string
                m_CallbackErrorString = "";

                string logResult = string.Format("{0}: {1}", ie.GetType().Name, ie.Message);
                TeflAgentFrame.SetResultStatus(logResult, "Session::Open", ResultStatus.Error);
            }

            // True only when the runtime files were copied and both XpInit and XpStartSession
            // returned 0.
            return checkResult;
        }

        /// <summary>
        /// ExportComtrade
        /// </summary>
        /// <returns>boolean</returns>
        public bool ExportComtrade()
        {
            // Same path as m_SessionFolder, built again from the startup directory and the number,
            // so this method also works before Initialize has created the folder.
            string sessionDir = m_CurrentDir + "\\" + SessionNumber.ToString();

            try
            {
                // Creating the folder here lets the job write the COMTRADE files before
                // CopyRuntimeFiles runs.
                if (!System.IO.Directory.Exists(sessionDir))
                {
                    System.IO.Directory.CreateDirectory(sessionDir);
                }
            }
            catch (Exception e)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/CreateSessionDir");
                string result = string.Format(resText, e.GetType().Name, e.Message, sessionDir);

                // A folder that cannot be created is traced and ends the export before the job
                // writes anything.
                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, result, "Session::ExportComtrade");
                return false;
            }

            // The main pair is written first; if it fails, the remote pair is not attempted.
            if (!m_Job.ExportComtrade(m_FileNameCFG, m_FileNameDAT))
            {
                return false;
            }
            // A failure here returns false even though the main pair is already on disk; those
            // files stay in the session folder.
            if (!m_Job.ExportComtradeRemote(m_FileNameRemoteCFG, m_FileNameRemoteDAT))
            {
                return false;
            }
  
            return true;
        }

        /// <summary>
        /// CreatePsdIniFile
        /// </summary>
        /// <returns>boolean</returns>
        public bool CreatePsdIniFile()
        {
            // The job writes the PSD.INI file into the session folder; RunDiagnostic later stores
            // that file's path in both DIAGNOSE.INI copies.
            return m_Job.CreatePsdIniFile(this.SessionFolder);
        }


        /// <summary>
        /// EndSession
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        public void EndSession(ref ResultManager resultManager)
        {
            // XpEva session beginnt
            string resText = TeflAgentFrame.GetResText("##/Resources/EndSession/Beginning");
            // Every status resource text in this class takes the session number as its first
            // argument.
            string logText = string.Format(resText, SessionNumber);
            TeflAgentFrame.SetCurrentStatus(logText, "Session::EndSession");

            // reset call back error string
            m_CallbackErrorString = "";

            // Unlike the other native steps, a failure here is only reported through
            // SetResultStatus: nothing goes to the ResultManager and no exception or return value
            // reaches the caller.
            int xpRet = XpEva.XpEndSession();
            if (xpRet != 0)
            {
                resText = TeflAgentFrame.GetResText("##/Resources/EndSession/Error");
                string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                TeflAgentFrame.SetResultStatus(infoMessage, "Session::EndSession", ResultStatus.Error);
            }
            else
            {
                // XpEva session finished successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/EndSession/Finish");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetResultStatus(logText, "Session::EndSession", ResultStatus.OK);
            }
            // reset call back error string again
            m_CallbackErrorString = "";

            // The stored counter is advanced whether or not XpEndSession succeeded, for example
            // from 7 to 8, so the next session gets a new folder and result file; this object's
            // SessionNumber is not changed because SetSessionNumber writes only to the registry.
            SetSessionNumber(SessionNumber + 1);
        }

        /// <summary>
        /// CloseSession
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        public void CloseSession(ref ResultManager resultManager)
        {
            try
            {
                // XpEva session starts
                string resText = TeflAgentFrame.GetResText("##/Resources/CloseSession/Beginning");
                // Same pattern as the other native steps: status text, cleared callback string,
                // native call, then OK or error status.
                string logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::Close");

                // reset call back error string
                m_CallbackErrorString = "";

                // XpQuit is called here, after EndSession, and its nonzero return becomes an
                // InfoException.
                int xpRet = XpEva.XpQuit();
                if (xpRet != 0)
                {
                    resText = TeflAgentFrame.GetResText("##/Resources/CloseSession/Error");
                    string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                    // No error result is added to the ResultManager here; the failure only reaches
                    // the status output through the catch.
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // XpEva session finished successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/CloseSession/Finish");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetResultStatus(logText, "Session::Close", ResultStatus.OK);

            }
            catch (InfoException e)
            {
                // reset call back error string
                m_CallbackErrorString = "";

                string result = string.Format("{0}: {1}", e.GetType().Name, e.Message);
                // The error is only reported; the method returns nothing, so the caller cannot
                // tell that XpQuit failed.
                TeflAgentFrame.SetResultStatus(result, "Session::Close", ResultStatus.Error);
            }
        }

        /// <summary>
        /// LoadInputData
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        public bool LoadInputData(ref ResultManager resultManager)
        {
            // main measurements file
            if (System.IO.File.Exists(m_FileNameCFG) && System.IO.File.Exists(m_FileNameDAT))
            {
                // Copied into a local because C# cannot pass a property by ref.
                Recording rec = m_Job.JobRec;
                // Only the DAT path goes to the native loader; the CFG file is only checked for
                // existence. If the main pair fails to load, the remote pair is not tried.
                if (!XpLoadInputData(ref rec, m_FileNameDAT, ref resultManager))
                    return false;
            }

            // remote (2nd) measurements file
            if (System.IO.File.Exists(m_FileNameRemoteCFG) && System.IO.File.Exists(m_FileNameRemoteDAT))
            {
                // The remote pair is loaded with the same index and record layout as the main
                // pair, from Job.RemoteJobRec.
                Recording rec = m_Job.RemoteJobRec;
                if (!XpLoadInputData(ref rec, m_FileNameRemoteDAT, ref resultManager))
                    return false;
            }

            // Also true when neither pair exists, in which case nothing was loaded.
            return true;
        }

        /// <summary>
        /// RunDiagnostic
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        public bool RunDiagnostic(ref ResultManager resultManager)
        {
            // save the current path of PSD.INI file to the session\DIAGNOSE.INI,
            // if it is changed from DB import
            string psdIniFile = SessionFolder + "\\PSD.INI";
            // The same section and key are written to two DIAGNOSE.INI files, both pointing at the
            // PSD.INI in the session folder.
            string sectionPsd = "Psd";
            string keyIniFileName = "IniFileName";
            IniFile sessionDiagnoseIniFile = new IniFile(SessionFolder + "\\DIAGNOSE.INI");
            // This is the DIAGNOSE.INI copied into the session folder by CopyRuntimeFiles; the
            // write sits outside the try, so an exception from IniFile leaves the method.
            sessionDiagnoseIniFile.WriteIniValue(sectionPsd, keyIniFileName, psdIniFile);

            // save the current path of PSD.INI file to the current diretory\DIAGNOSE.INI 
            // for CIT diagnostic report generator
            string currentDiagnoseIniFile = m_CurrentDir + "\\DIAGNOSE.INI";
            IniFile diagnoseIniFile = new IniFile(currentDiagnoseIniFile);   // current dir\DIAGNOSE.INI
            // The two-argument CopyFile also placed a DIAGNOSE.INI in the startup directory, and
            // that copy gets the same key.
            diagnoseIniFile.WriteIniValue(sectionPsd, keyIniFileName, psdIniFile);

            bool checkResult = true;

            try
            {
                // XpEva diagnostic starts
                string resText = TeflAgentFrame.GetResText("##/Resources/RunDiagnostic/Beginning");
                string logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::RunDiagnostic");

                // reset call back error string
                m_CallbackErrorString = "";

                // Nonzero means failure; the ErrorResultException keeps the code together with any
                // program message the callback collected during this call.
                int xpRet = XpEva.XpRunDiagnostic();
                if (xpRet != 0)
                {
                    // test error messages in the resultManager
                    ErrorResultException errorResultException = new ErrorResultException(m_CallbackErrorString, xpRet);
                    resultManager.AddErrorResult(m_Job, errorResultException);

                    resText = TeflAgentFrame.GetResText("##/Resources/RunDiagnostic/Error");
                    string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // XpEva diagnostic finished successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/RunDiagnostic/Finish");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetResultStatus(logText, "Session::RunDiagnostic", ResultStatus.OK);

            }
            catch (InfoException ie)
            {
                checkResult = false;
                // reset call back error string
                m_CallbackErrorString = "";

                string logResult = string.Format("{0}: {1}", ie.GetType().Name, ie.Message);
                // Failures of this step are reported through SetMainResultStatus, as in
                // PickUpResults and XpLoadInputData, while Initialize and XpInit use
                // SetResultStatus.
                TeflAgentFrame.SetMainResultStatus(logResult, "Session::RunDiagnostic", ResultStatus.Error);

            }

            // False only after a nonzero XpRunDiagnostic return; the two INI writes are not part
            // of this result.
            return checkResult;
        }

        /// <summary>
        /// PickUpResults
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        public bool PickUpResults(ref ResultManager resultManager)
        {
            bool checkResult = true;
            string resText;
            string logText;

            try
            {
                // XpEva diagnostic results production begins
                resText = TeflAgentFrame.GetResText("##/Resources/ProduceDiagReports/Beginning");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::PickUpResults");

                // reset call back error string
                m_CallbackErrorString = "";

                // The native report step gets the session folder; the import below then reads
                // ResultFile, which lies in the Output folder under the startup directory.
                int xpRet = XpEva.XpProduceDiagReports(m_SessionFolder);
                if (xpRet != 0)
                {
                    // test error messages in the resultManager
                    ErrorResultException errorResultException = new ErrorResultException(m_CallbackErrorString, xpRet);
                    resultManager.AddErrorResult(m_Job, errorResultException);

                    resText = TeflAgentFrame.GetResText("##/Resources/ProduceDiagReports/Error");
                    string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // Import the result into the resultManger.
                resultManager.AddResults(m_Job, ResultFile);

                // Opens the ini result file automatically for test in Notepad.exe if TeflAgent runs in testMode.
                if (TeflAgentFrame.GetFlagTestUI())
                {
                    string notePad = "Notepad.exe";
                    // The return value of startProcess is ignored, so a failure to open the file
                    // is only traced and the step still reports OK.
                    startProcess(notePad, ResultFile);
                }

                // XpEva diagnostic results production finished successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/ProduceDiagReports/Finish");
                logText = string.Format(resText, SessionNumber);
                // Reached only after the reports were produced and AddResults returned; an
                // InfoException skips both this status and the test-mode file opening.
                TeflAgentFrame.SetResultStatus(logText, "Session::PickUpResults", ResultStatus.OK);
            }
            catch (InfoException ie)
            {
                checkResult = false;
                // reset call back error string
                m_CallbackErrorString = "";

                string logResult = string.Format("{0}: {1}", ie.GetType().Name, ie.Message);
                TeflAgentFrame.SetMainResultStatus(logResult, "Session::PickUpResults", ResultStatus.Error);

            }

            // False only after a nonzero XpProduceDiagReports return; exceptions from AddResults
            // are not caught here.
            return checkResult;
        }


        /// <summary>
        /// Starts appName with fileName as its argument and returns at once without waiting; a
        /// missing file, denied access, disposed object or invalid operation is traced and gives
        /// false.
        /// </summary>
        private bool startProcess(string appName, string fileName)
        {
            System.Diagnostics.ProcessStartInfo startInfo;
            try
            {
                startInfo = new System.Diagnostics.ProcessStartInfo(appName);
                // The window style and CreateNoWindow are set on the same start info and passed to
                // Process.Start together.
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                // Set the process argument (with the system's separator: on Linux a backslash in the
                // arguments is taken as an escape and lost):
                startInfo.Arguments = fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                startInfo.CreateNoWindow = true;
                // The returned Process is not kept, so the started program runs independently of
                // this session.
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception win32)
            {
                // Code 2 selects the FileNotFound text and code 5 the AccessDenied text; both
                // traces name the exception type and appName.
                if (win32.NativeErrorCode == ERROR_FILE_NOT_FOUND) // notepad.exe is not found or registered
                {
                    string resText = TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/FileNotFound");
                    string result = string.Format(resText, win32.GetType().Name, appName);

                    TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                         TeflAgentTrcSide.CLIENT_SIDE,
                                         result,
                                         "Session::startProcess");

                    return false;

                }
                else if (win32.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    string resText = TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/AccessDenied");
                    string result = string.Format(resText, win32.GetType().Name, appName);

                    TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        result,
                                        "Session::startProcess");

                    return false;
                }

            }
            catch (ObjectDisposedException disposed)
            {
                // Traced with the ObjectDisposed text and appName, then false.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/ObjectDisposed");
                string result = string.Format(resText, disposed.GetType().Name, appName);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        result,
                                        "Session::startProcess");

                return false;
            }
            catch (InvalidOperationException invalid)
            {
                // Traced with the InvalidOperation text and appName, then false.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/StartProcess/InvalidOperation");
                string result = string.Format(resText, invalid.GetType().Name, appName);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        result,
                                        "Session::startProcess");

                return false;
            }
            // Reached when Process.Start returned normally.
            return true;
        }


        /// <summary>
        /// XpLoadInputData
        /// </summary>
        /// <param name="rec">rec in variable Job should be sent to XpEva</param>
        /// <param name="xpComtradePath">string</param>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        private bool XpLoadInputData(ref Recording rec, string xpComtradePath, ref ResultManager resultManager)
        {

            // Fill TIME structure with current local time
            int sec = XpEva.time(IntPtr.Zero); // 'time' function of the external DLL is used here
            // xpRecord.time ends up as the local time at loading, not the recording time; the
            // recording time goes into the UID string and nMilliSeconds.
            IntPtr pLocalTime = XpEva.localtime(ref sec); // 'localtime' function of the external DLL is used here
            // The tm structure is copied out of native memory into a managed value before it is
            // stored in the record.
            XpEva.tm t = (XpEva.tm)Marshal.PtrToStructure(pLocalTime, typeof(XpEva.tm));

            // neccessary data for the record and Name UID
            string substationName = rec.SubstationName;
            // These values fill the first three UID fields unchanged apart from padding, and
            // substationName is also passed alone as pszSubstation.
            string elementName = rec.ElementName;
            string deviceName = rec.DeviceName;
            // The record name is always "0" and fills the fourth UID field.
            string recordName = "0";

            // get the recording and milisecond strings
 
            string sRecordingTime = "";
            // Writes the raw time string to the console before parsing.
            System.Console.WriteLine(rec.TimeString);
            // At least 10 characters are needed for positions 0 to 9. For a string laid out as
            // DD.MM.YYYY hh:mm:ss.fff, this joins characters 6-9, 3-4 and 0-1 into YYYYMMDD; a
            // shorter string leaves the field empty.
            if (rec.TimeString.Length > 9)
            {
                sRecordingTime = rec.TimeString.Substring(6, 4);
                sRecordingTime = sRecordingTime + rec.TimeString.Substring(3, 2);
                sRecordingTime = sRecordingTime + rec.TimeString.Substring(0, 2);
            }

            string sRecordingMSec = "";
            // At least 23 characters are needed for index 22. The same layout gives hhmmss.fff
            // from positions 11-12, 14-15, 17-18 and 20-22; a shorter string leaves the field
            // empty.
            if (rec.TimeString.Length > 22)
            {
                sRecordingMSec = rec.TimeString.Substring(11, 2);
                sRecordingMSec = sRecordingMSec + rec.TimeString.Substring(14, 2);
                sRecordingMSec = sRecordingMSec + rec.TimeString.Substring(17, 2);
                sRecordingMSec = sRecordingMSec + ".";
                sRecordingMSec = sRecordingMSec + rec.TimeString.Substring(20, 3);
            }

            // Create the Name UID
            string sSubstationName = substationName.PadRight(30, ' '); // strings in name UID have max. lenght 30
            // The element and device names are padded the same way as the substation name, so each
            // takes a fixed 30-character slot.
            string sElementName = elementName.PadRight(30, ' ');
            string sDeviceName = deviceName.PadRight(30, ' ');
            string sRecordingName = recordName.PadRight(30, ' ');
            string sTime = sRecordingTime.PadRight(30, ' ');
            string sTimeMS = sRecordingMSec.PadRight(30, ' ');
            // concatenate all component strings of the Name UID
            XpEva.XpDataSet xpRecord;

            // Six fields of 30 characters give a 180-character UID when no value is longer;
            // PadRight never cuts, so a longer value shifts the later fields. Example: "ABC"
            // becomes ABC followed by 27 spaces, and an empty time field becomes 30 spaces.
            xpRecord.pszRecordUID = sSubstationName + sElementName + sDeviceName + sRecordingName + sTime + sTimeMS;
            xpRecord.time = t;
            // The milliseconds come from rec.TimeMSec and not from the parsed time string.
            xpRecord.nMilliSeconds = rec.TimeMSec;
            xpRecord.fileType = Siemens.Energy.Oscop.Tefl.Agent.XpEva.XpDataSetFileType.Comtrade;
            // The record points at the DAT file; the native side is told the file type is
            // COMTRADE.
            xpRecord.pszPath = xpComtradePath;
            xpRecord.pszSubstation = substationName;

            // Both the main and the remote pair are loaded with index 1.
            int index = 1;
            bool checkResult = true;

            string resText;

            try
            {
                // import the comtrade files into Sicam PSD XpEva
                resText = TeflAgentFrame.GetResText("##/Resources/LoadInputData/Beginning");
                string logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::XpLoadInputData");

                // reset call back error string
                m_CallbackErrorString = "";

                // Nonzero means failure; the error result and message carry the code and any
                // program message the callback collected during this call.
                int xpRet = XpEva.XpLoadInputData(index, ref xpRecord);
                if (xpRet != 0)
                {
                    // test error messages in the resultManager
                    ErrorResultException errorResultException = new ErrorResultException(m_CallbackErrorString, xpRet);
                    resultManager.AddErrorResult(m_Job, errorResultException);

                    resText = TeflAgentFrame.GetResText("##/Resources/LoadInputData/Error");
                    string infoMessage = string.Format(resText, SessionNumber, xpRet, m_CallbackErrorString);
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // XpEva input data loaded successfuly
                resText = TeflAgentFrame.GetResText("##/Resources/LoadInputData/Finish");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetResultStatus(logText, "Session::XpLoadInputData", ResultStatus.OK);

            }
            catch (InfoException ie)
            {
                checkResult = false;
                // reset call back error string
                m_CallbackErrorString = "";

                string logResult = string.Format("{0}: {1}", ie.GetType().Name, ie.Message);
                // The failure is reported at main status level, and false makes LoadInputData stop
                // before any further pair.
                TeflAgentFrame.SetMainResultStatus(logResult, "Session::XpLoadInputData", ResultStatus.Error);

            }

            return checkResult;
        }


        /// <summary>
        /// Called by native code through the delegate registered in XpInit; it fetches one message
        /// with GetData, traces it on one line and keeps the text of program-type messages in
        /// m_CallbackErrorString for the step that is running.
        /// </summary>
        private void CallbackFunction()
        {
            // The unmanaged buffer is sized to XpMessage and is freed at the end whether or not
            // GetData returned data.
            IntPtr ptrMsgStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XpEva.XpMessage)));
            // get the message data of the Xp diagnostic into a XpMessage structure
            if (XpEva.GetData(ptrMsgStruct))
            {
                XpEva.XpMessage xpMessage = (XpEva.XpMessage)Marshal.PtrToStructure(ptrMsgStruct, typeof(XpEva.XpMessage));
                string logMessage = "";
                // Types 1, 2 and 4 get fixed labels; any other value is shown as a number, for
                // example "Xp message type unknown:8".
                switch (xpMessage.m_dwType)
                {
                    case 1:
                        logMessage = "XP_MESSAGE_TYPE_PROGRAM";
                        break;
                    case 2:
                        logMessage = "XP_MESSAGE_TYPE_LOG";
                        break;               
                    case 4:
                        logMessage = "XP_MESSAGE_TYPE_STATUS";
                        break;
                    default:
                        logMessage = string.Format("Xp message type unknown:{0}",xpMessage.m_dwType);
                        break;
                }
                // A message with empty text is not traced and leaves the error string unchanged.
                if (xpMessage.m_szText.Length > 0)
                {
                    string result = string.Format("MsgLevel:{0} Text:{1}", xpMessage.m_dwLevel, xpMessage.m_szText);
                    if (xpMessage.m_szDetails.Length > 0)
                    {           
                        result += string.Format(" Details:{0}", xpMessage.m_szDetails);
                    }

                    // Only type 1 messages set the error string, and each one replaces the
                    // previous one, so an error report shows the last program message of the call.
                    if(xpMessage.m_dwType == 1)
                        m_CallbackErrorString = xpMessage.m_szText;

                    // make the output in a one-row-format
                    result = result.Replace("\n", ". ");

                    // trace the results
                    TeflAgentFrame.Trace(TeflAgentTrcLevel.INFO,
                        TeflAgentTrcSide.CLIENT_SIDE,
                        result,
                        "Session::CallbackFunction",
                        logMessage);
 
                }
            }
            // Frees the buffer allocated above; no pointer to it is kept after this call.
            Marshal.FreeHGlobal(ptrMsgStruct);
        }

        /// <summary>
        /// XpInit
        /// </summary>
        /// <param name="resultManager">resultManager</param>
        /// <returns>boolean</returns>
        private bool XpInit(ref ResultManager resultManager)
        {

            // The computer name is checked against 32 characters before the callback is registered
            // or any native call is made.
            string computerName = SystemInformation.ComputerName;
            string resText;

            // Name of the computer max. 32 chars
            if (computerName.Length > 32)
            {
                resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/NameTooLong");
                string result = string.Format(resText, computerName, 32);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, result, "Session::XpInit");
                return false;
            }
            // The callback is registered before XpInit, so messages raised during initialization
            // already reach CallbackFunction and can fill m_CallbackErrorString.
            m_CallBackDelegate = new XpEva.CallBackDelegate(CallbackFunction);
            XpEva.SetCallBackPointer(m_CallBackDelegate);

            bool checkResult = true;

            try
            {
                // try to initialize Xp system for TRIP
                resText = TeflAgentFrame.GetResText("##/Resources/XpInit/Beginning");
                string logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetCurrentStatus(logText, "Session::XpInit");

                string LanguageCodeXpEva = m_LanguageCodeXpEva;
                // Equals is exact and case-sensitive, so "eng" or an empty code also falls back to
                // Eng and traces the DefaultLanguage text.
                if (!LanguageCodeXpEva.Equals("Eng") && !LanguageCodeXpEva.Equals("Deu") && !LanguageCodeXpEva.Equals("Fra"))
                {
                    LanguageCodeXpEva = "Eng";
                    resText = TeflAgentFrame.GetResText("##/Resources/XpInit/DefaultLanguage");
                    TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, resText, "Session::XpInit");
                }
                XpEva.XpOptions xpOptions;
                xpOptions.test_mode = 0;
                xpOptions.debug_level = 2;
                // These option values are passed to the native side unchanged; only the language
                // depends on settings.
                xpOptions.message_filter = 1u;
                xpOptions.language = LanguageCodeXpEva;

               
                // reset call back error string
                m_CallbackErrorString = "";

                // Uses the DLL path set by Initialize, so XpInit works only when called from
                // Initialize after that path was assigned.
                int xpRet = XpEva.XpInit(this.m_XpEvaDllSessionPath, computerName, ref xpOptions);
                if (xpRet != 0)
                {
                    // test error messages in the resultManager
                    ErrorResultException errorResultException = new ErrorResultException(m_CallbackErrorString, xpRet);
                    resultManager.AddErrorResult(m_Job, errorResultException);

                    // XpEva initialize failed
                    resText = TeflAgentFrame.GetResText("##/Resources/XpInit/Error");
                    // The message text carries only the session number; the native return code
                    // goes into the InfoException and the error result.
                    string infoMessage = string.Format(resText, SessionNumber);
                    throw new InfoException(infoMessage, xpRet.ToString(), "");
                }

                // XpEva session initialize successful
                resText = TeflAgentFrame.GetResText("##/Resources/XpInit/Finish");
                logText = string.Format(resText, SessionNumber);
                TeflAgentFrame.SetResultStatus(logText, "Session::XpInit", ResultStatus.OK);
            }

            catch (InfoException ie)
            {
                checkResult = false;
                // reset call back error string
                m_CallbackErrorString = "";

                string logResult = string.Format("{0}: {1}", ie.GetType().Name, ie.Message);
                TeflAgentFrame.SetResultStatus(logResult, "Session::XpLoadInputData", ResultStatus.Error);
            }

            // True only when the name check passed and the native XpInit returned 0.
            return checkResult;
        }


        /// <summary>
        /// Reads the running session counter from HKLM. A missing value, or a stored 0, gives 1 and
        /// writes 1 back. A string value is converted and stored again as an integer. On a
        /// conversion failure the number stays 0. The subkey is opened writable (created when
        /// missing); without write access to HKLM the failure is traced and the number stays 0.
        /// </summary>
        private bool GetSessionNumber()
        {
            // Same key and value name as SetSessionNumber; the two methods together keep one
            // counter for all sessions on the machine.
            string registrykey = @"SOFTWARE\Siemens\TeflAgent\Settings";
            string keyValueName = "SessionIndex";
            int sessionNumber = 0;

            Microsoft.Win32.RegistryKey myRegistryLocalMachArea = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey mySoftwareSubKey = null;
            try
            {
                // Opened writable because the branches below may write the value back.
                mySoftwareSubKey = myRegistryLocalMachArea.OpenSubKey(registrykey, true);
                if (mySoftwareSubKey == null)
                {
                    mySoftwareSubKey = myRegistryLocalMachArea.CreateSubKey(registrykey);
                }
                // The default 0 is returned as a boxed int when the value is missing.
                object keyValue = mySoftwareSubKey.GetValue(keyValueName, 0);
                // Equals(0) is true only for a boxed int 0, so a missing value or a stored 0
                // becomes 1 and is written back; a string "0" takes the string branch instead.
                if (keyValue.Equals(0))
                {
                    sessionNumber = 1;
                    mySoftwareSubKey.SetValue(keyValueName, Convert.ToInt32(sessionNumber));

                    string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKey");
                    string result = string.Format(resText, keyValueName, sessionNumber);

                    TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        result,
                                        "Session::GetSessionNumber");
                }
                else if (keyValue is string)
                {
                    // Example: the string "12" gives 12, which is written back as an integer, so
                    // the next read takes the plain conversion branch.
                    sessionNumber = Convert.ToInt32(keyValue);
                    mySoftwareSubKey.SetValue(keyValueName, sessionNumber);
                }
                else
                {
                    // Values that are neither 0 nor a string, such as a stored integer, are only
                    // converted.
                    sessionNumber = Convert.ToInt32(keyValue);
                }
            }

            catch (FormatException formatException)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string result = string.Format(resText, formatException.GetType().Name);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::GetSessionNumber");


            }
            catch (OverflowException overflowException)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string result = string.Format(resText, overflowException.GetType().Name);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::GetSessionNumber");

            }

            catch (Exception ex)
            {
                string logResult = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    logResult,
                                    "Session::GetSessionNumber");

            }
            finally
            {
                if (mySoftwareSubKey != null)
                {
                    mySoftwareSubKey.Close();
                }
            }

            m_SessionNumber = sessionNumber;

            // Always true, so the result cannot show a failed read; GetSessionPath ignores it.
            return true;
        }
        /// <summary>
        /// SetSessionNumber
        /// </summary>
        /// <param name="sessionNumber">int</param>
        private void SetSessionNumber(int sessionNumber)
        {
            string registrykey = @"SOFTWARE\Siemens\TeflAgent\Settings";
            string keyValueName = "SessionIndex";

            Microsoft.Win32.RegistryKey myRegistryLocalMachArea = Microsoft.Win32.Registry.LocalMachine;
            // CreateSubKey opens the key or creates it; it sits outside the try, so an exception
            // it throws reaches EndSession.
            Microsoft.Win32.RegistryKey mySoftwareSubKey = myRegistryLocalMachArea.CreateSubKey(registrykey);
            if (mySoftwareSubKey == null)
            {
                return;
            }
            try
            {
                // The int is stored as an integer value, which GetSessionNumber then reads without
                // the string branch.
                mySoftwareSubKey.SetValue(keyValueName, Convert.ToInt32(sessionNumber));

            }
            catch (FormatException formatException)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
                string result = string.Format(resText, formatException.GetType().Name);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::SetSessionNumber");


            }
            catch (OverflowException overflowException)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
                string result = string.Format(resText, overflowException.GetType().Name);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::SetSessionNumber");

            }

            catch (Exception ex)
            {
                string logResult = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    logResult,
                                    "Session::SetSessionNumber");

            }
            finally
            {
                if (mySoftwareSubKey != null)
                {
                    mySoftwareSubKey.Close();
                }
            }
        }

        /// <summary>
        /// DeleteRuntimeFolder
        /// </summary>
        public void DeleteRuntimeFolder()
        {
            try
            {
                if (System.IO.Directory.Exists(m_SessionFolder))
                {
                    // The process working directory is moved to the startup directory first,
                    // because Windows does not delete a folder that is the current directory or
                    // contains it.
                    System.IO.Directory.SetCurrentDirectory(m_CurrentDir);
                    // Deletes the session folder recursively, including the copied runtime files,
                    // the COMTRADE files and the INI files.
                    System.IO.Directory.Delete(m_SessionFolder, true);

                    // session folder succcessful deleted
                    string resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/DirDeleted");
                    string infoMessage = string.Format(resText, m_SessionFolder);
                    TeflAgentFrame.Trace(TeflAgentTrcLevel.INFO,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        infoMessage,
                                        "Session::DeleteRuntimeFolder");
                }

                // The Output folder holds the XpNNNNNN.ini result file, so deleting it before
                // PickUpResults would remove that file before it is imported.
                string outputFolder = m_CurrentDir + "\\Output";
                if (System.IO.Directory.Exists(outputFolder))
                {
                    System.IO.Directory.SetCurrentDirectory(m_CurrentDir);
                    System.IO.Directory.Delete(outputFolder, true);

                    // ouput folder successfully deleted
                    string resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/DirDeleted");
                    string infoMessage = string.Format(resText, outputFolder);
                    TeflAgentFrame.Trace(TeflAgentTrcLevel.INFO,
                                        TeflAgentTrcSide.CLIENT_SIDE,
                                        infoMessage,
                                        "Session::DeleteRuntimeFolder");
                }
              
            }
            catch (System.UnauthorizedAccessException unauthorized)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/UnauthorizedAccessException");
                string result = string.Format(resText, unauthorized.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.IO.DirectoryNotFoundException dirNotFound)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/DirectoryNotFoundException");
                string result = string.Format(resText, dirNotFound.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.ArgumentNullException argNull)
            {
                // ArgumentNullException comes before ArgumentException because it derives from it,
                // and C# rejects a catch for a base type placed ahead of one for a derived type.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentNullException");
                string result = string.Format(resText, argNull.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.ArgumentException argument)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentException");
                string result = string.Format(resText, argument.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.IO.PathTooLongException pathTooLong)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/PathTooLongException");
                string result = string.Format(resText, pathTooLong.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.NotSupportedException notSupported)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/NotSupportedException");
                string result = string.Format(resText, notSupported.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.Security.SecurityException security)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/SecurityException");
                string result = string.Format(resText, security.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }

            catch (System.IO.FileNotFoundException fileNotFound)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/FileNotFoundException");
                string result = string.Format(resText, fileNotFound.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
            catch (System.IO.IOException input)
            {
                // IOException is last among the IO catches because DirectoryNotFoundException,
                // PathTooLongException and FileNotFoundException derive from it.
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/IOException");
                string result = string.Format(resText, input.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::DeleteRuntimeFolder");

            }
        }

        /// <summary>
        /// CopyRuntimeFiles
        /// </summary>
        /// <param name="isSefl">boolean</param>
        /// <returns>boolean</returns>
        private bool CopyRuntimeFiles(bool isSefl)
        {
            try
            {
                if (!System.IO.Directory.Exists(m_SessionFolder))
                {
                    // Creates the session folder if ExportComtrade has not already done so; each
                    // failure below is traced with the session folder and gives false.
                    System.IO.Directory.CreateDirectory(m_SessionFolder);
                }
            }
            catch (System.UnauthorizedAccessException unauthorized)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/UnauthorizedAccessException");
                string result = string.Format(resText, unauthorized.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }
            catch (System.IO.DirectoryNotFoundException dirNotFound)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/DirectoryNotFoundException");
                string result = string.Format(resText, dirNotFound.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }
            catch (System.ArgumentNullException argNull)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentNullException");
                string result = string.Format(resText, argNull.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }
            catch (System.ArgumentException argument)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/ArgumentException");
                string result = string.Format(resText, argument.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }
            catch (System.IO.PathTooLongException pathTooLong)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/PathTooLongException");
                string result = string.Format(resText, pathTooLong.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }
            catch (System.NotSupportedException notSupported)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/NotSupportedException");
                string result = string.Format(resText, notSupported.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }

            catch (System.IO.IOException input)
            {
                string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Directory/IOException");
                string result = string.Format(resText, input.GetType().Name, m_SessionFolder);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION,
                                    TeflAgentTrcSide.CLIENT_SIDE,
                                    result,
                                    "Session::CopyRuntimeFiles");

                return false;
            }

            // Files are copied in a fixed order and the first failure ends the method; files
            // copied before it stay in the folder.
            if (!CopyFile("DiaFilt.bin")) { return false; }             // DiaFilt.bin

            // The flag chooses which of the two source INI files becomes DIAGNOSE.INI; the
            // two-argument CopyFile also puts it in the startup directory.
            if ( isSefl )
            {
                if (!CopyFile("DIAGNOSE_SEFL.INI", "DIAGNOSE.INI"))   // copy as DIAGNOSE.INI
                    return false;
            }
            else
            {
                if (!CopyFile("DIAGNOSE_TEFL.INI", "DIAGNOSE.INI"))   // copy as DIAGNOSE.INI
                return false;
            }

            if (!CopyFile("DiaPrMsg.txt"))             // DiaPrMsg.txt
                return false;

            if (!CopyFile("DiaSign.txt"))              // DiaSign.txt
                return false;

            // This copy is the file that m_XpEvaDllSessionPath points to when XpInit runs.
            if (!CopyFile("XpEva.dll"))             // XpEva.dll
                return false;

            if (!CopyFile("SicaroTextPool.txt"))       // SicaroTextPool.txt
                return false;
 
            // True only when the folder exists and all six copies succeeded.
            return true;

        }

        /// <summary>
        /// Copies one file from the startup directory into the session folder under the same name;
        /// a missing source is reported at main status level and gives false without a copy.
        /// </summary>
        private bool CopyFile(string filename)
        {
            // source directory
            string curDir = m_CurrentDir + "\\\\";
            // Save Files from DLLs into Session Folder
            string sourceFile = curDir + filename;

            if (!System.IO.File.Exists(sourceFile))
            {
                ResourceManager resourceManager = ResourceManager.Singleton;

                string resText = resourceManager.GetText("##/Resources/AppInfo/FileNotFound");
                string result = string.Format(resText, sourceFile);

                TeflAgentFrame.SetMainResultStatus(result, "Session::CopyFile", ResultStatus.Error);
                return false;
            }

            // set up the destination directory
            string destDir = m_SessionFolder + "\\\\";
            string destFile = destDir + filename;

            // Now Copy the files
            try
            {
                // Overwrite is on, so a file left from an earlier run with the same session number
                // is replaced.
                System.IO.File.Copy(sourceFile, destFile, true);
            }
            catch (Exception e)
            {
                string result = string.Format("{0}: {1}\n", e.GetType().Name, e.Message);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, result, "Session::CopyFile");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies one file under a new name into the session folder and then into the startup
        /// directory; a missing source or a failed copy gives false.
        /// </summary>
        private bool CopyFile(string filenameSource, string filenameDestination)
        {
            // source directory
            string curDir = m_CurrentDir + "\\\\";
            // Save Files from DLLs into Session Folder
            string sourceFile = curDir + filenameSource;

            if (!System.IO.File.Exists(sourceFile))
            {
                ResourceManager resourceManager = ResourceManager.Singleton;

                string resText = resourceManager.GetText("##/Resources/AppInfo/FileNotFound");
                string result = string.Format(resText, sourceFile);

                TeflAgentFrame.SetMainResultStatus(result, "Session::CopyFile", ResultStatus.Error);
                return false;
            }

            // set up the destination directory
            string destDir = m_SessionFolder + "\\\\";
            string destFile = destDir + filenameDestination;

            // Now Copy the files
            try
            {
                // Copies into the session folder first; if this fails, the startup-directory copy
                // is not attempted.
                System.IO.File.Copy(sourceFile, destFile, true);
            }
            catch (Exception e)
            {
                string result = string.Format("{0}: {1}\n", e.GetType().Name, e.Message);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, result, "Session::CopyFile");
                return false;
            }

            // set up the destination directory
            destDir = m_CurrentDir + "\\\\";
            destFile = destDir + filenameDestination;

            // Now Copy the files
            try
            {
                // The second copy goes to the startup directory, where RunDiagnostic later writes
                // the PSD.INI path; if only this copy fails, the session copy stays but the result
                // is false.
                System.IO.File.Copy(sourceFile, destFile, true);
            }
            catch (Exception e)
            {
                string result = string.Format("{0}: {1}\n", e.GetType().Name, e.Message);

                TeflAgentFrame.Trace(TeflAgentTrcLevel.EXCEPTION, TeflAgentTrcSide.CLIENT_SIDE, result, "Session::CopyFile");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the language string from ResourceManager to a three-letter code; for example
        /// "GERMAN\\" gives "Deu" and "FRENCH\\" gives "Fra", and every other value gives "Eng".
        /// </summary>
        static public string GetLanguageFromOscopIni()
        {
            ResourceManager rm = ResourceManager.Singleton;
            string sLanguageFromOSCOP = rm.GetLanguageFromOSCOP();
            switch (sLanguageFromOSCOP)
            {
                // Each case is matched exactly, including the case of the letters and the trailing
                // backslash; "German\\" would fall to the default.
                case "GERMAN\\":
                    sLanguageFromOSCOP = "Deu";
                    break;
                case "FRENCH\\":
                    sLanguageFromOSCOP = "Fra";
                    break;
                // Italian and Spanish give the same result as the default case.
                case "ITALIAN\\":
                    sLanguageFromOSCOP = "Eng";
                    break;
                case "SPANISH\\":
                    sLanguageFromOSCOP = "Eng";
                    break;
                default:
                    sLanguageFromOSCOP = "Eng";
                    break;
            }

            return sLanguageFromOSCOP;
        }


        #endregion //private Methods

    }
}
