/*
 * Runs one pass of the agent: connects to the database, then either shows a test form or processes
 * the single record id read from the progress file. For one record it loads a RecordingRepository,
 * builds jobs with a JobManager, passes each job through a Session pipeline and reports through a
 * ResultManager. The progress file is the channel shared with the caller: status texts are written
 * to its Info section, and the Application/Abort value is re-read between steps so a run can be
 * stopped mid-way. After a successful connection, each return path of MainFunction calls
 * DisconnectDB before its final trace.
 */
using System;
using System.Diagnostics;
using System.Data;		
using System.Windows.Forms;
using Microsoft.Win32;

using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;		// for Database access

namespace Siemens.Energy.Oscop.Tefl.Agent	
{
	public class ApplicationFlowManager
	{
		//*****************************************
		// user members
		//*****************************************
		private	bool m_TestUIEnabled = false;
		/// <summary>
		/// Read for the record id, the abort flag and the language code, and written for status
		/// texts; every method that uses it checks for null and logs instead.
		/// </summary>
		private ProgressFile m_ProgressFile = null;
		private Logging m_Logging = null;			// class for file logging
		/// <summary>
		/// Created only by the test-mode constructor path; it stays null otherwise, and
		/// MainFunction touches it only when m_TestUIEnabled is true.
		/// </summary>
		private ShowRecordingForm	m_ShowRecForm = null; // class for react plotting: ascii fft (for testing)

		public bool TestUIEnabled {
			get {
				return m_TestUIEnabled;
			}
			set {
				m_TestUIEnabled = value;
			}
		}

		public ShowRecordingForm ShowRecForm {
			get {
				return m_ShowRecForm;
			}
		}

		//*****************************************
		// user constructors
		//*****************************************
		public ApplicationFlowManager( string progressFileName, bool testUIEnabled, ref DateTime dateTimeFrom, ref DateTime dateTimeTo )
		{
			// In test mode the form is built first because Logging takes it by reference; the date
			// range refs are handed to the form.
			m_TestUIEnabled = testUIEnabled;

			if( m_TestUIEnabled )
			{
				m_ShowRecForm = new ShowRecordingForm(ref dateTimeFrom, ref dateTimeTo);
				m_Logging = new Logging(ref m_ShowRecForm);
			}
			else
				m_Logging = new Logging();

			m_ProgressFile = new ProgressFile(progressFileName);
		}

		/// <summary>
		/// Production entry: test UI disabled, so ShowRecForm stays null.
		/// </summary>
		public ApplicationFlowManager( string progressFileName )
		{
			m_TestUIEnabled = false;
			m_Logging = new Logging();
			m_ProgressFile = new ProgressFile(progressFileName);
		}

