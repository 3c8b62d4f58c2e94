/*
 * Hosts the program's entry point and a tray-icon window, and gives the rest of the program static
 * helpers for reporting status and tracing. Main reads the command line and then takes one of two
 * paths. With the test UI it shows the window, and a button in that window starts the run later.
 * Without it, Main creates an ApplicationFlowManager directly and runs it, writing Running before
 * and End after. Every static helper forwards to the one shared m_AFM, set by Main or through
 * SetAFM, and while it is null the helper does nothing or returns a default. The status and trace
 * helpers attach the source line number of their caller, read from the stack frame one level up.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
	public class TeflAgentFrame : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu contextMenuApp;
		private System.Windows.Forms.MenuItem appExit;
		/// <summary>
		/// Shared by all static helpers. It stays null until Main creates it or the test UI passes
		/// its own manager in through SetAFM, so status writes made earlier are dropped.
		/// </summary>
		private static ApplicationFlowManager m_AFM = null;
		TestUIFrameControl testUIFrame = null;
		private static string m_ProdVerCut = "";

		/// <summary>
		/// Trace classes of the test window's lines (TraceClasses bits).
		/// </summary>
		public enum TraceLevels
		{
			VeryHigh = TraceClasses.Error,
			Medium = TraceClasses.Std
		}

		/// <summary>
		/// Trace levels of the test window's lines, by their source.
		/// </summary>
		public enum TraceType
		{
			OscServer = 1,
			ResultManager = 2
		}

		#region ::::: Public interfaces :::::

		/// <summary>
		/// Constructor
		/// </summary>
		public TeflAgentFrame(bool testUIEnabled, string progressFileName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Without the test UI the form holds only its tray icon, and Main never shows it.
			if (testUIEnabled)
			{
				testUIFrame = new TestUIFrameControl(progressFileName, testUIEnabled);
				Controls.Add(testUIFrame);
				testUIFrame.Dock = DockStyle.Fill;
			}
		}//TeflAgentFrame
		#endregion ::::: Public interfaces :::::

		#region Main
		/// <summary>
		/// Main function of application
		/// </summary>
		[STAThread]
		static void Main(string [] args)
		{
			bool enableTestUI = false;
			string statusIniFileName = "";
			// Each argument is lower-cased only for comparison. "/enabletestui" switches on the
			// test UI, and the first argument ending in ".ini" names the status file.
			foreach(string param in args)
			{
				string compareString = param;
				compareString = compareString.ToLower();
				if (compareString == "/enabletestui")
				{
					enableTestUI = true;
				}

				int length = compareString.Length;
				// The length must be over 4, so a bare ".ini" is ignored while "a.ini" (length 5)
				// is accepted.
				if (length > 4)
				{
					string tempString = compareString.Substring(length-4, 4);
					if (tempString.CompareTo(".ini") == 0)
					{
						// Later .ini arguments are ignored, and the name is kept in its original
						// case from param.
						if (statusIniFileName.Length <= 0)
						{
							statusIniFileName = param;
						}
					}
				}
			}

			TeflAgentFrame teflAgentFrame = new TeflAgentFrame(enableTestUI, statusIniFileName);
			// Application.Run blocks until Application.Exit is called, either by StartCalc after
			// the run or by the tray menu's Exit item.
			if (enableTestUI)
			{
				Application.Run(teflAgentFrame);
			}
			else
			{
				// The non-test run executes on the main thread with no message loop, and the
				// manager must exist before WriteIniValue, which otherwise writes nothing.
				m_AFM = new ApplicationFlowManager(statusIniFileName);
				WriteIniValue("Application", "Status", "Running");

				m_AFM.MainFunction();

				WriteIniValue("Application", "Status", "End");
			}
			// The icon was made visible in InitializeComponent, so it is hidden here on both paths
			// before the process ends.
			teflAgentFrame.notifyIcon.Visible = false;
		}
		#endregion Main

		#region Static interfaces
		public static void WriteIniValue(string section, string key, string val)
		{
			if (m_AFM != null)
			{
				m_AFM.WriteIniValue(section, key, val);
			}
		}

		public static void SetCurrentStatus(string statusText, string topicText)
		{
			string lineNumber = "";
			try
			{
				// Frame 1 is the caller of this method. GetFileLineNumber gives 0 when no debug
				// symbols are present, and any exception is recorded as "-1".
				System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1,true);
				if (frame != null)
				{
					lineNumber = frame.GetFileLineNumber().ToString();
				}
			}
			catch 
			{
				lineNumber = "-1";
			}

			if (m_AFM != null)
			{
				m_AFM.SetCurrentStatusInProgressFile(statusText, lineNumber);
				// Current-status messages are always traced with class 2 and level 1, whereas the
				// two result methods below trace with the caller's class.
				Trace(2, 1, statusText, topicText, "", lineNumber);
			}
		}

		public static void SetMainResultStatus(string statusText, string topicText, int classNo)
		{
			string lineNumber = "";
			try
			{
				System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1,true);
				if (frame != null)
				{
					lineNumber = frame.GetFileLineNumber().ToString();
				}

			}
			catch 
			{
				lineNumber = "-1";
			}
			if (m_AFM != null)
			{
				m_AFM.SetMainResultStatusInProgressFile(statusText, lineNumber);
				Trace(classNo, 1, statusText, topicText, "", lineNumber);
			}
		}

		public static void SetResultStatus(string statusText, string topicText, int classNo)
		{
			string lineNumber = "";
			try
			{
				System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1,true);
				if (frame != null)
				{
					lineNumber = frame.GetFileLineNumber().ToString();
				}
			}
			catch 
			{
				lineNumber = "-1";
			}
			if (m_AFM != null)
			{
				m_AFM.SetResultStatusInProgressFile(statusText, lineNumber);
				Trace(classNo, 1, statusText, topicText, "", lineNumber);
			}
		}

		public static void SetAFM(ref ApplicationFlowManager AFM)
		{
			m_AFM = AFM;
		}

		public static void Trace(int classNo, int levelNo, string text, string topic, string values, string line)
		{
			// The line is looked up only when the caller passes an empty string, so a
			// caller-supplied line is kept as given.
			if (line.Length < 1)
			{
				try
				{
					System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame(1,true);
					if (frame != null)
					{
						line = frame.GetFileLineNumber().ToString();
					}
				}
				catch 
				{
					line = "-1";
				}
			}
			if (m_AFM != null)
			{
				m_AFM.Trace(classNo, levelNo, text, topic, values, line);
			}
		}

		public static void Trace(int classNo, int levelNo, string text, string topic)
		{
			// The frame is read here so that frame 1 is the caller of this overload, not the
			// overload itself. The number string is never empty, so the full overload does not
			// look it up again.
			Trace(classNo, levelNo, text, topic, "", new System.Diagnostics.StackFrame(1,true).GetFileLineNumber().ToString());
		}

		public static void Trace(int classNo, int levelNo, string text, string topic, string values)
		{
			Trace(classNo, levelNo, text, topic, values, new System.Diagnostics.StackFrame(1,true).GetFileLineNumber().ToString());
		}

		public static bool GetFlagTestUI()
		{
			if (m_AFM != null)
			{
				return m_AFM.TestUIEnabled;
			}

			return false;
		}

		public static string GetResText(string searchText)
		{
			ResourceManager resourceManager = ResourceManager.Singleton;
			return resourceManager.GetText(searchText);
		}

		public static int GetToleranceTimeInterface()
		{
			if (m_AFM != null)
			{
				return m_AFM.GetToleranceTimeInterface();
			}
			return 0;
		}

		public static string GetLanguageCodeXpEva()
		{
			if (m_AFM != null)
			{
				return m_AFM.GetLanguageCodeXpEva();
			}
			return "";
		}

		public static string ProdVerCut()
		{
			return m_ProdVerCut;
		}
		#endregion //Static interfaces

		#region :::::: Code below is not editable :::::

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Hiding the icon before disposal removes it from the notification area when the
				// form goes away.
				notifyIcon.Visible = false;

				if(components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TeflAgentFrame));
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuApp = new System.Windows.Forms.ContextMenu();
			this.appExit = new System.Windows.Forms.MenuItem();

			this.notifyIcon.ContextMenu = this.contextMenuApp;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			string name = GetResText("##/Resources/InfoDialog/ProduktName");
			string version = GetResText("##/Resources/InfoDialog/Version");
			string prodVer = Application.ProductVersion;
			m_ProdVerCut = prodVer;

			// 3 '.' durchlaufen und m_ProdVer schon am '.' (start)
			if (prodVer.Length > 1)
			{
				for(int start=0, j=0 ; (j<3) && (start != -1) ; j++)
				{
					if (start < prodVer.Length)
					{
						start = prodVer.IndexOf(".", start, prodVer.Length-start);

						if(start == -1)
						{
							m_ProdVerCut = prodVer;
							break;
						}
						else
						{
							m_ProdVerCut = prodVer.Substring(0, start);
							start++;
						}
					}
				}
			}
			
			string NotifyiconText = string.Format("{0}\n{1}{2}" ,name, version, m_ProdVerCut);
			this.notifyIcon.Text = NotifyiconText;
			this.notifyIcon.Visible = true;
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIconDoubleClick);

			this.contextMenuApp.MenuItems.AddRange(
										 new System.Windows.Forms.MenuItem[]{
																				  this.appExit});
			
			
			this.appExit.Index = 0;
			this.appExit.Text = "Exit";
			this.appExit.Click += new System.EventHandler(this.MenuAppExit);
			
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(272, 245);
			this.ContextMenu = this.contextMenuApp;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Name = "TeflAgentFrame";
			this.Text = "TEFL Agent";
		}

		private void MenuAppExit(object sender, System.EventArgs e)
		{
			if (m_AFM != null)
			{
				if (m_AFM.ShowRecForm != null)
				{
					// The run's window is open: closing it ends the run (and writes the status), and
					// StartCalc then ends the program. An Application.Exit from within the window's
					// dialog loop would, under Mono, leave the main loop waiting.
					m_AFM.ShowRecForm.Close();
					return;
				}
			}

			// When no run window is open, the status is ended here and the message loop is stopped
			// directly.
			WriteIniValue("Application", "Status", "End");	
			Application.Exit();
		}

		private void notifyIconDoubleClick(object sender, System.EventArgs e)
		{
			// In test mode the run window is brought forward as well as this frame.
			if(TeflAgentFrame.GetFlagTestUI())
			{
				//Test
				if (m_AFM != null)
				{
					if(m_AFM.ShowRecForm.Visible == true)
					{
						m_AFM.ShowRecForm.Show();
						m_AFM.ShowRecForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
						m_AFM.ShowRecForm.Activate();
					}
				}
			}

			if (Visible)
			{
				Show();
				WindowState = System.Windows.Forms.FormWindowState.Normal;
				Activate();
			}
			return;
		}
		#endregion :::::: Code below is not editable ::::::
	}//TeflAgentFrame
}//namespace Siemens.Energy.Oscop.Tefl.Agent
