using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// The configuration program's main window: the menu bar, the view, function and insert
	/// toolbars, the four views (power system, topology, configuration, information) as MDI
	/// children, the error panel and a status bar with two panes. Closing it saves the views'
	/// session data and shuts the layers down.
	/// </summary>
	public class PSDConfig : BaseForm
	{
		private IContainer components = null;
		internal PowerSystemManager m_PowerSystemManager = null;
		internal TopologyManager m_TopologyManager = null;
		internal ConfigurationManager m_ConfigurationManager = null;
		internal InformationManager m_InformationManager = null;
		internal Menubar m_Menubar = null;
		internal ViewToolbar m_ViewToolbar = null;
		internal FunctionToolbar m_FunctionToolbar = null;
		internal InsertToolbar m_InsertToolbar = null;
		internal StatusBar m_StatusBar = null;
		internal StatusBarPanel m_PaneOne = null;
		/// <summary>Shows the tooltip of the menu or toolbar item under the mouse.</summary>
		internal StatusBarPanel m_PaneTwo = null;
		internal ErrorPanel m_ErrorPanel = null;

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// The program's start: texts, the layers (from the exe's config), the main window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			BaseManager.ResourceMgr = ResourceManager.Singleton;
			LayerConfig.GetLayer(typeof(Manager));
			Application.Run(new PSDConfig());
		}

		public PSDConfig()
		{
			InitializeComponent();

			Manager manager = Manager.Singleton;
			manager.MainForm = this;
			manager.MainFrameBarMgr = new CustomMainFrameBarManager(components, this);
			manager.AppIcon = ResourceManager.GetIcon("PSDConfig_Application.ico");
			manager.PrintSettings = new PrinterSettings();
			manager.LoadDatabase();
			if (manager.AppIcon != null)
				Icon = manager.AppIcon;

			// The views take the manager's messages before the bars (they subscribe first), so a
			// bar asking the view shown finds its active control and selection already set.
			m_PowerSystemManager = new PowerSystemManager(components, manager);
			m_TopologyManager = new TopologyManager(components, manager);
			m_ConfigurationManager = new ConfigurationManager(components, manager);
			m_InformationManager = new InformationManager(components, manager);
			foreach (BaseSubManager view in new BaseSubManager[] { m_PowerSystemManager, m_TopologyManager, m_ConfigurationManager, m_InformationManager })
			{
				view.MdiParent = this;
				view.Dock = DockStyle.Fill;
			}

			// the toolbars in the order of their rows: view toolbar, then function and insert toolbar
			m_Menubar = new Menubar(this, components, manager);
			m_ViewToolbar = new ViewToolbar(this, components, manager);
			m_FunctionToolbar = new FunctionToolbar(this, components, manager);
			m_InsertToolbar = new InsertToolbar(this, components, manager);
			manager.JoinErrorPanel();
		}

		private void InitializeComponent()
		{
			components = new Container();
			m_StatusBar = new StatusBar();
			m_PaneOne = new StatusBarPanel();
			m_PaneTwo = new StatusBarPanel();
			m_ErrorPanel = new ErrorPanel();
			SuspendLayout();
			//
			// m_StatusBar
			//
			m_PaneOne.AutoSize = StatusBarPanelAutoSize.Contents;
			m_PaneTwo.AutoSize = StatusBarPanelAutoSize.Spring;
			m_StatusBar.Panels.AddRange(new StatusBarPanel[] { m_PaneOne, m_PaneTwo });
			m_StatusBar.ShowPanels = true;
			//
			// m_ErrorPanel
			//
			m_ErrorPanel.Dock = DockStyle.Bottom;
			m_ErrorPanel.Height = 20;
			//
			// PSDConfig
			//
			IsMdiContainer = true;
			ClientSize = new Size(1024, 740);
			Name = "PSDConfig";
			Text = BaseManager.ResourceMgr.GetText("##/Resources/PSDConfig/Caption");
			Controls.Add(m_ErrorPanel);
			Controls.Add(m_StatusBar);
			Load += new EventHandler(PSDConfig_Load);
			Closing += new CancelEventHandler(PSDConfig_Closing);
			ResumeLayout(false);
		}

		private void PSDConfig_Load(object sender, EventArgs e)
		{
			Manager.Singleton.DoCommand(BaseManager.CommandType.ShowPowerSystemView, null);
		}

		/// <summary>
		/// Saves the session data of each view that has read its own, then shuts the layers down
		/// (the presentation layer writes the session file).
		/// </summary>
		private void PSDConfig_Closing(object sender, CancelEventArgs e)
		{
			if (m_PowerSystemManager.IsSessionmanagementLoaded)
				m_PowerSystemManager.SaveSessionData();
			if (m_TopologyManager.IsSessionmanagementLoaded)
				m_TopologyManager.SaveSessionData();
			if (m_ConfigurationManager.IsSessionmanagementLoaded)
				m_ConfigurationManager.SaveSessionData();
			Manager.Singleton.DoCommand(new CommandObject(CommandObject.CommandType.ShutDown));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
