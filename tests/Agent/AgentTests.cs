using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Siemens.Energy.Oscop.Tefl.Agent;
using Xunit;

namespace Tests.Agent
{
	/// <summary>
	/// The agent (006). Its batch run is started as the program is: mono TeflAgent.exe
	/// progress.ini, on a copy of the program (the LOG folder and the session folders lie beside
	/// and in it), in a culture with a decimal comma, with the data file data/line.txt: one line
	/// of two unlike sections (S1, S2) from Alpha (feeder 2, recorder 1) to Beta (feeder 12,
	/// recorder 2), both ends' recordings of an L1-E fault at 9 km (10, 20) and of an L2-L3 fault
	/// at 17 km (40, 50, each with an event), written by data/faults.py, both ends' recordings too
	/// short to be evaluated (60, 70), and a recording without channels (30) with its event. The
	/// diagnosis engine is the stand-in libxpevainterface.so.
	/// </summary>
	public class AgentTests
	{
		readonly string run = Path.Combine(TestEnvironment.Root, "agent-" + Guid.NewGuid().ToString("N"));
		readonly string program, dataFile, progressFile;

		public AgentTests()
		{
			TestEnvironment.Use();
			program = Path.Combine(run, "prog");
			dataFile = Path.Combine(run, "db.txt");
			progressFile = Path.Combine(run, "progress.ini");
			TestEnvironment.CopyProgram(program, new string[] { "TeflAgent.exe*", "Siemens.*", "Stubs.dll", "lib*.so",
				"DiaFilt.bin", "DIAGNOSE_*.INI", "DiaPrMsg.txt", "DiaSign.txt", "XpEva.dll", "SicaroTextPool.txt" });
			File.Copy(Path.Combine(TestEnvironment.BaseDirectory, "Agent", "data", "line.txt"), dataFile);
		}

		/// <summary>Starts the agent with the progress file and waits for its end.</summary>
		void RunAgent(string progress, string settings)
		{
			File.WriteAllText(progressFile, progress);
			// the agent's registry values (Mono keeps the registry in files)
			string key = Path.Combine(run, "registry", "LocalMachine", "software", "siemens", "teflagent", "settings");
			Directory.CreateDirectory(key);
			File.WriteAllText(Path.Combine(key, "values.xml"), "<values>" + settings + "</values>");

			TestEnvironment.RunProgram("\"" + Path.Combine(program, "TeflAgent.exe") + "\" \"" + progressFile + "\"",
				"LANG", "de_DE.UTF-8", "OSDAT_DATA_FILE", dataFile, "MONO_REGISTRY_PATH", Path.Combine(run, "registry"));
		}

		string Progress(string key)
		{
			Match value = Regex.Match(File.ReadAllText(progressFile), "^" + key + "=(.*)$", RegexOptions.Multiline);
			return value.Success ? value.Groups[1].Value.TrimEnd('\r') : null;
		}

		string Log()
		{
			return File.ReadAllText(Path.Combine(run, "LOG", "TeflAgent1.txt"));
		}

		static string LastLine(string log)
		{
			string[] lines = log.TrimEnd().Split('\n');
			return lines[lines.Length - 1];
		}

		/// <summary>The value of a field of the record in the data file that starts with the given line.</summary>
		string Stored(string record, string field)
		{
			Match value = Regex.Match(File.ReadAllText(dataFile), Regex.Escape(record) + @"\n(?:[^\[].*\n)*?" + field + " = (.*)\n");
			return value.Success ? value.Groups[1].Value : null;
		}

		static double Number(string text)
		{
			return double.Parse(text, CultureInfo.InvariantCulture);
		}