		//***************************************************
		// user functions
		//***************************************************
		public void MainFunction()
		{
			const string topic = @"TApplicationFlowManager::MainFunction";
			string resText;


			// init start of algo e.g. set timer variable
			resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Starting");
			Trace( 2, 1, @"---------------------------------------------------------", "", "", "" );
			Trace( 2, 1, resText, topic, "", "" );

			// A failed connection ends the run before the progress file is read; ConnectToDB has
			// already written the error status.
			if( !ConnectToDB() )
			{
				resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Ending");
				Trace( 1, 1, resText, topic, "", "" );
				return;
			}

			if( m_TestUIEnabled )
			{
				resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/TestMode");
				Trace( 4, 1, resText, topic, "", "" );
				// The form is hidden, initialized, then shown modally; any exception from
				// ShowDialog is swallowed so the disconnect below still runs.
				m_ShowRecForm.Visible=false;
				m_ShowRecForm.Init();
				try
				{
					m_ShowRecForm.ShowDialog();
				}
				catch {}
			}
			else
			{
				int recId=0;
				if( m_ProgressFile != null )
				{
					recId = m_ProgressFile.GetRecordId();
					// A record id below 1, for example 0, ends the run; the id is passed as the
					// trace's value field.
					if( recId < 1)
					{
						DisconnectDB();
						resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Ending");
						Trace( 2, 1, resText, topic, Convert.ToString(recId), "" );
						return;
					}
				}
				else
				{
					resText = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
					Trace( 1, 1, resText, topic, "", "" );
					DisconnectDB();
					resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Ending");
					Trace( 2, 1, resText, topic, "", "" );
					return;
				}

				RecordingRepository recs = new RecordingRepository();

				try
				{
					// Each exception type is only logged; execution continues to jobs.Initialize
					// with the repository in whatever state Load left it.
					recs.Load(recId);
				}
				catch(OsDatException e)
				{
					string st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
					Trace( 1, 1, st, topic, Convert.ToString(recId), "" );
				}
				catch(InfoException e)
				{
					string st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
					Trace( 1, 1, st, topic, Convert.ToString(recId), "" );
				}
				catch(Exception e)
				{
					string st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
					Trace( 1, 1, st, topic, Convert.ToString(recId), "" );
				}

				JobManager jobs = null;
				if(jobs==null)
					jobs = new JobManager();
							
				// When Initialize returns false no report is produced and control falls through to
				// the disconnect.
				if(jobs.Initialize(ref recs))
				{
					// Too many values: a single error result is built on a placeholder job
					// carrying the record id and MainRec device data, reported with bAllReported
					// false, stored, and the run ends without starting any session.
					if( jobs.IsLimitedValuesReached() )
					{
                        ResultManager results = new ResultManager();
						resText = TeflAgentFrame.GetResText("##/Resources/Recording/LimitedValuesReached/ToManyValues");
						TeflAgentFrame.SetMainResultStatus(resText, "ApplicationFlowManager::MainFunction", 1);

						ErrorResultException exc = new ErrorResultException(resText, 0);
						Job job = new Job(0,0,0);	// parameters won't be used
						job.JobRecId = recId;
						job.JobRec.DeviceName = recs.MainRec.DeviceName;
						job.JobRec.TimeString = recs.MainRec.TimeString;
						job.JobRec.DeviceType = recs.MainRec.DeviceType;
						results.AddErrorResult(job,exc);
						bool bAllReported = false;
						Result mainResult = results.GetMainResult();
                		results.CreateAsciiReport( ref mainResult, bAllReported );
						results.Store(ref mainResult);

						DisconnectDB();
						resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Ending");
						Trace( 2, 1, resText, topic, "", "" );
						return;
					}

					ForEachJobInJobs( ref recs, ref jobs, recId );
				}
			}

			DisconnectDB();
			resText = TeflAgentFrame.GetResText("##/Resources/AppInfo/Ending");
			Trace( 2, 1, resText, topic, "", "" );
		}


