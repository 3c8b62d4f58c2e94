/*
 * Holds one fault-analysis result of a job, such as times, fault type, current, distance, line and
 * algorithm, and renders it as a filled report section. The constructor keeps the job and result
 * file path and loads localized algorithm names. IsAlgorithmTefl and AlgorithmShortCut later
 * compare FaultLocationAlgorithm against those names. GetResultSectionString fills a
 * TemplateParser with tag/value pairs from this result, from the job's local and remote recordings
 * and from the job's error, uses "---" for empty values, then parses the template file. Begin and
 * end times come from GetStartAndEndTime, which shifts ReferenceTime through Unix seconds and
 * reformats it for English. The > and < operators rank results by current, operating voltage and
 * station/element name.
 */
using System;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	/// <summary>
	/// Every field starts as an empty string or zero, so the Length checks in
	/// GetResultSectionString and the predicates hold unless a caller sets a string property to
	/// null.
	/// </summary>
	public class Result
	{
		#region Constructor
		/// <summary>
		/// The job is stored as given. GetResultSectionString, GetJob and both operators
		/// dereference it, so it must not be null before any of them run.
		/// </summary>
		public Result(Job job, string resultFile)
		{
			m_Job = job;
			m_ResultFile = resultFile;

			// Get result text for the algorithms
			m_TEFLAlgorithm = TeflAgentFrame.GetResText("##/Resources/Result/FaultLocationAlgorithm/TEFL");
			m_SEFLAlgorithm = TeflAgentFrame.GetResText("##/Resources/Result/FaultLocationAlgorithm/SEFL");
			m_SSEFLAlgorithm = TeflAgentFrame.GetResText("##/Resources/Result/FaultLocationAlgorithm/SSEFL");
			m_DLFLAlgorithm = TeflAgentFrame.GetResText("##/Resources/Result/FaultLocationAlgorithm/DFL");
		}
		#endregion

		#region Members
		/// <summary>
		/// Returned unchanged by IsJobMainResult; nothing in this class sets it besides the
		/// MainFault property.
		/// </summary>
		private bool m_MainFault = false;
		private string m_Weight = "";
		private float m_InitialTime = 0;
		private float m_Duration = 0;
		private float m_FinalTime = 0;
		private string m_Type = "";
		private string m_TypeTranslated = "";
		private float m_Current_kA = 0;
		private float m_Distance_km = 0;
		private float m_FaultDistanceTolerance_km = 0;
		private string m_FromStationName = "";
		private float m_FaultRelativeDistance_pc = 0;
		private float m_LineLength_km = 0;
		private string m_LineName = "";
		private float m_FaultLocationQuality_pc = 0;
		private float m_FaultResistance_Ohm = 0;
		private string m_FaultedElementName = "";
		private string m_FaultLocationAlgorithm = "";
		private float m_ResidualCost_db = 0;
		private string m_Conclusion = "";
		/// <summary>
		/// Read by GetStartAndEndTime. An empty value means the report shows "---" for begin, end
		/// and duration.
		/// </summary>
		private string m_ReferenceTime = "";
		private string m_FaultVersion = "";
		/// <summary>
		/// Supplies station, busbar and feeder names, both channel lists, the remote record, the
		/// error exception and the operating voltage used by the comparison operators.
		/// </summary>
		private Job m_Job = null;
		
		/// <summary>
		/// Initial values only; the constructor always overwrites all four with resource text.
		/// </summary>
		private string m_TEFLAlgorithm = "Two-ended fault location";
		private string m_SEFLAlgorithm = "Single-ended fault location";
		private string m_SSEFLAlgorithm = "Simple single-ended fault location";
		private string m_DLFLAlgorithm = "Double-line fault location";

		/// <summary>
		/// Short labels returned by AlgorithmShortCut. Unlike the long names, they are never
		/// localized, and "FL" is the fallback for an unknown algorithm.
		/// </summary>
		private string m_TEFLShortCutText = "TEFL";
		private string m_SEFLShortCutText = "SEFL";
		private string m_SSEFLShortCutText = "SSEFL";
		private string m_FLShortCutText = "FL";
		private string m_DLFLShortCutText = "DLFL";

		private string m_AsciiText = "";
		private string m_ResultFile = "";

		/// <summary>
		/// Placeholder written into the report for every empty string, zero value or missing time.
		/// </summary>
		private static readonly string EMPTY_LINE = "---";
		#endregion

		#region Properties

		public bool MainFault
		{
			set
			{
				m_MainFault = value;
			}
			get
			{
				return m_MainFault;
			}
		}

		public string Weight
		{
			set
			{
				m_Weight = value;
			}
			get
			{
				return m_Weight;
			}
		}
		
		/// <summary>
		/// Offset in seconds added to the reference time to get the begin time; FinalTime gives the
		/// end time the same way.
		/// </summary>
		public float InitialTime
		{
			set
			{
				m_InitialTime = value;
			}
			get
			{
				return m_InitialTime;
			}
		}
		/// <summary>
		/// Used only for the DurationTime tag, not derived from FinalTime minus InitialTime; zero
		/// prints "---".
		/// </summary>
		public float Duration
		{
			set
			{
				m_Duration = value;
			}
			get
			{
				return m_Duration;
			}
		}
		public float FinalTime
		{
			set
			{
				m_FinalTime = value;
			}
			get
			{
				return m_FinalTime;
			}
		}
		public float FaultRelativeDistance_pc
		{
			set
			{
				m_FaultRelativeDistance_pc = value;
			}
			get
			{
				return m_FaultRelativeDistance_pc;
			}
		}
		
		public string Type
		{
			set
			{
				m_Type = value;
			}
			get
			{
				return m_Type;
			}
		}
		public string TypeTranslated
		{
			set
			{
				m_TypeTranslated = value;
			}
			get
			{
				return m_TypeTranslated;
			}
		}
		public float Current_kA
		{
			set
			{
				m_Current_kA = value;
			}
			get
			{
				return m_Current_kA;
			}
		}
		
		/// <summary>
		/// A positive value makes IsFaultLocation true. It is printed as "---" only when
		/// LineLength_km is also zero.
		/// </summary>
		public float Distance_km
		{
			set
			{
				m_Distance_km = value;
			}
			get
			{
				return m_Distance_km;
			}
		}
		public float FaultDistanceTolerance_km
		{
			set
			{
				m_FaultDistanceTolerance_km = value;
			}
			get
			{
				return m_FaultDistanceTolerance_km;
			}
		}
		public string FromStationName
		{
			set
			{
				m_FromStationName = value;
			}
			get
			{
				return m_FromStationName;
			}
		}

		public float LineLength_km
		{
			set
			{
				m_LineLength_km = value;
			}
			get
			{
				return m_LineLength_km;
			}
		}
		public string LineName
		{
			set
			{
				m_LineName = value;
			}
			get
			{
				return m_LineName;
			}
		}
		public float FaultLocationQuality_pc
		{
			set
			{
				m_FaultLocationQuality_pc = value;
			}
			get
			{
				return m_FaultLocationQuality_pc;
			}
		}
		public float FaultResistance_Ohm
		{
			set
			{
				m_FaultResistance_Ohm = value;
			}
			get
			{
				return m_FaultResistance_Ohm;
			}
		}
		public string FaultedElementName
		{
			set
			{
				m_FaultedElementName = value;
			}
			get
			{
				return m_FaultedElementName;
			}
		}
		/// <summary>
		/// Must equal one of the four localized names loaded in the constructor for IsAlgorithmTefl
		/// or AlgorithmShortCut to recognise it.
		/// </summary>
		public string FaultLocationAlgorithm
		{
			set
			{
				m_FaultLocationAlgorithm = value;
			}
			get
			{
				return m_FaultLocationAlgorithm;
			}
		}
		public float ResidualCost_db
		{
			set
			{
				m_ResidualCost_db = value;
			}
			get
			{
				return m_ResidualCost_db;
			}
		}
		public string Conclusion
		{
			set
			{
				m_Conclusion = value;
			}
			get
			{
				return m_Conclusion;
			}
		}

		public string AsciiText
		{
			set
			{
				m_AsciiText = value;
			}
			get
			{
				return m_AsciiText;
			}
		}
		public string ResultFile
		{
			set
			{
				m_ResultFile = value;
			}
			get
			{
				return m_ResultFile;
			}
		}
		public string ReferenceTime
		{
			set
			{
				m_ReferenceTime = value;
			}
			get
			{
				return m_ReferenceTime;
			}
		}
		public string FaultVersion
		{
			set
			{
				m_FaultVersion = value;
			}
			get
			{
				return m_FaultVersion;
			}
		}
		#endregion

		#region Methods
		public bool IsJobMainResult()
		{
			return this.MainFault;
		}
		/// <summary>
		/// Only a strictly positive distance counts; zero and negative distances both report no
		/// fault location.
		/// </summary>
		public bool IsFaultLocation()
		{
			if(this.Distance_km > 0)
				return true;

			return false;
		}
		/// <summary>
		/// True for any of the four known algorithms, including the single-ended and double-line
		/// ones. The == test is an exact, case-sensitive string comparison.
		/// </summary>
		public bool IsAlgorithmTefl()
		{
			if(this.FaultLocationAlgorithm == m_TEFLAlgorithm)
				return true;

			if(this.FaultLocationAlgorithm == m_SEFLAlgorithm)
				return true;

			if(this.FaultLocationAlgorithm == m_SSEFLAlgorithm)
				return true;

			if(this.FaultLocationAlgorithm == m_DLFLAlgorithm)
				return true;

			return false;
		}
		/// <summary>
		/// Type must not be null here, since Length is read directly; an empty string means no
		/// fault type.
		/// </summary>
		public bool IsFaultType()
		{
			if(this.Type.Length > 0)
				return true;

			return false;
		}
		/// <summary>
		/// Zero or negative current both count as no fault current.
		/// </summary>
		public bool IsFaultCurrent()
		{
			if(this.Current_kA > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Example: an algorithm set to the localized single-ended name yields "SEFL", while an
		/// empty or unrecognised name yields "FL".
		/// </summary>
		public string AlgorithmShortCut()
		{
			if(this.FaultLocationAlgorithm == m_TEFLAlgorithm)
				return m_TEFLShortCutText;

			if(this.FaultLocationAlgorithm == m_SEFLAlgorithm)
				return m_SEFLShortCutText;

			if(this.FaultLocationAlgorithm == m_SSEFLAlgorithm)
				return m_SSEFLShortCutText;

			if(this.FaultLocationAlgorithm == m_DLFLAlgorithm)
				return m_DLFLShortCutText;

			return m_FLShortCutText;
		}

		/// <summary>
		/// Each AddTag call pairs a template placeholder with its text; idx is written as the
		/// ResultNumber tag. The template file is parsed only after every tag is added, so every
		/// value must be known before the final call.
		/// </summary>
		public string GetResultSectionString(int idx, string resultTemplateFile)
		{
			string result = "";

			// Used only to UnConvert the four resource label texts below before they go into the
			// template.
			ConvertFile convFile = new ConvertFile("", false);

			TemplateParser parser = new TemplateParser();
			
			parser.AddTag(new TemplateTag("[%ResultNumber%]", idx.ToString()));

			// DoubleLine chooses between second-line labels and remote-station labels for the four
			// shared placeholders, so one template serves both job kinds.
			if(m_Job.DoubleLine == true)
			{
				parser.AddTag(new TemplateTag("[%RemoteStationOrSecondLine%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/SecondLineBusbar"))));
				parser.AddTag(new TemplateTag("[%RemoteStationOrSecondLineElements%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/SecondLineElements"))));
				parser.AddTag(new TemplateTag("[%RemoteOrSecondRecording%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/SecondRecording"))));
				parser.AddTag(new TemplateTag("[%RemoteOrSecondDevice%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/SecondDevice"))));
			}
			else
			{
				parser.AddTag(new TemplateTag("[%RemoteStationOrSecondLine%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/RemoteStationBusbar"))));
				parser.AddTag(new TemplateTag("[%RemoteStationOrSecondLineElements%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/RemoteStation"))));
				parser.AddTag(new TemplateTag("[%RemoteOrSecondRecording%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/RemoteRecording"))));
				parser.AddTag(new TemplateTag("[%RemoteOrSecondDevice%]",
					convFile.UnConvert(TeflAgentFrame.GetResText("##/Resources/Template/RemoteDevice"))));
			}

			// Names must be non-null strings; an empty name is shown as "---".
			if(m_Job.JobRec.SubstationName.Length < 1)
				parser.AddTag(new TemplateTag("[%Station%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%Station%]", m_Job.JobRec.SubstationName));

			if(m_Job.JobRec.BusbarName.Length < 1)
				parser.AddTag(new TemplateTag("[%Busbar%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%Busbar%]", m_Job.JobRec.BusbarName));

			if(m_Job.JobRec.ElementName.Length < 1)
				parser.AddTag(new TemplateTag("[%Feeder%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%Feeder%]", m_Job.JobRec.ElementName));

			// RemoteJobRec is read here whatever RemoteRecId holds, so it must exist even for a
			// job without a remote recording.
			if(m_Job.RemoteJobRec.SubstationName.Length < 1)
				parser.AddTag(new TemplateTag("[%RemoteStation%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%RemoteStation%]", m_Job.RemoteJobRec.SubstationName));

			if(m_Job.RemoteJobRec.BusbarName.Length < 1)
				parser.AddTag(new TemplateTag("[%RemoteBusbar%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%RemoteBusbar%]", m_Job.RemoteJobRec.BusbarName));

			if(m_Job.RemoteJobRec.ElementName.Length < 1)
				parser.AddTag(new TemplateTag("[%RemoteFeeder%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%RemoteFeeder%]", m_Job.RemoteJobRec.ElementName));

			// Both stay null when ReferenceTime is empty, because GetStartAndEndTime then returns
			// before assigning them.
			string beginTime = null;
			string endTime = null;
			GetStartAndEndTime(ref beginTime, ref endTime);

			if(beginTime != null && endTime != null)
			{
				parser.AddTag(new TemplateTag("[%BeginTime%]", beginTime));
				parser.AddTag(new TemplateTag("[%EndTime%]", endTime));

				// Example: with a number format of three decimal digits, a Duration of 0.085
				// becomes "0.085s".
				if(this.Duration == 0)
					parser.AddTag(new TemplateTag("[%DurationTime%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%DurationTime%]", GetDoubleIn3DigitFormat((double)this.Duration) + "s"));
			}
			else
			{
				parser.AddTag(new TemplateTag("[%BeginTime%]", EMPTY_LINE));
				parser.AddTag(new TemplateTag("[%EndTime%]", EMPTY_LINE));
				parser.AddTag(new TemplateTag("[%DurationTime%]", EMPTY_LINE));
			}

			if (this.Conclusion.Length < 1)
				parser.AddTag(new TemplateTag("[%Conclusion%]", EMPTY_LINE));
			else
				parser.AddTag(new TemplateTag("[%Conclusion%]", this.Conclusion));

			// When LineName is null, none of the line, length, type, distance, tolerance, current
			// or algorithm tags get a value from this block.
			if(this.LineName != null)
			{
				if (this.LineName.Length < 1)
					parser.AddTag(new TemplateTag("[%Line%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%Line%]", this.LineName));

				// The ", " prefix lets the template place the length straight after the line name,
				// as in a name followed by ", " and the converted length with its unit.
				if(this.LineLength_km == 0)
					parser.AddTag(new TemplateTag("[%LineLength%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%LineLength%]", ", " +
						GetCurrentStrFormatWithUnit((double)this.LineLength_km)));

				if(this.TypeTranslated.Length < 1)
					parser.AddTag(new TemplateTag("[%TypeTranslated%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%TypeTranslated%]", this.TypeTranslated));

				// A zero distance on a line of known length still prints a converted zero rather
				// than "---".
				if(this.Distance_km == 0 && this.LineLength_km == 0)
					parser.AddTag(new TemplateTag("[%Distance%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%Distance%]", GetCurrentStrFormatWithUnit((double)this.Distance_km)));

				if(this.FaultDistanceTolerance_km == 0)
					parser.AddTag(new TemplateTag("[%DistanceTolerance%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%DistanceTolerance%]",
						GetCurrentStrFormatWithUnit((double)this.FaultDistanceTolerance_km)));

				if(this.Current_kA == 0)
					parser.AddTag(new TemplateTag("[%Current_kA%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%Current_kA%]", GetDoubleIn3DigitFormat((double)this.Current_kA) + "kA"));

				if (this.FaultLocationAlgorithm.Length < 1)
					parser.AddTag(new TemplateTag("[%FaultLocationAlgorithm%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%FaultLocationAlgorithm%]", this.FaultLocationAlgorithm));
			}
			
			// Write group and channel information of recording channels
			for(int loop=0; loop < m_Job.JobRec.AnalogRecChannelList.Count; loop++)
			{
				// Every list entry must be an AnalogRecordingChannel or the cast throws. A channel
				// whose phase is not L1, L2 or L3 adds no tag. Two channels of the same quantity
				// and phase each add the same tag.
				AnalogRecordingChannel arc = (AnalogRecordingChannel)(m_Job.JobRec.AnalogRecChannelList[loop]);
				
				// Any quantity other than U falls to the current branch below.
				if(arc.Quantity == Quantity.U) // Quantity is Volt
				{
					if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L1)  // Phase 1
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupUL1%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupUL1%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelUL1%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelUL1%]", arc.ChannelName));
					}
					else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L2) // Phase 2
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupUL2%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupUL2%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelUL2%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelUL2%]", arc.ChannelName));
					}
					else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L3) // Phase 3
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupUL3%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupUL3%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelUL3%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelUL3%]", arc.ChannelName));
					}
				}
				else // Quantity is Ampere
				{
					if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L1) // Phase 1
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupIL1%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupIL1%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelIL1%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelIL1%]", arc.ChannelName));
					}
					else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L2) // Phase 2
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupIL2%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupIL2%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelIL2%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelIL2%]", arc.ChannelName));
					}
					else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L3) // Phase 3
					{
						if(arc.GetGroupNameForReport().Length < 1)
							parser.AddTag(new TemplateTag("[%GroupIL3%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%GroupIL3%]", arc.GetGroupNameForReport()));

						if(arc.ChannelName.Length < 1)
							parser.AddTag(new TemplateTag("[%ChannelIL3%]", EMPTY_LINE));
						else
							parser.AddTag(new TemplateTag("[%ChannelIL3%]", arc.ChannelName));
					}
				}
			}

			// The Conclusion tag is added here a second time. The value comes from the job's error
			// message when an error exception is set, otherwise again from this result's
			// Conclusion.
			if(m_Job.ErrResException != null)
			{
				if(m_Job.ErrResException.Message.Length < 1)
					parser.AddTag(new TemplateTag("[%Conclusion%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%Conclusion%]", m_Job.ErrResException.Message));
			}
			else
			{
				if (this.Conclusion.Length < 1)
					parser.AddTag(new TemplateTag("[%Conclusion%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%Conclusion%]", this.Conclusion));
			}

			// A remote record id above zero means a remote recording exists. Otherwise only the
			// trigger time and device name get "---", and no remote channel tags are added.
			if(m_Job.RemoteRecId > 0)
			{
				// Copy date and time string
				string dtString = GetCutResultTime(m_Job.RemoteJobRec.TimeString);

				// The remote time is first cut to 23 characters, then localized by
				// GetCurrDateTimeFormat.
				if(dtString.Length < 1)
					parser.AddTag(new TemplateTag("[%RemoteTriggerTime%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%RemoteTriggerTime%]", GetCurrDateTimeFormat(dtString)));
				
				if(m_Job.RemoteJobRec.DeviceName.Length < 1)
					parser.AddTag(new TemplateTag("[%RemoteDeviceName%]", EMPTY_LINE));
				else
					parser.AddTag(new TemplateTag("[%RemoteDeviceName%]", m_Job.RemoteJobRec.DeviceName));

				for(int loop=0; loop < m_Job.RemoteJobRec.AnalogRecChannelList.Count; loop++)
				{
					AnalogRecordingChannel arc = (AnalogRecordingChannel)(m_Job.RemoteJobRec.AnalogRecChannelList[loop]);

					if(arc.Quantity == Quantity.U) // Quantity is Volt
					{
						if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L1)  // Phase 1
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupUL1%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupUL1%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelUL1%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelUL1%]", arc.ChannelName));
						}
						else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L2) // Phase 2
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupUL2%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupUL2%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelUL2%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelUL2%]", arc.ChannelName));
						}
						else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L3) // Phase 3
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupUL3%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupUL3%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelUL3%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelUL3%]", arc.ChannelName));
						}
					}
					else // Quantity is Ampere
					{
						if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L1) // Phase 1
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupIL1%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupIL1%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelIL1%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelIL1%]", arc.ChannelName));
						}
						else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L2) // Phase 2
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupIL2%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupIL2%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelIL2%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelIL2%]", arc.ChannelName));
						}
						else if(arc.Phase == Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.Phase.L3) // Phase 3
						{
							if(arc.GetGroupNameForReport().Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteGroupIL3%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteGroupIL3%]", arc.GetGroupNameForReport()));

							if(arc.ChannelName.Length < 1)
								parser.AddTag(new TemplateTag("[%RemoteChannelIL3%]", EMPTY_LINE));
							else
								parser.AddTag(new TemplateTag("[%RemoteChannelIL3%]", arc.ChannelName));
						}
					}
				}
			}
			else
			{
				parser.AddTag(new TemplateTag("[%RemoteTriggerTime%]", EMPTY_LINE));
				parser.AddTag(new TemplateTag("[%RemoteDeviceName%]", EMPTY_LINE));
			}
			
			// The result is the parser's output for the given template file with all tags added
			// above.
			result = parser.ParseTemplateFile(resultTemplateFile);

			return result;
		}

		/// <summary>
		/// Get current language's converting from OSCOP time format(format:dd.MM.yyyy,HH:mm:ss.fff) to
		/// current time format
		/// </summary>
		/// <param name="dateTime">OSCOP time in 23 length format</param>
		/// <returns>Current time format, if length of sourceTime is less than 20,return sourceDateTime</returns>
		public string GetCurrDateTimeFormat(string dateTime)
		{
			//if the length of dataTime string is less than 20,return it
			if(dateTime.Length < 20)	return dateTime;
			
			// Any language other than the exact "ENGLISH\\" string returns the input unchanged.
			// Strings under 20 characters already returned unchanged above.
			ResourceManager resManager = ResourceManager.Singleton;
			if(resManager.GetLanguageFromOSCOP() == "ENGLISH\\")
			{
			    //remove the "," of ", ", so that one separator stays before the time
				if(dateTime[10] == ',' && dateTime[11] == ' ')
					dateTime = dateTime.Remove(10,1);
				//exchange day and month,such as month/date/year
				string subDay = dateTime.Substring(0,3);
				// This swap assumes two-digit day and month, each followed by one separator.
				// "DD.MM.YYYY hh:mm:ss,fff" becomes "MM.DD.YYYY hh:mm:ss,fff".
				string subMonth = dateTime.Substring(3,3);
				dateTime = subMonth+subDay+dateTime.Substring(6);
                //replace "." and "," with "/"
				string subDate = dateTime.Substring(0,10);
				// After the possible removal, characters 0 to 9 hold the date and index 10 holds
				// the date/time separator, which Substring(11) skips.
				subDate = subDate.Replace(".","/");
				subDate = subDate.Replace(",","/");
				//replace ","with "."
				string subTime = dateTime.Substring(11);
				subTime = subTime.Replace(",",".");
				
				// Worked example: "DD.MM.YYYY, hh:mm:ss,fff" comes out as "MM/DD/YYYY,
				// hh:mm:ss.fff".
				dateTime = subDate + ", " +subTime;
			}
			return dateTime;
             
		}

		/// <summary>
		/// Used by the comparison operators to reach the other result's job record.
		/// </summary>
		public Job GetJob()
		{
			return m_Job;
		}
		#endregion

		#region "Compare Function"
		/// <summary>
		/// Compare two results by kA and voltage
		/// </summary>
		/// <param name="result1">Result to be compared</param>
		/// <param name="result2">Result to be compared</param>
		/// <returns>If result1 is more than result2, return true, otherwise return false</returns>
		public static bool operator >(Result result1, Result result2)
		{
			// True only when current and operating voltage are both strictly greater and the
			// "station\element" text sorts first. For example, equal currents make both a > b and
			// a < b false.
			if( (result1.Current_kA > result2.Current_kA)
				&& (result1.GetJob().JobRec.OperatingVoltage > result2.GetJob().JobRec.OperatingVoltage) )
			{
				// Compare substation and element name
				string text1 = String.Format("{0}\\{1}", result1.GetJob().JobRec.SubstationName, result1.GetJob().JobRec.ElementName);
				string text2 = String.Format("{0}\\{1}", result2.GetJob().JobRec.SubstationName, result2.GetJob().JobRec.ElementName);
				
				bool flag = false;

				// The flag is passed as ignoreCase, so false makes the en-US comparison
				// case-sensitive.
				int compareResult = String.Compare(text1, text2, flag, new System.Globalization.CultureInfo("en-US") );
				
				//if text1 comes before text2 in the alphabet
				if(compareResult < 0) 
					return true;

				return false;
				
			}
			
			return false;
		}

		/// <summary>
		/// Compare two results by kA and voltage
		/// </summary>
		/// <param name="result1">Result to be compared</param>
		/// <param name="result2">Result to be compared</param>
		/// <returns>If result1 is less than result2, return true, otherwise return false</returns>
		public static bool operator <(Result result1, Result result2)
		{
			// Mirror of the > operator: current and voltage must both be strictly smaller, and the
			// name text must sort after the other's.
			if( (result1.Current_kA < result2.Current_kA)
				&& (result1.GetJob().JobRec.OperatingVoltage < result2.GetJob().JobRec.OperatingVoltage) )
			{
				// Compare substation and element name
				string text1 = String.Format("{0}\\{1}", result1.GetJob().JobRec.SubstationName, result1.GetJob().JobRec.ElementName);
				string text2 = String.Format("{0}\\{1}", result2.GetJob().JobRec.SubstationName, result2.GetJob().JobRec.ElementName);
				
				bool flag = false;

				int compareResult = String.Compare(text1, text2, flag, new System.Globalization.CultureInfo("en-US") );
				
				//if text1 comes after text2 in the alphabet
				if(compareResult > 0) 
					return true;

				return false;
				
			}
			return false;
		}
		#endregion

		#region Library Methods
		/// <summary>
		/// With LengthUnit 1, the kilometre value is scaled by 0.6214, so 10 becomes 6.214 before
		/// formatting. The "{-1}" marker is handed to GetTextWithUnit together with the formatted
		/// number.
		/// </summary>
		public string GetCurrentStrFormatWithUnit(double number)
		{
			ResourceManager resManager = ResourceManager.Singleton;

			double changedNumber = number;

			// kilometer or miles
			if(resManager.LengthUnit == 1)
				changedNumber = number * 0.6214;

			string strNumber = GetDoubleIn3DigitFormat(changedNumber);

			// Append trailing length unit
			strNumber = resManager.GetTextWithUnit(strNumber + "{-1}");

			return strNumber;

		}
		/// <summary>
		/// Same kilometre-to-mile scaling as above, but returns a number rounded through
		/// GetDoubleIn3Digit instead of text.
		/// </summary>
		public double GetCurrentDoubleInKmOrMiles(double number)
		{
			ResourceManager resManager = ResourceManager.Singleton;

			double changedNumber = number;

			// kilometer or miles
			if(resManager.LengthUnit == 1)
				changedNumber = number * 0.6214;

			changedNumber = GetDoubleIn3Digit(changedNumber);

			return changedNumber;
		}

		// Get double in current region format with 3 digits after comma
		public string GetDoubleIn3DigitFormat(double doubleNumber)
		{
			// The "N" format takes decimal count, decimal separator and digit grouping from this
			// format info. With en-US-like settings of two decimals, 1234.5 becomes "1,234.50".
			ResourceManager resManager = ResourceManager.Singleton;

			System.Globalization.NumberFormatInfo numFormatInfo = resManager.CurrentNumberFormatInfo;	
		
			// Get number in DigitFormat
			string strNumber = doubleNumber.ToString("N", numFormatInfo);
			
			return strNumber;
		}

		// Changing a number according to 111.222 format
		public double GetDoubleIn3Digit(double doubleNumber)
		{
			ResourceManager resManager = ResourceManager.Singleton;

			System.Globalization.NumberFormatInfo numFormatInfo = resManager.CurrentNumberFormatInfo;	
		
			// Get number in DigitFormat
			string strNumber = doubleNumber.ToString("N", numFormatInfo);

			return Convert.ToDouble(strNumber);
		}

		/// <summary>
		/// Fills startTime and endTime only when a reference time is set; otherwise both refs keep
		/// the caller's values.
		/// </summary>
		private void GetStartAndEndTime(ref string startTime, ref string endTime)
		{
			if(this.m_ReferenceTime.Length < 1)
				return;
			
			// Copy my reference time to another string
			string referenceTime = m_ReferenceTime;
			
			// Change 01/01/2003.20:00:00.880230 to 01.01.200320:00:00.880230
			referenceTime = referenceTime.Replace("/", ".");
			// The reference time must be at least 11 characters. Removing index 10 drops the
			// date/time separator, so "DD/MM/YYYY.hh:mm:ss.ffffff" becomes
			// "DD.MM.YYYYhh:mm:ss.ffffff".
			referenceTime = referenceTime.Remove(10, 1);

			// Read the microseconds
			int lenReferenceTime = referenceTime.LastIndexOf('.') + 1;
			// The text after the last dot is read as microseconds, and the rest becomes the
			// whole-second time. A string with no dot leaves a length of zero and the following
			// Substring(0, -1) throws.
			string microseconds = referenceTime.Substring(lenReferenceTime, referenceTime.Length - lenReferenceTime);
			referenceTime = referenceTime.Substring(0, lenReferenceTime - 1);
				
			// Convert microseconds to seconds. The multiplier is 10^6
			double microsec = Convert.ToDouble(microseconds) / 1000000;

			// There are the double values with date and time relative to the unix time
			// The unix time is the seconds since 1.1.1970 00:00:00
			double referenceTimeInSec = 0;
			double beginTimeInSec = 0;
			double endTimeInSec = 0;

			OsDat.StructDBTime structDBTime = new OsDat.StructDBTime();
			OsDat.StructDBTime structDBTimeEnd = new OsDat.StructDBTime();

			// Convert reference time to double
			structDBTime.db_time = referenceTime.Substring(0, referenceTime.Length);
			// The whole-second part is converted to Unix seconds; the fraction is added separately
			// below.
			referenceTimeInSec = OsDat.stringToUnix(ref structDBTime);

			// Add the offsets
			beginTimeInSec = referenceTimeInSec + this.InitialTime + microsec;
			// Example: InitialTime 0.1 and a fraction of 880230 give reference seconds plus
			// 0.980230.
			endTimeInSec = referenceTimeInSec + this.FinalTime + microsec;

			// Convert the microsec (with a dot and six digits, whatever the culture)
			string microsecBeginSec = beginTimeInSec.ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
			// F6 with the invariant culture always yields a dot and six digits. Keeping four
			// characters truncates, not rounds, to milliseconds, so ".980230" becomes ".980".
			int pos = microsecBeginSec.LastIndexOf(".");
			if(pos != -1)
			{
				microsecBeginSec = microsecBeginSec.Substring(pos, microsecBeginSec.Length - pos);
					
				if(microsecBeginSec.Length > 4)
					microsecBeginSec = microsecBeginSec.Substring(0, 4);
			}
			else
				microsecBeginSec = ".000";

			string microsecEndSec = endTimeInSec.ToString("F6", System.Globalization.CultureInfo.InvariantCulture);
			pos = microsecEndSec.LastIndexOf(".");
			if(pos != -1)
			{
				microsecEndSec = microsecEndSec.Substring(pos, microsecEndSec.Length - pos);
					
				if(microsecEndSec.Length > 4)
					microsecEndSec = microsecEndSec.Substring(0, 4);
			}
			else
				microsecEndSec = ".000";

			// Convert the unix time back
			OsDat.unixToString((int)beginTimeInSec, ref structDBTime);
			// The int casts drop the fraction, which is carried only in the millisecond strings
			// above. structDBTime is reused here for the begin time.
			OsDat.unixToString((int)endTimeInSec, ref structDBTimeEnd);

			string strRefTimeBegin = structDBTime.db_time;
			string strRefTimeEnd = structDBTimeEnd.db_time;

			// Expects db_time with the date in its first 10 characters and one separator at index
			// 10. The result reads "DD.MM.YYYY, hh:mm:ss,980", long enough to pass the
			// 20-character check in GetCurrDateTimeFormat.
			startTime = strRefTimeBegin.Substring(0, 10) + ", " + strRefTimeBegin.Substring(11, strRefTimeBegin.Length - 11);
			startTime = startTime + microsecBeginSec.Replace(".", ",");

			endTime = strRefTimeEnd.Substring(0, 10) + ", " + strRefTimeEnd.Substring(11, strRefTimeEnd.Length - 11);
			endTime = endTime + microsecEndSec.Replace(".", ",");

			// Localizes both strings, so English output becomes month-first with a dot before the
			// milliseconds.
			startTime = GetCurrDateTimeFormat(startTime);
			endTime = GetCurrDateTimeFormat(endTime);
		}

		// Cutting down to 23 length format
		public string GetCutResultTime(string timeString)
		{
			// An empty string returns empty and a null string throws. Anything longer than 23
			// characters keeps only its first 23.
			if(timeString.Length < 1)
				return "";

			if(timeString.Length > 23)
				return timeString.Substring(0, 23);
			else
				return timeString;
		}

		#endregion
	}
}
