using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Siemens.Energy.Oscop.Tefl.Agent;
using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;
using Xunit;

namespace Tests.Agent
{
	/// <summary>
	/// The agent (006). Its batch run is started as the program is: mono TeflAgent.exe
	/// progress.ini, on a copy of the program (the LOG folder and the session folders lie beside
	/// and in it), with the data file data/line.txt: one line from Alpha (feeder 2, recorder 1)
	/// to Beta (feeder 12, recorder 2), both ends' recordings (10, 20) of one fault, and a
	/// recording without channels (30) with its event. The diagnosis engine is not part of this
	/// build, so the batch run ends where a session needs the engine's files; the job's PSD.INI
	/// and COMTRADE pairs are written through the job as the session does.
	/// </summary>
	public class AgentTests : IDisposable
	{
		readonly string run = Path.Combine(TestEnvironment.Root, "agent-" + Guid.NewGuid().ToString("N"));
		readonly string program, dataFile, progressFile;

		public AgentTests()
		{
			TestEnvironment.Use();
			program = Path.Combine(run, "prog");
			dataFile = Path.Combine(run, "db.txt");
			progressFile = Path.Combine(run, "progress.ini");
			Directory.CreateDirectory(Path.Combine(program, "resources"));
			foreach (string pattern in new string[] { "TeflAgent.exe*", "Siemens.*", "Stubs.dll", "lib*.so" })
				foreach (string file in Directory.GetFiles(TestEnvironment.BaseDirectory, pattern))
					File.Copy(file, Path.Combine(program, Path.GetFileName(file)));
			CopyFolder(Path.Combine(TestEnvironment.BaseDirectory, "resources"), Path.Combine(program, "resources"));
			File.Copy(Path.Combine(TestEnvironment.BaseDirectory, "Agent", "data", "line.txt"), dataFile);
		}

		public void Dispose()
		{
			try { Connect.DisconnectDB(); } catch (Exception) { }
		}

		static void CopyFolder(string from, string to)
		{
			foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(to + dir.Substring(from.Length));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
				File.Copy(file, to + file.Substring(from.Length));
		}

