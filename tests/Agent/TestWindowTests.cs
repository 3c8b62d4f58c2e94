using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Siemens.Energy.Oscop.Tefl.Agent;
using Xunit;

namespace Tests.Agent
{
	/// <summary>
	/// The agent's test window (TeflAgent.exe /enabletestui), started through the agent's Main and
	/// driven by clicks on its buttons, on the data of the batch run (data/line.txt) with a
	/// recording of writer type 2 (80) and one of type 3 (90) added. The window builds its session
	/// folders and reads the engine's files in its program's folder (Application.StartupPath), so
	/// each job runs as a program: mono TestWindowJobs.exe job progress.ini, an exe made here in a
	/// copy of the agent's folder whose Main runs the job (a static method of this class).
	/// </summary>
	public class TestWindowTests : IClassFixture<TestWindowTests.Program>
	{
		/// <summary>The agent's files with the job program, made once for the class.</summary>
		public class Program
		{
			public readonly string Folder = Path.Combine(TestEnvironment.Root, "testwindow-" + Guid.NewGuid().ToString("N"));

			public Program()
			{
				TestEnvironment.Use();
				TestEnvironment.CopyProgram(Folder, new string[] { "TeflAgent.exe*", "Siemens.*", "Stubs.dll", "lib*.so",
					"DiaFilt.bin", "DIAGNOSE_*.INI", "DiaPrMsg.txt", "DiaSign.txt", "XpEva.dll", "SicaroTextPool.txt" },
					"TestWindowJobs", "Tests.Agent.TestWindowTests.RunJob(args[0], args[1])");
			}
		}

		readonly string run = Path.Combine(TestEnvironment.Root, "testwindow-" + Guid.NewGuid().ToString("N"));
		readonly string program, dataFile, progressFile;

