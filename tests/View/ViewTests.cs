using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Tests.View
{
	/// <summary>
	/// The configuration program's jobs through its own start (PSDConfig's Main: texts, layers from
	/// the exe's config, main window) over the recorder database stand-in (Business/data/project.txt).
	/// The program reads its session file from its folder under its process's name, so each job
	/// runs as a program: mono ViewJobs.exe job, an exe made here in a copy of the program files,
	/// which runs PSDConfig's Main and, once the main window waits for input, the job on it; the
	/// job then ends the program, if it has not (closing the window, as File - Exit does).
	/// </summary>
	public partial class ViewTests : IClassFixture<ViewTests.Program>
	{
		/// <summary>The program folder with the exe, made once for the class.</summary>
		public class Program
		{
			public readonly string Folder = Path.Combine(TestEnvironment.Root, "view-" + Guid.NewGuid().ToString("N"));

			public Program()
			{
				TestEnvironment.Use();
				TestEnvironment.CopyProgram(Folder, new string[] { "Siemens.*", "PSDConfig.*", "Stubs.dll", "lib*.so" },
					"ViewJobs", "Tests.View.ViewTests.RunJob(args[0])");
				// the program's config and session file under the job program's name
				TestEnvironment.CopyFile(Path.Combine(Folder, "PSDConfig.exe.config"), Path.Combine(Folder, "ViewJobs.exe.config"));
				TestEnvironment.CopyFile(Path.Combine(Folder, "SessionManagement", "PSDConfig.xml"), Path.Combine(Folder, "SessionManagement", "ViewJobs.xml"));
			}

			/// <summary>Runs the job on a fresh copy of the data file (of the test folder), with the environment variables given as name, value pairs, and waits for its end.</summary>
			public void Run(string job, string data = "Business/data/project.txt", params string[] environment)
			{
				string dataFile = Path.Combine(TestEnvironment.Root, "view-" + Guid.NewGuid().ToString("N") + ".txt");
				File.Copy(Path.Combine(TestEnvironment.BaseDirectory, data), dataFile);
				ArrayList variables = new ArrayList(environment);
				variables.AddRange(new string[] { "OSDAT_DATA_FILE", dataFile });
				TestEnvironment.RunProgram("--debug \"" + Path.Combine(Folder, "ViewJobs.exe") + "\" " + job, (string[])variables.ToArray(typeof(string)));
			}
		}

		/// <summary>The job program's Main: the program's start with the job run on its main window.</summary>
		public static int RunJob(string job)
		{
			Exception failure = null;
			EventHandler idle = null;
			idle = delegate
			{
				Application.Idle -= idle;
				PSDConfig form = null;
				foreach (Form open in Application.OpenForms)
					form = open as PSDConfig ?? form;
				try
				{
					typeof(ViewTests).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { form });
				}
				catch (TargetInvocationException e)
				{
					failure = e.InnerException;
				}
				if (!form.IsDisposed)
					form.Close();
			};
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			Application.Idle += idle;
			try
			{
				typeof(PSDConfig).Assembly.EntryPoint.Invoke(null, null);
			}
			catch (TargetInvocationException e)
			{
				failure = failure ?? e.InnerException;
			}
			if (failure != null)
			{
				Console.Error.WriteLine(failure);
				return 1;
			}
			return 0;
		}

		readonly Program program;

		public ViewTests(Program program)
		{
			this.program = program;
		}

		static CommandBar Toolbar(Form form, string name)
		{
			foreach (Control control in form.Controls)
				if (control is CommandBar && control.Text == name)
					return (CommandBar)control;
			return null;
		}

		static ToolStripItem Item(ToolStripItemCollection items, string text)
		{
			foreach (ToolStripItem item in items)
				if (item.Text == text)
					return item;
			return null;
		}

		static string Texts(ToolStripItemCollection items)
		{
			ArrayList texts = new ArrayList();
			foreach (ToolStripItem item in items)
				if (!(item is ToolStripSeparator))
					texts.Add(item.Text);
			return string.Join(" ", (string[])texts.ToArray(typeof(string)));
		}

		static ToolStripMenuItem MenuItem(Form form, string menu, string item)
		{
			return (ToolStripMenuItem)Item(((ToolStripMenuItem)Item(form.MainMenuStrip.Items, menu)).DropDownItems, item);
		}

		/// <summary>The messages of the view's manager while the action runs.</summary>
		static object[] Heard(MethodInvoker action)
		{
			ArrayList heard = new ArrayList();
			ManagerEventHandler listener = delegate (object pLObject, ManagerMessageType msgType) { heard.Add(msgType); };
			Manager.Singleton.ManagerEvent += listener;
			action();
			Manager.Singleton.ManagerEvent -= listener;
			return heard.ToArray();
		}

		[Fact]
		public void ProgramStartsWithItsBarsAndTheFirstViewAndExitSavesTheSession()
		{
			string session = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SessionManagement", "ViewJobs.xml");
			if (File.Exists(session))
				File.Delete(session);

			program.Run(nameof(StartJob));

			Assert.Contains("<TreeWidth>321</TreeWidth>", File.ReadAllText(session));
		}

		static void StartJob(PSDConfig form)
		{
			Assert.Equal("&File &Edit &Insert &View &Tools &Help", Texts(form.MainMenuStrip.Items));
			foreach (string name in new string[] { "View toolbar", "Function toolbar", "Insert toolbar" })
				Assert.True(Toolbar(form, name).Visible, name);
			int panes = 0, errorPanels = 0;
			foreach (Control control in form.Controls)
			{
				if (control is StatusBar)
					panes = ((StatusBar)control).Panels.Count;
				if (control is Siemens.EVDAVIO.Sicam.PSD.ErrorPanel)
					errorPanels++;
			}
			Assert.Equal(2, panes);
			Assert.Equal(1, errorPanels);
			Assert.Equal(4, form.MdiChildren.Length);
			// the power-system view is shown first, and the bars say so
			PowerSystemManager powerSystem = Assert.IsType<PowerSystemManager>(Manager.Singleton.SubManager);
			Assert.True(powerSystem.Visible);
			Assert.True(((ToolStripButton)Item(Toolbar(form, "View toolbar").Items, "Power system")).Checked);
			Assert.True(MenuItem(form, "&View", "&Power system").Checked);
			// its objects to insert: a network into the power system, not yet a line
			Assert.Equal("Network Line x", Texts(Toolbar(form, "Insert toolbar").Items));
			Assert.True(Item(Toolbar(form, "Insert toolbar").Items, "Network").Enabled);
			Assert.False(Item(Toolbar(form, "Insert toolbar").Items, "Line").Enabled);

			// the tree's width, kept in the session file by File - Exit
			foreach (Control control in powerSystem.Controls)
				if (control.Dock == DockStyle.Left && control is Panel)
					control.Width = 321;
			MenuItem(form, "&File", "E&xit").PerformClick();
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void ViewToolbarSwitchesTheViews() { program.Run(nameof(ViewSwitchJob)); }

		static void ViewSwitchJob(PSDConfig form)
		{
			CommandBar viewToolbar = Toolbar(form, "View toolbar");
			CommandBar insertToolbar = Toolbar(form, "Insert toolbar");
			// per view: its button, its sub manager, whether it has objects to insert, the messages after DeactivateSubManager
			object[][] views =
			{
				new object[] { "Topology", typeof(TopologyManager), true, ManagerMessageType.Arrange, ManagerMessageType.SelectObject,
					ManagerMessageType.PSDTopologySelected, ManagerMessageType.TopologyViewSelected, ManagerMessageType.PSDTopologieActivated },
				new object[] { "Configuration", typeof(ConfigurationManager), false, ManagerMessageType.ActivateSubManager, ManagerMessageType.LayerSelect,
					ManagerMessageType.LoadTask, ManagerMessageType.ConfigurationViewSelected, ManagerMessageType.PSDTeilnetzClose },
				new object[] { "Information", typeof(InformationManager), false, ManagerMessageType.DisplayChanged, ManagerMessageType.SelectionChanged,
					ManagerMessageType.PSDConfigSelected, ManagerMessageType.InformationViewSelected, ManagerMessageType.PSDTeilnetzClose },
				new object[] { "Power system", typeof(PowerSystemManager), true, ManagerMessageType.CreateForm, ManagerMessageType.Activate,
					ManagerMessageType.PSDPowerSystemSelected, ManagerMessageType.PowerSystemViewSelected, ManagerMessageType.PSDTeilnetzActivated },
			};
			foreach (object[] view in views)
			{
				BaseSubManager shownBefore = Manager.Singleton.SubManager;
				ToolStripButton button = (ToolStripButton)Item(viewToolbar.Items, (string)view[0]);
				object[] heard = Heard(button.PerformClick);

				object[] expected = new object[view.Length - 2];
				expected[0] = ManagerMessageType.DeactivateSubManager;
				Array.Copy(view, 3, expected, 1, view.Length - 3);
				Assert.Equal(expected, heard);
				Assert.IsType((Type)view[1], Manager.Singleton.SubManager);
				Assert.True(Manager.Singleton.SubManager.Visible);
				Assert.False(shownBefore.Visible);
				Assert.True(button.Checked);
				Assert.True(MenuItem(form, "&View", "&" + view[0]).Checked);
				Assert.Equal(view[2], insertToolbar.Visible);
			}
		}

		[Fact]
		public void ViewMenuShowsAndHidesTheToolbars() { program.Run(nameof(ToggleJob)); }

		static void ToggleJob(PSDConfig form)
		{
			CommandBar functionToolbar = Toolbar(form, "Function toolbar");
			ToolStripMenuItem item = MenuItem(form, "&View", "&Function toolbar");
			item.PerformClick();
			Assert.False(functionToolbar.Visible);
			Assert.False(item.Checked);
			item.PerformClick();
			Assert.True(functionToolbar.Visible);
			Assert.True(item.Checked);

			// closed by the user with its close button: hidden, and no longer checked in the menu
			CommandBar insertToolbar = Toolbar(form, "Insert toolbar");
			Item(insertToolbar.Items, "x").PerformClick();
			Assert.False(insertToolbar.Visible);
			Assert.False(MenuItem(form, "&View", "&Insert toolbar").Checked);
		}
	}
}