		/// <summary>Starts the agent with the progress file and waits for its end.</summary>
		void RunAgent(string progress, string settings)
		{
			File.WriteAllText(progressFile, progress);
			// the agent's registry values (Mono keeps the registry in files)
			string key = Path.Combine(run, "registry", "LocalMachine", "software", "siemens", "teflagent", "settings");
			Directory.CreateDirectory(key);
			File.WriteAllText(Path.Combine(key, "values.xml"), "<values>" + settings + "</values>");

			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(program, "TeflAgent.exe") + "\" \"" + progressFile + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			start.EnvironmentVariables["MONO_IOMAP"] = "all";
			start.EnvironmentVariables["OSDAT_DATA_FILE"] = dataFile;
			start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(run, "registry");
			using (Process agent = Process.Start(start))
			{
				string errors = agent.StandardError.ReadToEnd();
				Assert.True(agent.WaitForExit(60000), "the agent did not end");
				Assert.True(agent.ExitCode == 0, errors);
			}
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

		[Fact]
		public void BatchRunLoadsBothEndsBuildsTheLineJobAndStartsItsSession()
		{
			RunAgent("[Calculation]\nRecordId=10\n", "<value name=\"DeleteRuntimeFolder\" type=\"int\">0</value>");

			Assert.Equal("End", Progress("Status"));
			Assert.Equal("Disconnecting from the database", Progress("CurrentStatus"));
			Assert.Equal("Disconnected from the database", Progress("Result"));
			string log = Log();
			Assert.Contains("6 analog channels found in recording 10", log);
			Assert.Contains("6 analog channels found in recording 20", log);
			Assert.Contains("Remote feeder 12 found", log);
			Assert.Contains("Jobs found: 1", log);
			// the session of the job (SessionIndex 1), kept; without the engine's files it ends there
			Assert.True(Directory.Exists(Path.Combine(program, "1")));
			Assert.Contains("DiaFilt.bin not found", Progress("MainResult"));
			Assert.Contains("\tTEFL agent ended\t", LastLine(log));
		}

		[Fact]
		public void JobWritesPsdIniAndTheComtradePairsOfBothEndsInAnyCulture()
		{
			Environment.SetEnvironmentVariable("OSDAT_DATA_FILE", dataFile);
			Connect.ConnectToDB();
			RecordingRepository recs = new RecordingRepository();
			recs.Load(10);
			JobManager jobs = new JobManager();
			Assert.True(jobs.Initialize(ref recs));
			Assert.Equal(1, jobs.GetJobsSize());
			Job job = jobs.GetJob(0);

			// a culture with a decimal comma, as the user's may be; it is kept
			CultureInfo original = Thread.CurrentThread.CurrentCulture;
			CultureInfo culture = (CultureInfo)new CultureInfo("de-DE").Clone();
			Thread.CurrentThread.CurrentCulture = culture;
			try
			{
				Assert.True(job.CreatePsdIniFile(run));
				Assert.True(job.ExportComtrade(Path.Combine(run, "Comtrade.cfg"), Path.Combine(run, "Comtrade.dat")));
				Assert.True(job.ExportComtradeRemote(Path.Combine(run, "ComtradeRemote.cfg"), Path.Combine(run, "ComtradeRemote.dat")));
				Assert.Same(culture, Thread.CurrentThread.CurrentCulture);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = original;
			}

			string psd = File.ReadAllText(Path.Combine(run, "PSD.INI"));
			Assert.Contains("[Station1]\nName=Alpha\n", psd);
			Assert.Contains("[Station2]\nName=Beta\n", psd);
			Assert.Contains("[AnalogChannel1]\nDevice=Recorder Alpha\nChannel=1\n", psd);
			Assert.Contains("MonitoredFeederName=ID:12,Feeder B1\n", psd);
			Assert.Contains("ScaleFactor=0.5\n", psd);
			Assert.Contains("[Line1]\nName=Line Alpha-Beta\n", psd);
			Assert.Contains("NominalVoltage=110000\nNominalFrequency=50\nGroundingMode=SOLID\n", psd);
			Assert.Contains("Node1=ID:2,Feeder A1\nNode2=ID:12,Feeder B1\nLength=25.5\nType=OVERHEAD\nModalTransformation=FORTESCUE\n", psd);
			Assert.Contains("r1=0.0625\nl1=0.00125\nc1=9E-09\n", psd);
			Assert.Contains("r0=0.25\nl0=0.004\nc0=5E-09\n", psd);
			Assert.Contains("NumberOfStations=2\n", psd);
			Assert.Contains("NumberOfAnalogChannels=12\n", psd);

			// samples at 1 kHz, 2 before the trigger (08:15:30.250 at Alpha, .260 at Beta)
			string[] cfg = File.ReadAllLines(Path.Combine(run, "Comtrade.cfg"));
			Assert.Equal("Recorder Alpha,Recorder Alpha,1997", cfg[0]);
			Assert.Equal("6,6A,0D", cfg[1]);
			Assert.Equal("1,IL1 Alpha,A,IL1,A,2,0,0,-32767,32767,1,1,P", cfg[2]);
			Assert.Equal("4,UL1 Alpha,A,UL1,kV,1,0,0,-32767,32767,1,1,P", cfg[5]);
			Assert.Equal(new string[] { "50", "1", "1000,8", "12/03/2021,08:15:30.248000", "12/03/2021,08:15:30.250000", "ASCII" },
				new string[] { cfg[8], cfg[9], cfg[10], cfg[11], cfg[12], cfg[13] });
			string[] dat = File.ReadAllLines(Path.Combine(run, "Comtrade.dat"));
			Assert.Equal(8, dat.Length);
			Assert.Equal("0000000001,0000000000,00000000,00000000,00000000,00000900,-00000450,-00000450", dat[0]);
			Assert.Equal("0000000003,0000002000,00001500,-00000040,00000040,00000200,00000300,-00000500", dat[2]);
			Assert.Equal("12/03/2021,08:15:30.258000", File.ReadAllLines(Path.Combine(run, "ComtradeRemote.cfg"))[11]);
			Assert.Equal("0000000003,0000002000,00000750,-00000020,00000020,00000200,00000300,-00000500",
				File.ReadAllLines(Path.Combine(run, "ComtradeRemote.dat"))[2]);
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