		[Theory]
		[InlineData(10, 8, "L1-E", 9.0, "S1", 5.0, 6.285, "03/12/2021, 08:15:30.251", "03/12/2021, 08:15:30.310", 0.06, "Beta / Busbar B", "03/12/2021, 08:15:30.255")]
		[InlineData(40, 9, "L2-L3", 17.0, "S2", 1.0, 6.825, "03/13/2021, 11:02:07.501", "03/13/2021, 11:02:07.550", 0.05, "Beta / Busbar B", "03/13/2021, 11:02:07.502")]
		// the line's right-hand end: the same fault, located from the left-hand end (end 1 of the sections)
		[InlineData(50, 11, "L2-L3", 17.0, "S2", 1.0, 6.825, "03/13/2021, 11:02:07.501", "03/13/2021, 11:02:07.550", 0.05, "Alpha / Busbar A", "03/13/2021, 11:02:07.500")]
		public void BatchRunLocatesTheFaultFromBothEndsAndStoresTheReport(int recordId, int eventId, string type,
			double distance, string section, double resistance, double peak, string begin, string end, double duration, string remote,
			string remoteTime)
		{
			// recording 50's time in the form date,time; one channel of recording 10 a sample shorter than the others
			string data = File.ReadAllText(dataFile).Replace("record_id = 50\ntime = 13.03.2021 11:02:07.502\n",
				"record_id = 50\ntime = 13.03.2021,11:02:07.502\ntime_sec = 1615633327\ntime_msec = 502\n");
			File.WriteAllText(dataFile, new Regex("-7714( 0){9}\n").Replace(data, "-7714 0 0 0 0 0 0 0 0\n", 1));
			RunAgent("[Calculation]\nRecordId=" + recordId + "\n", "");

			Assert.Equal("End", Progress("Status"));
			Assert.Contains("Jobs found: 1", Log());
			string evt = "[event]\nevent_id = " + eventId;
			Assert.Equal(type, Stored(evt, "tefl_type_short"));
			Assert.Equal(distance, Number(Stored(evt, "fault_distance")), 2);
			Assert.Equal(section, Stored(evt, "faulted_element_name"));
			Assert.Equal(resistance, Number(Stored(evt, "fault_resistance")), 1);
			Assert.Equal(peak * 1000, Number(Stored(evt, "fault_current")), 0);
			// from the first to the last sample of the fault
			Assert.InRange(Number(Stored(evt, "duration")) - duration, -0.002, 0);
			Assert.Equal(type + " fault, " + distance.ToString("0.00", CultureInfo.InvariantCulture) + " km from Alpha",
				Progress("MainResult"));

			// the report, named in the progress file and the event
			Assert.Equal("1", Progress("ResultTextId"));
			Assert.Equal("1", Stored(evt, "full_text_id"));
			string report = Stored("[text]\ntext_id = 1", "text");
			Assert.Contains(@"Fault distance:         " + Number(Stored(evt, "fault_distance")).ToString("0.000", CultureInfo.InvariantCulture) + @"km", report);
			Assert.Contains(@"Fault begin:            " + begin + @"\n  Fault end:              " + end + @"\n", report);
			Assert.Contains(@"Remote station / busbar: " + remote + @"\n", report);
			Assert.Contains(@"Remote recording: " + remoteTime + @"\n", report);
			// the runtime folders are deleted (DeleteRuntimeFolder defaults to 1)
			Assert.False(Directory.Exists(Path.Combine(program, "1")));
			Assert.False(Directory.Exists(Path.Combine(program, "Output")));
			Assert.Contains("\tTEFL agent ended\t", LastLine(Log()));
		}

		[Fact]
		public void InputTheEngineRejectsGivesAnErrorResult()
		{
			RunAgent("[Calculation]\nRecordId=60\n", "<value name=\"DeleteRuntimeFolder\" type=\"int\">0</value>");

			const string rejected = "Comtrade.dat: 4 samples, two cycles (40) needed";
			Assert.Equal("End", Progress("Status"));
			Assert.Contains("The diagnosis of session 1 failed (error 3): " + rejected, Log());
			Assert.Equal(rejected, Progress("MainResult"));
			Assert.Equal(rejected, Stored("[event]\nevent_id = 10", "conclusion"));
			Assert.Contains(@"Conclusion:             " + rejected + @"\n", Stored("[text]\ntext_id = 1", "text"));
			// kept with DeleteRuntimeFolder=0
			Assert.True(File.Exists(Path.Combine(program, "1", "PSD.INI")));
			Assert.Contains("\tTEFL agent ended\t", LastLine(Log()));
		}