		public TestWindowTests(Program made)
		{
			// a copy of the program per test: the session folders, Output and LOG lie in and beside it
			program = Path.Combine(run, "prog");
			foreach (string file in Directory.GetFiles(made.Folder, "*", SearchOption.AllDirectories))
			{
				string to = program + file.Substring(made.Folder.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			dataFile = Path.Combine(run, "db.txt");
			progressFile = Path.Combine(run, "progress.ini");
			File.WriteAllText(dataFile, File.ReadAllText(Path.Combine(TestEnvironment.BaseDirectory, "Agent", "data", "line.txt")) +
				"\n[recording]\nrecord_id = 80\ntime = 12.03.2021 09:00:00.000\ndevice_id = 1\nmv_writer = 2\n" +
				"\n[recording]\nrecord_id = 90\ntime = 13.03.2021 09:00:00.000\ndevice_id = 2\nmv_writer = 3\n");
		}

		/// <summary>Runs the job as a program (with the run's folder on PATH) and waits for its end.</summary>
		void Run(string job)
		{
			TestEnvironment.RunProgram("--debug \"" + Path.Combine(program, "TestWindowJobs.exe") + "\" " + job + " \"" + progressFile + "\"",
				"LANG", "de_DE.UTF-8", "OSDAT_DATA_FILE", dataFile, "MONO_REGISTRY_PATH", Path.Combine(run, "registry"),
				"PATH", run + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		string Progress(string key)
		{
			Match value = Regex.Match(File.ReadAllText(progressFile), "^" + key + "=(.*)$", RegexOptions.Multiline);
			return value.Success ? value.Groups[1].Value.TrimEnd('\r') : null;
		}

		string Stored(string record, string field)
		{
			Match value = Regex.Match(File.ReadAllText(dataFile), Regex.Escape(record) + @"\n(?:[^\[].*\n)*?" + field + " = (.*)\n");
			return value.Success ? value.Groups[1].Value : null;
		}

		// ---- in the job program ----

		/// <summary>
		/// The program's Main: the agent's Main with /enabletestui and the progress file, while the
		/// job, called from a timer in the window's message loop, clicks through the windows; 1 with
		/// the fault on stderr.
		/// </summary>
		public static int RunJob(string job, string progress)
		{
			Exception failed = null;
			MethodInfo steps = typeof(TestWindowTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static);
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				TeflAgentFrame frame = null;
				foreach (Form form in Application.OpenForms)
					frame = frame ?? form as TeflAgentFrame;
				if (frame == null || !frame.Visible)
					return;
				timer.Stop();
				try
				{
					steps.Invoke(null, new object[] { frame });
				}
				catch (Exception e)
				{
					failed = e is TargetInvocationException ? e.InnerException : e;
					Application.Exit();
				}
			};
			timer.Start();
			typeof(TeflAgentFrame).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { new string[] { "/enabletestui", progress } });
			if (failed != null)
				Console.Error.WriteLine(failed);
			return failed == null ? 0 : 1;
		}

		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		static TestUIFrameControl Control(TeflAgentFrame frame)
		{
			return Field<TestUIFrameControl>(frame, "testUIFrame");
		}

		/// <summary>Sets the range in the pickers (the date from the date's, the time from the time's).</summary>
		static void SetRange(TestUIFrameControl control, DateTime from, DateTime to)
		{
			Field<DateTimePicker>(control, "m_DatePickerFrom").Value = from;
			Field<DateTimePicker>(control, "m_TimePickerFrom").Value = from;
			Field<DateTimePicker>(control, "m_DatePickerTo").Value = to;
			Field<DateTimePicker>(control, "m_TimePickerTo").Value = to;
		}

		/// <summary>
		/// Clicks Start; the recording window opens as a dialog, and the steps run once it is shown.
		/// After it closes Start ends the program.
		/// </summary>
		static void Start(TeflAgentFrame frame, DateTime from, DateTime to, Action<ShowRecordingForm> steps)
		{
			Exception failed = null;
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				ShowRecordingForm window = null;
				foreach (Form form in Application.OpenForms)
					window = window ?? form as ShowRecordingForm;
				if (window == null || !window.Visible)
					return;
				timer.Stop();
				try
				{
					steps(window);
				}
				catch (Exception e)
				{
					failed = e;
					window.Close();
				}
			};
			TestUIFrameControl control = Control(frame);
			SetRange(control, from, to);
			timer.Start();
			Field<Button>(control, "StartCalculation").PerformClick();
			if (failed != null)
				throw failed;
		}

		static void Click(ShowRecordingForm window, string button)
		{
			Button clicked = Field<Button>(window, button);
			Assert.True(clicked.Visible && clicked.Enabled, button + " cannot be clicked");
			clicked.PerformClick();
		}

		/// <summary>Selects the row whose column holds the text.</summary>
		static void Select(ShowRecordingForm window, int column, string text)
		{
			foreach (ListViewItem item in Field<ListView>(window, "m_ListView").Items)
				if (item.SubItems[column].Text == text)
				{
					item.Selected = true;
					item.Focused = true;
					return;
				}
			Assert.Fail("no row with " + text);
		}

		static string[] Column(ShowRecordingForm window, string list, int column)
		{
			ListView view = Field<ListView>(window, list);
			string[] texts = new string[view.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = view.Items[i].SubItems[column].Text;
			return texts;
		}

		// ---- the tests ----

		[Fact]
		public void StartListsTheRecordingsOfTheRangeWithTheWritersOfFaultRecords()
		{
			Run(nameof(RecordingListJob));

			Assert.Equal("End", Progress("Status"));
		}

		static void RecordingListJob(TeflAgentFrame frame)
		{
			Start(frame, new DateTime(2021, 3, 12, 8, 0, 0), new DateTime(2021, 3, 13, 12, 0, 0), delegate (ShowRecordingForm window)
			{
				// writer types 1 and 3; 80 (type 2) left out, 30 and 60, 70 outside the range
				Assert.Equal(new string[] { "10", "20", "40", "50", "90" }, Column(window, "m_ListView", 3));
				Assert.Equal(new string[] { "Recorder Alpha", "Recorder Beta", "Recorder Alpha", "Recorder Beta", "Recorder Beta" }, Column(window, "m_ListView", 2));
				// the trace, mirrored in the window's list
				Assert.Contains("6 recordings found from 12.03.2021 08:00:00 to 13.03.2021 12:00:00", Column(window, "m_ListViewTrace", 2));
				// the tray icon's Exit closes the window and ends the program
				ContextMenu menu = Field<NotifyIcon>(frame, "notifyIcon").ContextMenu;
				menu.MenuItems[0].PerformClick();
			});
		}

		[Fact]
		public void OneJobsSessionStepsRunByHandLocateTheFaultAndStoreIt()
		{
			// the Notepad.exe that "Produce results" starts: writes its argument
			string notepad = Path.Combine(run, "Notepad.exe");
			File.WriteAllText(notepad, "#!/bin/sh\necho \"$1\" > \"" + notepad + ".txt\"\n");
			System.Diagnostics.Process.Start("chmod", "+x \"" + notepad + "\"").WaitForExit();

			Run(nameof(SessionStepsJob));

			Assert.Equal("End", Progress("Status"));
			Assert.Equal("L1-E fault, 9.00 km from Alpha", Progress("MainResult"));
			Assert.Equal("L1-E", Stored("[event]\nevent_id = 8", "tefl_type_short"));
			Assert.Equal("1", Stored("[event]\nevent_id = 8", "full_text_id"));
			Assert.Contains(@"Remote station / busbar: Beta / Busbar B\n", Stored("[text]\ntext_id = 1", "text"));
			// the job's export kept in session 1; session 2 ended with Go back, its folders deleted
			Assert.True(File.Exists(Path.Combine(program, "1", "ComtradeRemote.dat")));
			Assert.False(Directory.Exists(Path.Combine(program, "2")));
			Assert.False(Directory.Exists(Path.Combine(program, "Output")));
			Assert.Equal(Path.Combine(program, "Output", "Xp000002.ini") + "\n", File.ReadAllText(notepad + ".txt"));
		}

		static void SessionStepsJob(TeflAgentFrame frame)
		{
			Start(frame, new DateTime(2021, 3, 12, 8, 0, 0), new DateTime(2021, 3, 12, 8, 30, 0), delegate (ShowRecordingForm window)
			{
				Select(window, 3, "10");
				Click(window, "m_ButtonSelect");
				// the recording's one job, on the line to Beta's recording 20
				Assert.Equal(new string[] { "10" }, Column(window, "m_ListView", 2));
				Assert.Equal(new string[] { "20" }, Column(window, "m_ListView", 6));

				Select(window, 2, "10");
				Click(window, "m_ButtonComtradeInJob");
				string exported = Path.Combine(Application.StartupPath, "1");
				Assert.True(File.Exists(Path.Combine(exported, "Comtrade.cfg")));
				Assert.True(File.Exists(Path.Combine(exported, "ComtradeRemote.cfg")));

				Click(window, "m_ButtonRunSession");
				Assert.Equal(new string[] { "2" }, Column(window, "m_ListView", 1));
				Select(window, 2, "10");
				foreach (string step in new string[] { "m_ButtonOutputIniFile", "m_ButtonComtradeInSession", "m_ButtonLoadInputData",
					"m_ButtonRunDiagnostic", "m_ButtonProduceResults", "m_ButtonGetMainResult", "m_ButtonCreateReport", "m_ButtonStoreResults" })
					Click(window, step);
				string session = Path.Combine(Application.StartupPath, "2");
				Assert.True(File.Exists(Path.Combine(session, "PSD.INI")));
				Assert.True(File.Exists(Path.Combine(Application.StartupPath, "Output", "Xp000002.ini")));
				string[] trace = Column(window, "m_ListViewTrace", 2);
				Assert.Contains("Diagnosis of session 2 done", trace);
				Assert.Contains("Results of session 2 produced", trace);

				Click(window, "m_ButtonGoBack");
				Assert.False(Directory.Exists(session));
				Assert.Contains("Session 2 ended", Column(window, "m_ListViewTrace", 2));
				Click(window, "m_ButtonAbort");
			});
		}

		[Fact]
		public void ToBeforeFromIsRefused()
		{
			Run(nameof(ReversedRangeJob));

			Assert.False(File.Exists(progressFile));
		}

		static void ReversedRangeJob(TeflAgentFrame frame)
		{
			TestUIFrameControl control = Control(frame);
			SetRange(control, new DateTime(2021, 3, 13, 12, 0, 0), new DateTime(2021, 3, 13, 11, 59, 59));
			Field<Button>(control, "StartCalculation").PerformClick();

			Assert.Equal("The end of the time range lies before its start", Field<TextBox>(control, "textBoxStatus").Text);
			Assert.True(frame.Visible);
			foreach (Form form in Application.OpenForms)
				Assert.IsNotType<ShowRecordingForm>(form);
			Application.Exit();
		}
	}
}
