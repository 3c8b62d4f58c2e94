/*
 * Routes report and trace messages from anywhere in the application to external reporter windows,
 * through a shared instance that the static constructor creates. The report page is created lazily
 * on the first Report or Trace call, or explicitly by Show, through InitReporter, which also
 * builds a separate trace page when tracing is on. If the reporter cannot be created or validated,
 * the instance marks itself invalid and drops later messages. Texts that start with the resource
 * marker are replaced by text from the sender assembly's resources, and ReportType decides which
 * reporter call receives them. A separate check compares the registered reporter executable with
 * the installed one and, when they differ, re-registers it and ends the process.
 */
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public class Reporter : IReporter
	{
		#region Resource Paths
		/// <summary>
		/// Resource keys begin with the same marker that GetTextIfResource looks for, so these
		/// paths are looked up rather than shown as typed.
		/// </summary>
		private const string g_strRepResBasePath = @"##/Resources/Reporter/";
		private const string g_strRepErrResBasePath = @"##/Resources/Reporter/Errors/";
		#endregion

		#region Page definitions
		public const string g_strTraceWinTitle = @"OSCOP P - Traceausgaben";
		/// <summary>
		/// Used as the report page title whenever NextCreatedPageTitle is unset or has been set
		/// back to null.
		/// </summary>
		private const string g_strStdPageTitle = @"OSCOP P";
		#endregion

		#region Private members
		static private IReporter m_Singleton = null;
		#endregion

		#region Protected members
		protected SICAMReporter m_SicamReporter = null;
		protected SICAMReporter m_SicamTracer = null;
		/// <summary>
		/// Nothing in this class sets this back to true once a creation or validation failure has
		/// cleared it, so from then on Report and Trace send nothing.
		/// </summary>
		protected bool m_ValidReporter = true;
		/// <summary>
		/// Gates both Trace and the creation of the trace page in InitReporter.
		/// </summary>
		protected bool m_TraceFlag = false;
		protected string m_strNextPageTitle = null;
		#endregion

		#region Interface Implementation: IReporter (events only)
		public event ReportHandler ReportEvent;
		public event ReportHandler TraceEvent;

		protected void SendReportEvent(object sender, ReportType type, string text)
		{
			// The event is raised only when it has subscribers.
			if(ReportEvent!=null)
				ReportEvent(sender, type, text);
		}
		protected void SendTraceEvent(object sender, ReportType type, string text)
		{
			if(TraceEvent!=null)
				TraceEvent(sender, type, text);
		}
		#endregion

		/// <summary>
		/// Provides access to a globally valid Reporter implementation
		/// </summary>
		public static IReporter Singleton
		{
			get
			{
				if(m_Singleton == null)
				{
					m_Singleton = new Reporter();
				}
				return m_Singleton;
			}
		}

		/// <summary>
		/// Title of the report page that is created next
		/// </summary>
		public string NextCreatedPageTitle
		{
			get
			{
				if(m_strNextPageTitle == null)
					return g_strStdPageTitle;
				return m_strNextPageTitle;
			}
			set
			{
				m_strNextPageTitle = value;
			}
		}

		/// <summary>
		/// Creates the shared instance when the type is first used, so Singleton's own null check
		/// normally finds it already set.
		/// </summary>
		static Reporter()
		{
			m_Singleton=null;
			if(m_Singleton == null)
			{
				m_Singleton = new Reporter();
			}
		}

		protected Reporter()
		{
			
		}

		/// <summary>
		/// Writes a text to the trace page (only if tracing is switched on)
		/// </summary>
		public virtual void Trace(object sender, ReportType type, string text)
		{
			// With tracing off, Trace does nothing at all, not even creating the report page.
			if(!m_TraceFlag)
				return;

			// The trace page is only built inside InitReporter alongside a working report page, so
			// the report page is ensured first.
			if(m_SicamReporter == null)
				InitReporter(NextCreatedPageTitle, true);

			if(m_ValidReporter && m_SicamTracer != null)
			{
				GetTextIfResource(sender, ref text);
				SendToReporter(m_SicamTracer, type, text);
			}
		}

		/// <summary>
		/// Replaces the text by its resource text if it is a resource path
		/// </summary>
		protected bool GetTextIfResource(object sender, ref string text)
		{
			// Only marked texts are looked up, in the resource manager found for the sender's
			// assembly. If no manager is found, the text goes out unchanged. A null sender or text
			// throws here.
			if(text.StartsWith("##"))
			{
				ResourceManager resources = ResourceManager.FindResourceManager(sender.GetType().Assembly);
				if(resources != null)
				{
					text = resources.GetText(text);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes a text to the report page
		/// </summary>
		public virtual void Report(object sender, ReportType type, string text)
		{
			if(m_SicamReporter == null)
				InitReporter(NextCreatedPageTitle, true);

			if(m_ValidReporter)
			{
				GetTextIfResource(sender, ref text);
				SendToReporter(m_SicamReporter, type, text);
			}
		}

		private void SendToReporter(SICAMReporter target, ReportType type, string text)
		{
			// Four types call dedicated reporter methods. Every other type is mapped by name onto
			// the reporter's message type, and one with no same-named message type is dropped
			// silently.
			switch(type)
			{
				case ReportType.AddBegin:
					target.AddBegin(text);
					break;
				case ReportType.AddEndStopAnimation:
					target.AddEnd(text, true);
					break;
				case ReportType.AddEndStopAnimationNot:
					target.AddEnd(text, false);
					break;
				case ReportType.ShowPage:
					target.ShowPage();
					break;
				default:
					try
					{
						SICAMReporter.MessageType messageType = (SICAMReporter.MessageType) Enum.Parse(
							typeof(SICAMReporter.MessageType), type.ToString(), false);
						target.AddMessage(text, messageType);
					}
					catch
					{
					}
					break;
			}
		}

		protected string GetReporterSubpath()
		{
			return @"SIEMENS\Energy\TraceWindow\TraceWindow";
		}

		/// <summary>
		/// Checks whether the trace window is installed and registered. If the registration
		/// is missing or outdated it is renewed and the application is terminated.
		/// </summary>
		protected void CheckReporterRegistration()
		{
			string commonFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			// Builds the executable path from the common program files folder plus the fixed
			// subpath and ".exe"; a missing file is a critical error rather than a
			// re-registration.
			string reporterExe = string.Format(@"{0}\{1}.exe", commonFiles, GetReporterSubpath());

			if(!File.Exists(reporterExe))
			{
				ResourceManager missingResources = ResourceManagerCommon.Singleton;
				string missingMessage = missingResources.GetText(g_strRepErrResBasePath + "MissingInstall/Message");
				throw new CriticalException(missingMessage);
			}

			// This reads the default value of the COM class's LocalServer32 key, which holds the
			// executable path registered for it.
			RegistryKey key = Registry.LocalMachine.OpenSubKey(
				@"SOFTWARE\Classes\CLSID\{93EC048F-5682-11D0-AFA9-92B45EC05031}\LocalServer32");
			if(key != null)
			{
				string registeredPath = key.GetValue("", "") as string;
				if(registeredPath != null && registeredPath.Length > 0 && File.Exists(registeredPath))
				{
					FileInfo registeredFile = new FileInfo(registeredPath);
					FileInfo installedFile = new FileInfo(reporterExe);
					// Registration counts as current only when the registered path matches the
					// installed one, ignoring case and after expanding the registered path to its
					// long form, and the registered file is not older.
					if(string.Compare(FileHelper.ToLongPathName(registeredFile.FullName), installedFile.FullName, true) == 0
						&& registeredFile.LastWriteTime.Ticks >= installedFile.LastWriteTime.Ticks)
					{
						return;
					}
				}
			}

			// When the key, its value or the file is missing, or the paths or times differ, the
			// reporter is started with /Register. The user is then informed and the current
			// process is killed.
			Process registration = new Process();
			registration.StartInfo.FileName = reporterExe;
			registration.StartInfo.Arguments = "/Register";
			registration.Start();

			ResourceManager resources = ResourceManagerCommon.Singleton;
			string appName = AppDomain.CurrentDomain.FriendlyName;
			string caption = resources.GetText(g_strRepErrResBasePath + "CorruptedInstall/Caption");
			string message = resources.GetText(g_strRepErrResBasePath + "CorruptedInstall/Message");
			MessageBox.Show(message, string.Format(caption, appName),
				MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			Process.GetCurrentProcess().Kill();
		}

		/// <summary>
		/// Creates the report page and, if tracing is switched on, the trace page
		/// </summary>
		protected void InitReporter(string p_strReportPageTitle, bool p_bDoClean)
		{
			ResourceManager resources = ResourceManagerCommon.Singleton;

			// Creation is attempted when no reporter exists yet, even after an earlier failure, or
			// when it is still marked valid.
			if(m_SicamReporter == null || m_ValidReporter)
			{
				try
				{
					m_SicamReporter = new SICAMReporter();
				}
				catch
				{
					m_ValidReporter = false;
					string appName = AppDomain.CurrentDomain.FriendlyName;
					string caption = resources.GetText(g_strRepErrResBasePath + "CannotLocateReporter/Caption");
					string message = resources.GetText(g_strRepErrResBasePath + "CannotLocateReporter/Message");
					MessageBox.Show(message, string.Format(caption, appName),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				if(!m_SicamReporter.IsValid)
				{
					m_SicamReporter = null;
					m_ValidReporter = false;
					return;
				}

				m_SicamReporter.SetCultureInfo(Application.CurrentCulture.Name);
				try
				{
					string messageColumn = resources.GetText(g_strRepResBasePath + "Columns/Message");
					// A new page is set up and, if requested, cleared; an existing page keeps its
					// contents, but its column names are set on every call.
					if(!m_SicamReporter.DoesPageExist(p_strReportPageTitle))
					{
						m_SicamReporter.CreatePage(p_strReportPageTitle);
						m_SicamReporter.AddColumn(messageColumn, 100);
						if(p_bDoClean)
							m_SicamReporter.ClearPage();
					}
					m_SicamReporter.SetColumnNames(p_strReportPageTitle, messageColumn,
						resources.GetText(g_strRepResBasePath + "Columns/Date"),
						resources.GetText(g_strRepResBasePath + "Columns/Time"));
					m_SicamReporter.ShowPage();
				}
				catch
				{
					// Any failure while setting up the page discards the reporter and marks it
					// invalid.
					m_SicamReporter = null;
					m_ValidReporter = false;
				}
			}

			// The trace page is created at most once, and only when tracing is on and the report
			// side succeeded. If the trace reporter is not valid, tracing just stays silent.
			if(m_SicamReporter != null && m_SicamTracer == null && m_ValidReporter && m_TraceFlag)
			{
				m_SicamTracer = new SICAMReporter();
				if(!m_SicamTracer.IsValid)
				{
					m_SicamTracer = null;
					return;
				}
				m_SicamTracer.CreatePage(g_strTraceWinTitle);
				m_SicamTracer.AddColumn(resources.GetText(g_strRepResBasePath + "Columns/Sender"), 40);
				m_SicamTracer.AddColumn(resources.GetText(g_strRepResBasePath + "Columns/Text"), 100);
				if(p_bDoClean)
					m_SicamTracer.ClearPage();
				m_SicamTracer.ShowPage();
			}
		}

		/// <summary>
		/// Shows the report page without clearing it
		/// </summary>
		public void Show()
		{
			// Passing false means a page created now is not cleared; an existing page is simply
			// shown again.
			InitReporter(NextCreatedPageTitle, false);
		}

	}
}