		[Fact]
		public void AnExportThatCannotBeWrittenIsTracedAndTheRunEnds()
		{
			// a folder where the session's COMTRADE file goes
			Directory.CreateDirectory(Path.Combine(program, "1", "Comtrade.cfg"));
			RunAgent("[Calculation]\nRecordId=10\n", "");

			Assert.Equal("End", Progress("Status"));
			Assert.Contains("\tIOException: input/output error on file " + program + @"\1\Comtrade.cfg" + "\t", Log());
			Assert.Contains("\tTEFL agent ended\t", LastLine(Log()));
		}

		[Fact]
		public void BatchRunWithoutRecordIdEndsAtOnce()
		{
			RunAgent("[Calculation]\nRecordId=0\n", "");

			Assert.Equal("End", Progress("Status"));
			Assert.Equal("The progress file " + progressFile + " holds no valid record id", Progress("MainResult"));
			string log = Log();
			Assert.DoesNotContain("analog channels found", log);
			Assert.Contains("\tTEFL agent ended\tTApplicationFlowManager::MainFunction\t0\t", LastLine(log));
		}

		[Fact]
		public void BatchRunAbortedStopsBeforeTheSession()
		{
			RunAgent("[Calculation]\nRecordId=10\n[Application]\nAbort=1\n", "");

			Assert.Equal("End", Progress("Status"));
			string log = Log();
			Assert.Contains("Jobs found: 1", log);
			Assert.Contains("Abort requested in the progress file " + progressFile, log);
			Assert.False(Directory.Exists(Path.Combine(program, "1")));
			Assert.Null(Progress("ResultTextId"));
		}

		[Fact]
		public void NoJobIsReportedAndStoredAsErrorResult()
		{
			RunAgent("[Calculation]\nRecordId=30\n", "");

			Assert.Equal("End", Progress("Status"));
			Assert.Equal("1", Progress("ResultTextId"));
			string data = File.ReadAllText(dataFile);
			Assert.Contains("[event]\nevent_id = 7\ntime = 14.03.2021 10:00:00.000\ntime_sec = 1615716000\n" +
				"conclusion = No job: no feeder of the recording could be evaluated\nfull_text_id = 1\n", data);
			Match text = Regex.Match(data, @"\[text\]\ntext_id = 1\ntext = (.*)\n");
			Assert.True(text.Success);
			Assert.Contains(@"Fault 1\n", text.Groups[1].Value);
			Assert.Contains(@"Conclusion:             No job: no feeder of the recording could be evaluated\n", text.Groups[1].Value);
		}

		/// <summary>A job of a recording at the given station and operating voltage.</summary>
		static Job JobAt(string station, float operatingVoltage)
		{
			Job job = new Job(0, 0, 0);
			job.JobRec.SubstationName = station;
			job.JobRec.ElementName = "Feeder";
			job.JobRec.OperatingVoltage = operatingVoltage;
			return job;
		}

		string ResultFile(string name, params string[] faults)
		{
			string file = Path.Combine(run, name);
			string text = "[Result]\nNumberOfFaults=" + faults.Length + "\n";
			for (int i = 0; i < faults.Length; i++)
				text += "[Fault" + (i + 1) + "]\n" + faults[i];
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void MainResultIsTheMarkedFaultElseTheLargest()
		{
			Directory.CreateDirectory(run);
			ResultManager marked = new ResultManager();
			marked.AddResults(JobAt("Alpha", 110000), ResultFile("Xp000001.ini",
				"Current_kA=4.5\nDistance_km=3.25\n", "MainFault=1\nCurrent_kA=1.5\nDistance_km=7.75\n"));
			Assert.Equal(7.75f, marked.GetMainResult().Distance_km);

			ResultManager unmarked = new ResultManager();
			unmarked.AddResults(JobAt("Beta", 110000), ResultFile("Xp000002.ini", "Current_kA=1.5\nDistance_km=3.25\n"));
			unmarked.AddResults(JobAt("Alpha", 220000), ResultFile("Xp000003.ini", "Current_kA=4.5\nDistance_km=7.75\n"));
			unmarked.AddErrorResult(JobAt("Gamma", 380000), new ErrorResultException("engine failed", 1));
			Assert.Equal(3, unmarked.GetNrOfResults());
			Assert.Equal(7.75f, unmarked.GetMainResult().Distance_km);
		}
	}
}
