using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	/// <summary>
	/// Collects the results of a run's jobs: those the diagnosis engine produced (its result file)
	/// and the error results of jobs it could not evaluate. It picks the main result, builds the
	/// report from the report template and stores the main result with the report in the database.
	/// </summary>
	/// <remarks>
	/// The engine's result file (Session.ResultFile, Output\XpNNNNNN.ini) is an INI file: section
	/// [Result] with NumberOfFaults and ReferenceTime (dd/MM/yyyy.HH:mm:ss.ffffff, the time the
	/// fault times count from), then one section [Fault1] ... [FaultN] per fault with the keys named
	/// as Result's properties: MainFault (1 = main fault), Weight, InitialTime, FinalTime, Duration
	/// (s), Type, TypeTranslated, Current_kA, Distance_km, FaultDistanceTolerance_km,
	/// FaultRelativeDistance_pc, LineLength_km, LineName, FromStationName, FaultLocationQuality_pc,
	/// FaultResistance_Ohm, FaultedElementName, FaultLocationAlgorithm, ResidualCost_db,
	/// Conclusion. Numbers have a dot as decimal point; keys left out stay empty or 0.
	/// </remarks>
	public class ResultManager
	{
		private const string REPORT_TEMPLATE = "TeflAgentReport.txt";

		private ArrayList m_Results = new ArrayList();
		private string m_AsciiReport = "";

		public ResultManager()
		{
		}

		/// <summary>
		/// A job that could not be evaluated: its result carries the error as conclusion.
		/// </summary>
		public void AddErrorResult(Job job, ErrorResultException exc)
		{
			job.ErrResException = exc;
			Result result = new Result(job, "");
			result.Conclusion = exc.Message;
			m_Results.Add(result);
		}

		/// <summary>
		/// Reads the faults of the engine's result file as results of the job.
		/// </summary>
		public void AddResults(Job job, string resultFile)
		{
			IniFile file = new IniFile(resultFile);
			int count = ToInt(file.ReadIniValue("Result", "NumberOfFaults"));
			string referenceTime = file.ReadIniValue("Result", "ReferenceTime");

			for (int i = 1; i <= count; i++)
			{
				string section = "Fault" + i;
				Result result = new Result(job, resultFile);
				result.ReferenceTime = referenceTime;
				result.FaultVersion = job.FaultVersion;
				result.MainFault = ToInt(file.ReadIniValue(section, "MainFault")) == 1;
				result.Weight = file.ReadIniValue(section, "Weight");
				result.InitialTime = ToFloat(file.ReadIniValue(section, "InitialTime"));
				result.FinalTime = ToFloat(file.ReadIniValue(section, "FinalTime"));
				result.Duration = ToFloat(file.ReadIniValue(section, "Duration"));
				result.Type = file.ReadIniValue(section, "Type");
				result.TypeTranslated = file.ReadIniValue(section, "TypeTranslated");
				result.Current_kA = ToFloat(file.ReadIniValue(section, "Current_kA"));
				result.Distance_km = ToFloat(file.ReadIniValue(section, "Distance_km"));
				result.FaultDistanceTolerance_km = ToFloat(file.ReadIniValue(section, "FaultDistanceTolerance_km"));
				result.FaultRelativeDistance_pc = ToFloat(file.ReadIniValue(section, "FaultRelativeDistance_pc"));
				result.LineLength_km = ToFloat(file.ReadIniValue(section, "LineLength_km"));
				result.LineName = file.ReadIniValue(section, "LineName");
				result.FromStationName = file.ReadIniValue(section, "FromStationName");
				result.FaultLocationQuality_pc = ToFloat(file.ReadIniValue(section, "FaultLocationQuality_pc"));
				result.FaultResistance_Ohm = ToFloat(file.ReadIniValue(section, "FaultResistance_Ohm"));
				result.FaultedElementName = file.ReadIniValue(section, "FaultedElementName");
				result.FaultLocationAlgorithm = file.ReadIniValue(section, "FaultLocationAlgorithm");
				result.ResidualCost_db = ToFloat(file.ReadIniValue(section, "ResidualCost_db"));
				result.Conclusion = file.ReadIniValue(section, "Conclusion");
				m_Results.Add(result);
			}
		}

		/// <summary>
		/// The engine's result marked as main fault, else the largest (Result's operator &gt;);
		/// null when there is no result of the engine. Error results are never the main result.
		/// </summary>
		public Result GetMainResult()
		{
			Result mainResult = null;
			foreach (Result result in m_Results)
			{
				if (result.GetJob().ErrResException != null)
					continue;
				if (result.IsJobMainResult())
					return result;
				if (mainResult == null || result > mainResult)
					mainResult = result;
			}
			return mainResult;
		}

		public int GetNrOfResults()
		{
			return m_Results.Count;
		}

		public Result GetFirstJobResult()
		{
			if (m_Results.Count < 1)
				return null;
			return (Result)m_Results[0];
		}

		public void Remove(int idx)
		{
			m_Results.RemoveAt(idx);
		}

		/// <summary>
		/// Builds the report: the main result's section first, then the other results, which are
		/// left out when not all are to be reported and there is a main result. The text is kept
		/// for Store and in the main result.
		/// </summary>
		public void CreateAsciiReport(ref Result mainResult, bool bAllReported)
		{
			string templateFile = Definitions.ApplicationPath + Definitions.RelLanguagePath +
				ResourceManager.LanguageFolderPath + REPORT_TEMPLATE;
			StringBuilder report = new StringBuilder();
			int idx = 1;

			if (mainResult != null)
				report.Append(mainResult.GetResultSectionString(idx++, templateFile));

			foreach (Result result in m_Results)
			{
				if (result != mainResult && (bAllReported || mainResult == null))
					report.Append(result.GetResultSectionString(idx++, templateFile));
			}

			m_AsciiReport = report.ToString();
			if (mainResult != null)
				mainResult.AsciiText = m_AsciiReport;
		}

		/// <summary>
		/// Stores the report as a text and the main result, with that text's id, in the event of its
		/// recording (when it has one), and writes the text's id and the main result's conclusion
		/// to the progress file.
		/// </summary>
		public void Store(ref Result mainResult)
		{
			int textId = 0;

			Transaction.StartWrite();
			try
			{
				short ret = OsDat.storeTextEx(ref textId, m_AsciiReport, m_AsciiReport.Length);
				if (ret != OsDat.DB_OK)
					throw new OsDatException(ret);

				// the main result goes into the event of the evaluated recording, if it has one
				OsDat.StructOS_RECORDING osRecording = new OsDat.StructOS_RECORDING();
				if (mainResult != null)
				{
					osRecording.record_id = mainResult.GetJob().JobRecId;
					ret = OsDat.loadRecording(ref osRecording, (int)OsDat.EnumOS_RECORDING_MASK.OS_REC_ALL);
					OsDat.deleteRecordingContents(ref osRecording);
					if (ret != OsDat.DB_OK)
						throw new OsDatException(ret);
				}
				if (osRecording.event_id > 0)
				{
					OsDat.StructOS_EVENT osEvent = new OsDat.StructOS_EVENT();
					osEvent.event_id = osRecording.event_id;
					ret = OsDat.loadEvent(ref osEvent, (int)OsDat.EnumOS_EVENT_MASK.OS_EVT_ALL);
					if (ret != OsDat.DB_OK)
						throw new OsDatException(ret);
					osEvent.initiating_time = mainResult.InitialTime;
					osEvent.final_time = mainResult.FinalTime;
					osEvent.duration = mainResult.Duration;
					osEvent.tefl_type_short = mainResult.Type;
					osEvent.tefl_type_translated = mainResult.TypeTranslated;
					osEvent.fault_distance = mainResult.Distance_km;
					osEvent.fault_distance_percent = mainResult.FaultRelativeDistance_pc;
					osEvent.fault_resistance = mainResult.FaultResistance_Ohm;
					osEvent.fault_current = mainResult.Current_kA * 1000;
					osEvent.fault_loc_quality = mainResult.FaultLocationQuality_pc;
					osEvent.line_length = mainResult.LineLength_km;
					osEvent.residual_cost_db = mainResult.ResidualCost_db;
					osEvent.line_name = mainResult.LineName;
					osEvent.from_station_name = mainResult.FromStationName;
					osEvent.faulted_element_name = mainResult.FaultedElementName;
					osEvent.fault_loc_algorithm = mainResult.FaultLocationAlgorithm;
					osEvent.conclusion = mainResult.Conclusion;
					osEvent.full_text_id = textId;
					ret = OsDat.storeEvent(ref osEvent, 0);
					if (ret != OsDat.DB_OK)
						throw new OsDatException(ret);
				}
			}
			catch (OsDatException e)
			{
				string st = string.Format("{0}: {1}", e.GetType().Name, e.Message);
				TeflAgentFrame.SetResultStatus(st, "ResultManager::Store", ResultStatus.Error);
			}
			finally
			{
				Transaction.EndWrite();
			}

			TeflAgentFrame.WriteIniValue("Info", "ResultTextId", textId.ToString());
			if (mainResult != null)
				TeflAgentFrame.SetMainResultStatus(mainResult.Conclusion, "ResultManager::Store", ResultStatus.OK);
		}

		private static int ToInt(string value)
		{
			int number = 0;
			Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
			return number;
		}

		private static float ToFloat(string value)
		{
			float number = 0;
			Single.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			return number;
		}
	}
}
