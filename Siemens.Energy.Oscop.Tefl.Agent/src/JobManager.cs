using System;
using System.Collections;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
using System.Windows.Forms;

namespace Siemens.Energy.Oscop.Tefl.Agent      
{
	/// <summary>
	/// Represents the JobManager which triggers the COMTRADE export.
	/// </summary>
	public class JobManager
	{
		#region Members

		/// <summary>
		/// Jobs in creation order; Initialize only appends, so calling it twice keeps the jobs of
		/// the first call.
		/// </summary>
		private ArrayList m_arrayListJobs = null;
		private string m_Language = "";

		#endregion

		#region constructor
		/// <summary>
		/// Constructs a JobManager instance.
		/// </summary>
		public JobManager()
		{
			m_arrayListJobs = new ArrayList(); //empty
            m_Language = GetLanguageFromOscopIni();
		}
		#endregion

		#region public

		/// <summary>
		/// Initialize the JobManager from Recording. A Recording contains Channels and every
		/// Channel has Busbar and Line IDs. From that we can estimate which COMTRADEs shall be exported.
		/// Looks for the FeederID and creates a new Job.
		/// </summary>
		/// <param name="recs">base of information</param>
		/// <returns>
		/// <b>true</b> on success.<br></br>
		/// <b>false</b> failed.
		/// </returns>
		public bool Initialize(ref RecordingRepository recs)
		{
			//AnalogRecordingChannel is a derived class from RecordingChannel
			AnalogRecordingChannel recChan = new AnalogRecordingChannel();
						
			//Recording is a derived class from OscopEntity
			Recording rec = new Recording();
			rec = recs.MainRec;
			string currStat = TeflAgentFrame.GetResText("##/Resources/JobManager/Initialize/Beginning");
			TeflAgentFrame.SetCurrentStatus(currStat, "JobManager::Initialize");
		
			bool bRet = true;
			try
			{
				// Any exception ends the loop; jobs added before it stay in the list although
				// false is returned.
				for (int i=0; i < rec.m_AnalogRecChannelList.Count; i++)
				{
					recChan = (AnalogRecordingChannel) rec.m_AnalogRecChannelList[i];
					// Only the RMS channel of phase P1 with a positive FeederId starts a job, so
					// each feeder is considered once rather than once per phase or quantity.
					if ( (recChan.FeederId > 0) &&
						 (recChan.Quantity == Quantity.RMS ) &&
						 (recChan.Phase == Phase.P1) &&
						 (!FindJob(recChan.FeederId, recChan.BusbarId)) &&
						 (!recChan.MarkCurrentAsMachined))
					{
						Job job = new Job(recChan.FeederId, recChan.BusbarId, recChan.NetworkId);
						if (job.Init(ref rec))
						{
							job.GetLineProperty();
							// Remote channels are looked up in the whole repository, not only the
							// main recording, so recs is passed instead of rec.
							job.FindRemoteChannels(ref recs);
							// A job whose line property left LineId at zero or below is dropped,
							// even though Init succeeded.
							if (job.LineId > 0) 
								m_arrayListJobs.Add(job);
						}							
					}
				} //end for
			} 
			catch (OsDatException osdatEx)
			{
				// The three handlers report alike; only the exception type name in the message
				// differs.
				bRet = false;
				string errMsg = string.Format("{0}: {1}", osdatEx.GetType().Name, osdatEx.Message);
				TeflAgentFrame.SetResultStatus(errMsg, "JobManager::Initialize", ResultStatusFlags.Error);
			}
			catch (InfoException infoEx)
			{
				bRet = false;
				string errMsg = string.Format("{0}: {1}", infoEx.GetType().Name, infoEx.Message);
				TeflAgentFrame.SetResultStatus(errMsg, "JobManager::Initialize", ResultStatusFlags.Error);
			}
			catch (Exception ex)
			{
				bRet = false;
				string errMsg = string.Format("{0}: {1}", ex.GetType().Name, ex.Message);
				TeflAgentFrame.SetResultStatus(errMsg, "JobManager::Initialize", ResultStatusFlags.Error);
			}
			if (bRet)
			{
				// The job count is appended directly to the resource text, e.g. "...Found" + "3".
				currStat = TeflAgentFrame.GetResText("##/Resources/JobManager/Initialize/Found") +
					m_arrayListJobs.Count.ToString(); 
				TeflAgentFrame.SetResultStatus(currStat, "JobManager::Initialize", ResultStatusFlags.Information);
				currStat = TeflAgentFrame.GetResText("##/Resources/JobManager/Initialize/Ok");
				TeflAgentFrame.SetResultStatus(currStat, "JobManager::Initialize", ResultStatusFlags.StepSucceeded);
			}
			else
			{
				currStat = TeflAgentFrame.GetResText("##/Resources/JobManager/Initialize/Error");
				TeflAgentFrame.SetResultStatus(currStat, "JobManager::Initialize", ResultStatusFlags.Error);								 
			}
			return bRet;
		}


