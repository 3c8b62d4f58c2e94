namespace Siemens.Energy.Oscop.Tefl.Agent
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.IO;
    using System.Text;
    using System.Globalization;

    using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
    using OscopDatabase = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
    using StructOS_SUBSTATION_ELEMENT = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.StructOS_SUBSTATION_ELEMENT;
    using StructOS_LINE = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.StructOS_LINE;
    using StructOS_DIRECTORY = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.StructOS_DIRECTORY;
    using StructOS_SECTION = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.StructOS_SECTION;
    using StructOS_NETWORK = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.StructOS_NETWORK;
    using Siemens.Energy.Oscop.Tefl.Agent;
    using System.Windows.Forms;

	/// <summary>
	/// <p>Base class that represents a job that has to
	/// be processed by the TEFL interface.<br>
	/// Each job is related to a line feeder and a busbar feeder. Optionally
	/// the remote side feede can be specified also.
    /// </p>
	/// <p><b>Permissions:</b><br>
	/// Everybody is allowed to create this object
    /// </p>
	/// </summary>
	public class Job
	{
        private int m_FeederId = 0;
        private int m_BusbarId = 0;
        private int m_LineId = 0;
        private int m_RemoteFeederId = 0;
        private int m_RemoteBusbarId = 0;
        private int m_NetworkId = 0;
        private int m_SessionNumber = 0;
        private string m_SessionFolder = "";
        private float m_LineLength = 0.0F;
        private String m_FaultVersion = "";
        private bool m_IsSEFL = false;
        private bool m_IsDLFL = false;
        private bool m_bDoubleLine = false;
        // job recording and rem. fdr recording
        private Recording m_JobRec = null;
        private Recording m_RemoteRec = null;

        // errors
        private ErrorResultException m_ErrResException = null;

        #region Properties
		/// <summary>
		/// Gets/Sets the ID of the related line feeder
		/// </summary>
		public int FeederId
		{
			get { return m_FeederId; }
			set { m_FeederId = value; }
		}
		/// <summary>
		/// Gets/Sets the ID of the related busbar feeder
		/// </summary>
		public int BusbarId
		{
			get { return m_BusbarId; }
			set { m_BusbarId = value; }
		}
		/// <summary>
		/// Gets/Sets the ID of the rerated remote side feeder
		/// </summary>
		public int RemoteFeederId
		{
			get { return m_RemoteFeederId; }
			set { m_RemoteFeederId = value; }
		}
		/// <summary>
		/// Gets/Sets the running session number (incremented during parameter studies)
		/// </summary>
		public int SessionNumber
		{
			get { return m_SessionNumber; }
			set { m_SessionNumber = value; }
		}
		/// <summary>
		/// Gets/Sets the folder (path) where all session results are stored
		/// </summary>
		public String SessionFolder
		{
			get { return m_SessionFolder; }
			set { m_SessionFolder = value; }
		}
		/// <summary>
		/// Gets/Sets the ID of the remote side busbar feeder
		/// </summary>
		public int RemoteBusbarId
		{
			get { return m_RemoteBusbarId; }
			set { m_RemoteBusbarId = value; }
		}
		/// <summary>
		/// Gets/Sets the network id
		/// </summary>
		public int NetworkId
		{
			get { return m_NetworkId; }
			set { m_NetworkId = value; }
		}
		/// <summary>
		/// Gets/Sets the ID of the OSCOP recording of the current job/busbar
		/// </summary>
		public int JobRecId
		{
			get 
            {
                if ( m_JobRec != null )
                {
                    return m_JobRec.RecordId; 
                }
                return 0;
            }
			set 
            {
                if ( m_JobRec != null )
                {
                    m_JobRec.RecordId = value; 
                }
            }
		}
		/// <summary>
		/// Gets the ID of the OSCOP recording from remote side of the current
        /// busbar feeder
		/// </summary>
		public int RemoteRecId
		{
			get 
            {
                if ( m_RemoteRec != null )
                {
                    return m_RemoteRec.RecordId; 
                }
                return 0;
            }
		}
        /// <summary>
        /// Gets/Sets the ID of the related feeder's line object
        /// </summary>
        public int LineId
        {
            get { return m_LineId; }
            set { m_LineId = value; }
        }
        /// <summary>
        /// Returns the job's recording 
        /// </summary>
        public Recording JobRec
        {
            get
            {

                return m_JobRec;
            }
        }
        /// <summary>
        /// Returns the remote job's recording
        /// </summary>
        public Recording RemoteJobRec
        {
            get
            {
                return m_RemoteRec;
            }
        }
        /// <summary>
        /// Gets/Sets the error Result message that related 
        /// feeder of a failed job.
        /// </summary>
        public ErrorResultException ErrResException
        {
            get
            {
                return m_ErrResException;
            }
            set
            {
                m_ErrResException = value;
            }
        }
        /// <summary>
        /// Gets/Sets the line length
        /// </summary>
        public float LineLength
        {
            get { return m_LineLength; }
            set { m_LineLength = value; }
        }
        /// <summary>
        /// Gets/Sets the FaultVersion which located after \Faulting 
        /// in FaultFolder (ex: c:\test\Faulting_xxx) 
        /// The xxxx is the value. This value usually is Execution ID.
        /// </summary>
        public String FaultVersion
        {
            get { return m_FaultVersion; }
            set { m_FaultVersion = value; }
        }
        /// <summary>
        /// Gets teh job is ShortElementFault
        /// </summary>
        public bool IsSEFL
        {
            get { return m_IsSEFL; }
        }
        /// <summary>
        /// Gets if job is SingleLine or DoubleLine Fault
        /// </summary>
        public bool IsDLFL
        {
            get { return m_IsDLFL; }
        }

        /// <summary>
        /// Returns whether a double-line connection exists between feeder and remote feeder.
        /// </summary>
        public bool DoubleLine
        {
            get { return m_bDoubleLine; }
            set { m_bDoubleLine = value; }
        }

		#endregion // Properties


		#region Methods (public)

        /// <summary>
        /// <p>
        /// Constructor of the Job class. A job is related to a feeder and a busbar
        /// which can be specified using the parameters. Optionally
		/// the remote side feeder can be identified also.
        /// </p>
		/// <p><b>Permissions:</b><br>
		/// Everybody is allowed to execute this method
        /// </p>
        /// <param name="feederId">is the ID of the related line feeder</param>
        /// <param name="busbarId">is the ID of the related busbar feeder</param>
        /// <param name="networkId">is the ID of the related network</param>
        /// </summary>
        public Job(int feederId, int busbarId, int networkId)
        {
            // init 
            m_FeederId = feederId;
            m_BusbarId = busbarId;
            m_NetworkId = networkId;

            m_RemoteRec = new Recording();
            m_JobRec = new Recording();
        }
		/// <summary>
		/// <p>Initializes a new recording with the config values of the specified one.<br>
		/// The new values to be assigned are read from the parameters.
        /// </p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// <br>
		/// </p>
        /// </summary>
        /// <param name="rec">is the recording that config values from</param>
		/// <param name="feederId">is the id of the new feeder</param>
		/// <param name="busbarId">is the id of the new busbar</param>
		/// <param name="networkId">is the id of the new network</param>
		/// <param name="lineId">is the id of the new line</param>
		/// <param name="jobRec">receives the new recording on success</param>

        public static bool InitRecording(ref Recording rec, int feederId, int busbarId, int networkId, int lineId, ref Recording jobRec)
        {
            AnalogRecordingChannel recCh = new AnalogRecordingChannel();
            Recording recNew = new Recording();

            recNew.Init(ref rec);
            recNew.SetElementNames(feederId, busbarId);
            recNew.SetNetwork(networkId);
            recNew.LineId = lineId;

            // write ct_start_pt to new recording
            rec.CtStartPoint = recNew.CtStartPoint;

            // check if all channels are available
            // feeder current
            if (!rec.FindChannel(feederId, OscopDatabase.Quantity.CURRENT,
                OscopDatabase.Phase.PHASEL1, ref recCh))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);

            if (!rec.FindChannel(feederId, OscopDatabase.Quantity.CURRENT,
                OscopDatabase.Phase.PHASEL2, ref recCh))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);

            if (!rec.FindChannel(feederId, OscopDatabase.Quantity.CURRENT, 
                OscopDatabase.Phase.PHASEL3, ref recCh))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);
            // feeder or busbar voltage dependent on ct_start_pt
            if (!(rec.FindChannel(feederId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL1, ref recCh) ||
                rec.FindChannel(busbarId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL1, ref recCh)))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);

            if (!(rec.FindChannel(feederId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL2, ref recCh) ||
                rec.FindChannel(busbarId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL2, ref recCh)))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);

            if (!(rec.FindChannel(feederId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL3, ref recCh) ||
                rec.FindChannel(busbarId, OscopDatabase.Quantity.VOLTAGE,
                OscopDatabase.Phase.PHASEL3, ref recCh)))
            {
                return false;
            }

            recNew.AddChannel(ref recCh);

            jobRec = recNew;

            return true;
        }

        /// <summary>
        /// <p>Initializes a new recording with the config values  from the
        /// specified one. The new values to be assigned are read from the
        /// parameters.
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="rec">is the recording that config values from</param>
        /// <returns>true if success, otherwise false</returns>

        public bool Init(ref Recording rec)
        {
            return InitRecording(ref rec, m_FeederId, m_BusbarId, m_NetworkId, m_LineId, ref m_JobRec);
        }

        /// <summary>
        /// Gets the line property of the job feeder.
        /// </summary>
        /// <returns>true on success otherwise false</returns>
        public bool GetLineProperty()
        {
            bool res = true;
            try
            {
                OscopDatabase.Transaction.StartRead();

                StructOS_SUBSTATION_ELEMENT structElement = new StructOS_SUBSTATION_ELEMENT();
                StructOS_LINE structLine = new StructOS_LINE();

                short nRes = OsDat.findRemoteFeeder(FeederId, ref structElement, ref structLine);
                if ((nRes < 0) && (nRes != -4))
                {
                    throw (new OsDatException(nRes));
                }
                LineId = structLine.line_id;
                LineLength = structLine.line_length;

                if(structLine.double_line == 1)
                {
                    DoubleLine = true;
                }
                else
                {
                    DoubleLine = false;
                }
            }
            catch (OsDatException e)
            {
                res = false;
                throw (e);
            }
            catch (InfoException e)
            {
                res = false;
                throw (e);
            }
            catch (Exception e)
            {
                res = false;
                throw (e);
            }
            finally
            {
                OscopDatabase.Transaction.EndRead();
            }
            return res;
        }

        /// <summary>
        /// <p>Searches in all recordings of the passed recordings until to find
        /// one with SUBSTATION_MEASUREMENT device with, feeder attribute of its
        /// channel groups is equal with remote feeder id and the element id
        /// of the device is the same as tefl rem feeder id this. If found initializes
        /// this single job's (related feeder) remore recording with all
        /// needed config values according to the current recording.</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="recs">is the a list of recordings that is searched in.</param>
        /// <returns>true on success othwerwise false</returns>

        public bool FindRemoteChannels(ref RecordingRepository recs)
        {
            m_IsDLFL = DoubleLine;

            bool res = true;
            try
            {
                OscopDatabase.Transaction.StartRead();

                StructOS_SUBSTATION_ELEMENT structElement = new StructOS_SUBSTATION_ELEMENT();
                StructOS_LINE structLine = new StructOS_LINE();

                // get remote feeder of the job feder
                short nRes = OsDat.findRemoteFeeder(FeederId, ref structElement, ref structLine);
                if ((nRes < 0) && (nRes != -4))
                {
                    throw (new OsDatException(nRes));
                }
                String strMessage = "";
                String strMessage1 = "";
                String strAttributes = "";

                // show info message if remote feeder is not found
                if (
                    (structElement.element_id == 0) ||
                    (structLine.line_id == 0) 
                  )

                {
                    strMessage = TeflAgentFrame.GetResText("##/Resources/Job/FoundLineId");
                    strMessage1 = String.Format(strMessage, structLine.line_id);
                    strAttributes = String.Format("LineId:{0}", structLine.line_id);

                    TeflAgentFrame.Trace((int)TraceingMessageType.Message, 
                        (int)TraceingMessageAttribute.Verbose,
                        strMessage1, "Job::FindRemoteChannels", strAttributes, "");

                    // set sefl
                    m_IsSEFL = true;

                    return false;
                }
                // clear sefl
                m_IsSEFL = false;

                // temporarily store remote element and busbar
                RemoteFeederId = structElement.element_id;
                RemoteBusbarId = structElement.busbar_id;
                
                int netid = structElement.network_id;
                // now find remote recording and initialize the
                // remote rec depending on this recording
                
                Recording recInit = new Recording();
                res = false;

                if(DoubleLine)
                {
                    recInit = recs.MainRec;
                    //try to find the channels first in the same recording.
                    res = InitRecording(ref recInit, RemoteFeederId, RemoteBusbarId, netid, structLine.line_id, ref m_RemoteRec);
                    if(res)
                        recInit.MarkCurrentFromRemoteFeeder(netid, RemoteFeederId, RemoteBusbarId);
                }
                //try the other recordings related to the same tefl device id
                if (!res && recs.FindRecording((int)structElement.tefl_device_id, ref recInit))
                {
                    // found : so copy to the remote recording all values needed
                    res = InitRecording(ref recInit, RemoteFeederId, RemoteBusbarId, netid, structLine.line_id, ref m_RemoteRec);
                }
                //then try the tefl list.
                if (!res)
                {
                    for (int j = 0; j < recs.m_RelatedRecList.Count; j++)
                    {
                        recInit = (Recording)recs.m_RelatedRecList[j];
                        res = InitRecording(ref recInit, RemoteFeederId, RemoteBusbarId, netid, structLine.line_id, ref m_RemoteRec);
                        if (res)
                            break;
                    }
                }

                if(res)
                {
                    strMessage = TeflAgentFrame.GetResText("##/Resources/Job/FoundRemoteFeeder");
                    strMessage1 = String.Format(strMessage, RemoteFeederId);
                    strAttributes = String.Format("RemoteFeederId:{0}", RemoteFeederId);

                    TeflAgentFrame.Trace((int)TraceingMessageType.Message, 
                        (int)TraceingMessageAttribute.Verbose,
                        strMessage1, "Job::FindRemoteChannels", strAttributes, "");
                }

                // set sefl
                m_IsSEFL = !res;
            }
            catch (OsDatException e)
            {
                res = false;
                throw (e);
            }
            catch (InfoException e)
            {
                res = false;
                throw (e);
            }
            catch (Exception e)
            {
                res = false;
                throw (e);
            }
            finally
            {
                OscopDatabase.Transaction.EndRead();
            }
            return res;
        }

        /// <summary>
        /// <p>Writes fault data of the current recording into the passed files
        /// in comtrade format.</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="fileNameCFG">is the path of file where cfg data should be written</param>
        /// <param name="fileNameDAT">is the path of file where cfg data should be written</param>
        /// <returns>true on success othwerwise false</returns>
        public bool ExportComtrade(String fileNameCFG, String fileNameDAT)
        {
            bool bRemote = false;

            if (!m_JobRec.ExportComtrade(fileNameCFG, fileNameDAT, bRemote))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// <p>Writes fault data of the current recording into the passed files
        /// in comtrade format.</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="fileNameRemoteCFG">is the path of file where cfg data from remote rec should be written</param>
        /// <param name="fileNameRemoteDAT">is the path of file where cfg data from remote rec should be written</param>
        /// <returns>true on success othwerwise false</returns>
        public bool ExportComtradeRemote(String fileNameRemoteCFG, String fileNameRemoteDAT)
        {
            bool bRemote = false;
            if (m_JobRec.DeviceId == m_RemoteRec.DeviceId)
            {
                bRemote = true;
            }

            if (!m_RemoteRec.ExportComtrade(fileNameRemoteCFG, fileNameRemoteDAT, bRemote))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// <p>
        /// <b>Creates a new PSD.INI file in the specified session directory</b>
        /// To collect the needed data look into OSCOP database uses
        /// the attributes of the job (defined in constructor) and 
        /// the remote rem. recording object (created in FindRemoteChannels)
        /// to identify the needed database items.</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="sessionFolder">is the folder where PSD.INI should be written in</param>
        /// <returns>true on success othwerwise false</returns>
        public bool CreatePsdIniFile(String sessionFolder)
        {
            String psdFile = sessionFolder + "\\PSD.INI";

            // set current status
            String strText = TeflAgentFrame.GetResText("##/Resources/Job/Beginning");
            String strStatus = String.Format(strText, psdFile);
            TeflAgentFrame.SetCurrentStatus(strStatus, "Job::CreatePsdIniFile");

            if(File.Exists(psdFile))
            {
                Delete(psdFile);
            }

            ConvertFile file = new ConvertFile(psdFile, true);

            bool res = true;
            int numberOfStations = 0;
            int numberOfFeeders = 0;
            int numberOfLineSections = 0;
            int numberOfDevices = 0;
            int numberOfAnalogChannels = 0;
            int numberOfNodes = 0;
            int numberOfCouplings = 0;
            int dummyFeederId = 0;

            // The numbers are written with a dot whatever the user's culture, which is put back
            // at the end.
            CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
            try
            {
                OscopDatabase.Transaction.StartRead();

                // Write head data
				file.WriteLine("[General]");
				file.WriteLine("Contents=Power system description");
				file.WriteLine("Version=1.10");
                file.WriteLine("NumberOfStations=");
                file.WriteLine("NumberOfLines=");
                file.WriteLine("NumberOfNetworks=1");
                file.WriteLine("NumberOfFeeders=");
                file.WriteLine("NumberOfLineSections=");
                file.WriteLine("NumberOfDevices=");
                file.WriteLine("NumberOfAnalogChannels=");
                file.WriteLine("NumberOfNodes=");
                file.WriteLine("NumberOfLineSectionCouplings=");
                file.WriteLine("");

                // write station, device and analogchannel
                bool dummy;

                if(m_JobRec.IsComplete())
                {
                    dummy = false;
                    WriteStation(ref file, ++numberOfStations, ref m_JobRec, dummy);

                    bool isThisLine = true;
                    WriteChannelDeviceSections(ref file, ++numberOfDevices, ref numberOfAnalogChannels, ref m_JobRec, dummy, isThisLine, 1);
                }
                if (m_RemoteRec.IsComplete())
                {
                    if(!DoubleLine)
                    {
                        dummy = false;
                        WriteStation(ref file, ++numberOfStations, ref m_RemoteRec, dummy);

                        bool isThisLine = true;
                        WriteChannelDeviceSections(ref file, ++numberOfDevices, ref numberOfAnalogChannels, ref m_RemoteRec, dummy, isThisLine, 1);
                    }
                    else
                    {
                        bool isThisLine = true;
                        if (m_JobRec.DeviceId == m_RemoteRec.DeviceId) //on single device
                        {
                            dummy = true;
                            WriteStation(ref file, ++numberOfStations, ref m_RemoteRec, dummy);
                            dummy = true;
                            isThisLine = true;
                            WriteChannelDeviceSections(ref file, ++numberOfDevices, ref numberOfAnalogChannels, ref m_RemoteRec, dummy, isThisLine, 2);                        
                        }
	                    else
	                    {
                            dummy = false;
                            isThisLine = true;
                            WriteChannelDeviceSections(ref file, ++numberOfDevices, ref numberOfAnalogChannels, ref m_RemoteRec, dummy, isThisLine, 2);
	                    }

                    }
                }
                else
                {
                    dummy = true;
                    WriteStation(ref file, ++numberOfStations, ref m_RemoteRec, dummy);
                }

                // write network and line
                StructOS_DIRECTORY sectiondir = new StructOS_DIRECTORY();
                StructOS_LINE structline = new StructOS_LINE();
                structline.line_id = LineId;
                structline.network_id = NetworkId;

                short nres = OsDat.loadLine(ref structline, ref sectiondir);
                if (nres != 0)
                {
                    throw (new OsDatException(nres));
                }

                WriteLineNameSection(ref file, 1, structline.line_name);
                if(DoubleLine)
                {
                    WriteLineNameSection(ref file, 2, structline.line_name);
                }

                String networkName = "";
                WriteNetworkSection(ref file, 1, NetworkId, ref networkName);

                // write feeders
                if(FeederId > 0)
                {
                    dummy = false;
                    WriteFeederSection(ref file, ++numberOfFeeders, ref m_JobRec, dummy, ref dummyFeederId);
                }
                if(m_RemoteRec.IsComplete())
                {
                    dummy = false;
                    WriteFeederSection(ref file, ++numberOfFeeders, ref m_RemoteRec, dummy, ref dummyFeederId);
                    if(DoubleLine)
                    {
                        //DoubleLines always have two lines, without end result on feeder data when single line fault calculation faulted on line
                        dummy = true;
                        WriteFeederSection(ref file, ++numberOfFeeders, ref m_JobRec, dummy, ref dummyFeederId);
                        WriteFeederSection(ref file, ++numberOfFeeders, ref m_RemoteRec, dummy, ref dummyFeederId);
                    }
                }
                else
                {
                    dummy = true;
                    WriteFeederSection(ref file, ++numberOfFeeders, ref m_JobRec, dummy, ref dummyFeederId);
                }

                // write line sections and coupling sections
                WriteLineAndCouplingSections(ref file, ref sectiondir, ref structline, ref numberOfLineSections,
                                             ref numberOfNodes, ref networkName, ref numberOfCouplings);
            }
            catch (System.UnauthorizedAccessException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (System.ArgumentNullException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (System.ArgumentException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (System.IO.PathTooLongException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (System.NotSupportedException e)
            {
                res = false;
                strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
                String strError = String.Format(strText, e.GetType().Name, psdFile);

                // set current status
                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::CreatePsdIniFile", "", "");
            }
            catch (OsDatException e)
            {
                res = false;
                String strMiddle = String.Format("{0}: {1}", e.GetType().Name, e.Message);

                TeflAgentFrame.SetResultStatus(strMiddle, "Job::CreatePsdIniFile",
                    (int)TraceingMessageType.Error);
            }
            finally
            {
                OscopDatabase.Transaction.EndRead();
                file.Close();
                Thread.CurrentThread.CurrentCulture = currCulture;
            }

            // modify file
            IniFile pIni = new IniFile(psdFile);
            pIni.WriteIniValue("General", "NumberOfStations", numberOfStations.ToString());
            pIni.WriteIniValue("General", "NumberOfFeeders", numberOfFeeders.ToString());
            if(!DoubleLine)
            {
                pIni.WriteIniValue("General", "NumberOfLines", "1");
            }
            else
            {
                pIni.WriteIniValue("General", "NumberOfLines", "2");
            }
            pIni.WriteIniValue("General", "NumberOfLineSections", numberOfLineSections.ToString());
            pIni.WriteIniValue("General", "NumberOfDevices", numberOfDevices.ToString());
            pIni.WriteIniValue("General", "NumberOfAnalogChannels", numberOfAnalogChannels.ToString());
            pIni.WriteIniValue("General", "NumberOfNodes", numberOfNodes.ToString());
            pIni.WriteIniValue("General", "NumberOfLineSectionCouplings", numberOfCouplings.ToString());

            // set current status
            if (res)
            {
                strText = TeflAgentFrame.GetResText("##/Resources/Job/Ok");
                strStatus = String.Format(strText, psdFile);

                TeflAgentFrame.SetResultStatus(strStatus, "Job::CreatePsdIniFile",
                    (int)TraceingMessageType.Info);
            }
            else
            {
                strText = TeflAgentFrame.GetResText("##/Resources/Job/Wrong");
                String strMiddle = String.Format(strText, psdFile);

                TeflAgentFrame.SetResultStatus(strMiddle, "Job::CreatePsdIniFile",
                    (int)TraceingMessageType.Error);
            }
            return res;
        }
        #endregion // Methods (public)

		#region Methods (private)

        /// <summary>
        /// <p>Writes line and coupling sections</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="structOSSectionDir">is the related directory on OSCOP database</param>
        /// <param name="structOSLine">is the related line on OSCOP database</param>
        /// <param name="iLineSections">is current line section number</param>
        /// <param name="numberOfNodes">number of nodes written</param>
        /// <param name="networkName">network name that line belongs to</param>
        /// <param name="numOfCouplingSections">number of coupling section written</param>

        private void WriteLineAndCouplingSections(ref ConvertFile file, ref StructOS_DIRECTORY structOSSectionDir,
                                                  ref StructOS_LINE structOSLine, ref int iLineSections,
                                                  ref int numberOfNodes, ref String networkName, ref int numOfCouplingSections)
        {
            // clear sections count
            numOfCouplingSections = 0;
            short nError = 0;
            try
            {
                StructOS_SECTION structOSSection = new StructOS_SECTION();

                // iterate line sections until no element is found
                for (short ini = 0; ini < structOSSectionDir.nCountElements; ini++)
                {
                    // get the element
                    if (!OsDat.getAt(ref structOSSectionDir, ini, ref structOSSection))
                    {
                        throw (new OsDatException(nError));
                    }
                    if (!DoubleLine)
                    {
                        WriteLineSection(ref file, ini, 0, ref structOSSectionDir, ref structOSLine, ref structOSSection, ref networkName,
                            ref numberOfNodes, iLineSections);
                        iLineSections = iLineSections + 1;
                    }
                    else
                    {
                        WriteLineSection(ref file, ini, 1, ref structOSSectionDir, ref structOSLine, ref structOSSection, ref networkName,
                            ref numberOfNodes, iLineSections);
                        iLineSections = iLineSections + 1;
                        
                        WriteLineSection(ref file, ini, 2, ref structOSSectionDir, ref structOSLine, ref structOSSection, ref networkName,
                            ref numberOfNodes, iLineSections);
                        iLineSections = iLineSections + 1;
                    }
                    // write coupling if double line
                    if (DoubleLine)
                    {
						file.WriteLine(String.Format("[LineSectionCoupling{0}]", ++numOfCouplingSections));
                        file.WriteLine(String.Format("Name={0}1_Coupling{1}", file.Convert(structOSLine.line_name), numOfCouplingSections));
                        file.WriteLine(String.Format("Label={0}1_Coupling{1}", file.Convert(structOSLine.line_name), numOfCouplingSections));
                        file.WriteLine(String.Format("SectionLine1Name={0}1_{1}", file.Convert(structOSLine.line_name), file.Convert(structOSSection.section_name)));
                        file.WriteLine(String.Format("SectionLine2Name={0}2_{1}", file.Convert(structOSLine.line_name), file.Convert(structOSSection.section_name)));
                        file.WriteLine(String.Format("r0m={0}", structOSSection.r_coupling));
                        file.WriteLine(String.Format("l0m={0}", structOSSection.l_coupling));
                        file.WriteLine("Reverse=no");
                        file.WriteLine("");
                    }
                }
            }
            catch (OsDatException e)
            {
                throw (e);
            }
            catch (InfoException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// <p>Writes a line section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="idx">is the index of line section</param>
        /// <param name="structOSSectionDir">is the related directory on OSCOP database</param>
        /// <param name="structOSLine">is the related line on OSCOP database</param>
        /// <param name="structOSSection">is the line section to be exported</param>
        /// <param name="networkName">network name that line belongs to</param>
        /// <param name="numberOfNodes">number of nodes written</param>
        /// <param name="iLineSections">number of overall line sections</param>
        /// </summary>

        private void WriteLineSection(ref ConvertFile file, Int16 idx, Int16 lineIdx, ref StructOS_DIRECTORY structOSSectionDir,
                                      ref StructOS_LINE structOSLine, ref StructOS_SECTION structOSSection, ref String networkName,
                                      ref int numberOfNodes, int iLineSections)
        {
            short nError = 0;
            try
            {
                if (DoubleLine)
                {
                    int lineSectionNo = iLineSections + 1;
                    file.WriteLine(string.Format("[LineSection{0}]", lineSectionNo));
                    file.WriteLine(String.Format("Name={0}{1}_{2}", file.Convert(structOSLine.line_name), lineIdx, file.Convert(structOSSection.section_name)));
                    file.WriteLine(String.Format("Label={0}{1}_{2}", file.Convert(structOSLine.line_name), lineIdx, file.Convert(structOSSection.section_name)));
                    file.WriteLine(String.Format("Network={0}", file.Convert(networkName)));
                    file.WriteLine(String.Format("Line={0}{1}", file.Convert(structOSLine.line_name), lineIdx));
                    // Node1:
                    if (structOSSection.ordinal == 0)
                    {
                        if (lineIdx == 1)
                            file.WriteLine(String.Format("Node1=ID:{0},{1}", m_JobRec.ElementId, file.Convert(m_JobRec.ElementName)));
                        else if (RemoteJobRec.RecordId > 0)
                            file.WriteLine(String.Format("Node1=ID:{0},{1}", RemoteJobRec.ElementId, file.Convert(RemoteJobRec.ElementName)));
                        else
                            file.WriteLine(String.Format("Node1=ID:{0},{1}", m_JobRec.ElementId, file.Convert(m_JobRec.ElementName)));
                        numberOfNodes++;
                    }
					else
					{
						StructOS_SECTION pSectionPrev = new StructOS_SECTION();
						if (!OsDat.getAt(ref structOSSectionDir, (short)(idx - 1), ref pSectionPrev))
						{
							throw (new OsDatException(nError));
						}
						file.WriteLine(String.Format("Node1={0}{1}_{2}_{3}", file.Convert(structOSLine.line_name), lineIdx, file.Convert(pSectionPrev.section_name), file.Convert(structOSSection.section_name)));
						numberOfNodes++;
					}
                    // Node2:
                    if (structOSSection.ordinal == structOSSectionDir.nCountElements - 1)
                    {
                        if (m_RemoteRec.IsComplete())
                        {
							file.WriteLine(string.Format("Node2=Dummy{0}", lineIdx));
                        }
                        else
                        {
							file.WriteLine(string.Format("Node2=Dummy"));
                        }
                        numberOfNodes++;
                    }
					else
					{
						StructOS_SECTION pSectionNext = new StructOS_SECTION();
						if (!OsDat.getAt(ref structOSSectionDir, (short)(idx + 1), ref pSectionNext))
						{
							throw (new OsDatException(nError));
						}
						file.WriteLine(String.Format("Node2={0}{1}_{2}_{3}", file.Convert(structOSLine.line_name), lineIdx, file.Convert(structOSSection.section_name), file.Convert(pSectionNext.section_name)));
						numberOfNodes++;
					}
				}
				else
				{
					file.WriteLine(string.Format("[LineSection{0}]", structOSSection.ordinal + 1));
					file.WriteLine(String.Format("Name={0}", file.Convert(structOSSection.section_name)));
					file.WriteLine(String.Format("Label={0}", file.Convert(structOSSection.section_name)));
					file.WriteLine(String.Format("Network={0}", file.Convert(networkName)));
					file.WriteLine(String.Format("Line={0}", file.Convert(structOSLine.line_name)));
					// the sections run from the line's left feeder to its right feeder, whichever end the job's feeder is
					String jobNode = String.Format("ID:{0},{1}", m_JobRec.ElementId, file.Convert(m_JobRec.ElementName));
					String remoteNode = m_RemoteRec.IsComplete() ? String.Format("ID:{0},{1}", m_RemoteRec.ElementId, file.Convert(m_RemoteRec.ElementName)) : "Dummy";
					bool rightEnd = (FeederId == structOSLine.right_feeder_id);
					// Node1:
					if (structOSSection.ordinal == 0)
					{
						file.WriteLine("Node1=" + (rightEnd ? remoteNode : jobNode));
						numberOfNodes++;
					}
					else
					{
						StructOS_SECTION pSectionPrev = new StructOS_SECTION();
						if (!OsDat.getAt(ref structOSSectionDir, (short)(idx - 1), ref pSectionPrev))
						{
							throw (new OsDatException(nError));
						}
						file.WriteLine(String.Format("Node1={0}_{1}", file.Convert(pSectionPrev.section_name), file.Convert(structOSSection.section_name)));
						numberOfNodes++;
					}
					// Node2:
					if (structOSSection.ordinal == structOSSectionDir.nCountElements - 1)
					{
						file.WriteLine("Node2=" + (rightEnd ? jobNode : remoteNode));
						numberOfNodes++;
					}
					else
					{
						StructOS_SECTION pSectionNext = new StructOS_SECTION();
						if (!OsDat.getAt(ref structOSSectionDir, (short)(idx + 1), ref pSectionNext))
						{
							throw (new OsDatException(nError));
						}
						file.WriteLine(String.Format("Node2={0}_{1}", file.Convert(structOSSection.section_name), file.Convert(pSectionNext.section_name)));
						numberOfNodes++;
					}
				}
				file.WriteLine(String.Format("Length={0}", structOSSection.length));
				string type = "";
                switch(structOSSection.section_type)
                {
                    case (int)OscopDatabase.SectionType.UNDEFINED:
                        type = "UNDEFINED";
                        break;
                    case (int)OscopDatabase.SectionType.OVERHEAD:
                        type = "OVERHEAD";
                        break;
                    case (int)OscopDatabase.SectionType.CABLE:
                        type = "3P-CABLE";
                        break;
                    case (int)OscopDatabase.SectionType.CABLE1P:
                        type = "1P CABLE";
                        break;
                    case (int)OscopDatabase.SectionType.TWISTED_CABLE:
                        type = "TWISTED_CABLE";
                        break;
                    default:
                        type = "Unknown";
                        break;
                }
                file.WriteLine(String.Format("Type={0}", type));
				string modalTrans = "";
                switch(structOSSection.modal_transformation)
                {
                    case (int)OscopDatabase.ModalTransformation.UNDEFINED:
                        modalTrans = "UNDEFINED";
                        break;
                    case (int)OscopDatabase.ModalTransformation.FORTESCUE:
                        modalTrans = "FORTESCUE";
                        break;
                    case (int)OscopDatabase.ModalTransformation.CLARK_A:
                        modalTrans = "CLARK_A";
                        break;
                    case (int)OscopDatabase.ModalTransformation.CLARK_B:
                        modalTrans = "CLARK_B";
                        break;
                    case (int)OscopDatabase.ModalTransformation.CLARK_C:
                        modalTrans = "CLARK_C";
                        break;
                    default:
                        modalTrans = "Unknown";
                        break;
                }
				file.WriteLine(String.Format("ModalTransformation={0}", modalTrans));
				file.WriteLine(String.Format("g2={0}", structOSSection.reserve1));
				file.WriteLine(String.Format("r2={0}", structOSSection.r2));
				file.WriteLine(String.Format("l2={0}", structOSSection.l2));
				file.WriteLine(String.Format("c2={0}", structOSSection.c2));
				file.WriteLine("g1=0");
				file.WriteLine(String.Format("r1={0}", structOSSection.r1));
				file.WriteLine(String.Format("l1={0}", structOSSection.l1));
				file.WriteLine(String.Format("c1={0}", structOSSection.c1));
				file.WriteLine("g0=0");
				file.WriteLine(String.Format("r0={0}", structOSSection.r0));
				file.WriteLine(String.Format("l0={0}", structOSSection.l0));
				file.WriteLine(String.Format("c0={0}", structOSSection.c0));
				file.WriteLine(String.Format("NominalCurrent={0}", m_JobRec.NominalCurrent));
				file.WriteLine("");

            }
            catch (OsDatException e)
            {
                throw (e);
            }
            catch (InfoException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// <p>Writes a line name section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="lineNumber">is the line number of job line to be exported</param>
        /// <param name="strLineName">is the label string of line that belongs to job to be exported</param>

        private void WriteLineNameSection(ref ConvertFile file, int lineNumber, String strLineName)
        {
            try
            {
                file.WriteLine(string.Format("[Line{0}]", lineNumber));
                if(!DoubleLine)
                {
                    file.WriteLine(String.Format("Name={0}", file.Convert(strLineName)));
                    file.WriteLine(String.Format("Label={0}", file.Convert(strLineName)));
                }
                else
                {
                    file.WriteLine(String.Format("Name={0}{1}", file.Convert(strLineName), lineNumber));
                    file.WriteLine(String.Format("Label={0}{1}", file.Convert(strLineName), lineNumber));
                }
                file.WriteLine("");
            }
            catch (OsDatException e)
            {
                throw (e);
            }
            catch (InfoException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// <p>Writes a network section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="iNetworkSection">is the section number</param>
        /// <param name="networkId">is the networki id of network that belongs to job line section
        /// belongs to the job related feeder</param>
        /// <param name="networkName">is the label of network to be exported</param>

        private void WriteNetworkSection(ref ConvertFile file, int iNetworkSection, int networkId, ref String networkName)
        {
            try
            {
                StructOS_NETWORK structOSNetwork = new StructOS_NETWORK();
                structOSNetwork.network_id = networkId;
                // load network and save name
                short nRes = OsDat.loadNetwork(ref structOSNetwork);
                if (nRes != 0)
                {
                    throw (new OsDatException(nRes));
                }
                networkName = structOSNetwork.network_name;
                file.WriteLine(string.Format("[Network{0}]", iNetworkSection));
                file.WriteLine(String.Format("Name={0}", file.Convert(networkName)));
                file.WriteLine(String.Format("Label={0}", file.Convert(networkName)));
                file.WriteLine(String.Format("NominalVoltage={0}", structOSNetwork.nominal_voltage));
                file.WriteLine(String.Format("NominalFrequency={0}", structOSNetwork.nominal_frequency));
				string grounding = "";
                switch(structOSNetwork.grounding_mode)
                {
                    case (int)OscopDatabase.GroundingMode.UNDEFINED:
                        grounding = "UNDEFINED";
                        break;
                    case (int)OscopDatabase.GroundingMode.SOLID:
                        grounding = "SOLID";
                        break;
                    case (int)OscopDatabase.GroundingMode.RESISTANCE:
                        grounding = "RESISTANCE";
                        break;
                    case (int)OscopDatabase.GroundingMode.REACTANCE:
                        grounding = "REACTANCE";
                        break;
                    case (int)OscopDatabase.GroundingMode.IMPEDANCE:
                        grounding = "IMPEDANCE";
                        break;
                    case (int)OscopDatabase.GroundingMode.ISOLATED:
                        grounding = "ISOLATED";
                        break;
                    case (int)OscopDatabase.GroundingMode.COMPENSATED:
                        grounding = "COMPENSATED";
                        break;
                    case (int)OscopDatabase.GroundingMode.TUNED:
                        grounding = "TUNED";
                        break;
                    default:
                        grounding = "Unknown";
                        break;
                }
				file.WriteLine(string.Format("GroundingMode={0}", grounding));
				file.WriteLine("");
            }
            catch (OsDatException e)
            {
                throw (e);
            }
            catch (InfoException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// <p>Writes a station section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="stationIdx">is the idx number of station section</param>
        /// <param name="rec">is the recording that station belongs to</param>
        /// <param name="bDummy">indicates if station is invalid</param>

        private void WriteStation(ref ConvertFile file, int StationIdx, ref Recording rec, bool bDummy)
        {
            try
            {
                file.WriteLine(string.Format("[Station{0}]", StationIdx));
                if (bDummy)
                {
                    file.WriteLine(String.Format("Name={0}", "Dummy"));
                    file.WriteLine(String.Format("Label={0}", "Dummy"));
                    file.WriteLine("");
                }
                else
                {
                    file.WriteLine(String.Format("Name={0}", file.Convert(rec.SubstationName)));
                    file.WriteLine(String.Format("Label={0}", file.Convert(rec.SubstationName)));
                    file.WriteLine("");
                }
            }
            catch (OsDatException e)
            {
                throw (e);
            }
            catch (InfoException e)
            {
                throw (e);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// <p>Writes a device and channel section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="deviceNr">is the device number</param>
        /// <param name="channels">is the channel number</param>
        /// <param name="rec">recording that device and analog channel belongs to</param>
        /// <param name="dummy">indicates if invalid data should be written to section to</param>
        /// <param name="withDeviceSection">indicates if device should be written or just analog channel</param>
        /// <param name="idx">is the line index appended to the channel labels of double lines</param>
        private void WriteChannelDeviceSections(ref ConvertFile file, int deviceNr, ref int channels, ref Recording rec, bool dummy, bool withDeviceSection, int idx)
        {
            if (rec == null)
            {
                return;
            }
            try
            {
                if (withDeviceSection)
                {
                    file.WriteLine(String.Format("[Device{0}]", deviceNr));
                    if (!dummy)
                    {
                        file.WriteLine(String.Format("Name={0}", file.Convert(rec.DeviceName)));
                        file.WriteLine(String.Format("Label={0}", file.Convert(rec.DeviceName)));
                        file.WriteLine(String.Format("Station={0}", file.Convert(rec.SubstationName)));
                    }
                    else
                    {
                        file.WriteLine(String.Format("Name=Dummy"));
                        file.WriteLine(String.Format("Label=Dummy"));
                        if(m_JobRec.DeviceId == m_RemoteRec.DeviceId)
                        {
                            file.WriteLine(String.Format("Station={0}", file.Convert(m_JobRec.SubstationName)));						
                        }
                        else
                        {
                            file.WriteLine(String.Format("Station={0}", file.Convert(rec.SubstationName)));						
                        }
                    }
                    file.WriteLine("Family=PROTECTION");
                    file.WriteLine("");
                }
                int numChannels = rec.GetAnalogRecChannelCount();
                if (numChannels > 0)
                {
                    ArrayList arr = rec.AnalogRecChannelList;
                    AnalogRecordingChannel recChannel;
                    // Write all channels
                    for (int nCh = 0; nCh < numChannels; nCh++)
                    {
                        recChannel = (AnalogRecordingChannel)arr[nCh];
                        if (recChannel != null)
                        {
                            file.WriteLine(string.Format("[AnalogChannel{0}]", channels + 1));
                            if (!dummy)
                            {
                                file.WriteLine(String.Format("Device={0}", file.Convert(rec.DeviceName)));
                            }
                            else
                            {
                                if(m_JobRec.DeviceId == m_RemoteRec.DeviceId)
                                {
                                    file.WriteLine(String.Format("Device={0}", "Dummy"));						
                                }
                                else
                                {
                                    file.WriteLine(String.Format("Device={0}", file.Convert(rec.DeviceName)));						
                                }
                            }

                            file.WriteLine(string.Format("Channel={0}", nCh + 1));
                            Quantity recChQuantity = recChannel.Quantity;
                            Phase recChPhase = recChannel.Phase;

                            String strLabel = Recording.GetSignalString(ref recChQuantity, ref recChPhase);
                            String strSignal = strLabel;
                            if (DoubleLine)
                            {
                                strLabel = String.Format("{0}{1}", strLabel, idx);
                            }
                            file.WriteLine(String.Format("Label={0}", strLabel));
                            file.WriteLine(String.Format("MonitoredFeederName=ID:{0},{1}",
                                rec.ElementId, file.Convert(rec.ElementName)));
                            file.WriteLine(String.Format("Signal={0}", strSignal));
                            file.WriteLine(String.Format("ScaleFactor={0}", recChannel.ScaleFactor));
                            file.WriteLine(String.Format("TimeSkew={0}", recChannel.Skew));
                            file.WriteLine("");
                        }
                        channels++;
                    }
                }
            }
            catch (System.UnauthorizedAccessException e)
            {
                throw (e);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                throw (e);
            }
            catch (System.ArgumentNullException e)
            {
                throw (e);
            }
            catch (System.ArgumentException e)
            {
                throw (e);
            }
            catch (System.IO.PathTooLongException e)
            {
                throw (e);
            }
            catch (System.NotSupportedException e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// <p>Writes a feeder section entry to psd.ini file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="file">is the psd.ini file</param>
        /// <param name="idx">is the idx number of feeder section</param>
        /// <param name="rec">is the recording that feeder belongs to</param>
        /// <param name="dummy">indicates if invalid data should be written to section to</param>
        /// <param name="dummyFeederId">is the running number of dummy feeders written</param>

        private void WriteFeederSection(ref ConvertFile file, int idx, ref Recording rec, bool dummy, ref int dummyFeederId)
        {
            if (rec == null)
            {
                return;
            }
            try
            {
                file.WriteLine(string.Format("[Feeder{0}]", idx));
                if (dummy)
                {
                    dummyFeederId++;
                    file.WriteLine(String.Format("Name={0}{1}", "Dummy", dummyFeederId));
                    file.WriteLine(String.Format("Label={0}{1}", "Dummy", dummyFeederId));
                }
                else
                {
                    file.WriteLine(String.Format("Name=ID:{0},{1}", rec.ElementId, file.Convert(rec.ElementName)));
                    file.WriteLine(String.Format("Label=ID:{0},{1}", rec.ElementId, file.Convert(rec.ElementName)));
                }
				string feeder = "";
                switch(rec.FeederType)
                {
                    case (int)OscopDatabase.FeederType.UNDEFINED:
                        feeder = "UNDEFINED";
                        break;
                    case (int)OscopDatabase.FeederType.TRANSMISSION:
                        feeder = "TRANSMISSION";
                        break;
                    case (int)OscopDatabase.FeederType.LOAD:
                        feeder = "LOAD";
                        break;
                    case (int)OscopDatabase.FeederType.TRANSFORMER:
                        feeder = "TRANSFORMER";
                        break;
                    case (int)OscopDatabase.FeederType.GENERATOR:
                        feeder = "GENERATOR";
                        break;
                    case (int)OscopDatabase.FeederType.CAPACITOR:
                        feeder = "CAPACITOR";
                        break;
                    case (int)OscopDatabase.FeederType.INDUCTOR:
                        feeder = "INDUCTOR";
                        break;
                    case (int)OscopDatabase.FeederType.COUPLING:
                        feeder = "COUPLING";
                        break;
                    case (int)OscopDatabase.FeederType.GROUNDING:
                        feeder = "GROUNDING";
                        break;
                    case (int)OscopDatabase.FeederType.SHUNT:
                        feeder = "SHUNT";
                        break;
                    case (int)OscopDatabase.FeederType.SPARE:
                        feeder = "SPARE";
                        break;
                    default:
                        feeder = "Unknown";
                        break;
                }
				file.WriteLine(string.Format("Type={0}", feeder));
                file.WriteLine(String.Format("Network={0}", file.Convert(rec.NetworkName)));
                if (dummy)
                {
                    if (!DoubleLine)
                    {
                        file.WriteLine(String.Format("Station={0}", "Dummy"));
                    }
                    else
                    {
                        if (m_JobRec.DeviceId == m_RemoteRec.DeviceId)
                        {
                            file.WriteLine(String.Format("Station={0}", "Dummy"));
                        }
                        else
                        {
                            file.WriteLine(String.Format("Station={0}", file.Convert(rec.SubstationName)));
                        }
                    }
                }
                else
                {
                    file.WriteLine(String.Format("Station={0}", file.Convert(rec.SubstationName)));
                }
				file.WriteLine(String.Format("NominalCurrent={0}", rec.NominalCurrent));
                string strStartPoint = "";
                switch (rec.CtStartPoint)
                {
                    case (int)OscopDatabase.CurrentTransformerSite.UNDEFINED:
                        strStartPoint = "UNDEFINED";
                        break;
                    case (int)OscopDatabase.CurrentTransformerSite.LINE:
                        strStartPoint = "LINE";
                        break;
                    case (int)OscopDatabase.CurrentTransformerSite.BUSBAR:
                        strStartPoint = "BUSBAR";
                        break;
                    default:
                        strStartPoint = "Unknown";
                        break;
                }
				file.WriteLine(String.Format("CT_Starpoint={0}", strStartPoint));
				file.WriteLine(String.Format("FaultLocationRange={0}", LineLength * 1.1));
				file.WriteLine("");
          }
			catch (System.UnauthorizedAccessException e)
			{
				throw (e);
			}
			catch (System.IO.DirectoryNotFoundException e)
			{
				throw (e);
			}
			catch (System.ArgumentNullException e)
			{
				throw (e);
			}
			catch (System.ArgumentException e)
			{
				throw (e);
			}
			catch (System.IO.PathTooLongException e)
			{
				throw (e);
			}
			catch (System.NotSupportedException e)
			{
				throw (e);
			}
        }
        #endregion // Methods (private)

        #region Clean Up

        /// <summary>
        /// <p>Deletes the recently created file</p>
        /// <p><b>Permissions:</b><br>
        /// Everybody is allowed to execute this method
        /// </p>
        /// </summary>
        /// <param name="fileName">is the psd file name to be deleted</param>
        /// <returns>true on success otherwise false</returns>
        private bool Delete(String fileName)
        {
            bool res = true;
            try
            {
                // Delete the file.
                System.IO.File.Delete(fileName);
            }
            catch (System.UnauthorizedAccessException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/UnauthorizedAccessException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/DirectoryNotFoundException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.ArgumentNullException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentNullException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.ArgumentException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/ArgumentException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.IO.PathTooLongException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/PathTooLongException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.NotSupportedException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/NotSupportedException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            catch (System.IO.IOException e)
            {
                res = false;
                String strText = TeflAgentFrame.GetResText("##/Resources/Exception/File/IOException");
                String strError = String.Format(strText, e.GetType().Name, fileName);

                TeflAgentFrame.Trace((int)TraceingMessageType.Error, (int)TraceingMessageAttribute.All,
                    strError, "Job::Delete", "", "");
            }
            return res;
        }
        #endregion // Clean Up
    }
}