		/// <summary>
		/// Runs each job's stages in order (PSD ini file, COMTRADE export, input load, diagnostic,
		/// result pickup); each stage runs only if the previous returned true and no abort is set,
		/// while EndSession and CloseSession run for every initialized session. Afterwards it
		/// reports and stores the collected results and deletes the runtime folder.
		/// </summary>
		public void ForEachJobInJobs( ref RecordingRepository recs, ref JobManager jobs, int recordId )
		{
			ResultManager results = new ResultManager();
			string st;

			bool bJobErrorExist = false;
			int jobsSize = jobs.GetJobsSize();

			// no job exist
			if( jobsSize < 1 )
			{
				// With no jobs, an error result is still added so the report has an entry to show;
				// jobsSize is then read again.
				st = TeflAgentFrame.GetResText("##/Resources/Job/NoJob");
				ErrorResultException exc = new ErrorResultException(st, 0);
				Job job = new Job(0,0,0);	// parameters won't be used
				job.JobRecId = recordId;
				job.JobRec.DeviceName = recs.MainRec.DeviceName;
				job.JobRec.TimeString = recs.MainRec.TimeString;
				job.JobRec.DeviceType = recs.MainRec.DeviceType;
				results.AddErrorResult(job,exc);

				jobsSize = jobs.GetJobsSize();
			}

			SessionManager sessions = new SessionManager();

			for(int i=0; i<jobsSize; ++i)							// for each job element in jobs
			{
				Job job = new Job(0,0,0);
				job = jobs.GetJob(i);	// first get the job information out of the array...
				// An abort returns immediately, skipping the report and DeleteRuntimeFolder.
				if( ApplicationAbort() )
					return;

				Session session = sessions.CreateSession(ref job);		// .. and than create the session object

				// initialize session
				if( !session.Initialize(ref results) )
				{
					// The break leaves later jobs unprocessed, skips EndSession and CloseSession
					// for this session, and the flag suppresses the report.
					bJobErrorExist=true;
					break;
				}
				// Run jobs
				if( session.CreatePsdIniFile() && !ApplicationAbort() )
				{
					if( session.ExportComtrade() && !ApplicationAbort() )
					{
						if( session.LoadInputData( ref results ) && !ApplicationAbort() )
						{
							if( session.RunDiagnostic( ref results ) && !ApplicationAbort() )
							{
								session.PickUpResults( ref results );
							}
						}
					}
				}
				// close actual session
				session.EndSession( ref results );
				// Reached whether or not the stages above succeeded.
				session.CloseSession(ref results);
			}

			// After sessions creation and deletion, report the results, if application is not aborted from front-end
			if( !bJobErrorExist && !ApplicationAbort() ) 
			{
        		bool bAllReported = true;
				// bAllReported is false only when there was no job.
				if( jobsSize < 1 ) bAllReported=false;   // No Job due Input Data
				Result mainResult = results.GetMainResult();

				// With no main result but at least one result, the first job result becomes the
				// main result and the entry at index 0 is removed.
				if( mainResult == null && results.GetNrOfResults() > 0 )
				{
					mainResult = results.GetFirstJobResult();
					results.Remove(0);
				}

                results.CreateAsciiReport( ref mainResult, bAllReported);
				// Abort is checked again, so a report can be created but not stored when the flag
				// is set in between.
				if( !ApplicationAbort() )
					results.Store( ref mainResult );
			}

			// Runs after normal completion and after a session init failure, but not after an
			// abort inside the loop.
			sessions.DeleteRuntimeFolder();
		}


		// writes all T&FL-Agent settings in the respective progress file
		public void WriteIniValue( string section, string key, string val )
		{
			string sLine="";

			try
			{
				// Frame 1 is the caller's frame; GetFileLineNumber yields 0 when no debug symbols
				// are available. sLine is used only for the trace when there is no progress file.
				StackFrame fr = new StackFrame(1,true);
				if(fr!=null)
				{
					sLine= fr.GetFileLineNumber().ToString();
				}
			}
			catch{ sLine="-1"; }

			if( m_ProgressFile != null )
			{
				m_ProgressFile.WriteIniValue(section,key,val);
			}
			else
			{
				string resText = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
				m_Logging.Trace( 1, 1, resText, "ApplicationFlowManager::WriteIniValue", "", sLine );
			}
		}

		public void SetCurrentStatusInProgressFile( string statusText, string line )
		{
			if( m_ProgressFile != null )
			{
				// These three setters differ only in the Info key: CurrentStatus, MainResult or
				// Result.
				m_ProgressFile.WriteIniValue("Info", "CurrentStatus", statusText);
			}
			else
			{
				string st = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
				m_Logging.Trace( 1, 1, st, "ApplicationFlowManager::SetCurrentStatusInProgressFile", "", line );
			}
		}

		public void SetMainResultStatusInProgressFile( string statusText, string line )
		{
			if( m_ProgressFile != null )
			{
				m_ProgressFile.WriteIniValue("Info", "MainResult", statusText);
			}
			else
			{
				string st = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
				m_Logging.Trace( 1, 1, st, "ApplicationFlowManager::SetCurrentStatusInProgressFile", "", line );
			}
		}