		/// <summary>
		/// Test, if a limit value (station value) is reached in one of the Jobs.
		/// </summary>
		/// <returns>true if a limit value is reached</returns>
		public bool IsLimitedValuesReached()
		{
			// Returns on the first job whose local or remote recording reached a limit; an empty
			// list gives false.
			for (int i=0; i<m_arrayListJobs.Count; i++)
			{				
				Job job = (Job)m_arrayListJobs[i];
				if (job.JobRec.LimitValueReached)
				{
					return true;
				}
				// RemoteJobRec is read without a null check, so every job is expected to carry a
				// remote recording.
				if (job.RemoteJobRec.LimitValueReached) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Export COMTRADEs for each Job.
		/// </summary>
		/// <param name="recs"></param>
		/// <returns></returns>
		public bool ExportComtrade(ref RecordingRepository recs)
		{
			// Stops at the first failed export; later jobs are not exported. With no jobs the
			// result is true.
			for (int i=0; i < m_arrayListJobs.Count; i++)
			{
				Job job = (Job)m_arrayListJobs[i];
				if (!ExportComtrade(ref job))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Export the COMTRADEs of one Job into the folder of a session of its own. The session is
		/// ended, so the next session gets the next number and folder and the export is kept.
		/// </summary>
		public static bool ExportComtrade(ref Job job)
		{
			// A new SessionManager is created for every job.
			SessionManager sm = new SessionManager();
			Session session = sm.CreateSession(ref job);
			bool exported = session.ExportComtrade();
			ResultManager results = new ResultManager();
			session.EndSession(ref results);
			return exported;
		}

		/// <summary>
		/// Getter method. Get the Job by index.
		/// </summary>
		/// <param name="idx">list index</param>
		/// <returns>Found Job or <b>NULL</b> if no Job was found.</returns>
		public Job GetJob(int idx)
        {
			// Out of range indices give null instead of an exception.
			if (idx < 0 || idx >= m_arrayListJobs.Count)
			{
				return null;
			}
			return (Job)m_arrayListJobs[idx];
		}
		
		/// <summary>
		/// Getter method. Get the size (number of entries) of this list.
		/// </summary>
		/// <returns>list size</returns>
		public int GetJobsSize()
		{
			return m_arrayListJobs.Count;
		}
	
		#endregion

		#region private
    
		/// <summary>
		/// Is there already a Job?
		/// </summary>
		/// <param name="feederId">Line ID</param>
		/// <param name="busbarId">Busbar ID</param>
		/// <returns><b>true</b> if found.</returns>
		private bool FindJob(int feederId, int busbarId)
		{
			for (int i = 0; i < m_arrayListJobs.Count; i++)
			{
				Job j = (Job) m_arrayListJobs[i];
				// Only FeederId is compared; busbarId is ignored, so a feeder on a second busbar
				// never gets its own job.
				if (j.FeederId == feederId)
				{
					return true;
				}
			}
			return false;
		}
    
		#endregion

		#region static

        /// <summary>
        /// Resource language file decision: Return one of "Deu", "Eng",
        /// "Fra", "It" or "Es" (short language string) depending of OSCOP language settings. 
        /// Uses the ResourceManager to get the language setting.
        /// Default is english.
        /// </summary>
        /// <returns>
        /// Suffix of the resource DLL.
        /// </returns>
        private static string GetLanguageFromOscopIni()
        {
            ResourceManager res = ResourceManager.Singleton;
            string rString = res.GetLanguageFromOSCOP();
            // OSCOP names the language with a trailing backslash, e.g. "GERMAN\\" becomes "Deu";
            // any other value, English included, gives "Eng".
            switch (rString)
            {
                case "GERMAN\\":
                    rString = "Deu"; break;
                case "FRENCH\\":
                    rString = "Fra"; break;
                case "ITALIAN\\":
                    rString = "It"; break;
                case "SPANISH\\":
                    rString = "Es"; break;
                default:
                    rString = "Eng"; break;
            }
            return rString;
        }

		#endregion
	}
}
