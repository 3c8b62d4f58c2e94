/*
 * Builds the application's main menu bar on a Syncfusion XP-menu bar manager and keeps its items
 * in step with manager events. The constructor stores the parent form, component container and
 * layer manager, then InitializeComponent creates the bar and calls one InitSubMenu method per
 * top-level menu. Each item's click handler forwards a single BaseManager.CommandType to
 * m_Manager.DoCommand. OnManagerEvent reacts to view switches, bar toggles, selection, clipboard
 * and status messages by checking, enabling, hiding, moving or rebuilding items. The Insert menu
 * is rebuilt from m_RootType, which the view-switch cases set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.DataBase;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// Summary description for Menubar.
	/// </summary>
	internal class Menubar : BaseBarPASConfig
	{
		private ParentBarItem m_ParentBarItemFile;
        private ParentBarItem m_ParentBarItemEdit;
        private ParentBarItem m_ParentBarItemView;
        private ParentBarItem m_ParentBarItemExtras;
        private ParentBarItem m_ParentBarItemInsert;
		private ParentBarItem m_ParentBarItemHelp;
		private BarItem m_BarItemPrint;
		private BarItem m_BarItemExit;
		private BarItem m_BarItemPaste;
		private BarItem m_BarItemCopy;
		private BarItem m_BarItemRename;
		private BarItem m_BarItemCut;
        private BarItem m_BarItemDelete;
        private BarItem m_BarItemInfoView;
        private BarItem m_BarItemTopologyView;
        private BarItem m_BarItemConfigView;
        private BarItem m_BarItemPowerSystemView;
        private BarItem m_BarItemFunctionBar;
        private BarItem m_BarItemViewBar;
        private BarItem m_BarItemInsertBar;
        private BarItem m_BarItemStatusBar;
        private BarItem m_BarItemOptions;
        private BarItem m_BarItemInfo;
        private BarItem m_BarItemSelectAllRows;
        /// <summary>
        /// The main menu bar itself; it is created in InitializeComponent and returned by XPBar.
        /// </summary>
        private Bar m_MenuBar;	
        /// <summary>
        /// Root type handed to CreateAllBarItems to fill the Insert menu. It starts as the
        /// DataBaseDummy type, is set to a view-specific dummy type for the topology and
        /// power-system views, and is null for the load-task and config views, in which case
        /// StatusChanged leaves the Insert menu empty.
        /// </summary>
        private Type m_RootType;
        /// <summary>
        /// Table read by StatusChanged with the selected object's type name as key. It comes from
        /// the session data at construction and is never null afterwards.
        /// </summary>
        private Hashtable m_hashTableGotoTarget;

        /// <summary>
        /// Gives the base class the bar this menu builds; it is null until the constructor has run
        /// InitializeComponent.
        /// </summary>
        public override Bar XPBar
        {
            get { return m_MenuBar; }
        }

        /// <summary>
        /// The order of steps matters: the fields are assigned first because InitializeComponent
        /// reads m_Components, m_ParentForm and m_mainFrameBarManager. The manager event is
        /// subscribed only after every item field exists, because OnManagerEvent uses those fields
        /// without null checks.
        /// </summary>
        public Menubar(Form parentForm, IContainer components, ILayerManagerInternal manager)
            : base()
		{
            // Initial Insert-menu root type; the first view-switch message replaces it.
            m_RootType = typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.DataBaseDummy);

            m_Components = components;
			m_ParentForm = parentForm;
            m_Manager = manager;
			// The layer manager's bar manager is cast to the custom type; a manager of any other
			// type throws an InvalidCastException here, before any item is built.
			m_mainFrameBarManager = (CustomMainFrameBarManager)(m_Manager.MainFrameBarMgr);
			// Creates the bar and every submenu.
			InitializeComponent();

			// From here on, every manager message reaches OnManagerEvent.
			m_Manager.ManagerEvent += new ManagerEventHandler(OnManagerEvent);

			// install the context help to generate help key
			parentForm.HelpRequested += new HelpEventHandler(parentForm_HelpRequested);

			// The goto-target table falls back to an empty Hashtable both when the session has no
			// entry (null) and when the lookup throws. Later indexer reads therefore return null
			// for an unknown key instead of failing on a null table.
			try
			{
				m_hashTableGotoTarget = SessionManager.Singleton.GetSessionDataTypeOfHashTable("/SessionManagement/GotoTarget");
				if (m_hashTableGotoTarget == null)
				{
					m_hashTableGotoTarget = new Hashtable();
				}
			}
			catch
			{
				m_hashTableGotoTarget = new Hashtable();
			}
		}
		/// <summary>
		/// Creates the shared 16x16, 24-bit image list, then the menu bar inside a
		/// BeginInit/EndInit pair on the bar manager. Category "MenuBar" is added first, so it gets
		/// index 0, the index every top-level ParentBarItem uses. Each InitSubMenu method adds its
		/// own category before its items, so the call order fixes both the left-to-right order of
		/// the menus and each category's index: File 1, Edit 2, Insert 3, View 4, Extras 5, Help 6.
		/// Help must run after View because it reuses m_BarItemInfoView.
		/// </summary>
		private void InitializeComponent()
		{
			// init standard icons
			m_ImageList = new ImageList(m_Components);
			m_ImageList.ColorDepth = ColorDepth.Depth24Bit;	// to support the users favorite icon
			m_ImageList.ImageSize = new Size(16,16);

			// create the bar
			m_MenuBar = new Bar(m_mainFrameBarManager, "m_MenuBar");
			m_mainFrameBarManager.BeginInit();
			// hook up the bar with the bar manager
			m_mainFrameBarManager.Bars.Add(m_MenuBar);
			m_mainFrameBarManager.Categories.Add("MenuBar");

			this.m_mainFrameBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
			this.m_mainFrameBarManager.Form = this.m_ParentForm;
			this.m_mainFrameBarManager.ImageList = null;
			this.m_mainFrameBarManager.LargeImageList = null;
			this.m_mainFrameBarManager.EnableCustomizing = false;
			this.m_mainFrameBarManager.ShowItemsInCustomizationDialog = false;
			this.m_mainFrameBarManager.UsePartialMenus = false;

			m_MenuBar.AllowCustomizing = false;
			m_MenuBar.BarName = "m_MenuBar";
			m_MenuBar.BarStyle = Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.MenuBar | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.IsMainMenu | Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle.MdiMenu;
			m_MenuBar.Manager = m_mainFrameBarManager;

			// create the file submenu 
			InitSubMenuFile();
			InitSubMenuEdit();
			InitSubMenuInsert();
			InitSubMenuView();
            InitSubMenuExtras();
            InitSubMenuHelp();
			
			m_mainFrameBarManager.EndInit();
		}
		#region Menubar

		#region Menu File
		/// <summary>
		/// File menu: Import, Export, Printer setup, Print preview, Print and Exit. Category
		/// "filemenu" is added second, so its index is 1, the value the items use.
		/// </summary>
		private void InitSubMenuFile()
		{
            // This is the second category added, so its index is 1, matching the CategoryIndex of
            // the File items.
            m_mainFrameBarManager.Categories.Add("filemenu");

			m_ParentBarItemFile = new ParentBarItem();
			m_MenuBar.Items.Add(m_ParentBarItemFile);
			m_mainFrameBarManager.Items.Add(m_ParentBarItemFile);
			// Top-level menus sit in category 0, the "MenuBar" category added in
			// InitializeComponent.
			m_ParentBarItemFile.CategoryIndex = 0;
			m_ParentBarItemFile.ID = "File";
			m_ParentBarItemFile.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/File");

			// AddBarItem takes its text, tooltip and help key from the resource key made from the
			// ID. Import, Export, PrinterSetup and PrintPreview therefore need entries under
			// "##/Resources/MenuBar/" with exactly these names.
			AddBarItem(m_ParentBarItemFile, 1, "Import", new EventHandler(BarItemImport_Click));
			AddBarItem(m_ParentBarItemFile, 1, "Export", new EventHandler(BarItemExport_Click));
			AddBarItem(m_ParentBarItemFile, 1, "PrinterSetup", new EventHandler(BarItemPrinterSetup_Click));
			AddBarItem(m_ParentBarItemFile, 1, "PrintPreview", new EventHandler(BarItemPrintPreview_Click));

            // Print is built by hand instead of through AddBarItem because it also carries a
            // Ctrl+P shortcut and an icon. It is item 4 in the File menu, after the four
            // AddBarItem entries.
            m_BarItemPrint = new BarItem();
            m_ParentBarItemFile.Items.Add(m_BarItemPrint);
            m_mainFrameBarManager.Items.Add(m_BarItemPrint);
            m_BarItemPrint.CategoryIndex = 1;
            m_BarItemPrint.Shortcut = Shortcut.CtrlP;
            m_BarItemPrint.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Print");
            // Unlike most items, Print's ID is the localized text, so the ID changes with the
            // resource language.
            m_BarItemPrint.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Print");
			m_BarItemPrint.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Print");
			m_BarItemPrint.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Print"));
            m_BarItemPrint.Click += new EventHandler(BarItemPrint_Click);
            m_BarItemPrint.Selected += new EventHandler(BarItem_Selected);
            m_BarItemPrint.Unselected += new EventHandler(BarItem_Unselected);
			// The icon is optional. When ResourceManager returns null, the item simply has no
			// image and nothing is added to the image list.
			Icon icon = ResourceManager.GetIcon("FunctionToolbar_PRINT.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemPrint.ImageList = m_ImageList;
				// The icon was just appended, so Count - 1 is its index. Example: if every icon
				// loads, Print gets 0 and Cut gets 1, and so on in build order. If one icon is
				// missing, every later index shifts down by one, which is why the index is
				// computed rather than fixed.
				m_BarItemPrint.ImageIndex = m_ImageList.Images.Count - 1;
			}

            // Exit is item 5. The separator index 5 set at the end of this method puts a separator
            // right above it.
            m_BarItemExit = new BarItem();
            m_ParentBarItemFile.Items.Add(m_BarItemExit);
            m_mainFrameBarManager.Items.Add(m_BarItemExit);
            m_BarItemExit.CategoryIndex = 1;
            m_BarItemExit.ID = "Exit";
            m_BarItemExit.Shortcut = Shortcut.AltF4;
            m_BarItemExit.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Exit");
			m_BarItemExit.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Exit");
            m_BarItemExit.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Exit"));
            m_BarItemExit.Click += new EventHandler(BarItemExit_Click);
            m_BarItemExit.Selected += new EventHandler(BarItem_Selected);
			m_BarItemExit.Unselected += new EventHandler(BarItem_Unselected);

			// Separators before the printer setup and before Exit.
			m_ParentBarItemFile.SeparatorIndices.AddRange(new int[] {2, 5});
		}
		#endregion ~Submenu File
		#region Submenu Edit
		/// <summary>
		/// Edit menu: Cut, Copy, Paste, Delete, Rename, Select All Rows, Duplicate and Goto, in that
		/// order. Category "editmenu" is the third one added, so its index is 2.
		/// </summary>
		private void InitSubMenuEdit()
		{
            // Third category added, index 2, matching the CategoryIndex of the Edit items.
            m_mainFrameBarManager.Categories.Add("editmenu");

			m_ParentBarItemEdit = new ParentBarItem();
			m_MenuBar.Items.Add(m_ParentBarItemEdit);
			m_mainFrameBarManager.Items.Add(m_ParentBarItemEdit);
			m_ParentBarItemEdit.CategoryIndex = 0;
			// The Edit menu's ID, like those of Copy and Rename, is the localized text; Cut,
			// Paste, Delete and SelectAllRows use fixed IDs.
			m_ParentBarItemEdit.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Edit");
			m_ParentBarItemEdit.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Edit");

			m_BarItemCut = new BarItem();
            m_ParentBarItemEdit.Items.Add(m_BarItemCut);
            m_mainFrameBarManager.Items.Add(m_BarItemCut);
            m_BarItemCut.CategoryIndex = 2;
            m_BarItemCut.ID = "Cut";
            m_BarItemCut.Shortcut = Shortcut.CtrlX;
            m_BarItemCut.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Cut");
			m_BarItemCut.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Cut");
            m_BarItemCut.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Cut"));
            m_BarItemCut.Click += new EventHandler(BarItemCut_Click);
            m_BarItemCut.Selected += new EventHandler(BarItem_Selected);
            m_BarItemCut.Unselected += new EventHandler(BarItem_Unselected);
			// Same optional-icon pattern as Print. The local variable icon is reused for each
			// following item in this method.
			Icon icon = ResourceManager.GetIcon("FunctionToolbar_CUT.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemCut.ImageList = m_ImageList;
				// Index of the icon appended just above; see the Print example for how it moves
				// when an icon is missing.
				m_BarItemCut.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemCopy = new BarItem();
            m_ParentBarItemEdit.Items.Add(m_BarItemCopy);
            m_mainFrameBarManager.Items.Add(m_BarItemCopy);
            m_BarItemCopy.CategoryIndex = 2;
            // The Copy ID is taken from the resource text and so varies with language. Code that
            // looks items up by ID cannot rely on a fixed value here.
            m_BarItemCopy.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Copy");
            m_BarItemCopy.Shortcut = Shortcut.CtrlC;
            m_BarItemCopy.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Copy");
			m_BarItemCopy.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Copy");
            m_BarItemCopy.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Copy"));
            m_BarItemCopy.Click += new EventHandler(BarItemCopy_Click);
            m_BarItemCopy.Selected += new EventHandler(BarItem_Selected);
            m_BarItemCopy.Unselected += new EventHandler(BarItem_Unselected);
            icon = ResourceManager.GetIcon("FunctionToolbar_COPY.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemCopy.ImageList = m_ImageList;
				m_BarItemCopy.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemPaste = new BarItem();
            m_ParentBarItemEdit.Items.Add(m_BarItemPaste);
            m_mainFrameBarManager.Items.Add(m_BarItemPaste);
            m_BarItemPaste.CategoryIndex = 2;
            m_BarItemPaste.ID = "Paste";
            m_BarItemPaste.Shortcut = Shortcut.CtrlV;
            m_BarItemPaste.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Paste");
			m_BarItemPaste.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Paste");
            m_BarItemPaste.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Paste"));
            m_BarItemPaste.Click += new EventHandler(BarItemPaste_Click);
            m_BarItemPaste.Selected += new EventHandler(BarItem_Selected);
            m_BarItemPaste.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("FunctionToolbar_PASTE.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemPaste.ImageList = m_ImageList;
				m_BarItemPaste.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemDelete = new BarItem();
            m_ParentBarItemEdit.Items.Add(m_BarItemDelete);
            m_mainFrameBarManager.Items.Add(m_BarItemDelete);
            m_BarItemDelete.CategoryIndex = 2;
            m_BarItemDelete.ID = "Delete";
            m_BarItemDelete.Shortcut = Shortcut.Del;
            m_BarItemDelete.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Delete");
			m_BarItemDelete.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Delete");
			m_BarItemDelete.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Delete"));
            m_BarItemDelete.Click += new EventHandler(BarItemDelete_Click);
            m_BarItemDelete.Selected += new EventHandler(BarItem_Selected);
            m_BarItemDelete.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("FunctionToolbar_Delete.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemDelete.ImageList = m_ImageList;
				m_BarItemDelete.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemRename = new BarItem();
            m_ParentBarItemEdit.Items.Add(m_BarItemRename);
            m_mainFrameBarManager.Items.Add(m_BarItemRename);
            m_BarItemRename.CategoryIndex = 2;
            m_BarItemRename.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Rename");
            m_BarItemRename.Shortcut = Shortcut.F2;
            m_BarItemRename.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Rename");
			m_BarItemRename.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Rename");
			m_BarItemRename.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Rename"));
            m_BarItemRename.Click += new EventHandler(BarItemRename_Click);
            m_BarItemRename.Selected += new EventHandler(BarItem_Selected);
            m_BarItemRename.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("FunctionToolbar_RENAME.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemRename.ImageList = m_ImageList;
				m_BarItemRename.ImageIndex = m_ImageList.Images.Count - 1;
			}

			// Select All Rows has a Ctrl+A shortcut but no icon. It is enabled or disabled by
			// StatusChanged and by the config-view switch in OnManagerEvent.
			m_BarItemSelectAllRows = new BarItem();
			m_ParentBarItemEdit.Items.Add(m_BarItemSelectAllRows);
			m_mainFrameBarManager.Items.Add(m_BarItemSelectAllRows);
			m_BarItemSelectAllRows.CategoryIndex = 2;
			m_BarItemSelectAllRows.ID = "SelectAllRows";
			m_BarItemSelectAllRows.Shortcut = Shortcut.CtrlA;
			m_BarItemSelectAllRows.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/SelectAllRows");
			m_BarItemSelectAllRows.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/SelectAllRows");
			m_BarItemSelectAllRows.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/SelectAllRows"));
			m_BarItemSelectAllRows.Click += new EventHandler(m_BarItemSelectAllRows_Click);
			m_BarItemSelectAllRows.Selected += new EventHandler(BarItem_Selected);
			m_BarItemSelectAllRows.Unselected += new EventHandler(BarItem_Unselected);

			// Duplicate (index 6) and Goto (index 7) come last. Their click handlers send
			// Duplicate and Goto commands, and both have no icon.
			AddBarItem(m_ParentBarItemEdit, 2, "Duplicate", new EventHandler(BarItemDuplicate_Click));
			AddBarItem(m_ParentBarItemEdit, 2, "Goto", new EventHandler(m_BarItemGoto_Click));

			// Indices 3, 4, 5 and 7 put separators before Delete, Rename, Select All Rows and Goto.
			m_ParentBarItemEdit.SeparatorIndices.AddRange(new int[] { 3, 4, 5, 7 });
		}
		#endregion ~Menu Edit
        #region Submenu View
        /// <summary>
        /// View menu: four view switches (Ctrl+1 to Ctrl+4), then four check items that show or
        /// hide the function, view, insert and status bars, and the reporter.
        /// </summary>
        private void InitSubMenuView()
		{
            // Added after "insertmenu", so this category's index is 4.
            m_mainFrameBarManager.Categories.Add("viewmenu");
            
            m_ParentBarItemView = new ParentBarItem();
			m_MenuBar.Items.Add(m_ParentBarItemView);
			m_mainFrameBarManager.Items.Add(m_ParentBarItemView);
			m_ParentBarItemView.CategoryIndex = 0;
			// The View menu and its four view items use fixed IDs, while the four bar-toggle items
			// below use localized IDs.
			m_ParentBarItemView.ID = "Ansicht";
			m_ParentBarItemView.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/View");

			m_BarItemPowerSystemView = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemPowerSystemView);
			m_mainFrameBarManager.Items.Add(m_BarItemPowerSystemView);
			m_BarItemPowerSystemView.CategoryIndex = 3;
			m_BarItemPowerSystemView.ID = "PowerSystem";
			m_BarItemPowerSystemView.Shortcut = Shortcut.Ctrl1;
			m_BarItemPowerSystemView.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/PowerSystem");
			m_BarItemPowerSystemView.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/PowerSystem");
			m_BarItemPowerSystemView.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/PowerSystem"));
			m_BarItemPowerSystemView.Click += new EventHandler(BarItemPowerSystemView_Click);
			m_BarItemPowerSystemView.Selected += new EventHandler(BarItem_Selected);
			m_BarItemPowerSystemView.Unselected += new EventHandler(BarItem_Unselected);
            // The four view switches, PowerSystem, Topology, Configuration and Information (Ctrl+1
            // to Ctrl+4), are items 0 to 3. SwitchViewBarItems later checks exactly one of them
            // and disables it.
            Icon icon = ResourceManager.GetIcon("ViewToolbar_PowerSystem.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemPowerSystemView.ImageList = m_ImageList;
				m_BarItemPowerSystemView.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemTopologyView = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemTopologyView);
			m_mainFrameBarManager.Items.Add(m_BarItemTopologyView);
			m_BarItemTopologyView.CategoryIndex = 3;
			m_BarItemTopologyView.ID = "Topologie";
			m_BarItemTopologyView.Shortcut = Shortcut.Ctrl2;
			m_BarItemTopologyView.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Topology");
			m_BarItemTopologyView.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Topology");
			m_BarItemTopologyView.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Topology"));
			m_BarItemTopologyView.Click += new EventHandler(BarItemTopologyView_Click);
			m_BarItemTopologyView.Selected += new EventHandler(BarItem_Selected);
			m_BarItemTopologyView.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("ViewToolbar_Topology.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemTopologyView.ImageList = m_ImageList;
				m_BarItemTopologyView.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemConfigView = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemConfigView);
			m_mainFrameBarManager.Items.Add(m_BarItemConfigView);
			m_BarItemConfigView.CategoryIndex = 3;
			m_BarItemConfigView.ID = "Konfiguration";
			m_BarItemConfigView.Shortcut = Shortcut.Ctrl3;
			m_BarItemConfigView.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Configuration");
			m_BarItemConfigView.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Configuration");
			m_BarItemConfigView.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Configuration"));
			m_BarItemConfigView.Click += new EventHandler(BarItemConfigView_Click);
			m_BarItemConfigView.Selected += new EventHandler(BarItem_Selected);
			m_BarItemConfigView.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("ViewToolbar_Configuration.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemConfigView.ImageList = m_ImageList;
				m_BarItemConfigView.ImageIndex = m_ImageList.Images.Count - 1;
			}

			m_BarItemInfoView = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemInfoView);
			m_mainFrameBarManager.Items.Add(m_BarItemInfoView);
			m_BarItemInfoView.CategoryIndex = 3;
			m_BarItemInfoView.ID = "Informationssicht";
			m_BarItemInfoView.Shortcut = Shortcut.Ctrl4;
			m_BarItemInfoView.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Information");
			m_BarItemInfoView.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Information");
			m_BarItemInfoView.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Information"));
			m_BarItemInfoView.Click += new EventHandler(BarItemInfoView_Click);
			m_BarItemInfoView.Selected += new EventHandler(BarItem_Selected);
			m_BarItemInfoView.Unselected += new EventHandler(BarItem_Unselected);
			icon = ResourceManager.GetIcon("ViewToolbar_Information.ICO", 16, 16);
			if (icon != null)
			{
				m_ImageList.Images.Add(icon);
				m_BarItemInfoView.ImageList = m_ImageList;
				m_BarItemInfoView.ImageIndex = m_ImageList.Images.Count - 1;
			}

			// Items 4 to 7 are the check items for the function, view, insert and status bars.
			// They all start checked, and OnManagerEvent updates the check when the bar-changed
			// messages arrive.
			m_BarItemFunctionBar = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemFunctionBar);
			m_mainFrameBarManager.Items.Add(m_BarItemFunctionBar);
			m_BarItemFunctionBar.CategoryIndex = 3;
			m_BarItemFunctionBar.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Functionbar");
			m_BarItemFunctionBar.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Functionbar");
			m_BarItemFunctionBar.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Functionbar");
			m_BarItemFunctionBar.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Functionbar"));
			m_BarItemFunctionBar.Click += new EventHandler(BarItemFunctionBar_Click);
			m_BarItemFunctionBar.Selected += new EventHandler(BarItem_Selected);
			m_BarItemFunctionBar.Unselected += new EventHandler(BarItem_Unselected);
			// The initial Checked = true assumes the function bar starts visible;
			// FunctionBarChanged overwrites it with the actual state.
			m_BarItemFunctionBar.Checked = true;

			m_BarItemViewBar = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemViewBar);
			m_mainFrameBarManager.Items.Add(m_BarItemViewBar);
			m_BarItemViewBar.CategoryIndex = 3;
			m_BarItemViewBar.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Viewbar");
			m_BarItemViewBar.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Viewbar");
			m_BarItemViewBar.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Viewbar");
			m_BarItemViewBar.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Viewbar"));
			m_BarItemViewBar.Click += new EventHandler(BarItemViewBar_Click);
			m_BarItemViewBar.Selected += new EventHandler(BarItem_Selected);
			m_BarItemViewBar.Unselected += new EventHandler(BarItem_Unselected);
			m_BarItemViewBar.Checked = true;

			m_BarItemInsertBar = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemInsertBar);
			m_mainFrameBarManager.Items.Add(m_BarItemInsertBar);
			m_BarItemInsertBar.CategoryIndex = 3;
			m_BarItemInsertBar.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Insertbar");
			m_BarItemInsertBar.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Insertbar");
			m_BarItemInsertBar.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Insertbar");
            m_BarItemInsertBar.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Insertbar"));
            m_BarItemInsertBar.Click += new EventHandler(BarItemInsertBar_Click);
            m_BarItemInsertBar.Selected += new EventHandler(BarItem_Selected);
            m_BarItemInsertBar.Unselected += new EventHandler(BarItem_Unselected);
			m_BarItemInsertBar.Checked = true;

			m_BarItemStatusBar = new BarItem();
			m_ParentBarItemView.Items.Add(m_BarItemStatusBar);
			m_mainFrameBarManager.Items.Add(m_BarItemStatusBar);
			m_BarItemStatusBar.CategoryIndex = 3;
			m_BarItemStatusBar.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/StatusBar");
            m_BarItemStatusBar.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/StatusBar");
            m_BarItemStatusBar.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/StatusBar");
            m_BarItemStatusBar.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/StatusBar"));
			m_BarItemStatusBar.Click += new EventHandler(BarItemStatusBar_Click);
			m_BarItemStatusBar.Selected += new EventHandler(BarItem_Selected);
			m_BarItemStatusBar.Unselected += new EventHandler(BarItem_Unselected);
			m_BarItemStatusBar.Checked = true;

			// the last item of the menu, after a separator (see OnManagerEvent)
			AddBarItem(m_ParentBarItemView, 3, "OpenReporter", new EventHandler(BarItemOpenReporter_Click));

			// At build time indices 2 and 5 fall before Configuration and Viewbar. Every
			// view-switch case in OnManagerEvent replaces this set with 4 and 8, before the
			// function-bar item and before OpenReporter.
			this.m_ParentBarItemView.SeparatorIndices.AddRange(new int[]{2, 5});
        }
        #endregion ~Submenu View
        #region Submenu Extras
        /// <summary>
        /// The Extras menu holds a single Options item, which sends ShowConfigDialog.
        /// </summary>
        private void InitSubMenuExtras()
        {
            m_mainFrameBarManager.Categories.Add("extrasmenu");

            m_ParentBarItemExtras = new ParentBarItem();
            m_MenuBar.Items.Add(m_ParentBarItemExtras);
            m_mainFrameBarManager.Items.Add(m_ParentBarItemExtras);
            m_ParentBarItemExtras.CategoryIndex = 0;
            m_ParentBarItemExtras.ID = "Extras";
            m_ParentBarItemExtras.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Extras");

            // Options uses a fixed ID, with its text, tooltip and help key from the "Options"
            // resource key.
            m_BarItemOptions = new BarItem();
            m_ParentBarItemExtras.Items.Add(m_BarItemOptions);
            m_mainFrameBarManager.Items.Add(m_BarItemOptions);
            m_BarItemOptions.CategoryIndex = 2;
            m_BarItemOptions.ID = "Optionen";
            m_BarItemOptions.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Options");
            m_BarItemOptions.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Options");
			m_BarItemOptions.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Options"));
			m_BarItemOptions.Click += new EventHandler(BarItemOptions_Click);
            m_BarItemOptions.Selected += new EventHandler(BarItem_Selected);
            m_BarItemOptions.Unselected += new EventHandler(BarItem_Unselected);
        }
        #endregion ~SubmenuExtras
		#region Submenu Insert
		/// <summary>
		/// Creates the Insert menu empty. Its entries are created and removed only by
		/// OnManagerEvent, through CreateAllBarItems and RemoveAllBarItems, once a view or
		/// selection message arrives.
		/// </summary>
		private void InitSubMenuInsert()
		{
            m_mainFrameBarManager.Categories.Add("insertmenu");
            
            m_ParentBarItemInsert = new ParentBarItem();
			m_MenuBar.Items.Add(m_ParentBarItemInsert);
			m_mainFrameBarManager.Items.Add(m_ParentBarItemInsert);
			m_ParentBarItemInsert.CategoryIndex = 0;
			m_ParentBarItemInsert.ID = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Insert");
			m_ParentBarItemInsert.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Insert");
		}
		#endregion ~Submenu Insert
        #region Submenu Help
        /// <summary>
        /// Help menu: help topics, context help, then the information-view item that the View menu
        /// already holds, so that one BarItem appears in both menus, and About.
        /// </summary>
        private void InitSubMenuHelp()
        {
            // Added last, so this category's index is 6.
            m_mainFrameBarManager.Categories.Add("helpmenu");

            m_ParentBarItemHelp = new ParentBarItem();
			m_MenuBar.Items.Add(m_ParentBarItemHelp);
			m_mainFrameBarManager.Items.Add(m_ParentBarItemHelp);
			m_ParentBarItemHelp.CategoryIndex = 0;
			m_ParentBarItemHelp.ID = "Hilfe";
			m_ParentBarItemHelp.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Help");

			// HelpTopics and HelpContext become items 0 and 1 of the Help menu.
			AddBarItem(m_ParentBarItemHelp, 2, "HelpTopics", new EventHandler(BarItemHelpTopics_Click));
			AddBarItem(m_ParentBarItemHelp, 2, "HelpContext", new EventHandler(BarItemHelpContext_Click));

			// The information-view item built in InitSubMenuView is added to this menu's Items as
			// well, but not to the manager's Items a second time. Its enabled and checked state,
			// set by SwitchViewBarItems, is therefore the same in both menus. It is null only if
			// View has not been built yet.
			if (m_BarItemInfoView != null)
			{
				m_ParentBarItemHelp.Items.Add(m_BarItemInfoView);
			}

			// About box item. It is index 3 when the shared info-view item is present, and index 2
			// otherwise.
			m_BarItemInfo = new BarItem();
			m_ParentBarItemHelp.Items.Add(m_BarItemInfo);
			m_mainFrameBarManager.Items.Add(m_BarItemInfo);
			m_BarItemInfo.CategoryIndex = 2;
			m_BarItemInfo.ID = "Info";
			m_BarItemInfo.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/Info");
			m_BarItemInfo.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/Info");
			m_BarItemInfo.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/Info"));
			m_BarItemInfo.Click += new EventHandler(BarItemInfo_Click);
			m_BarItemInfo.Selected += new EventHandler(BarItem_Selected);
			m_BarItemInfo.Unselected += new EventHandler(BarItem_Unselected);

			// Index 2 puts a separator above the shared information-view item.
			m_ParentBarItemHelp.SeparatorIndices.AddRange(new int[]{2,4});
        }
		#endregion ~Submenu Help

		/// <summary>
		/// A menu item of the menu, in the bar manager too, its text, tooltip and help key those of
		/// the menu bar's resource key named by its ID.
		/// </summary>
		private BarItem AddBarItem(ParentBarItem parent, int categoryIndex, string id, EventHandler click)
		{
			// The new item is added to both the parent menu and the bar manager's item list; the
			// manager list is the one the categories and customizing features work from.
			BarItem item = new BarItem();
			parent.Items.Add(item);
			m_mainFrameBarManager.Items.Add(item);
			item.CategoryIndex = categoryIndex;
			item.ID = id;
			// ID, text, tooltip and help key all come from one name. Example: id "Goto" reads
			// "##/Resources/MenuBar/Goto" for each of the three resource lookups.
			item.Text = BaseManager.ResourceMgr.GetText("##/Resources/MenuBar/" + id);
			item.Tooltip = BaseManager.ResourceMgr.GetToolTip("##/Resources/MenuBar/" + id);
			item.Tag = new BarItemMasterTag(null, BaseManager.ResourceMgr.GetHelpKey("##/Resources/MenuBar/" + id));
			// The help key stored in the BarItemMasterTag is what parentForm_HelpRequested reads
			// when F1 is pressed while this item is selected.
			item.Click += click;
			item.Selected += new EventHandler(BarItem_Selected);
			item.Unselected += new EventHandler(BarItem_Unselected);
			return item;
		}

		#endregion ~Menubar
		/// <summary>
		/// Puts the OpenReporter item at the end of the View menu. The separator set {4, 8} that
		/// every view-switch case applies next assumes the reporter sits at index 8 of the nine
		/// View items.
		/// </summary>
		private void MoveOpenReporterToEndOfSubMenuView()
		{
			// The lookup is by ID, so it depends on the ID "OpenReporter" given in
			// InitSubMenuView; if that ID changes, nothing is moved.
			BarItem barItem = m_ParentBarItemView.Items.FindItem("OpenReporter");
			if (barItem != null)
			{
				int oldIndex = m_ParentBarItemView.Items.IndexOf(barItem);
				// The item is moved from its current index to Count - 1. Example: with nine items
				// and the reporter already last, oldIndex and the target are both 8.
				m_ParentBarItemView.Items.Move(oldIndex, m_ParentBarItemView.Items.Count - 1, 1);
			}
		}
		/// <summary>
		/// Ereignishandler
		/// </summary>
		/// <param name="pLObject"></param>
		/// <param name="msgType"></param>
		protected override void OnManagerEvent(Object pLObject, ManagerMessageType msgType)
		{
			// Compared with the unboxed selection flag below; the comparison is true exactly when
			// the flag is true.
			bool enableTrue = true;
			// The meaning of pLObject depends on the message: a boxed bool for the three
			// bar-changed messages and SelectionChanged, an IObjectBase (or null) for
			// StatusChanged, and unused by the others. A value of another type makes the cast in
			// that case throw.
			switch (msgType)
			{
				// Load-task view: Config is the checked view switch, the insert-bar toggle is
				// hidden, the Insert menu is emptied and disabled, and Copy, Cut, Paste and Delete
				// are disabled until a later message enables them.
				case ManagerMessageType.LoadTask:
					SwitchViewBarItems(true, false, false, false);
					m_BarItemInsertBar.Visible = false;
					MoveOpenReporterToEndOfSubMenuView();
					m_ParentBarItemView.SeparatorIndices.Clear();
					// Every view-switch case moves the reporter first and then resets the
					// separators, so index 8 always refers to the reporter.
					m_ParentBarItemView.SeparatorIndices.AddRange(new int[]{4, 8});	// End to Stauts-bar and re-start to open-reporter
					RemoveAllBarItems(m_ParentBarItemInsert.Items);
					// A null root type keeps StatusChanged from refilling the Insert menu in this
					// view.
					m_RootType = null;
					this.m_ParentBarItemInsert.Enabled = false;
					m_BarItemCopy.Enabled = false;
					m_BarItemCut.Enabled = false;
					m_BarItemPaste.Enabled = false;
					m_BarItemDelete.Enabled = false;
					break;
				// Topology view: the topology switch is checked and disabled, the insert-bar
				// toggle is shown, and the Insert menu is rebuilt from PSDTopologyDummy with no
				// selected object, then enabled.
				case ManagerMessageType.PSDTopologySelected:
					SwitchViewBarItems(false, false, true, false);
					m_BarItemInsertBar.Visible = true;
					MoveOpenReporterToEndOfSubMenuView();
					m_ParentBarItemView.SeparatorIndices.Clear();
					m_ParentBarItemView.SeparatorIndices.AddRange(new int[]{4, 8});	// End to Stauts-bar and re-start to open-reporter
					RemoveAllBarItems(m_ParentBarItemInsert.Items);
					// Kept in the field so that later SelectionChanged and StatusChanged messages
					// rebuild the Insert menu from the same root.
					m_RootType = typeof(PSDTopologyDummy);
					CreateAllBarItems(m_ParentBarItemInsert.Items, m_RootType, null);
					this.m_ParentBarItemInsert.Enabled = true;
					break;
				// Config view: Information is the checked switch (second parameter), the Insert
				// menu is emptied and disabled, and Print, Rename and Select All Rows are disabled
				// too, beyond the four items the load-task case disables.
				case ManagerMessageType.PSDConfigSelected:
					SwitchViewBarItems(false, true, false, false);
					m_BarItemInsertBar.Visible = false;
					MoveOpenReporterToEndOfSubMenuView();
					m_ParentBarItemView.SeparatorIndices.Clear();
					m_ParentBarItemView.SeparatorIndices.AddRange(new int[]{4, 8});	// End to Stauts-bar and re-start to open-reporter
					RemoveAllBarItems(m_ParentBarItemInsert.Items);
					m_RootType = null;
					this.m_ParentBarItemInsert.Enabled = false;
					m_BarItemCopy.Enabled = false;
					m_BarItemCut.Enabled = false;
					m_BarItemPaste.Enabled = false;
					m_BarItemDelete.Enabled = false;
					m_BarItemPrint.Enabled = false;
					m_BarItemRename.Enabled = false;
					m_BarItemSelectAllRows.Enabled = false;
					break;
				// Power-system view mirrors the topology case, using PSDPowerSystemDummy as the
				// root type.
				case ManagerMessageType.PSDPowerSystemSelected:
					SwitchViewBarItems(false, false, false, true);
					m_BarItemInsertBar.Visible = true;
					MoveOpenReporterToEndOfSubMenuView();
					m_ParentBarItemView.SeparatorIndices.Clear();
					m_ParentBarItemView.SeparatorIndices.AddRange(new int[]{4, 8});	// End to Stauts-bar and re-start to open-reporter
					RemoveAllBarItems(m_ParentBarItemInsert.Items);
					m_RootType = typeof(Siemens.EVDAVIO.Sicam.PSD.UI.Presentation.PSDPowerSystemDummy);
					CreateAllBarItems(m_ParentBarItemInsert.Items, m_RootType, null);
					this.m_ParentBarItemInsert.Enabled = true;
					break;
				// For the function, insert and view bars, pLObject carries the new visibility as a
				// boxed bool, and the check mark copies it.
				case ManagerMessageType.FunctionBarChanged:
					m_BarItemFunctionBar.Checked = (bool)pLObject;
					break;
				case ManagerMessageType.InsertBarChanged:
					m_BarItemInsertBar.Checked = (bool)pLObject;
					break;
				case ManagerMessageType.ViewBarChanged:
					m_BarItemViewBar.Checked = (bool)pLObject;
					break;
				// The status-bar case does not read pLObject; each message flips the current check
				// mark.
				case ManagerMessageType.StatusBarChanged:
					m_BarItemStatusBar.Checked = !m_BarItemStatusBar.Checked;
					break;
				// pLObject is true when something is selected. A false value disables Copy, Cut,
				// Paste and Delete outright; a true value leaves each one enabled only if its flag
				// is in the controller's PossibleMenuActions.
				case ManagerMessageType.SelectionChanged:
					m_BarItemDelete.Enabled = (bool)pLObject;
					// Unlike ClipboardItemsChanged, this case reads
					// m_Manager.SubManager.MenubarController without null checks, so all three
					// must exist when a selection message arrives.
					MenuActions myPossibleActions = m_Manager.SubManager.MenubarController.PossibleMenuActions;
					// Example: with PossibleMenuActions = Copy | Delete and pLObject true, Copy
					// and Delete are enabled while Cut and Paste are disabled. With pLObject
					// false, all four are disabled.
					m_BarItemCopy.Enabled = ((myPossibleActions & MenuActions.Copy) == MenuActions.Copy) && (bool)pLObject == enableTrue;
					m_BarItemCut.Enabled = ((myPossibleActions & MenuActions.Cut) == MenuActions.Cut) && (bool)pLObject == enableTrue;
					m_BarItemPaste.Enabled = ((myPossibleActions & MenuActions.Paste) == MenuActions.Paste) && (bool)pLObject == enableTrue;
					m_BarItemDelete.Enabled = ((myPossibleActions & MenuActions.Delete) == MenuActions.Delete) && (bool)pLObject == enableTrue;
					// With no selection the Insert items stay but are disabled. With a selection
					// they are cleared and rebuilt for m_Manager.SubManager.SelectedObject under
					// the current m_RootType.
					if (!(bool)pLObject)
					{
						DisableAllBarItems(m_ParentBarItemInsert.Items);
					}
					else
					{
						// delete all items 
						m_ParentBarItemInsert.Items.Clear();
						// create new items
						CreateAllBarItems(m_ParentBarItemInsert.Items, m_RootType, m_Manager.SubManager.SelectedObject);
					}
					break;
				// Recomputes only Copy, Cut, Paste and Delete from the controller's flags, without
				// regard to the selection flag.
				case ManagerMessageType.MenuBarItemsChanged:
					MenuActions editActions = m_Manager.SubManager.MenubarController.PossibleMenuActions;
					m_BarItemCopy.Enabled = ((editActions & MenuActions.Copy) == MenuActions.Copy);
					m_BarItemCut.Enabled = ((editActions & MenuActions.Cut) == MenuActions.Cut);
					m_BarItemPaste.Enabled = ((editActions & MenuActions.Paste) == MenuActions.Paste);
					m_BarItemDelete.Enabled = ((editActions & MenuActions.Delete) == MenuActions.Delete);
					break;
				// Only Paste depends on the clipboard. When the manager chain is incomplete, Paste
				// is disabled rather than left in its previous state.
				case ManagerMessageType.ClipboardItemsChanged:
					if (m_Manager != null && m_Manager.SubManager != null && m_Manager.SubManager.MenubarController != null)
					{
						MenuActions possibleActions = m_Manager.SubManager.MenubarController.PossibleMenuActions;
						m_BarItemPaste.Enabled = ((possibleActions & MenuActions.Paste) == MenuActions.Paste);
					}
					else
					{
						m_BarItemPaste.Enabled = false;
					}
					break;
				// Full refresh from the controller. Each edit item is enabled exactly when its
				// MenuActions flag is set; Print also needs valid print settings; and the Insert
				// menu is disabled before any rebuild.
				case ManagerMessageType.StatusChanged:
					MenuActions possMenuActions = m_Manager.SubManager.MenubarController.PossibleMenuActions;
					m_BarItemCopy.Enabled = ((possMenuActions & MenuActions.Copy) == MenuActions.Copy);
					m_BarItemCut.Enabled = ((possMenuActions & MenuActions.Cut) == MenuActions.Cut);
					m_BarItemPaste.Enabled = ((possMenuActions & MenuActions.Paste) == MenuActions.Paste);
					m_BarItemRename.Enabled = ((possMenuActions & MenuActions.Rename) == MenuActions.Rename);
					m_BarItemDelete.Enabled = ((possMenuActions & MenuActions.Delete) == MenuActions.Delete);
					m_BarItemSelectAllRows.Enabled = ((possMenuActions & MenuActions.SelectAllRows) == MenuActions.SelectAllRows);

					// Read before the Insert-menu handling below, which only rebuilds when the
					// control type is Unknown.
					BaseControlType controlType = m_Manager.SubManager.MenubarController.ControlType;

					// Example: with the Print flag set but PrintSettings.IsValid false, Print
					// stays disabled.
					bool printEnable = (m_Manager.PrintSettings.IsValid) && ((possMenuActions & MenuActions.Print) == MenuActions.Print);
					m_BarItemPrint.Enabled = printEnable;

					// The items are disabled first, so for any control type other than Unknown the
					// Insert menu stays visible but disabled.
					DisableAllBarItems(m_ParentBarItemInsert.Items);
					// For an Unknown control type the Insert menu is emptied and, when a root type
					// is set, rebuilt for the object passed in pLObject.
					if (controlType == BaseControlType.Unknown)
					{
						// The cast accepts null, which passes through to CreateAllBarItems and
						// ends the case at the null check below.
						IObjectBase selObject = (IObjectBase)pLObject;
						RemoveAllBarItems(m_ParentBarItemInsert.Items);
						// The root type is null in the load-task and config views, so there the
						// Insert menu stays empty.
						if (m_RootType != null)
						{
							CreateAllBarItems(m_ParentBarItemInsert.Items, m_RootType, selObject);
						}

						// Without a selected object there is no type name to look up, so the case
						// ends here.
						if (selObject == null)
							break;
						// The key is the object type's ToString(). A missing key makes the
						// Hashtable return null, and Convert.ToBoolean turns null into false.
						bool doGOTO = Convert.ToBoolean(m_hashTableGotoTarget[selObject.Type.ToString()]);
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Exactly one argument is expected to be true. That view switch is shown checked and
		/// disabled so it cannot be chosen again, and the other three are unchecked and enabled.
		/// Example: (false, false, true, false) checks and disables Topology. The parameter order,
		/// config, information, topology, powersystem, differs from the menu order.
		/// </summary>
		private void SwitchViewBarItems(bool config, bool information, bool topology, bool powersystem)
		{
			// Each pair sets Enabled to the opposite of Checked, so the active view is never
			// clickable.
			m_BarItemConfigView.Enabled = !config;
			m_BarItemConfigView.Checked = config;
            m_BarItemTopologyView.Enabled = !topology;
            m_BarItemTopologyView.Checked = topology;
			m_BarItemInfoView.Enabled = !information;
			m_BarItemInfoView.Checked = information;
            m_BarItemPowerSystemView.Enabled = !powersystem;
            m_BarItemPowerSystemView.Checked = powersystem;
		}
		#region Ereignishandler: Dateimenu

		/// <summary>
		/// Each handler below forwards one CommandType to the layer manager with a null argument.
		/// Any enabling, checking or switching that follows comes back through OnManagerEvent, not
		/// from the handler itself.
		/// </summary>
		private void BarItemImport_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ImportFiles, null);
		}
		private void BarItemExport_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ExportFiles, null);
		}

		/// <summary>
		/// Attached to the Print item built in InitSubMenuFile.
		/// </summary>
		private void BarItemPrint_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.PrintDocumentation, null);
		}
		/// <summary>
		/// Attached to the PrinterSetup item created through AddBarItem.
		/// </summary>
		private void BarItemPrinterSetup_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.OpenPrinterDialog, null);
		}
		private void BarItemPrintDocumentation_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.PrintDocumentation, null);
		}
		/// <summary>
		/// Attached to the PrintPreview item created through AddBarItem.
		/// </summary>
		private void BarItemPrintPreview_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.PreviewPrintDocumentation, null);
		}
		private void BarItemPreviewDocumentation_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.PreviewPrintDocumentation, null);
		}
		/// <summary>
		/// Also reached through the Alt+F4 shortcut set on the Exit item.
		/// </summary>
		private void BarItemExit_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Exit, null);
		}
		#endregion ~Ereignishandler: Dateimenu
		#region Ereignishandler: Bearbeiten
		/// <summary>
		/// Paste is enabled only while the controller reports the Paste flag, as set by the
		/// clipboard, selection and status messages.
		/// </summary>
		private void BarItemPaste_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Paste, null);
		}
		private void BarItemCopy_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Copy, null);
		}
		private void BarItemRename_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Rename, null);
		}
		private void BarItemCut_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Cut, null);
		}
		private void BarItemDelete_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Delete, null);
		}
		#endregion ~Ereignishandler: Bearbeiten
		#region Ereignishandler: Ansicht
		/// <summary>
		/// Changes to the information view. The check mark is set later, when the matching view
		/// message arrives.
		/// </summary>
		private void BarItemInfoView_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ChangeToInfoView, null);
		}
		private void BarItemConfigView_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ChangeToConfigView, null);
		}
        private void BarItemTopologyView_Click(object sender, System.EventArgs e)
        {
            m_Manager.DoCommand(BaseManager.CommandType.ShowPSDTopology, null);
        }
        private void BarItemPowerSystemView_Click(object sender, System.EventArgs e)
        {
            m_Manager.DoCommand(BaseManager.CommandType.ShowPSDPowerSystem, null);
        }
        /// <summary>
        /// Sends ToggleFunctionBar. The check mark follows when FunctionBarChanged arrives with the
        /// new state.
        /// </summary>
        private void BarItemFunctionBar_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ToggleFunctionBar, null);
		}

		private void BarItemViewBar_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ToggleViewBar, null);
		}
		private void BarItemInsertBar_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ToggleInsertBar, null);
		}
		/// <summary>
		/// Sends ToggleStatusBar. StatusBarChanged then flips the check mark.
		/// </summary>
		private void BarItemStatusBar_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ToggleStatusBar, null);
		}
		#endregion ~Ereignishandler: Ansicht
		#region Ereignishandler: Extras
		/// <summary>
		/// Attached to the OpenReporter item, which OnManagerEvent keeps at the end of the View
		/// menu.
		/// </summary>
		private void BarItemOpenReporter_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.OpenReporter, null);
		}
		private void BarItemOptions_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ShowConfigDialog, null);
		}
		#endregion ~Ereignishandler: Extras
		#region Ereignishandler: Hilfe
		private void BarItemHelpTopics_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ShowHelpTopics, null);
		}
		/// <summary>
		/// Command for context help from the menu. F1 help is handled separately, in
		/// parentForm_HelpRequested.
		/// </summary>
		private void BarItemHelpContext_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ShowHelpContext, null);
		}
		private void BarItemInfo_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.ShowAboutBox, null);
		}
		#endregion ~Ereignishandler: Hilfe
		#region Ereignishandler: Edit-Before
		private void BarItemDuplicate_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Duplicate, null);
		}
		#endregion ~Ereignishandler: Edit-Before
		/// <summary>
		/// Attached to the Select All Rows item (Ctrl+A).
		/// </summary>
		private void m_BarItemSelectAllRows_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.SelectAllRows, null);
		}
		/// <summary>
		/// Attached to the Goto item at the end of the Edit menu.
		/// </summary>
		private void m_BarItemGoto_Click(object sender, System.EventArgs e)
		{
			m_Manager.DoCommand(BaseManager.CommandType.Goto, null);
		}
		/// <summary>
		/// Runs when the parent form raises HelpRequested. It marks the event handled and shows the
		/// help key of the menu item held in the base-class field m_selectedBarItem.
		/// </summary>
		private void parentForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Marking the event handled keeps HelpRequested from passing on to parent controls,
			// even when no bar item is selected and no help is shown.
			hlpevent.Handled = true;

			// Nothing is shown when no item is selected or the item has no tag.
			if (m_selectedBarItem != null && m_selectedBarItem.Tag != null)
			{
				// The cast relies on the Tag being a BarItemMasterTag, which every item built in
				// this class receives.
				HelpManager.ShowHelp(m_ParentForm, ((BarItemMasterTag)m_selectedBarItem.Tag).HelpKey);
			}
		}

	}
}