		public void SetResultStatusInProgressFile( string statusText, string line )
		{
			if( m_ProgressFile != null )
			{
				m_ProgressFile.WriteIniValue("Info", "Result", statusText);
			}
			else
			{
				string st = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
				m_Logging.Trace( 1, 1, st, "ApplicationFlowManager::SetRusultStatusInProgressFile", "", line );
			}
		}

		/// <summary>
		/// Returns the tolerance stored in the registry, defaulting to 60. Opening the key fails
		/// (logged) or the key is absent: 60. Value absent: 60 is written back as an integer and
		/// logged. String value such as "90": converted to 90 and rewritten as an integer.
		/// Non-numeric or out-of-range value: conversion throws, the error is logged and 60 is
		/// returned. The key is opened writable so the write-backs can happen.
		/// </summary>
		public int GetToleranceTimeInterface()
		{
			int tolerance = 60;					// default value
			string sKeyName = @"SOFTWARE\Siemens\TeflAgent\Settings";
			string sValueName = "ToleranceTimeInterval";
			RegistryKey machineKey = Registry.LocalMachine;
			RegistryKey teflKey = null;
			try
			{
				teflKey = machineKey.OpenSubKey(sKeyName, true);
			}
			catch(System.Exception e)
			{
				string st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.Trace( 1, 1, st, "GetToleranceTimeInterface", "", "" );
				return tolerance;
			}

			if( teflKey == null )
				return tolerance;

			try
			{
				Object nObject = teflKey.GetValue(sValueName, "Not valid");

				// The default text acts as a marker, so a stored string with exactly this text is
				// also treated as missing and overwritten.
				if( nObject.Equals("Not valid") )		// if not exist write and use default value
				{
					teflKey.SetValue( sValueName, Convert.ToInt32(tolerance));
					string resText = TeflAgentFrame.GetResText("##/Resources/Registry/NotCorrect/WrongKey");
					string st = string.Format(resText, sValueName, tolerance );
					TeflAgentFrame.Trace( 1, 1, st, "GetToleranceTimeInterface", "", "" );
				}
				else
				{
					if( nObject is System.String )
					{
						// Conversion happens before SetValue, so a bad string throws and the
						// stored entry is left unchanged.
						tolerance = Convert.ToInt32(nObject); // for backward compatibility to the old reg entry
						teflKey.SetValue("ToleranceTimeInterval", tolerance);
					}
					else
					{
						tolerance = Convert.ToInt32(nObject);
					}
				}
			}

			catch(System.FormatException e )
			{
				string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/FormatException");
				string st = string.Format(resText, e.GetType().Name );
				TeflAgentFrame.Trace( 1, 1, st, "GetToleranceTimeInterface", "", "" );
			}
			catch(System.OverflowException e)
			{
				string resText = TeflAgentFrame.GetResText("##/Resources/Exception/Convert/OverflowException");
				string st = string.Format(resText, e.GetType().Name );
				TeflAgentFrame.Trace( 1, 1, st, "GetToleranceTimeInterface", "", "" );
			}
			catch(System.Exception e)
			{
				string st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.Trace( 1, 1, st, "GetToleranceTimeInterface", "", "" );
			}
			finally
			{	
				if( teflKey != null )
				{
					// Runs on every path after a successful open, including the conversion
					// failures.
					teflKey.Close();
				}
			}
			return tolerance;
		}

		public string GetLanguageCodeXpEva()
		{
			string languageCodeXpEva="";

			// Without a progress file the empty string is returned.
			if( m_ProgressFile != null )
			{
				languageCodeXpEva=m_ProgressFile.ReadIniValue("Calculation","LanguageCode");
			}

			return languageCodeXpEva;
		}

		public void Trace(int classNo, int levelNo, string text, string topic, string values, string line )
		{
			// --> important to get correct Line
			if( line.Length < 1 )
			{
				try
				{
					StackFrame fr = new StackFrame(1,true);
					if(fr!=null)
					{
						line= fr.GetFileLineNumber().ToString();
					}
				}
				catch{ line="-1"; }
			}

			// With no Logging object the message is dropped silently.
			if( m_Logging != null )
			{
				m_Logging.Trace( classNo, levelNo, text, topic, values, line );
			}
		}

		private bool ConnectToDB()
		{
			// Despite its name, true here means success; any exception sets it false, and the
			// exception type and message go to the main result status.
			bool bErrorExist = true;
			string st;

			st = TeflAgentFrame.GetResText("##/Resources/Database/Connect/Beginning");
			TeflAgentFrame.SetCurrentStatus(st, "ApplicationFlowManager::ConnectToDB");

			try
			{
				Connect.ConnectToDB();
			}
			catch(OsDatException e)
			{
				bErrorExist = false;
				st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::ConnectToDB", 1 );
			}
			catch(InfoException e)
			{
				bErrorExist = false;
				st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::ConnectToDB", 1 );
			}
			catch(Exception e)
			{
				bErrorExist = false;
				st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::ConnectToDB", 1 );
			}

			if(bErrorExist)
			{
				st = TeflAgentFrame.GetResText("##/Resources/Database/Connect/Ok");
				TeflAgentFrame.SetResultStatus( st, "ApplicationFlowManager::ConnectToDB", 2 );
			}
			else
			{
				st = TeflAgentFrame.GetResText("##/Resources/Database/Connect/Error");
				TeflAgentFrame.SetResultStatus( st, "ApplicationFlowManager::ConnectToDB", 1 );
			}
			return bErrorExist;
		}


		private bool DisconnectDB()
		{
			// Same convention as ConnectToDB: true means the disconnect succeeded.
			bool bErrorExist = true;
			string st;

			st = TeflAgentFrame.GetResText("##/Resources/Database/Disconnect/Beginning");
			TeflAgentFrame.SetCurrentStatus(st, "ApplicationFlowManager::DisconnectToDB");

			try
			{
				Connect.DisconnectDB();
			}
			catch(OsDatException e)
			{
				bErrorExist = false;
				st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::DisconnectDB", 1 );
			}
			catch(InfoException e)
			{
				bErrorExist = false;
				st = string.Format("{0}: {1}", e.GetType().Name,e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::DisconnectDB", 1);
			}
			catch(Exception e)
			{
				bErrorExist = false;
				st = string.Format("Exception: {0}",e.Message);
				TeflAgentFrame.SetMainResultStatus( st, "ApplicationFlowManager::DisconnectDB", 1 );
			}

			if(bErrorExist)
			{
				st = TeflAgentFrame.GetResText("##/Resources/Database/Disconnect/Ok");
				TeflAgentFrame.SetResultStatus( st, "ApplicationFlowManager::DisconnectToDB", 2);
			}
			else
			{
				st = TeflAgentFrame.GetResText("##/Resources/Database/Disconnect/Error");
				TeflAgentFrame.SetResultStatus( st, "ApplicationFlowManager::DisconnectToDB", 2 );
				// ApplicationAbort is called here only for its logging when Abort is set; its
				// result does not change the return value.
				ApplicationAbort();
			}
			return bErrorExist;
		}


		private bool ApplicationAbort()
		{
			if( m_ProgressFile != null )
			{
				// Read fresh on each call, so a value written to the file during the run takes
				// effect at the next check; only the exact text "1" counts, so "true" or "1 " does
				// not abort.
				string abort = m_ProgressFile.ReadIniValue("Application","Abort");
			
				if(abort=="1")
				{
					string st = TeflAgentFrame.GetResText("##/Resources/ProgressFile/Aborting");
					st = string.Format(st, m_ProgressFile.FileName);
					// Logged on every call that finds the flag, so repeated checks produce
					// repeated entries.
					m_Logging.Trace( 2, 1, st, "ApplicationFlowManager::ApplicationAbort", "", "" );
					return true;
				}
			}
			else
			{
				string resText = TeflAgentFrame.GetResText("##/Resources/ProgressFile/NoProgressFile");
				// A missing progress file is logged and treated as no abort.
				m_Logging.Trace( 1, 1, resText, "ApplicationFlowManager::ApplicationAbort", "","" );
			}

			return false;
		}
	}
}
